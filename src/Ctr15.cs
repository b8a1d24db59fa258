/*
 * Shows the local player's on-screen controls and forwards each button handler to the matching
 * KuznOn method. Each frame it looks up a KuznOn and an object tagged "ene", toggles the panel
 * Chan, and shows each skill button b1 to b3 once the matching counter has reached its max. Start
 * deactivates the object unless this client owns its PhotonView.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr15 : MonoBehaviour {
    public  KuznOn player;

    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    
    public GameObject Chan;

    private GameObject En;

    private float timerA;
    private float timerB;
    private float timerC;
    private float aMax;
    private float bMax;
    private float cMax;

    void Start()
    {
        // A deactivated object gets no Update calls, so none of the logic below runs on a copy
        // this client does not own.
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<KuznOn>();
        
    }
    void Update()
    {
        if(En == null)
        {
            // Searched again on every frame while null, because FindGameObjectWithTag returns null
            // when no active object carries the tag.
            En = GameObject.FindGameObjectWithTag("ene");
        }
        
        if (player == null)
        {
            player = FindObjectOfType<KuznOn>();
        }
        // The controls are hidden while the game is paused, before an "ene" object or the player
        // exists, or once the player's health reaches 0.
        if (player == null || Time.timeScale == 0 || En == null || player.mau <= 0)
        {
            Chan.SetActive(false);
        }
        else
        {
            Chan.SetActive(true);
        }
        // Returns here so the button checks below never read from a player that does not exist.
        if (player == null)
        {
            return;
        }
        // A button shows only once its counter reaches its maximum: with max1 = 3, t1 = 2.9 hides
        // b1 and t1 = 3 shows it.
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
