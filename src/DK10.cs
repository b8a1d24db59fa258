/*
 * Links on-screen buttons to the AceH fighter. Each public handler forwards to one AceH method,
 * and Update shows or hides the Chan group and skill buttons b1 to b3 every frame. In Start the
 * object deactivates itself unless its NetworkView is owned locally, and Update looks up the
 * fighter and the ene object again while either is missing.
 */
using UnityEngine;

public class DK10 : MonoBehaviour
{
	public AceH player;
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject Chan;
	GameObject En;
	float a, b, c,aMax,bMax,cMax;
	// Use this for initialization
	void Start ()
	{
		if (GetComponent<NetworkView> ().isMine) {
			 gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
		player = FindObjectOfType<AceH> ();

		
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		if (player == null) {
			player = FindObjectOfType<AceH> ();
		}
		// Controls are hidden while paused, before an "ene" object or the fighter exists, or once
		// health reaches 0.
		if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		if (player == null) { return; }
		// Each button shows once its timer reaches its max, so with max1 = 5, b1 returns 5 s after
		// Skill1.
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

	public void cLeft ()
	{
		player.Left ();
	}

	public void cRight ()
	{
		player.Right ();
	}

	public void cThoi ()
	{
		player.Thooi ();
	}

	public void dJumpp ()
	{
		player.JuMp ();
	}

	public void eAttackkkk ()
	{
		player.ATTACKK ();
	}

	public void fSkill1 ()
	{
		player.Skill1 ();
	}

	public void gSkill2 ()
	{
		player.Skill2 ();
	}

	public void hSkill3 ()
	{
		player.Skill3 ();
	}
}
