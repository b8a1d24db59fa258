/*
 * Control panel for the CrocodiJ found in the scene. It is active only on the owning peer. It
 * shows Chan and the b1–b3 indicators from that fighter's state and forwards each button to the
 * matching CrocodiJ method.
 */
using UnityEngine;

public class DK13_13 : MonoBehaviour {
	public CrocodiJ player;
	public GameObject b1,b2,b3;
	public GameObject Chan;
	float a, b, c;
	float aMax, bMax, cMax;
	// Use this for initialization
	void Start () {
		if (GetComponent<NetworkView>().isMine)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
		player = FindObjectOfType<CrocodiJ>();
	}
	
	// Update is called once per frame
	void Update () {
		if (player == null) {
			player =  FindObjectOfType<CrocodiJ>();
		}
		// Chan hides while paused, with no fighter, or once mau reaches 0.
		if ((player == null) || (Time.timeScale == 0) || (player.mau <= 0))  {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		if (player == null) { return; }
		// Example: t1 = 3.2 with max1 = 5 keeps b1 hidden for 1.8 more seconds.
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
