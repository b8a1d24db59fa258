/*
 * Forwards UI button calls to the first SaboOn found in the scene, and shows each skill button b1
 * to b3 only once that player's matching t counter reaches its max. Chan is shown only while time
 * runs, an "ene" object and the player exist and player.mau is above zero. The panel stays active
 * only on the client that owns its PhotonView.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ctr17 : MonoBehaviour {
    public SaboOn player;
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject Chan;
    private float a, b, c;
    private float aMax, bMax, cMax;
    GameObject En;

    // Use this for initialization
    void Start () {
        // A copy owned by another client disables itself, so only the local player gets controls.
        if (GetComponent<PhotonView>().isMine == true)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        player = FindObjectOfType<SaboOn>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Both lookups are retried each frame while empty, so an object that appears later is
        // still picked up.
        if (En==null)
        {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if(player==null)
        {
            player = FindObjectOfType<SaboOn>();
        }
        if(player==null || Time.timeScale==0 || En==null|| player.mau<=0)
        {
            Chan.SetActive(false);
        }
        else
        {
            Chan.SetActive(true);
        }
       
        if(player==null)
        {
            return;
        }
        //bool skill 1
        if (player.t1 >= player.max1)
        {
            // Each button is visible from the moment its counter reaches its max: with max1 = 5,
            // b1 shows once t1 >= 5.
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
