/*
 * Keeps a public score label reference; its Start and Update do nothing.
 */
using UnityEngine;

public class ScoreMission : MonoBehaviour
{
	public UILabel scoretext;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
