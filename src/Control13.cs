/*
 * Control panel for the Crocodil character. It hides Chan only while Time.timeScale is 0 and shows
 * a skill marker once that skill's counter reaches its maximum. It forwards each button to player,
 * including the HoiSkil and ThoiHoi pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control13 : MonoBehaviour {

	public Crocodil player;
	public GameObject b1,b2,b3,Chan;
	float a,b,c;
	float aMax,bMax,cMax;

	// Use this for initialization
	void Start () {

		// This lookup happens only once with no retry, so a Crocodil must already exist when Start
		// runs.
		player = FindObjectOfType<Crocodil> ();

	}
	
	// Update is called once per frame
	void Update () {
		// There is no ownership or health check here, unlike the other panels.
		if (Time.timeScale == 0) {
			Chan.SetActive (false);
		} else {
			Chan.SetActive (true);
		}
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
	public void fHoi()
	{
		player.HoiSkil ();
	}

	public void gThoiHoi()
	{
		player.ThoiHoi ();
	}
	public void hSkill1()
	{
		player.Skill1 ();
	}
	public void iSkill2()
	{
		player.Skill2 ();
	}
	public void kSkill3()
	{
		player.Skill3 ();
	}
}
