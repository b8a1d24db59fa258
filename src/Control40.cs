/*
 * Connects UI buttons to the fighter found in the scene. Each public method forwards one call to
 * the Kidd. Update shows b1, b2 and b3 only while the matching t counter has reached its max, and
 * hides Chan while Time.timeScale is 0.
 */
using UnityEngine;

public class Control40 : MonoBehaviour {
    public Kidd player;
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

	void Start () {
        // This replaces any inspector assignment with the first Kidd found. If none exists, player
        // is null and every Update member access on it throws.
        player = FindObjectOfType<Kidd>();
	}
	
	void Update () {
        


        
            if (Time.timeScale == 0)
            {
                Chan.SetActive(false);
            }
            else
            {
                Chan.SetActive(true);
            }
        

        // Equality counts as ready, so a counter exactly at its max already shows its button.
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
