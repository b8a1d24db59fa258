/*
 * Button panel that exists only for the player owning its PhotonView. It finds the first MihawkOn
 * in the scene and forwards each button to it. Every frame it hides the control area Chan while
 * the game is paused, while no object tagged ene or no fighter exists, or once the fighter's
 * health is gone.
 * Each skill button b1 to b3 is shown only while the matching clock t1 to t3 has reached max1 to
 * max3.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr12 : MonoBehaviour {
	public MihawkOn player;

	public GameObject b1;
	public GameObject b2;
	public GameObject b3;

	public GameObject Chan;

	GameObject En;
	// Use this for initialization

	float a;
	float b;
	float c;
	float aMax;
	float bMax;
	float cMax;
	void Start () {
		if (GetComponent<PhotonView> ().isMine) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		player = FindObjectOfType<MihawkOn>();
	}
	
	// Update is called once per frame
	void Update () {
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		// The lookups run again each frame, so a fighter or opponent that appears after Start is
		// still found.
		if (player == null) {
			player = FindObjectOfType<MihawkOn>();
		}
		if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0) {
			Chan.SetActive(false);
		} else {
			Chan.SetActive(true);
		}
		if (player == null) { return; }
		if (player.t1 >= player.max1) {
			b1.SetActive(true);
		}else {
			b1.SetActive(false);
		}
		if (player.t2 >= player.max2) {
			b2.SetActive(true);
		} else {
			b2.SetActive(false);
		}
		if (player.t3 >= player.max3) {
			b3.SetActive(true);
		} else {
			b3.SetActive(false);
		}


	}


	public void cLeft(){
		player.Left();
	}


	public void cRight(){
		player.Right();
	}
	public void cThoi(){
		player.Thooi();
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
