/*
 * Drives a KizaruOnE fighter from on-screen buttons, forwarding each press to the matching player
 * method. Update shows b1–b3 as the player's t counters reach max1–max3, and hides Chan while
 * paused, with no player or once mau is 0 or less. Unlike Ctr18, it does not wait for an "ene"
 * object.
 */
using UnityEngine;
public class Ctr18_18 : MonoBehaviour
{
    public KizaruOnE player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    float a;
    float b;
    float c;
    float aMax;
    float bMax;
    float cMax;

    // Start is called before the first frame update
    void Start()
    {
        // The object stays active only for the owner of this PhotonView, so other clients never
        // run its Update or buttons. player is the first KizaruOnE in the scene.
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<KizaruOnE>();
    }


    // Update is called once per frame
    void Update()
    {
        // The lookup repeats every frame while player is null.
        if (player == null)
        {
            player = FindObjectOfType<KizaruOnE>();
        }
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
        // Each button appears when its counter has reached its max, e.g. t2 = 8 with max2 = 8.
        if (player.t1 >= player.max1)
        {
            b1.SetActive(true);
        }
        else b1.SetActive(false);
        if (player.t2 >= player.max2)
        {
            b2.SetActive(true);
        }
        else b2.SetActive(false);
        if (player.t3 >= player.max3)
        {
            b3.SetActive(true);
        }
        else b3.SetActive(false);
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
