/*
 * Shows the splash object at start, then a coroutine waits one second and loads the Intro scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SplashManager : MonoBehaviour 
{
	[SerializeField]
	private GameObject masangsplash;
	

    #region UNITY_FUNCTION
	void Start ()
	{
		StartCoroutine(NextScene());
	}
    #endregion
	
	IEnumerator NextScene()
	{
		masangsplash.SetActive(true);
		yield return new WaitForSeconds(1f);
		
		SceneManager.LoadScene("Intro");
	}
	
}
