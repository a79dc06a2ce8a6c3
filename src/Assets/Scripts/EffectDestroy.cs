/*
 * Destroys its own GameObject once accumulated frame time exceeds sec.
 */
using UnityEngine;

public class EffectDestroy : MonoBehaviour
{
	public float sec;
	float times;

	void Update ()
	{
		times += Time.deltaTime;
		if (sec < times) {
			Destroy (gameObject);
		}
	}
}
