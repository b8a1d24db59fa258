/*
 * Relays on-screen controls to a ShankOn fighter found in the scene, and stays active only on the
 * client that owns its PhotonView. Each frame it looks up the fighter and an object tagged "ene"
 * again if either is missing, then shows or hides the Chan panel. It shows each skill button b1 to
 * b3 only once the fighter's matching timer t has reached its max. The public methods are button
 * callbacks that forward straight to the fighter and need player to be set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Ctr24 : MonoBehaviour
{
    public ShankOn player;


    public GameObject b1, b2, b3, Chan;
    GameObject En;
    float a, b, c, aMax, bMax, cMax;

    void Start()
    {
        // Deactivating the object also stops its Update, so clients that do not own it never run
        // the button logic below.
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<ShankOn>();
    }

    void Update()
    {
        if (En == null)
        {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if (player == null)
        {
            player = FindObjectOfType<ShankOn>();
        }
        // Controls are hidden while paused, with no fighter or no "ene" object, or once health is
        // at or below zero.
        if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0)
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
        if (player.t1 >= player.max1)
        {
            b1.SetActive(true);
        }
        else
        {
            b1.SetActive(false);
        }
        if (player.t2 >= player.max2)
        {
            b2.SetActive(true);
        }
        else
        {
            b2.SetActive(false);
        }
        if (player.t3 >= player.max3)
        {
            b3.SetActive(true);
        }
        else
        {
            b3.SetActive(false);
        }
    }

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
    public void fHoi()
    {
        player.HoiSkil();
    }
    public void gThoiHoi()
    {
        player.ThoiHoi();
    }
    public void hSkill1()
    {
        player.Skill1();
    }
    public void iSkill2()
    {
        player.Skill2();
    }
    public void kSkill3()
    {
        player.Skill3();
    }
   

}
