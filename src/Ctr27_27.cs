/*
 * Runs the touch controls for one fighter. The panel stays active only where its PhotonView is
 * owned locally, and its buttons pass each press to the first DrakeOnE in the scene. Every frame
 * it toggles the control root and the three skill buttons from that fighter's health and skill
 * timers.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Ctr27_27 : MonoBehaviour
{
    public DrakeOnE player;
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

        // Start keeps running after deactivation, so the fighter lookup still happens.
        if (GetComponent<PhotonView>().isMine)
        {

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        player = FindObjectOfType<DrakeOnE>();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Retried each frame while no DrakeOnE has been found.
        if (player == null)
        {
            player = FindObjectOfType<DrakeOnE>();
        }
        // Controls hide when time is paused at timeScale 0, with no fighter or when the fighter's
        // health is zero or below.
        if (player == null || Time.timeScale == 0  || player.mau <= 0)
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
        // A skill button shows only while its timer is at or past its limit, for example t1 of 5
        // with max1 of 5.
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
    /// These handlers pass button events straight to the fighter.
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
