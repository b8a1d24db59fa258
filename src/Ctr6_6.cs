/*
 * Runs an on-screen control panel for one player. It stays active only on the client that owns its
 * PhotonView and finds a LawOnE in the scene. Each frame it hides Chan when play is paused or that
 * player has no mau left, and it shows b1–b3 once t1–t3 reach max1–max3. Each public method passes
 * one call straight to the LawOnE, so player must already be set when they run.
 */
using UnityEngine;

public class Ctr6_6 : MonoBehaviour
{
    public LawOnE player;
    public GameObject b1, b2, b3 , Chan;
    float a,b,c,aMax,bMax,cMax;
    void Start()
    {
        // On other clients the object is deactivated, which stops its Update from running there.
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        // Update retries this lookup every frame until a LawOnE exists.
        player = FindObjectOfType<LawOnE>();
    }

    void Update()
    {
        if(player == null)
        {
            player = FindObjectOfType<LawOnE>();
        }
        // Chan is hidden while the game is paused, with no player or while its mau is zero or
        // below.
        if (player == null || Time.timeScale == 0 || player.mau <= 0)
        {
            Chan.SetActive(false);
        }
        else
        {
            Chan.SetActive(true);
        }
        // This returns after Chan is hidden, so the button checks below never read a null player.
        if(player == null)
        {
            return;
        }
        // For example, with max1 at 5, b1 stays hidden while t1 is 3 and shows once t1 reaches 5.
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
        if (player.t3 >= player.max3 )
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
