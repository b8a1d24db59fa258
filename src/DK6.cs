/*
 * Relays UI button presses to a ChopeH fighter and shows the controls only for the owning peer.
 * Update keeps looking up the fighter and an object tagged ene. It hides Chan while either is
 * missing, while the game is paused, or once the fighter's mau is gone. Each skill button b1..b3
 * appears once its counter reaches its max.
 */
using UnityEngine;

public class DK6 : MonoBehaviour {
	public ChopeH player;
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject Chan;
	private GameObject En;
	float a,b,c,aMax,bMax,cMax;
	void Start () {
		// On non-owner peers this deactivates its own object, which stops Update and keeps these
		// controls hidden there.
		if (GetComponent<NetworkView> ().isMine == true) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		player = FindObjectOfType<ChopeH>();
	}

	// Update is called once per frame
	void Update () {
		// Both lookups repeat each frame until found, so the controls can appear after the fighter
		// or the enemy spawns.
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		if (player == null) {
			player = FindObjectOfType<ChopeH>();
		}

		// Controls hide while paused, before an "ene" object or the fighter exists, or once mau is
		// gone.
		if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}

		if (player == null) { return; }
		// Example: t2 = 4 with max2 = 4 shows b2, since the comparison is inclusive.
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
	public void cLeft(){
		player.Left();
	}
	public void cRight(){
		player.Right ();
	}
	public void cThoi(){
		player.Thooi ();
	}
	public void dJumpp(){
		player.JuMp ();
	}
	public void eAttackkkk(){
		player.ATTACKK ();
	}
	public void fSkill1(){
		player.Skill1 ();
	}
	public void gSkill2(){
		player.Skill2 ();
	}
	public void hSkill3(){
		player.Skill3 ();
	}
}
