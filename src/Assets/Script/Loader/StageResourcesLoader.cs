using UnityEngine;
using System.Collections.Generic;

namespace Loader
{
	/// <summary>
	/// 스테이지마다 쓰는 리소스 (큰 보스의 모습).
	/// Resources/Data/StageResources.txt: 한 줄에 "스테이지 번호(1부터),큰 보스 번호,모습" 예) 9,1,A
	/// '#' 로 시작하는 줄은 설명. 목록에 없는 스테이지는 기본 이름을 쓴다.
	/// </summary>
	public class StageResourcesLoader
	{
		private static StageResourcesLoader s_Instance;

		private Dictionary<int, string[]> bigBoss = new Dictionary<int, string[]>();

		public static StageResourcesLoader Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new StageResourcesLoader();
					s_Instance.Load();
				}
				return s_Instance;
			}
		}

		private void Load()
		{
			TextAsset text = Resources.Load<TextAsset>("Data/StageResources");
			if (text == null)
				return;

			foreach (string line in text.text.Split('\n'))
			{
				string row = line.Trim();
				if (row.Length == 0 || row.StartsWith("#"))
					continue;

				string[] cols = row.Split(',');
				int stage;
				if (cols.Length < 3 || !int.TryParse(cols[0].Trim(), out stage))
					continue;
				bigBoss[stage - 1] = new string[] { cols[1].Trim(), cols[2].Trim() };
			}
		}

		/// <summary>
		/// format 의 {0} 은 큰 보스 번호, {1} 은 모습. stage 는 0부터.
		/// </summary>
		public string GetBigBossResourceName(int stage, string format, string defaultName)
		{
			string[] boss;
			if (!bigBoss.TryGetValue(stage, out boss))
				return defaultName;
			return string.Format(format, boss[0], boss[1]);
		}
	}
}
