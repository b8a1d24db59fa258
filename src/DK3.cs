using UnityEngine;

public class DK3 : MonoBehaviour {
	public SanjiH player;
	public GameObject b1, b2, b3,Chan;
	private GameObject En;
	private float a, b, c;
	float aMax, bMax, cMax;

	// Use this for initialization
	void Start () {
		// Only the instance this client owns keeps the controls active, and other copies disable
		// themselves.
		if (GetComponent<NetworkView> ().isMine) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		player = FindObjectOfType<SanjiH> ();
	}

	// Update is called once per frame
	void Update () {
		// These lookups repeat each frame while null, so an opponent or fighter that appears later
		// is still picked up.
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		if (player == null) {
			player = FindObjectOfType<SanjiH> ();
		}
		// Chan hides when paused, when no "ene"-tagged opponent or no fighter exists, or when the
		// fighter's health is at or below zero.
		if (player == null||Time.timeScale == 0||En == null ||player.mau <=0) {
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
