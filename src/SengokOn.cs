/*
 * Drives one networked fighter from button calls and physics contacts, keeping its state in public
 * flags and timers. Input methods such as Left, Right, JuMp, ATTACKK and Skill1 to Skill3 only set
 * flags or velocities. Update then advances the attack, skill, dash and hurt timers, drains health
 * while hurt, and restores speed and jump height when a skill ends. Trigger and collision
 * callbacks set the hurt, die and wall flags and push the fighter away from what hit it. The owner
 * broadcasts its animator state every frame, and every copy scales the bar tagged "Mau" to the
 * health left.
 */
using UnityEngine;
public class SengokOn : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// Held-direction flags. Left and Right set them, Thooi clears both, and Update turns them into
    /// horizontal velocity.
    /// </summary>
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    /// <summary>
    /// Ground probe point: Update tests a 0.1-radius circle around it against las to set ground.
    /// </summary>
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    public bool sk1;
    public bool sk2;
    public bool sk3;
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    /// <summary>
    /// Time since each skill last started. Skill1 to Skill3 reset these to zero, and Update
    /// advances them, three times as fast while hoi is set.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    /// <summary>
    /// Seconds that a hurt1 or hurt2 episode lasts, measured by ht1 and ht2, before hurt and die
    /// clear.
    /// </summary>
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    public bool die;
    /// <summary>
    /// Set once mau reaches zero. Nothing in this class clears it, and while it is set, taps do not
    /// count toward a dash.
    /// </summary>
    public bool chet;
    public float MauMax;
    public float mau;
    public  bool hoi;
    public bool dinh;
    /// <summary>
    /// First object tagged "ene". Until one is found, the skill timers do not advance.
    /// </summary>
    GameObject enemy;
    public GameObject MMa;
    /// <summary>
    /// Double-tap state: a first tap opens a window of tapWindow seconds, and a second tap inside
    /// it triggers a dash on the next Update.
    /// </summary>
    int tapCount  = 0;
    float tapTimer = 0;
    float tapWindow = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        // Health starts full, so the bar begins at scale 1.
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        // The bar is looked up by tag only once, and Mauu uses it every frame.
        MMa = GameObject.FindGameObjectWithTag("Mau");


    }

    // Update is called once per frame
