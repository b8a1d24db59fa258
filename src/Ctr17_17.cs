/*
 * Forwards UI button presses to the first SaboOnE found, and shows b1 to b3 once the player's t1 to
 * t3 reach max1 to max3. Chan stays visible while time runs, player exists and player.mau is above
 * zero; no opponent check is made. Only the PhotonView owner keeps this object active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr17_17 : MonoBehaviour
{
    public SaboOnE player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    private float a, b, c;
    private float aMax, bMax, cMax;

    // Use this for initialization
    void Start()
    {
        // Copies not owned here deactivate in Start, leaving one working panel per client.
        if (GetComponent<PhotonView>().isMine == true)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        player = FindObjectOfType<SaboOnE>();
    }

    // Update is called once per frame
    void Update()
    {
        // player is looked up again every frame while it is null.
        if (player == null)
        {
            player = FindObjectOfType<SaboOnE>();
        }
        // Chan hides when timeScale is 0, player is null or player.mau is at or below zero.
        if (player == null || Time.timeScale == 0 || player.mau <= 0)
        {
            Chan.SetActive(false);
        }
        else
        {
            Chan.SetActive(true);
        }
     
        if (player == null)
        {
            return;
        }
        //bool skill 1
        if (player.t1 >= player.max1)
        {
            // Ready means t1 >= max1, so equal values already show b1.
            b1.SetActive(true);
        }
        else
        {
            b1.SetActive(false);
        }
        //bool skill 2
        if (player.t2 >= player.max2)
        {
            b2.SetActive(true);
        }
        else
        {
            b2.SetActive(false);
        }
        //bool skill 3
        if (player.t3 >= player.max3)
        {
            b3.SetActive(true);
        }
        else
        {
            b3.SetActive(false);
        }

    }
    //CONTROL GAME
    //SANG TRAI

    public void cLeft()
    {
        player.Left();

    }
    ////SANG PHAI

    public void cRight()
    {
        player.Right();
    }

    ////THOI
    public void cThoi()
    {
        player.Thooi();
    }
    ////JUMP
    public void dJumpp()
    {
        player.JuMp();
    }
    ////attack
    public void eAttackkkk()
    {
        player.ATTACKK();
    }
    ////hoi
    public void fHoi()
    {
        player.HoiSkil();
    }
    ////thoi hoi
    public void gThoiHoi()
    {
        player.ThoiHoi();
    }
    ////1
    public void hSkill1()
    {
        player.Skill1();
    }
    ////2
    public void iSkill2()
    {
        player.Skill2();
    }
    ////3
    public void kSkill3()
    {
        player.Skill3();
    }
}
