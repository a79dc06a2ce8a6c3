// The item texts of one language: Resources/Item/<language>.txt (Chinese, Korean, English, Japan), a
// header line, then a line per item id (0 to 7), tab separated: id, name, price, count, description.
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr
{
	public string[] m_strItemName;
	public string[] m_strItemPrice;
	public string[] m_strItemCnt;
	public string[] m_strItemDesc;

	public ItemMgr(string language)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset asset = Resources.Load("Item/" + language, typeof(TextAsset)) as TextAsset;
		if (asset == null)
			Debug.LogError("ItemMgr: no item texts Item/" + language);
		else
		{
			string[] lines = asset.text.Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (cells.Length < 5)
					continue;
				int id = int.Parse(cells[0]);
				while (rows.Count <= id)
					rows.Add(new string[] { "", "", "", "", "" });
				rows[id] = cells;
			}
		}
		m_strItemName = rows.ConvertAll(r => r[1]).ToArray();
		m_strItemPrice = rows.ConvertAll(r => r[2]).ToArray();
		m_strItemCnt = rows.ConvertAll(r => r[3]).ToArray();
		m_strItemDesc = rows.ConvertAll(r => r[4]).ToArray();
	}
}
