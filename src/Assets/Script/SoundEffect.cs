/*
 * Plays one-shot effect clips loaded from Resources on the SoundEffect object's AudioSource; a
 * combo sound picks its clip by adding the clamped combo step to a base path.
 */
using UnityEngine;

/// <summary>
/// 효과음: 매칭 소리와 콤보 소리 (콤보 단계마다 다른 소리)
/// </summary>
public class SoundEffect : MonoBehaviour
{
	public const string PetMatch = "Sound/PetMatch";
	public const string Combo = "Sound/Combo";
	public const int MAX_COMBO = 7;

	private static SoundEffect s_Instance;
	private AudioSource audioSource;

	public static SoundEffect Instance {
		get {
			if (s_Instance == null)
				s_Instance = GameObject.Find ("SoundEffect").GetComponent<SoundEffect> ();
			// Where that object has no SoundEffect yet, one is added, and its Awake gives it an
			// AudioSource if it lacks one.
			if (s_Instance == null)
				s_Instance = GameObject.Find ("SoundEffect").AddComponent<SoundEffect> ();
			return s_Instance;
		}
	}

	void Awake ()
	{
		s_Instance = this;
		audioSource = GetComponent<AudioSource> ();
		if (audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource> ();
	}

	public void PlaySound (string name)
	{
		AudioClip clip = Resources.Load<AudioClip> (name);
		audioSource.clip = clip;
		audioSource.PlayOneShot (clip);
	}

	/// <summary>
	/// 콤보 단계 (1~MAX_COMBO) 의 소리
	/// </summary>
	public void PlayComboSound (string name, int nCombo)
	{
		// Clamps to 1 through 7, so combo 0 plays "Sound/Combo1" and combo 9 plays "Sound/Combo7".
		nCombo = Mathf.Max (1, Mathf.Min (nCombo, MAX_COMBO));
		PlaySound (name + nCombo);
	}
}
