/*
 * Fills one shop entry's name, description, price and sprite from the item index in id when the
 * entry starts. Name and description come from MyInfo's item managers, with the manager chosen by
 * SaveLanguage. Price and sprite are chosen from id alone.
 */
using UnityEngine;

public class ItemBuy : MonoBehaviour 
{	
	public int id;
	
	[SerializeField]
	private UILabel title;		// 아이템 이름
	
	[SerializeField]
	private UISprite image;		// 아이템 이미지
	
	[SerializeField]
	private UILabel price;		// 아이템 가격
	
	[SerializeField]
	private UILabel description;	// 아이템 설명
	
	[SerializeField]
	private UILabel piece1;	
	[SerializeField]
	private UILabel piece2;
	
	[SerializeField]
	private UILabel num1;	
	[SerializeField]
	private UILabel num2;
	
    #region UNITY_FUNCTION
	void Start ()
	{
		// 아이템 이름
		string itemname = MyInfo.Instance.GetItemMgr().m_strItemName[id];
		
		// The default manager's name stays when SaveLanguage is not 0, 1 or 3; the description
		// below follows the same rule.
		if(MyInfo.Instance.SaveLanguage == 0)	// Korean
		{
			itemname = MyInfo.Instance.GetItemMgrKor().m_strItemName[id];	
		}
		else if(MyInfo.Instance.SaveLanguage == 1)		// English
		{
			itemname = MyInfo.Instance.GetItemMgrEng().m_strItemName[id];	
			// Only English nudges both number labels 10 units right and hides both piece labels.
			num1.transform.localPosition = new Vector3(num1.transform.localPosition.x + 10, num1.transform.localPosition.y, num1.transform.localPosition.z);
			num2.transform.localPosition = new Vector3(num2.transform.localPosition.x + 10, num2.transform.localPosition.y, num2.transform.localPosition.z);
			piece1.gameObject.SetActive(false);
			piece2.gameObject.SetActive(false);
		}
		else if(MyInfo.Instance.SaveLanguage == 3)	// Japanese
		{
			itemname = MyInfo.Instance.GetItemMgrJP().m_strItemName[id];	
		}
		
		title.text = itemname;

		// 아이템 가격 및 이미지
		price.text = "100";
		
		// Id 6 gets the Heart sprite at price 50, id 7 gets the Egg sprite at 100, and every other
		// id keeps 100.
		if(id == 6)
		{
			image.spriteName = "Heart";
			price.text = "50";
		}
		else if(id == 7)
		{
			image.spriteName = "Egg";
		}
		else
		{
			// Keeps the text before the first dash and appends id, so a sprite named Item-0 with
			// id 3 becomes Item-3; a name without a dash also gains -3.
			string[] parts = image.spriteName.Split('-');
			image.spriteName = parts[0] + "-" + id;	
		}
		
		// 아이템 설명
		string itemdesc = MyInfo.Instance.GetItemMgr().m_strItemDesc[id];
		
		if(MyInfo.Instance.SaveLanguage == 0)	// Korean
		{
			itemdesc = MyInfo.Instance.GetItemMgrKor().m_strItemDesc[id];	
		}
		else if(MyInfo.Instance.SaveLanguage == 1)		// English
		{
			itemdesc = MyInfo.Instance.GetItemMgrEng().m_strItemDesc[id];	
		}
		else if(MyInfo.Instance.SaveLanguage == 3)	// Japanese
		{
			itemdesc = MyInfo.Instance.GetItemMgrJP().m_strItemDesc[id];	
		}
		
		description.text = itemdesc;
	}
    #endregion
}
