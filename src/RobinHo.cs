/*
 * Runs one networked fighter: movement, jumps, a lunge attack, three skills, damage, and a bar
 * whose width follows mau. Public methods such as Left, JuMp and Skill1 set flags or velocities.
 * Each frame Update turns those flags into motion, runs the attack, skill 3 and hurt timers, and
 * drains mau while hurt. Other peers learn the state through NetworkView RPCs: the owner sends its
 * animator values with Aniim, casts go out as SK1K and SK2K so that every peer spawns the effects,
 * and each Update asks all peers to redraw the bar. The trigger and collision callbacks set the
 * hurt, die, stone and dinh flags that Update reads.
 */
using UnityEngine;
using System.Collections;

public class RobinHo : MonoBehaviour {
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Start saves the inspector values here. Update restores speed and jumpHigh from them on every
    /// frame that skill 3 is not running.
    /// </summary>
    float startSpeed, startJumpHigh;
    bool R;
    bool L;
    public bool ground;
    /// <summary>
    /// JuMp sets this on an air jump, and Update clears it whenever ground is true, so one extra
    /// jump is allowed per stretch off the ground.
    /// </summary>
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    public Transform k1, k11, k111;
    public bool sk1;
    public bool sk2;
    public bool sk3;
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    public GameObject skil1,skil2;
    /// <summary>
    /// Seconds since each skill was last cast. Skill1, Skill2 and Skill3 reset them to 0, and the
    /// controller compares them with max1, max2 and max3.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1,max2,max3;
    /// <summary>
    /// hurt blocks steering and skills. hurt1 and hurt2 set the drain rate, 1.5 or 2.5 mau per
    /// second, for hu1 or hu2 seconds, counted in ht1 and ht2.
    /// </summary>
    public bool hurt,hurt1,hurt2;
    public float hu1, hu2;
    float ht1, ht2;
    public bool stone;
    public bool die,chet;
    public float MauMax;
    public float mau;
    public bool dinh;
    /// <summary>
    /// Found by tag "ene". t1, t2 and t3 advance only once it exists.
    /// </summary>
    GameObject enemy;
    public GameObject MMa;
    // Use this for initialization
    void Start()
    {
        // These values must be captured before the first Update, which overwrites speed and
        // jumpHigh. Zeroing the timers makes every skill start unready until its max is reached.
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();

        // The bar is looked up by tag, so the scene needs an object tagged "Mau" when Start runs.
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }

    // Update is called once per frame
    void Update()
    {
        // The timers stay frozen while no "ene" object exists. The frame that finds one only
        // stores it, and the timers start growing on the next frame.
        if (enemy == null) {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }else
        {
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }
        // chet latches: nothing in Update clears it once mau drops to 0 or below.
        if (mau <= 0)
        {
            chet = true;
        }
        // Every instance sends this RPC each frame, owner or not. Each peer then runs Mauu with
        // its own local mau.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
        
        if (GetComponent<NetworkView>().isMine)
        {
            // Only the owner broadcasts animator state. The ground value sent here is still last
            // frame's result, because the overlap check comes next.
            GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk3, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone
            );
        }
        // Grounded means the circle of radius 0.1 at ce overlaps a collider on las.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // While hurt, dinh or die is set, L and R are not applied, so knockback velocities from
        // the trigger callbacks play out. If both flags are set, R is applied last and wins.
        if (!hurt && !dinh && !die)
        {
            if (L==true)
            {
                mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            }
            if (R==true)
            {
                mybody.velocity = new Vector2(speed, mybody.velocity.y);
            }
        }
        
