using UnityEngine;

public class DK3_3 : MonoBehaviour {

	public SanjiJ player;
	public GameObject b1, b2, b3,Chan;
	// Use this for initialization
	void Start () {
		// Only the owning client keeps these controls active, and remote copies disable themselves
		// in Start.
		if (GetComponent<NetworkView> ().isMine) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}

		player = FindObjectOfType<SanjiJ> ();
	}

	// Update is called once per frame
	void Update () {
		// The fighter is looked up again each frame while null. Chan does not wait for an opponent
		// here; it hides only when paused, with no fighter or when health is at or below zero.
		if (player == null) {
			player = FindObjectOfType<SanjiJ> ();
		}


		if (player == null || Time.timeScale == 0 ||player.mau <=0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}


		if (player == null) { return; }
		if (player.t1 >= player.max1) {
			b1.SetActive (true);
		}
		else {
			b1.SetActive (false);
		}

		if (player.t2 >= player.max2) {
			b2.SetActive (true);
		}
		else {
			b2.SetActive (false);
		}

		if (player.t3 >= player.max3) {
			b3.SetActive (true);
		}
		else {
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
