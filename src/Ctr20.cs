using UnityEngine;

/// <summary>
/// Touch panel for the local player. It stays active only on the client that owns its PhotonView,
/// finds a LuciOn in the scene, and forwards each button method to the matching method there. Each
/// frame it shows the skill buttons whose clock t1 to t3 has reached max1 to max3. It hides Chan
/// while paused, while no "ene"-tagged object or no player exists, or once the player's mau is
/// zero or below.
/// </summary>
public class Ctr20 : MonoBehaviour {
    public LuciOn player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    GameObject En;
    float timer1;
    float timer2;
    float timer3;
    float timer1Max;
    float timer2Max;
    float timer3Max;
	// Use this for initialization
	void Start () {
        if (GetComponent<PhotonView>().isMine)
        {
            // Deactivating here stops Update on clients that do not own this view.
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<LuciOn>();
    }
	
	// Update is called once per frame
	void Update () {
        // The enemy object is searched for every frame until one is found, then cached.
        if (En == null)
        {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if (player == null)
        {
            player = FindObjectOfType<LuciOn>();
        }
        if (player == null || Time.timeScale == 0f || En == null || player.mau <= 0f)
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
        // For example, with max1 = 5, b1 appears once t1 reaches 5 after its reset.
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
