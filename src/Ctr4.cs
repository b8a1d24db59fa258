/*
 * Owner-only on-screen controls for a ChopOn: each public method forwards a press to the player,
 * and Update toggles the Chan panel and the objects b1 to b3 from the player's state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Ctr4 : MonoBehaviour {
	public ChopOn player;
	public GameObject b1, b2, b3, Chan;
	float timer1, timer2, timer3;
	float timer1Max, timer2Max, timer3Max;
	GameObject En;
	// Use this for initialization
	void Start () {
		// Non-owner copies deactivate themselves, so only the owning client runs these controls.
		if (GetComponent<PhotonView> ().isMine) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	player = FindObjectOfType<ChopOn> ();
	}
	// Update is called once per frame
	void Update () {
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		// Repeated every frame until found; FindObjectOfType returns the first active ChopOn it
		// finds.
		if (player == null) {
			player = FindObjectOfType<ChopOn> ();
		}
		// Controls hide while paused, before an "ene" object or the player exists, or once the
		// player's mau reaches zero.
		if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0) {
			Chan.SetActive (false);

		} else {
			Chan.SetActive (true);
			}

		if (player == null) { return; }
		// b1 to b3 appear once the matching timer reaches its max, e.g. t1 = 5.9 with max1 = 6
		// keeps b1 hidden.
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
		player.Left ();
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
	public void fHoi(){
		player.HoiSkil ();
	}
	public void gThoiHoi(){
		player.ThoiHoi ();
	}
	public void hSkill1(){
		player.Skill1 ();
	}
	public void iSkill2(){
		player.Skill2 ();
	}
	public void kSkill3(){
		player.Skill3 ();
	}
}
