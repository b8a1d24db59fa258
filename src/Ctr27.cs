/*
 * Drives the on-screen controls for one fighter. At start the panel stays active only on the
 * client that owns its PhotonView, and its buttons forward presses to the first DrakeOn found in
 * the scene. Each frame it shows or hides the control root Chan and the three skill buttons from
 * that fighter's fields.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Ctr27 : MonoBehaviour
{
    public DrakeOn player;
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
        
            // Deactivating here does not stop the rest of Start, so player is still looked up.
            if (GetComponent<PhotonView>().isMine)
            {

                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        
            player = FindObjectOfType<DrakeOn>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both lookups repeat each frame while empty, so objects that appear later are picked up.
        if (En == null)
        {
            En = GameObject.FindGameObjectWithTag("ene");
        }
        if (player == null)
        {
            player = FindObjectOfType<DrakeOn>();
        }
        // Controls hide while time is paused at timeScale 0, before the fighter or an object tagged
        // ene exists, or once the fighter's health is zero or below.
        if (player == null || Time.timeScale == 0 || En == null || player.mau<=0)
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
        // With max1 at 5, for example, b1 stays hidden until t1 reaches 5.
        if (player.t1 >= player.max1 )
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
    /// Each handler forwards one button event to the fighter with no checks of its own.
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
