// The stage tables: Resources/Data/<table>.csv, one file per table (ItemData, GradeData, BonusTrunData,
// StageIndexData, BossData, BigBossData, VaccineData, ShieldData). The first line names the columns:
// "stage" (the stage: 1, 2, ...) and the fields of the table's row (GradeData.Attribute: Grade1, ...);
// then a line per stage, its values comma separated; a list (ItemData's items) is space separated in its
// cell. A line starting with '#' is a comment. Row N-1 of a table is stage N.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class DataManager
{
	static DataManager s_Instance;

	public static DataManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new DataManager();
			return s_Instance;
		}
	}

	public ItemData itemData = new ItemData();
	public GradeData gradeData = new GradeData();
	public BonusTrunData bonusTrunData = new BonusTrunData();
	public StageIndexData stageIndexdata = new StageIndexData();
	public BossData bossData = new BossData();
	public BigBossData bigbossData = new BigBossData();
	public VaccineData vaccineData = new VaccineData();
	public ShieldData shieldData = new ShieldData();

	DataManager()
	{
		itemData.data = Load<ItemData.Attribute>("ItemData");
		gradeData.data = Load<GradeData.Attribute>("GradeData");
		bonusTrunData.data = Load<BonusTrunData.Attribute>("BonusTrunData");
		stageIndexdata.list = Load<StageIndexData.Attribute>("StageIndexData");
		bossData.data = Load<BossData.Attribute>("BossData");
		bigbossData.data = Load<BigBossData.Attribute>("BigBossData");
		vaccineData.data = Load<VaccineData.Attribute>("VaccineData");
		shieldData.data = Load<ShieldData.Attribute>("ShieldData");
	}

	static List<T> Load<T>(string table) where T : new()
	{
		List<T> rows = new List<T>();
		TextAsset asset = Resources.Load("Data/" + table, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("DataManager: no table Data/" + table);
			return rows;
		}
		string[] columns = null;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] cells = line.Split(',');
			if (columns == null)
			{
				columns = cells;
				continue;
			}
			T row = new T();
			int stage = 0;
			for (int i = 0; i < columns.Length; i++)
			{
				string column = columns[i].Trim();
				string cell = cells[i].Trim();
				if (column == "stage")
				{
					stage = int.Parse(cell);
					continue;
				}
				FieldInfo field = typeof(T).GetField(column);
				if (field == null)
					Debug.LogError("DataManager: " + table + " has no column " + column);
				else if (field.FieldType == typeof(int[]))
					field.SetValue(row, Array.ConvertAll(cell.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), int.Parse));
				else
					field.SetValue(row, int.Parse(cell));
			}
			while (rows.Count < stage)
				rows.Add(new T());
			rows[stage - 1] = row;
		}
		return rows;
	}
}
