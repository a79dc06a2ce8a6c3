/*
 * On destruction during a loaded scene, spawns a booster effect prefab at the same local position
 * and parent.
 */
using UnityEngine;

public class FxBooster1 : MonoBehaviour
{
	void OnDestroy ()
	{
		if (!gameObject.scene.isLoaded)
			return;
		var obj = (GameObject)Instantiate (Resources.Load ("Prefabs/Fx/Booster/Fx-Booster (exchangewing)3"));
		obj.transform.parent = transform.parent;
		obj.transform.localPosition = transform.localPosition;
		obj.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
}
