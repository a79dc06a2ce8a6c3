/*
 * Ties an item object's press and release to the gameplay selection: a press selects its item, a
 * release clears the selection and the _fMx/_fMy values, and ChocoAni destroys the object after a
 * delay.
 */
using UnityEngine;
using System.Collections;

public class ItemObject : MonoBehaviour {

	public Item itemScript;
	public  Animation anim;
	public UILabel timepluelabel;
	public UILabel boomcntlabel;
	
	public bool IsInit = false;

	void Start()
	{
		anim = GetComponentInChildren<Animation>();
	}

	void Update()
	{

	}

	void OnPress()
	{

	}

	void OnPressItem() {
		// The item is selected only if no other item is held and its square lets it move out.
		if( GamePlay.Instance.selectedItem == null && itemScript.staySquare != null && itemScript.staySquare.CanMoveItemOut() ) {
			GamePlay.Instance.selectedItem	= itemScript;
		}
	}
	
	void OnReleaseItem() {
		GamePlay.Instance.selectedItem	= null;
		GamePlay.Instance._fMx			= 0f;
		GamePlay.Instance._fMy			= 0f;
	}

	public void ChocoAni()
	{
		StartCoroutine(DelayDestroy());
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
}
