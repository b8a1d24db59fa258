/*
 * Runs the on-screen controls for the fighter owned by this client. It stays active only where its
 * PhotonView is mine, and finds the KumaOn player and an object tagged "ene". Each frame it hides
 * the Chan panel while time is paused, while no "ene" object or no player exists, or while
 * player.mau is zero or less. It shows each skill button b1–b3 once player.tN reaches player.maxN.
 * The public methods are button handlers that pass straight through to the player.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
 
public class Ctr9 : MonoBehaviour {
 
	public KumaOn player;

	public GameObject b1,b2,b3,Chan;
	private GameObject En;
	private float a,b,c,aMax,bMax,cMax;

	void Start () {

		if (GetComponent<PhotonView>().isMine)
			{
				gameObject.SetActive(true);	
			}	
			else
			{
				gameObject.SetActive(false);
			}

		player = FindObjectOfType<KumaOn>();
	}

	void Update () {

		// The search repeats every frame until it finds the object, so an object tagged after
		// Start is still picked up.
		if(En == null)
		{
			En = GameObject.FindGameObjectWithTag("ene");
		}

		if(player == null)
		{
			player = FindObjectOfType<KumaOn>();
		}

		if(player == null || Time.timeScale == 0 || En == null || player.mau <= 0)
		{
			Chan.SetActive(false);
		}
		else
		{
			Chan.SetActive(true);
		}

		if(player == null)
		{
			return;
		}
		if(player.t1 >= player.max1) 
		{
			b1.SetActive(true);
		}
		else
		{
			b1.SetActive(false);
		}

		if(player.t2  >= player.max2) 
		{
			b2.SetActive(true);
		}
		else
		{
			b2.SetActive(false);
		}

		if(player.t3  >= player.max3) 
		{
			b3.SetActive(true);
		}
		else
		{
			b3.SetActive(false);
		}

	}
 
	public void cLeft () {
		player.Left();
	}

	public void cRight () {
		player.Right();
	}

	public void cThoi () {
		player.Thooi();
		
	}

	public void dJumpp () {
		player.JuMp();
		
	}

	public void eAttackkkk () {
		player.ATTACKK();

	}

	public void fHoi () {
		player.HoiSkil();

	}

	public void gThoiHoi () {
		player.ThoiHoi();

	}

	public void hSkill1 () {
		player.Skill1();

	}

	public void iSkill2 () {
		player.Skill2();

	}

	public void kSkill3 () {
		player.Skill3();

	}
 
}
