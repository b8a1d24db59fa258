/*
 * Control panel for the AlongH character. It stays active only on the owning copy. It hides the
 * Chan buttons while paused, while no object tagged "ene" or no player exists, or once player.mau
 * is at or below zero. It shows the b1 to b3 markers when player.t1 to t3 reach max1 to max3, and
 * its button methods forward to player.
 */
using UnityEngine;
using UnityEngine.UI;

public class DK12 : MonoBehaviour {

	public AlongH player;
	public GameObject b1,b2,b3,Chan;
	GameObject En;
	float a,b,c;
	float aMax,bMax,cMax;

	// Use this for initialization
	void Start () {
		// Deactivating on non-owner copies stops Update there.
		if (GetComponent<NetworkView> ().isMine) {
			gameObject.SetActive (true);
		}else
			 gameObject.SetActive (false);

		player = FindObjectOfType<AlongH> ();

	}
	
	// Update is called once per frame
	void Update () {
		
		// Both lookups repeat every frame until they find an object.
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		if (player == null) {
			player = FindObjectOfType<AlongH> ();
		}
		if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		if (player == null) { return; }
		// For example, with max1 = 5 the marker appears 5 s after t1 was last reset.
		if (player.t1 >= player.max1) {
			b1.SetActive (true);
		} else {
			b1.SetActive (false);
		}
		if (player.t2 >= player.max2) {
			b2.SetActive (true);
		} else {
			b2.SetActive (false);
		}
		if (player.t3 >= player.max3) {
			b3.SetActive (true);
		} else {
			b3.SetActive (false);
		}
	}

	public void cLeft()
	{
		
		player.Left ();
	}
	public void cRight()
	{
		player.Right ();
	}
	public void cThoi()
	{
		player.Thooi ();
	}

	public void dJumpp()
	{
		player.JuMp ();
	}

	public void eAttackkkk()
	{
		player.ATTACKK ();
	}

	public void fSkill1()
	{
		player.Skill1 ();
	}

	public void gSkill2()
	{
		player.Skill2 ();
	}

	public void hSkill3()
	{
		player.Skill3 ();
	}
}
