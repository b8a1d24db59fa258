/*
 * Mirrors a MarcoOnE fighter's state onto UI objects for the local owner and forwards calls to it.
 * Start leaves the object active only when its PhotonView is owned locally, so Update runs only
 * there. Each frame Update finds the fighter if needed, toggles Chan, and shows b1, b2 and b3 when
 * the matching t counter reaches its max. Each public method passes one call straight to player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr23_23 : MonoBehaviour
{
    public MarcoOnE player;

    public GameObject b1;
    public GameObject b2;
    public GameObject b3;

    public GameObject Chan;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

        // Update retries this lookup every frame while it returns null.
        player = FindObjectOfType<MarcoOnE>();
    }

    float a;
    float b;
    float c;

    float aMax;
    float bMax;
    float cMax;

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = FindObjectOfType<MarcoOnE>();
        }

        // Chan is hidden while the game is paused, with no fighter or once the fighter's mau is
        // zero or below.
        if (player == null || Time.timeScale == 0 || player.mau <= 0)
        {
            Chan.SetActive(false);
        }
        else
        {
            Chan.SetActive(true);
        }

        
        // Without a fighter, the b objects keep whatever state they last had.
        if (player == null)
        {
            return;
        }
        // A b object is shown once its counter reaches the maximum: t1 2.5 with max1 3 hides b1,
        // and 3 or more shows it.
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

    /// <summary>
    /// Each handler calls straight through to player, so a fighter must have been found first.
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
