/*
 * Control panel for the AlongJ character, without the enemy check. It hides Chan while paused, with
 * no player or once mau is at or below zero. It shows each skill marker when that skill's counter
 * reaches its maximum and forwards button presses to player.
 */
using UnityEngine;
using UnityEngine.UI;

public class DK12_12 : MonoBehaviour {

	public AlongJ player;
	public GameObject b1,b2,b3,Chan;
	float a,b,c;
	float aMax,bMax,cMax;

	// Use this for initialization
	void Start () {
		if (GetComponent<NetworkView> ().isMine) {
			gameObject.SetActive (true);
		}else
			 gameObject.SetActive (false);
		// This takes the first AlongJ found, and Update retries while none exists.
		player = FindObjectOfType<AlongJ> ();

	}
	
	// Update is called once per frame
	void Update () {
		
		if (player == null) {
			player = FindObjectOfType<AlongJ> ();
		}
		if (player == null || Time.timeScale == 0 || player.mau <= 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		if (player == null) { return; }
		// AlongJ.Skill1 zeroes t1, so b1 hides at once. With max1 = 3 it returns 3 s later.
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

	/// <summary>
	/// AlongJ.Left and Right set flags that persist until Thooi, so movement continues until cThoi
	/// is called.
	/// </summary>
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
