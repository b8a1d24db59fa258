/*
 * Works like the other control panel but drives a KumaOnE player and skips the opponent check. It
 * stays active only on the owning client. Each frame it hides Chan while paused, with no player or
 * while player.mau is zero or less, and shows each skill button once player.tN reaches player.maxN.
 * Its public button handlers forward straight to the player.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
 
public class Ctr9_9 : MonoBehaviour {

	public KumaOnE player;

	public GameObject b1,b2,b3,Chan;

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

		player = FindObjectOfType<KumaOnE>();
	}

	void Update () {

		// The player is looked up again whenever the reference is lost, so a fighter spawned after
		// Start is still found.
		if(player == null)
		{
			player = FindObjectOfType<KumaOnE>();
		}

		if(player == null || Time.timeScale == 0 || player.mau <= 0)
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
