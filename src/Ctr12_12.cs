/*
 * Owner-only button panel for the first MihawkOnE in the scene, forwarding each button press to
 * that fighter. Each frame it hides the control area Chan while paused, with no fighter or once the
 * fighter's health is gone, with no check for an opponent. Each skill button b1 to b3 shows only
 * while the matching clock has reached its max value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr12_12 : MonoBehaviour {
	public MihawkOnE player;
	
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	
	
	public GameObject Chan;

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
		player = FindObjectOfType<MihawkOnE>();
	}
	
	// Update is called once per frame
	void Update () {
		// Repeating the lookup lets a fighter created after Start still be found.
		if (player == null) {
			player = FindObjectOfType<MihawkOnE>();
		}
		if (player == null || Time.timeScale == 0 || player.mau <= 0) {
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
