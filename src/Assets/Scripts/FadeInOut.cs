using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// 에어리어를 바꿀 때 만드는 FadeObject 에 붙어 있다: 화면을 어둡게 덮은 뒤 바뀐 에어리어의 맵을 부른다.
// 페이드 중에는 m_IsFade 가 true 이고, 새 맵(StageMain.Start)이 false 로 돌린다.
public class FadeInOut : MonoBehaviour
{
	public static bool m_IsFade = false;
	public float m_fFadeTime = 0.5f;

	private void Awake()
	{
		m_IsFade = true;
	}

	private IEnumerator Start()
	{
		UIWidget cover = GetComponentInChildren<UISprite>();
		float time = 0f;
		while (time < m_fFadeTime)
		{
			time += Time.deltaTime;
			if (cover != null)
			{
				cover.alpha = Mathf.Min(1f, time / m_fFadeTime);
			}
			yield return null;
		}
		SceneManager.LoadScene(string.Format("Map{0}", MyInfo.Instance.m_nArea + 1));
	}
}
