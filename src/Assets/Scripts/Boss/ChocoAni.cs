/*
 * Switches between child animation objects: the clone animation plays on start and the cough
 * animation on request, each returning to the default animation after one second, while the
 * disappear animation stays until replaced.
 */
using UnityEngine;

/// <summary>
/// Choco ani.
/// </summary>
public class ChocoAni : MonoBehaviour
{
	[SerializeField]
	private GameObject defaultani;
	[SerializeField]
	private GameObject coughani;
	[SerializeField]
	private GameObject cloneani;
	[SerializeField]
	private GameObject diappear;
	private float anitime;
	private bool isani;

	void Start ()
	{
		cloneani.SetActive (true);
		isani = true;
	}

	void Update ()
	{
		if (isani) {
			anitime += Time.deltaTime;
			if (anitime >= 1f) {
				isani = false;
				anitime = 0f;
				InitAni ();
				defaultani.SetActive (true);
			}
		}
	}

	private void InitAni ()
	{
		defaultani.SetActive (false);
		cloneani.SetActive (false);
		diappear.SetActive (false);
		coughani.SetActive (false);
	}

	/// <summary>
	/// Plaies the coughani.
	/// </summary>
	public void PlayCoughani ()
	{
		isani = false;
		anitime = 0f;
		InitAni ();
		coughani.SetActive (true);
		// Set after InitAni so Update starts the one-second timer back to the default.
		isani = true;
	}

	/// <summary>
	/// Plaies the disapper.
	/// </summary>
	public void PlayDisappear ()
	{
		isani = false;
		anitime = 0f;
		InitAni ();
		diappear.SetActive (true);
	}
}
