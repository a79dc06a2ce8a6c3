/*
 * At start, appends _Global to the attached UISprite's name for every SaveLanguage value except 2;
 * without a UISprite nothing changes.
 */
using UnityEngine;

public class SpriteLocalization : MonoBehaviour 
{
	private UISprite _mSprite;

    #region UNITY_FUNCTION
	void Start ()
	{
		
		_mSprite = GetComponent<UISprite>();
		
		
		if(_mSprite != null)
		{	
			if(MyInfo.Instance.SaveLanguage != 2)
			{
				_mSprite.spriteName += "_Global";
			}
			
		}
	}
	
	void Update ()
	{
	
	}
    #endregion
}
