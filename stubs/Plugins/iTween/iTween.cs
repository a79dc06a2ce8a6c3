// Replacement for iTween: scales or turns a transform over the time given, then ends itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 mFromScale;
	Vector3 mToScale;
	Vector3 mRotateBy;
	bool mScale;
	float mTime;
	float mElapsed;

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mScale = true;
		tween.mFromScale = target.transform.localScale;
		tween.mToScale = scale;
		tween.mTime = time;
	}

	// turns the object by the given degrees about x, y and z
	public static void RotateAdd(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mRotateBy = amount;
		tween.mTime = time;
	}

	void Update()
	{
		float step = mTime > 0f ? Mathf.Min(Time.deltaTime, mTime - mElapsed) / mTime : 1f;
		mElapsed += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Min(1f, mElapsed / mTime) : 1f;
		// Scale follows t in a straight line here, where iTween eases it by default (easeOutExpo).
		if (mScale)
			transform.localScale = Vector3.Lerp(mFromScale, mToScale, t);
		else
			transform.localRotation = transform.localRotation * Euler(mRotateBy * step);
		if (t >= 1f)
			Destroy(this);
	}

	static Quaternion Euler(Vector3 degrees)
	{
		Vector3 h = degrees * (Mathf.PI / 360f);
		float cx = Mathf.Cos(h.x), sx = Mathf.Sin(h.x), cy = Mathf.Cos(h.y), sy = Mathf.Sin(h.y), cz = Mathf.Cos(h.z), sz = Mathf.Sin(h.z);
		return new Quaternion(sx * cy * cz - cx * sy * sz, cx * sy * cz + sx * cy * sz, cx * cy * sz - sx * sy * cz, cx * cy * cz + sx * sy * sz);
	}
}
