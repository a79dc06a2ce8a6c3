/*
 * Plays one boss animation at a time: each play method activates its GameObject and starts
 * RemoveCurrentAni, which a hundredth of a second later switches off every other active object in
 * the list built in Awake. The public isready, isstun and isattack flags gate the methods: default
 * and HP-threshold animations are skipped while any is set, and damage only while isready.
 * Attack-ready sets isready, both attacks and stun clear it, stun also sets isstun, and this class
 * never clears isstun or isattack. Ending a move falls back to the default animation after half a
 * second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss ani.
/// </summary>
public class BossAni : MonoBehaviour
{
	public GameObject DefaultAni;
	public GameObject DamageAni;
	public GameObject HealAni;
	public GameObject AttackAni;
	public GameObject Hp50Ani;
	public GameObject Hp10Ani;
	public GameObject BrickRotate;
	public GameObject AttackReady;
	public GameObject Attack2Ani;
	public GameObject BossStun;
	public GameObject MoveBossStart;
	public GameObject MoveBossEnd;

	public GameObject currentAni;

	public bool isattack;
	public bool isready;
	public bool isstun;

	/// <summary>
	/// Holds only the animation objects assigned in the inspector, so the activeSelf filter in
	/// RemoveCurrentAni never meets an unassigned slot.
	/// </summary>
	private List<GameObject> anilist = new List<GameObject> ();

	void Awake ()
	{
		if (DefaultAni != null) {
			anilist.Add (DefaultAni);
		}
		if (DamageAni != null) {
			anilist.Add (DamageAni);
		}
		if (HealAni != null) {
			anilist.Add (HealAni);
		}
		if (AttackAni != null) {
			anilist.Add (AttackAni);
		}
		if (Hp50Ani != null) {
			anilist.Add (Hp50Ani);
		}
		if (Hp10Ani != null) {
			anilist.Add (Hp10Ani);
		}
		if (BrickRotate != null) {
			anilist.Add (BrickRotate);
		}
		if (AttackReady != null) {
			anilist.Add (AttackReady);
		}
		if (Attack2Ani != null) {
			anilist.Add (Attack2Ani);
		}
		if (BossStun != null) {
			anilist.Add (BossStun);
		}
		if (MoveBossStart != null) {
			anilist.Add (MoveBossStart);
		}
		if (MoveBossEnd != null) {
			anilist.Add (MoveBossEnd);
		}
		currentAni = DefaultAni;
	}

	IEnumerator CheckCurrentAni (GameObject thisobj)
	{
		yield return new WaitForSeconds (0f);

		if (currentAni != null && currentAni != thisobj) {
		}

		currentAni = thisobj;
	}

	IEnumerator RemoveCurrentAni (GameObject thisobj)
	{
		yield return new WaitForSeconds (0.01f);

		var objs = anilist.FindAll (delegate (GameObject ani) {
			return ani.activeSelf;
		});

		// One active object means only the new one is on, so nothing is switched off. Example:
		// DefaultAni and DamageAni active with thisobj DamageAni leaves only DamageAni on.
		if (objs.Count != 1) {
			for (int a = 0; a < objs.Count; a++) {
				if (objs [a] != thisobj) {
					objs [a].SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Plaies the attack2 ani.
	/// </summary>
	public void PlayAttack2Ani ()
	{
		isready = false;
		Attack2Ani.SetActive (true);
		StartCoroutine (RemoveCurrentAni (Attack2Ani));
	}

	/// <summary>
	/// Plaies the attack ready ani.
	/// </summary>
	public void PlayAttackReadyAni ()
	{
		// Set even when AttackReady is unassigned, which still blocks the default, damage and HP
		// animations.
		isready = true;
		if (AttackReady != null) {
			AttackReady.SetActive (true);
			StartCoroutine (RemoveCurrentAni (AttackReady));
		}
	}

	/// <summary>
	/// Plaies the default ani.
	/// </summary>
	public void PlayDefaultAni ()
	{
		// The default idle never replaces a ready, stun or attack animation.
		if (isready || isstun) {
			return;
		}
		if (isattack) {
			return;
		}
		DefaultAni.SetActive (true);
		StartCoroutine (RemoveCurrentAni (DefaultAni));
	}

	/// <summary>
	/// Plaies the damage ani.
	/// </summary>
	public void PlayDamageAni ()
	{
		// Damage still plays during stun or attack; only the ready state blocks it.
		if (isready) {
			return;
		}
		DamageAni.SetActive (true);
		StartCoroutine (RemoveCurrentAni (DamageAni));
	}

	/// <summary>
	/// Plaies the heal ani.
	/// </summary>
	public void PlayHealAni ()
	{
		HealAni.SetActive (true);
		StartCoroutine (RemoveCurrentAni (HealAni));
	}

	/// <summary>
	/// Plaies the attack ani.
	/// </summary>
	public void PlayAttackAni ()
	{
		isready = false;
		AttackAni.SetActive (true);
		StartCoroutine (RemoveCurrentAni (AttackAni));
	}

	/// <summary>
	/// Plaies the hp50 ani ani.
	/// </summary>
	public void PlayHp50AniAni ()
	{
		if (isready || isstun) {
			return;
		}
		if (isattack) {
			return;
		}
		Hp50Ani.SetActive (true);
		StartCoroutine (RemoveCurrentAni (Hp50Ani));
	}

	/// <summary>
	/// Plaies the hp10 ani ani.
	/// </summary>
	public void PlayHp10AniAni ()
	{
		if (isready || isstun) {
			return;
		}
		if (isattack) {
			return;
		}
		Hp10Ani.SetActive (true);
		StartCoroutine (RemoveCurrentAni (Hp10Ani));
	}

	/// <summary>
	/// Plaies the brick rotate ani.
	/// </summary>
	public void PlayBrickRotateAni ()
	{
		BrickRotate.SetActive (true);
		StartCoroutine (RemoveCurrentAni (BrickRotate));
	}

	/// <summary>
	/// Plaies the boss stun ani.
	/// </summary>
	public void PlayBossStunAni ()
	{
		isready = false;
		// Stays true within this class, so default and HP animations remain blocked afterwards.
		isstun = true;
		if (BossStun != null) {
			BossStun.SetActive (true);
			StartCoroutine (RemoveCurrentAni (BossStun));
		}
	}

	/// <summary>
	/// Plaies the move boss start ani.
	/// </summary>
	public void PlayMoveBossStartAni ()
	{
		if (MoveBossStart != null) {
			MoveBossStart.SetActive (true);
			StartCoroutine (RemoveCurrentAni (MoveBossStart));
		}
	}

	/// <summary>
	/// Plaies the move boss end ani.
	/// </summary>
	public void PlayMoveBossEndAni ()
	{
		if (MoveBossEnd != null) {
			MoveBossEnd.SetActive (true);
			StartCoroutine (RemoveCurrentAni (MoveBossEnd));
		}
		// Started by name, so StopCoroutine with the same string can cancel it; it runs even
		// without MoveBossEnd and still goes through the flag checks in PlayDefaultAni.
		StartCoroutine ("OnDeafaultAni", 0.5f);
	}

	IEnumerator OnDeafaultAni (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		PlayDefaultAni ();
	}
}
