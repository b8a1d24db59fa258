/*
 * Links on-screen buttons to the AceJ fighter. Each public handler calls one AceJ method, and
 * Update toggles the Chan group and skill buttons b1 to b3 each frame from the fighter's state.
 * Start deactivates this object unless its NetworkView is owned locally, and Update retries the
 * fighter lookup while none is found.
 */
using UnityEngine;

public class DK10_10 : MonoBehaviour
{
	public AceJ player;
	public GameObject b1;
	public GameObject b2;
	public GameObject b3;
	public GameObject Chan;
	float a, b, c,aMax,bMax,cMax;
	// Use this for initialization
	void Start ()
	{
		if (GetComponent<NetworkView> ().isMine) {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
		player = FindObjectOfType<AceJ> ();

		
		
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (player == null) {
			player = FindObjectOfType<AceJ> ();
		}
		// No opponent check, unlike DK10: controls hide only while paused, with no fighter or at 0
		// health.
		if (player == null || Time.timeScale == 0 || player.mau <= 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
		if (player == null) { return; }
		// b1 to b3 are shown while t1 to t3 are at or above max1 to max3, so with max3 = 0, b3 is
		// always shown.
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