void Update()
{
  if (enemy == null)
        {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }
        else
        {
        // The timers stay still on the frame enemy is first found, and advance by the frame time
        // after that.
        t1 = t1 + Time.deltaTime;
        t2 = t2 + Time.deltaTime;
        t3 = t3 + Time.deltaTime;

        }
        if (hoi && enemy != null)
        {
            // The recharge stance adds two more frame times, so one second of hoi raises each
            // timer by 3.
            t1 = t1 + 2 * Time.deltaTime;
            t2 = t2 + 2 * Time.deltaTime;
            t3 = t3 + 2 * Time.deltaTime;
        }


        if (mau <= 0)
        {
            chet = true;
        }


        // Every copy sends Mauu to all players each frame, and each receiver scales the bar from
        // its own copy's mau.
        GetComponent<PhotonView>().RPC("Mauu",PhotonTargets.All);
        if (GetComponent<PhotonView>().isMine)
        {
            // Only the owner reports its flags and absolute horizontal speed. This runs before
            // ground is refreshed, so the animator gets last frame's ground value.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att,sk1,sk2,sk3,hurt,die,hoi,chet, Mathf.Abs(mybody.velocity.x));
           
        }

ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

// Steering is skipped while hurt, dying or airborne against a wall, so knockback set by the
// triggers is not overwritten.
if(! hurt && !dinh &&! die)
{
    if (L)
    {
        mybody.velocity = new Vector2(-speed, mybody.velocity.y);
    }

    // If L and R are both set, R wins because it is applied last.
    if (R)
    {
        mybody.velocity = new Vector2(speed, mybody.velocity.y);
    }
}







if (ground)
{
    // Landing re-arms the air jump in JuMp.
    doubleJump = false;
}

if(att)
{
    attTimer += Time.deltaTime;
    if(attTimer > MaxAttTimer)
    {
        attTimer = 0;
        att = false;
    }
}


// A lone tap expires once tapTimer exceeds tapWindow. At 60 fps that takes 31 frames.
if(tapCount == 1)
{
    tapTimer += Time.deltaTime;
    if(tapTimer > tapWindow)
    {
        tapCount = 0;
        tapTimer = 0;
    }
}
else if(tapCount >= 2)
{
// Dash: the held direction gets 15 times speed for one frame, so speed 10 gives 150. If neither
// direction is still held, the two taps are simply discarded.
if (L)
{
    mybody.velocity = new Vector2(-15*speed, mybody.velocity.y);
}

if (R)
{
    mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
}
    tapTimer = 0;
    tapCount = 0;
    }











        // The skill roots the fighter by zeroing speed and jumpHigh, which also weakens the dash,
        // the attack lunge and knockback, since they read these values. When it ends, both return
        // to their starting values.
        if (sk1)
        {
            speed = 0;
            jumpHigh = 0;
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1)
            {
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0;
        }

        if (sk2)
        {
            speed = 0;
            jumpHigh = 0;
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1)
            {
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0;
        }

        // Skill3 lasts 8 seconds and allows walking at speed 5 but no jumping.
        if (sk3)
        {
            speed = 5;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 8)
            {
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil3 = 0;
                sk3 = false;
            }
        }
        else
        {
            demSkil3 = 0;
        }











        // A light hurt drains 1.5 health per second until ht1 passes hu1. With hu1 = 2, it costs
        // about 3 health. Recovery also clears die.
        if (hurt1)
        {
            hoi = false;
  mau -= 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;
            if (ht1 > hu1)
            {
                die = false;
                ht1 = 0;
                hurt = false;
                hurt1 = false;
            }
        }



        // A heavy hurt drains 2.5 health per second. Both kinds can run at once, draining 4 per
        // second, and whichever ends first clears hurt.
        if (hurt2)
        {
            hoi = false;
            mau -= 2.5f * Time.deltaTime;
            ht2 += Time.deltaTime;
            if (ht2 > hu2)
            {
                die = false;
                ht2 = 0;
                hurt = false;
                hurt2 = false;
            }
        }
    }

    /// <summary>
    /// Sets the bar's x scale to the fraction of health left: mau 30 of MauMax 120 gives 0.25. At
    /// zero or below, the scale is held at 0 instead of going negative.
    /// </summary>
    [PunRPC]
    void Mauu()
    {
        if (mau > 0)
        {
            MMa.transform.localScale = new Vector3(mau / MauMax, 1, 1);
        }
        else
        {
            MMa.transform.localScale = new Vector3(0, 1, 1);
        }
    }
    /// <summary>
    /// Copies the sender's flags onto this copy's animator. The parameter order must match the
    /// argument list sent in Update.
    /// </summary>
    [PunRPC]
    void Aniim(bool gr,bool at,bool s1s,bool s2s,bool s3s,bool hurtt,bool diee,bool hhoh,bool chett,float sp)
    {
                myanim.SetBool("ground",gr);
        myanim.SetBool("att",at);
        myanim.SetBool("skil1", s1s);
        myanim.SetBool("skil2", s2s);
        myanim.SetBool("skil3", s3s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("hoi", hhoh);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed",sp);
    }


    public void Left()
    {
        // The sign of the x scale is the facing that ATTACKK reads. Facing changes even while
        // hurt, but only an able fighter's taps count.
        transform.localScale = new Vector3(-4.4f,4.4f,1);
        L = true;
       if(!hurt &&! die &&! chet)
        {
            tapCount += 1;
        }
    }

    public void Right()
    {
        transform.localScale = new Vector3(4.4f, 4.4f, 1);
        R = true;
if (!hurt && !die && !chet)
        {
            tapCount += 1;
        }

    }

    /// <summary>
    /// Releasing the direction buttons clears both flags and stops horizontal motion at once.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }

    public void HoiSkil()
    {
        hoi = true;
    }

    public void ThoiHoi()
    {
        hoi = false;
    }

    /// <summary>
    /// A grounded jump and an air jump cannot both fire in one call, because both tests use the
    /// same ground value. The air jump stays spent until landing.
    /// </summary>
    public void JuMp()
    {
        if (ground)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if (!ground && !doubleJump)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }


    /// <summary>
    /// Lunges a quarter of speed in the facing direction. The att flag stays set for MaxAttTimer
    /// seconds.
    /// </summary>
    public void ATTACKK()
    {
        att = true;
        if(transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed/4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed/4, mybody.velocity.y);
        }

    }

    /// <summary>
    /// Starts only when grounded and not hurt, not in another skill and not recharging. Pressing it
    /// again during sk1 resets t1 but not the running demSkil1.
    /// </summary>
    public void Skill1()
    {
        if(!hurt && !sk3 &&! sk2 &&! hoi && ground)
        {
            t1 = 0;
            sk1 = true;
        }
    }

    public void Skill2()
    {
        if (!hurt && !sk3 && !sk1 && !hoi && ground)
        {
            t2 = 0;
            sk2 = true;
        }
    }

    public void Skill3()
    {
        if (!hurt && !sk1 && !sk2 && !hoi && ground)
        {
            t3 = 0;
            sk3 = true;
        }
    }
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Hits push the fighter away from the hitter's x position, so a fighter to the right of the
    /// hitter is pushed rightward.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau",PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // Integer Random.Range excludes the upper bound, so roll is 1 to 8. One hit in eight
            // launches the fighter (speed by jumpHigh, for example 10 by 12) and sets die. The
            // other seven push it flat at speed/2.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            }
            else
            {
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2, 0);
                }
            }
        }


        // Handled like "danh" but without the hit sound.
        if (col.tag == "da")
        {
        
            hurt = true;
            hurt1 = true;
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            }
            else
            {
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2, 0);
                }
            }
        }

        // A heavy hurt with a flat push and no launch.
        if (col.tag == "cau")
        {
        
            hurt = true;
            hurt2 = true;
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2, 0);
                }
            
        }

        // A heavy hurt that sets die but leaves the velocity unchanged.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;

        }

        if (col.tag == "bay")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }


        if(col.tag == "kik")
        {
            hurt = true;
            hurt2 = true;
            die = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }
    }

    /// <summary>
    /// Stay callbacks repeat every physics step during an overlap, so these tags keep resetting the
    /// hurt flags after Update clears them, and the health drain keeps running.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {

        if(col.tag == "box")
        {
             hurt = true;
            hurt2 = true;
            die = true;
          
        }


        
        if(col.tag == "giu")
        {
            hurt = true;
            hurt1 = true;
        }
       

        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
 // Every step inside re-applies an upward launch of twice jumpHigh, which is 24 when jumpHigh is
 // 12.
 mybody.velocity = new Vector2(0, jumpHigh*2);
        }

        if (col.tag == "cau")
        {
                   hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2, 0);
                }
        }
    }


    /// <summary>
    /// dinh marks touching a wall while airborne. Each contact's callback overwrites it, so the
    /// last contact reported in a step decides.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall" && !ground)
        {
            dinh = true;
        }
        else
        {
            dinh = false;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        // Leaving any wall clears dinh, so steering resumes.
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
      
    }
}