        if (ground)
        {
            doubleJump = false;
        }
        // Example: with MaxAttTimer = 0.5, att stays true for just over 0.5 s after ATTACKK, then
        // the counter restarts at 0.
        if (att)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // Skill 3 roots the fighter for 1.5 s by zeroing speed and jumpHigh. Outside it, both are
        // set back to their inspector values every frame.
        if (sk3)
        {
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 1.5f)
            {
                demSkil3 = 0;
                sk3 = false;
            }
        }
        else
        {
            speed = startSpeed;
            jumpHigh = startJumpHigh;
            demSkil3 = 0;
        }
        // Example: with hu1 = 2, about 1.5 × 2 = 3 mau drains before hurt1 ends. Ending either
        // hurt1 or hurt2 clears hurt and die, even while the other is still counting.
        if (hurt1)
        {
            stone = false;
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
        if (hurt2)
        {
            stone = false;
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
    /// Sets the bar's x scale to mau / MauMax, and to 0 when mau is not positive. Example: MauMax =
    /// 20 and mau = 5 give 0.25.
    /// </summary>
    [RPC]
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
    /// Runs on every peer with the owner's values, so remote copies animate from the owner's state,
    /// not from their own flags.
    /// </summary>
    [RPC]
    void Aniim(bool gr,bool at,bool s3s,bool hurtt, bool diee,bool chett, float sp ,bool st )
    {
        myanim.SetBool("ground", gr);
        myanim.SetBool("att", at);
        myanim.SetBool("skil3", s3s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
        myanim.SetBool("stone", st);
    }
    /// <summary>
    /// Facing is stored in the sign of localScale.x, −3 for left and 3 for right, and ATTACKK and
    /// SKK2 read that sign. Setting L leaves R as it is; Thooi clears both.
    /// </summary>
    public void Left()
    {
        transform.localScale = new Vector3(-3, 3, 1);
        L = true;
      
    }
    public void Right()
    {
        transform.localScale = new Vector3(3, 3, 1);
        R = true;
      
    }
    /// <summary>
    /// Clears both directions and stops horizontal motion at once, without waiting for Update.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    
    /// <summary>
    /// ground is not refreshed inside the call, so at most one branch runs: a ground jump, or a
    /// single air jump that sets doubleJump. While skill 3 holds jumpHigh at 0, either branch just
    /// zeroes vertical velocity.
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
    /// Example: speed = 8 while facing right gives a forward nudge of 2. Update clears att again
    /// after MaxAttTimer.
    /// </summary>
    public void ATTACKK()
    {
        

        att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }

    }
    /// <summary>
    /// The cast is gated only by ground and the hurt, sk3 and sk2 flags. The t1 against max1 check
    /// is done by the controller, which shows b1. The sound plays here and again through AudiSk1,
    /// since RPCMode.All includes the sender.
    /// </summary>
    public void Skill1()
    {
        
        if (ground && !hurt && !sk3 && !sk2)
        {
            ce.gameObject.GetComponent<AudioSource>().Play();
            t1 = 0;
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("SK1K", RPCMode.All);
        }
    }
    /// <summary>
    /// Runs on every peer, so each one spawns its own skil1 instances locally.
    /// </summary>
    [RPC]
    void SK1K()
    {
        myanim.SetTrigger("skil1");
        StartCoroutine(SKK1());
    }
    /// <summary>
    /// Spawns three skil1 instances at 0.3, 0.6 and 0.9 s. Each takes the x of k1, k11 or k111 at
    /// its spawn moment and keeps the prefab's own y and z.
    /// </summary>
    IEnumerator SKK1()
    {
        
        yield return new WaitForSeconds(0.3f);
       
        Instantiate(skil1, new Vector3(k1.transform.position.x, skil1.transform.position.y, skil1.transform.position.z), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
       
        Instantiate(skil1, new Vector3(k11.transform.position.x, skil1.transform.position.y, skil1.transform.position.z), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
     
        Instantiate(skil1, new Vector3(k111.transform.position.x, skil1.transform.position.y, skil1.transform.position.z), Quaternion.identity);
       
    }
    /// <summary>
    /// Blocked while sk1 or sk3 is set. Resets t2, and every peer runs SK2K.
    /// </summary>
    public void Skill2()
    {
       
        if (ground && !hurt && !sk3 && !sk1)
        {
            t2 = 0;
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("SK2K", RPCMode.All);
          
        }
    }
    [RPC]
    void SK2K()
    {
        myanim.SetTrigger("skil2");
        StartCoroutine(SKK2());
    }
    /// <summary>
    /// After 0.3 s one skil2 appears at k1's x. If the fighter faces left, the clone's x scale is
    /// negated so it points the same way, and its z scale becomes 1.
    /// </summary>
    IEnumerator SKK2()
    {
        yield return new WaitForSeconds(0.3f);
        var BanClone = Instantiate(skil2, new Vector3(k1.transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }
    /// <summary>
    /// Only sets sk3, with no RPC. Update runs the root timer, and other peers see the skill only
    /// through the skil3 value that Aniim sends.
    /// </summary>
    public void Skill3()
    {
      
        if (ground && !hurt && !sk1 && !sk2)
        {
            t3 = 0;
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            sk3 = true;
          
        }
    }
    [RPC]
    void AudiSk1()
    {
        ce.gameObject.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Plays the AudioSource on the fighter itself, while AudiSk1 uses the one on ce.
    /// </summary>
    [RPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Random.Range(1, 9) on ints returns 1 to 8, so roll == 1 is a one-in-eight chance. On that
    /// roll die is set and the fighter is launched at (±speed, jumpHigh); otherwise it slides at
    /// ±speed/2 with vertical velocity zeroed. The sign is positive when the fighter's x exceeds
    /// the collider's, which pushes it away.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "danh")
        {
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1=true;
            int roll = Random.Range(1, 9);
            if (roll==1)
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
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
            }
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {die = true;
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
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
            }

        }
        if (col.tag == "giu")
        {
            hurt = true;
            hurt2 = true;
        }
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // bay and kik use a fixed horizontal 10, so the launch keeps sideways motion even while
        // skill 3 has set speed to 0.
        if (col.tag == "bay")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(10, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-10, jumpHigh);
            }

        }
        if (col.tag == "kik")
        {
            hurt = true;
            hurt2 = true;
            die = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(10, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-10, jumpHigh);
            }

        }
        // A trigger without a SpriteRenderer leaves stone as it is.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone")
        {
            stone = true;
        }
    }
    /// <summary>
    /// Runs on every physics step of an overlap, and only on the owner. For cau each step rolls
    /// again, so longer contact raises the die chance: two steps give 1 − (7/8)² ≈ 23%.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (GetComponent<NetworkView>().isMine)
        {
            if (col.tag == "box")
            {
                hurt = true;
                hurt2 = true;
                die = true;
            }
            if (col.tag == "giu")
            {
                hurt = true;
                hurt2 = true;
            }
            // len lifts the fighter straight up at 3, whatever speed and jumpHigh are.
            if (col.tag == "len")
            {
                hurt = true;
                hurt1 = true;
                die = true;
                mybody.velocity = new Vector2(0, 3f);
            }
            if (col.tag == "cau")
            {
                hurt = true;
                hurt2 = true;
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
                        mybody.velocity = new Vector2(speed / 2, 0);
                    }
                    else
                    {
                        mybody.velocity = new Vector2(-speed / 2, 0);
                    }
                }

            }
        }
    }
    /// <summary>
    /// dinh is true only while touching a wall in the air. Each contact's callback overwrites it,
    /// so with several contacts the last one processed decides.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall" && ground ==false)
        {
            dinh = true;

        }else
        {
            dinh = false;

        }
    }
    /// <summary>
    /// Leaving a wall releases dinh without waiting for another stay callback.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall" )
        {
            dinh = false;

        }
    }
}
