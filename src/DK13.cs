/*
 * Control panel for the CrocodiH found in the scene. It stays active only on the owning peer. Each
 * frame it finds its targets, shows Chan and the b1–b3 indicators from that object's state, and
 * forwards button calls to it.
 */
using UnityEngine;

public class DK13 : MonoBehaviour {
	public CrocodiH player;
	public GameObject b1,b2,b3;
	public GameObject Chan;
	private GameObject En;
	float a, b, c;
	float aMax, bMax, cMax;
	// Use this for initialization
	void Start () {
		// Deactivating on non-owners stops Update, so only the owner's panel is live.
		if (GetComponent<NetworkView>().isMine)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
		player = FindObjectOfType<CrocodiH>();
	}
	
	// Update is called once per frame
	void Update () {
		// Searched again every frame until an "ene" object exists; until then Chan stays hidden.
		if (En == null) {
			En = GameObject.FindGameObjectWithTag ("ene");
		}
		if (player == null) {
			player =  FindObjectOfType<CrocodiH>();
		}
		// Chan hides while paused, with no fighter, while no object is tagged "ene", or once health
		// is 0 or below.
		if ((player == null) || (Time.timeScale == 0) || (En == null) || (player.mau <= 0))  {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		// The checks below read player's timers, so they need a non-null player.
		if (player == null) { return; }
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
	/// The forwarders assume player was found; before that they would dereference null.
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
