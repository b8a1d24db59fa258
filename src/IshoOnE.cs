/*
 * Runs one networked fighter. The public button methods only set direction, jump, attack, skill
 * and hoi flags or velocity, and Update turns those flags into motion, a double-tap dash, timed
 * skill locks and hurt states that drain mau. Trigger and collision callbacks raise hurt, die and
 * dinh, which Update clears on timers. Every copy sends Mauu each frame to scale the bar tagged
 * "Mau1", while only the owning copy sends Aniim so all clients show its animator state. Cooldown
 * counters t1 to t3 advance from the first frame.
 */
using UnityEngine;

public class IshoOnE : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    public bool sk1, sk2, sk3;

    public float demSkil1, demSkil2, demSkil3;
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    public bool hurt;
    public bool hurt1, hurt2;
    public float hu1, hu2;
    /// <summary>
    /// ht1 and ht2 are the running times of hurt1 and hurt2, compared against the limits hu1 and
    /// hu2.
    /// </summary>
    float ht1, ht2;

    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    public bool hoi;
    public bool dinh;
    GameObject enemy;
    public GameObject MMa;

    int tapCount;
    float tapTimer;
    private float tapWindow = 0.5f;

    // Use this for initialization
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
        MMa = GameObject.FindGameObjectWithTag("Mau1");
    }

    // Update is called once per frame
    void Update()
    {
        
        // All three cooldown counters grow by frame time from the start; nothing here caps them,
        // so they keep rising past max1 to max3.
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
        // hoi adds twice the frame time on top, so the counters run at three times normal speed.
        if (hoi == true)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }
        // chet is only ever set in this class, never cleared.
        if (mau <= 0)
        {
            chet = true;
        }
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner reports its flags and horizontal speed; Aniim writes them into the
        // animator on every client.
        if (GetComponent<PhotonView>().isMine == true)
        {
        //Animator
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }
       
            ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
      
        // Input velocity is skipped while hurt, die or dinh is set, so held buttons don't
        // overwrite knock-back or wall contact.
        if (hurt == false && dinh == false && die==false)
        {
            if (L == true)
            {
                mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            }
            if (R == true)
            {
                mybody.velocity = new Vector2(speed, mybody.velocity.y);
            }
        }
        // Touching ground restores the air jump used in JuMp.
        if (ground == true)
        {
            doubleJump = false;
        }
        //Timer of attack
        if (att == true)
        {
            // att stays on for MaxAttTimer seconds after ATTACKK, then the timer resets for the
            // next attack.
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        if (tapCount == 1)
        {
            tapTimer += Time.deltaTime;
            if (tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
        }
        else if (tapCount >= 2)
        {
            // A second Left or Right press within tapWindow seconds of the first gives one frame at 15
            // times speed in the held direction, then tapCount and tapTimer reset; if the window lapses first, tapCount
            // drops back to 0.
            if (L == true)
            {
                mybody.velocity = new Vector2(-15f * speed, mybody.velocity.y);
            }
            if (R == true)
            {
                mybody.velocity = new Vector2(15f * speed, mybody.velocity.y);
            }
            tapTimer = 0;
            tapCount = 0;
        }

        //Skils
        //Skils 1
        if (sk1 == true)
        {
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1f)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0f;
        }
        //Skils 2
        if (sk2 == true)
        {
            // Skill 2 snaps y to -3.8 in one call each frame (MoveTowards with a 1000 step), and
            // zero speed and jumpHigh freeze movement and jumps for one second; afterwards they
            // get back the values they held at Start.
            transform.position = Vector3.MoveTowards(transform.position,
          new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);

            speed = 0;
            jumpHigh = 0;
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1f)
            {
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0f;
        }
        //Skil 3
        if (sk3 == true)
        {
            transform.position = Vector3.MoveTowards(transform.position,
          new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            // Skill 3 keeps the same lock for two seconds.
            if (demSkil3 > 2f)
            {
                transform.position = Vector3.MoveTowards(transform.position,
              new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil3 = 0;
                sk3 = false;
                
            }
        }
        else
        {
            demSkil3 = 0f;
        }

        //hurtttt
        if(hurt1==true)
        {
            // hurt1 drains mau at 1.5 per second and cancels hoi each frame; with hu1 = 1 about
            // 1.5 mau is lost. Its end clears hurt and die, which frees movement even while hurt2
            // still runs.
            hoi = false;
            mau -= 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;
            if(ht1>hu1)
            {
                die = false;
                ht1 = 0;
                hurt = false;
                hurt1 = false;
            }
        }
        //hurtttt long
        if (hurt2 == true)
        {
            hoi = false;
            // hurt2 drains 2.5 per second; both can run at once, draining 4 per second.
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
    /// mau over MauMax sets the bar's x scale, e.g. 30 of 120 gives 0.25; mau at or below zero
    /// gives 0.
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
    [PunRPC]
    void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett, float sp)
    {
        //Animator
        myanim.SetBool("ground", gr);
        myanim.SetBool("att", at);
        myanim.SetBool("skil1", s1s);
        myanim.SetBool("skil2", s2s);
        myanim.SetBool("skil3", s3s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("hoi", hhoh);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
    }
    public void Left()
    {
        // The sign of the x scale stores facing, which ATTACKK reads.
        transform.localScale = new Vector3(-4, 4, 1);
        L = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount += 1;
        }
    }
    public void Right()
    {
        transform.localScale = new Vector3(4, 4, 1);
        R = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount += 1;
        }
    }
    /// <summary>
    /// Clears both directions and stops horizontal motion while keeping vertical speed.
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
    public void JuMp()
    {
        // On ground the jump sets vertical speed to jumpHigh; the second check then fails, so one
        // tap never also spends the air jump.
        if (ground == true)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if (ground == false && doubleJump == false)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }
    public void ATTACKK()
    {
        att = true;
        //Phat Hien Huong
        if (transform.localScale.x > 0)
        {
            // Lunge at a quarter of speed toward the facing side, e.g. 2.5 at speed 10.
            mybody.velocity = new Vector2(speed / 4f, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4f, mybody.velocity.y);
        }
    }
    //Skills att
    public void Skill1()
    {
        // Starts skill 1 only on ground with no other skill, hurt or hoi active; t1 restarts at
        // zero but is not compared with max1 here.
        if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground==true)
        {
            t1 = 0f;
            sk1 = true;
        }

    }
    public void Skill2()
    {
        if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true)
        {
            t2 = 0f;
            sk2 = true;
        }
    }
    public void Skill3()
    {
        if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true)
        {
            t3 = 0f;
            sk3 = true;
        }
    }
    /// <summary>
    /// Plays this object's AudioSource on every client; only a "danh" hit sends it.
    /// </summary>
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine == true)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // roll is 1 to 8 since the int upper bound is excluded, so one "danh" hit in eight sets
            // die and launches at (speed, jumpHigh) away from the collider; the others push away
            // at half speed with vertical speed zero.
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
                    mybody.velocity = new Vector2(speed / 2f, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2f, 0);
                }
            }
        }
        if(col.tag=="da") // ne da tung bay
        {
            hurt = true;
            hurt1 = true;
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;

                if (transform.position.x > col.transform.position.x) //tre ben phai
                {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else //tre ben trai
                {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            }
            else 
            {
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed / 2f, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2f, 0);
                }
            }
        }
        if(col.tag=="cau")
        {
            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0);
            }
        }
        // "box" sets the long hurt and die without any push.
        if(col.tag=="box")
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
            if (transform.position.x > col.transform.position.x) //tre ben phai
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else //tre ben trai
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }
        if (col.tag == "kik")
        {
            hurt = true;
            hurt2 = true;
            die = true;
            if (transform.position.x > col.transform.position.x) //tre ben phai
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else //tre ben trai
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }
    }
    /// <summary>
    /// Called every physics step while overlapping, so these flags are raised again after their
    /// timers end and the hurt lasts as long as the overlap.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;

        }
        if(col.tag=="giu")
        {
            hurt = true;
            hurt1 = true;
        }
        if(col.tag=="len") //ne da
        {
            hurt = true;
            hurt1 = true;
            die = true;
            // "len" lifts at twice jumpHigh on every step it overlaps.
            mybody.velocity = new Vector2(0, jumpHigh *2f);
        }

        if (col.tag == "cau") //ne qua cau
        {
            hurt = true;
            hurt2 = true;
            if(transform.position.x>col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0);
            }
        }
    }
    void OnCollisionStay2D(Collision2D col)
    {
        // A wall contact in the air sets dinh, blocking input velocity; any other staying contact
        // or a grounded wall contact clears it.
        if(col.gameObject.tag=="wall" && ground==false)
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
        if(col.gameObject.tag=="wall")
        {
            dinh = false;
        }
    }
}
