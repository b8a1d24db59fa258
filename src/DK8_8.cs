/*
 * Runs the on-screen controls for a RobinJo fighter on the owning client. Start leaves the object
 * active only where its NetworkView is its own, and elsewhere it stops updating. Each frame Update
 * looks up the fighter if needed, toggles the Chan group, and shows b1, b2 and b3 while t1, t2 and
 * t3 have reached max1, max2 and max3. The public methods pass UI events to the fighter.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Advertisements;
using System.Security.Cryptography;

public class DK8_8 : MonoBehaviour {
    public RobinJo player;
    public GameObject b1, b2, b3;
    public GameObject Chan;
    float a;
    float b;
    float c;
    float aMax;
    float bMax;
    float cMax;
    void Start () {
        if (GetComponent<NetworkView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        player = FindObjectOfType<RobinJo>();
    }
	
	void Update () {
      

        if (player == null) {
            player = FindObjectOfType<RobinJo>();
        }
        // Controls hide while paused, while no fighter exists and once health reaches zero.
        if (player == null || Time.timeScale == 0 || player.mau <= 0)
        {
            Chan.SetActive(false);
        }
        else {
            Chan.SetActive(true);
        }
        // Past this point player is non-null, so reading the timers below cannot throw.
        if (player == null)
        {
            return;
        }
        if (player.t1 >= player.max1 )
        {
            b1.SetActive(true);
        }
        else
        {
            b1.SetActive(false);
        }
        if (player.t2 >= player.max2 )
        {
            b2.SetActive(true);
        }
        else
        {
            b2.SetActive(false);
        }
        if (player.t3 >= player.max3 )
        {
            b3.SetActive(true);
        }
        else
        {
            b3.SetActive(false);
        }




    }
    /// <summary>
    /// Each callback needs player to be set already, by Start or by an earlier Update.
    /// </summary>
    public void cLeft()
    {

       player.Left();
       
    }
    public void cRight()
    {
      
        player.Right();
      
    }
    public void cThoi()
    {
        


        player.Thooi();
    }
    public void dJumpp()
    {
       

        player.JuMp();
    }
    public void eAttackkkk()
    {
       

        player.ATTACKK();
    }
    public void fSkill1()
    {
    
        player.Skill1();
    }
    public void gSkill2()
    {
      
        player.Skill2();
    }
    public void hSkill3()
    {
      
        player.Skill3();
    }
}
