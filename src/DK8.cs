/*
 * Runs the on-screen controls for a RobinHo fighter, but only on the client that owns it. Start
 * switches the whole object off on any peer whose NetworkView is not its own, so Update and the
 * callbacks run only for the owner. Each frame Update finds the fighter and an object tagged
 * "ene", toggles the Chan group, and shows b1, b2 and b3 while t1, t2 and t3 have reached max1,
 * max2 and max3. The public methods are UI callbacks that pass straight through to the fighter's
 * movement, attack and skill methods.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Advertisements;
using System.Security.Cryptography;


public class DK8 : MonoBehaviour {
    public RobinHo player;
    public GameObject b1,b2,b3;
    public GameObject Chan;
    GameObject En;
    float a;
    float b;
    float c;
    float aMax;
    float bMax;
    float cMax;
    void Start () {
        // An inactive object gets no more Update calls, so on a non-owner this controller stays
        // dormant.
        if (GetComponent<NetworkView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        player = FindObjectOfType<RobinHo>();
    }
	
	void Update () {
      
        if (En == null) {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if (player == null) {
            player = FindObjectOfType<RobinHo>();
        }
        // Controls hide while paused, until the fighter and an opponent tagged "ene" exist, and
        // once health reaches zero.
        if (player == null || Time.timeScale == 0 || En == null ||player.mau<=0)
        {
            Chan.SetActive(false);
        }
        else {
            Chan.SetActive(true);
        }
        if (player == null)
        {
            return;
        }
        // Example: with max1 = 5, b1 reappears once t1 has grown 5 seconds past the 0 that Skill1
        // set it to.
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
