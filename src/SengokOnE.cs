/*
 * This is the same fighter controller as SengokOn, but it drives the health bar tagged "Mau1". Its
 * skill timers advance every frame without waiting for an "ene" object. Input methods set flags
 * and velocities, and Update turns those into movement, skill windows, dashes and the health
 * drain. Contact callbacks set hurt, die and wall state and apply knockback. The owner replicates
 * its animator flags through an RPC, and every copy asks all players each frame to redraw the bar.
 */
using UnityEngine;
public class SengokOnE : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// Held-direction flags, set by Left and Right and cleared by Thooi.
    /// </summary>
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    /// <summary>
    /// Skill-active flags. Each of the Skill1 to Skill3 methods refuses to start while either of
    /// the other two is set.
    /// </summary>
    public bool sk1;
    public bool sk2;
    public bool sk3;
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    /// <summary>
    /// Time spent in the current light or heavy hurt episode, compared against hu1 or hu2.
    /// </summary>
    float ht1;
    float ht2;
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    public bool hoi;
    /// <summary>
    /// True while touching a wall in the air. Horizontal steering is blocked while it is set.
    /// </summary>
    public bool dinh;
    GameObject enemy;
    public GameObject MMa;
   /// <summary>
   /// Counts taps. The count reaching 2 inside tapWindow seconds triggers one dash.
   /// </summary>
   int tapCount  = 0;
    float tapTimer = 0;
    float tapWindow = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        // The bar for this fighter is tagged "Mau1" rather than "Mau".
        MMa = GameObject.FindGameObjectWithTag("Mau1");


    }

    // Update is called once per frame
void Update()
{
        // The timers start counting from the first frame. Each Skill call resets only its own
        // timer.
        t1 = t1 + Time.deltaTime;
        t2 = t2 + Time.deltaTime;
        t3 = t3 + Time.deltaTime;

        if (hoi)
        {
            // Recharging makes the timers grow by 3 per second in total.
            t1 = t1 + 2 * Time.deltaTime;
            t2 = t2 + 2 * Time.deltaTime;
            t3 = t3 + 2 * Time.deltaTime;
        }


        if (mau <= 0)
        {
            chet = true;
        }


        // Each receiver redraws the bar from its own copy's mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        if (GetComponent<PhotonView>().isMine)
        {
            // The owner's state drives every copy's animator. The ground value sent here is from
            // the previous frame, because the ground check runs next.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

// Input velocity is applied only when the fighter can act, so hits and wall contact keep the
// velocity set elsewhere.
if(! hurt && !dinh &&! die)
{
    if (L)
    {
        mybody.velocity = new Vector2(-speed, mybody.velocity.y);
    }

    if (R)
    {
        mybody.velocity = new Vector2(speed, mybody.velocity.y);
    }
}







if (ground)
{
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
// A dash multiplies speed by 15, so speed 10 gives 150 for one frame, and it then clears the tap
// state.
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











        // During Skill1 the fighter cannot move or jump. After just over 1 second, speed and
        // jumpHigh return to their starting values.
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

        // Skill3 slows the fighter to speed 5 for 8 seconds, with no jumping.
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











        // A light hurt cancels the recharge stance and drains 1.5 health per second for hu1
        // seconds.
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



        // A heavy hurt drains 2.5 health per second for hu2 seconds. When either kind ends, it
        // clears hurt and die.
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
    /// Bar width follows mau / MauMax, so 60 of 120 gives 0.5, and it is held at 0 once health runs
    /// out.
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
    /// Invoked on every copy through the owner's RPC, so the argument order must match the call in
    /// Update.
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

    /// <summary>
    /// Turning left flips the sprite with a negative x scale. A tap counts only when the fighter is
    /// not hurt, dying or dead.
    /// </summary>
    public void Left()
    {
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
    /// Releasing the buttons stops horizontal motion and clears both held directions.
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
    /// A jump from the ground uses jumpHigh, and one more jump is allowed in the air until landing
    /// clears doubleJump.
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
    /// The small forward lunge follows the x-scale facing, and att times out after MaxAttTimer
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
    /// Skill1 starts only on the ground and outside other skills, hurt and recharge. Starting it
    /// zeroes t1.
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
    /// <summary>
    /// Plays this copy's AudioSource. The owner's "danh" hit sends it to all players.
    /// </summary>
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// All knockback points away from the collider's x position.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // roll ranges over 1 to 8, so one hit in eight becomes a launch with die set, and the
            // rest push flat at half speed.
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

        // A heavy hurt with a flat sideways push only.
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

        // A heavy hurt that sets die without moving the fighter.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;

        }

        // "bay" and "kik" always launch the fighter. They differ only in whether the light or the
        // heavy hurt is set.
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
    /// These run on every physics step while the fighter overlaps, so the hurt state and the health
    /// drain persist for as long as it stays inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {

        if(col.tag == "box")
        {
             hurt = true;
            hurt2 = true;
            die = true;
          
        }


        
        // While inside, the light hurt keeps being re-armed without any push.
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
 // Every step inside launches the fighter straight up at twice jumpHigh.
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
    /// The last contact reported in a step decides dinh, because each callback overwrites it.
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
        // Leaving a wall clears dinh so steering resumes.
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
      
    }
}
