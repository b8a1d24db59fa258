/*
 * Drives a KizaruOn fighter from on-screen buttons. Each button method forwards directly to the
 * matching method on player. Update shows b1–b3 when the player's t counters reach max1–max3, and
 * hides Chan while the game is paused, while no "ene" object or no player exists, or once the
 * player's mau is 0 or less.
 */
using UnityEngine;
public class Ctr18 : MonoBehaviour
{
    public KizaruOn player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    GameObject En;
    float a;
    float b;
    float c;
    float aMax;
    float bMax;
    float cMax;

    // Start is called before the first frame update
    void Start()
    {
        // Only the client owning this PhotonView keeps the object active; on other clients it is
        // deactivated and neither Update nor the buttons run. player is the first KizaruOn found.
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<KizaruOn>();
    }


    // Update is called once per frame
    void Update()
    {
        // Both lookups repeat every frame until they succeed.
        if(En==null)
        {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if (player == null)
        {
            player = FindObjectOfType<KizaruOn>();
        }
        if(player==null||Time.timeScale==0||En==null||player.mau<=0)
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
        // A skill button is visible once its counter reaches its max, e.g. t1 = 5 with max1 = 5,
        // and hides again when a skill start resets the counter.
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
