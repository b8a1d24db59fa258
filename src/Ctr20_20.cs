using UnityEngine;

/// <summary>
/// Touch panel for the local player that stays active only on the client owning its PhotonView. It
/// forwards each button method to the first LuciOnE it finds, searching again while none is held.
/// Each frame it shows the skill buttons whose clock t1 to t3 has reached max1 to max3, and hides
/// Chan while the game is paused, with no player or once mau is zero or below.
/// </summary>
public class Ctr20_20 : MonoBehaviour
{
    public LuciOnE player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    float timer1;
    float timer2;
    float timer3;
    float timer1Max;
    float timer2Max;
    float timer3Max;
    // Use this for initialization
    void Start()
    {
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivating here stops Update on non-owning clients.
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<LuciOnE>();
    }

    // Update is called once per frame
    void Update()
    {

        if (player == null)
        {
            player = FindObjectOfType<LuciOnE>();
        }
        // Unlike the other panel, this does not wait for an enemy object before showing Chan.
        if (player == null || Time.timeScale == 0f || player.mau <= 0f)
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
        // For example, with max2 = 8, b2 stays hidden until t2 reaches 8.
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
