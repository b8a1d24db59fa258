using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Touch-button relay for the ChopOnE, mirroring Ctr4.
/// </summary>
public class Ctr4_4 : MonoBehaviour {
	public ChopOnE player;
	public GameObject b1, b2, b3, Chan;
	float timer1, timer2, timer3;
	float timer1Max, timer2Max, timer3Max;

	// Use this for initialization
	void Start () {
		// Turns itself off on clients that do not own its PhotonView.
		if (GetComponent<PhotonView> ().isMine) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		player = FindObjectOfType<ChopOnE> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) {
			player = FindObjectOfType<ChopOnE> ();
		}
		// Unlike Ctr4, this does not wait for an opponent. Controls hide only while paused, with no
		// player or at zero mau.
		if (player == null || Time.timeScale == 0  || player.mau <= 0) {
			Chan.SetActive (false);

		} else {
			Chan.SetActive (true);
		}

		if (player == null) { return; }
		// ChopOnE's skills never test their clocks, so these buttons gate the cooldowns.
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
