/*
 * A networked 2D fighter character driven by public input methods (Left, Right, Thooi, JuMp,
 * ATTACKK, Skill1 to Skill3), which set flags and velocities. Update advances timers that clear
 * attack, skill and hurt flags, applies held movement, refreshes the ground check and drains
 * health while hurt. Each frame it broadcasts Mauu to scale the health bar found in Start, and the
 * owning instance broadcasts its state through Aniim so every peer drives the Animator alike.
 * Trigger and collision callbacks set hurt, knock-down and wall flags plus knockback velocities
 * that Update later clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SanjiJ : MonoBehaviour {

    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Captured in Start so the end of skill 3 can undo the speed of 20 that SKK3 sets.
    /// </summary>
    float startSpeed;
    /// <summary>
    /// Held-direction flags set by Left and Right and cleared only by Thooi; if both are set,
    /// Update applies L then R, so R wins.
    /// </summary>
    bool R, L;
    public bool ground;
    /// <summary>
    /// True once the airborne jump is spent; Update clears it whenever ground is true.
    /// </summary>
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    public bool sk1;
    public bool sk2;
    public bool sk3;
    /// <summary>
    /// Elapsed time of the active skill; skills 1, 2 and 3 end after 3, 2 and 4 seconds.
    /// </summary>
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    public GameObject au3;
    /// <summary>
    /// Seconds since each skill was last started, reset by Skill1 to Skill3.
    /// </summary>
    public float t1, t2, t3;
    public float max1, max2, max3;
    /// <summary>
    /// hurt blocks movement input and skills; hurt1 and hurt2 pick the drain rate and the duration
    /// hu1 or hu2, timed by ht1 and ht2.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1, hu2;
    float ht1, ht2;
    public bool stone;
    /// <summary>
    /// die is a knock-down flag cleared when a hurt phase ends; chet is set once mau reaches 0 and
    /// is not cleared in this class.
    /// </summary>
    public bool die,chet;
    public float MauMax;
    public float mau;
    public bool hoi;
    /// <summary>
    /// Set while pressed against a wall in the air; it blocks horizontal input.
    /// </summary>
    public bool dinh;
    public GameObject MMa;
    
	void Start () {
        startSpeed = speed;
        mau = MauMax;
        t1 = 0;
        t2 = 0; t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa = GameObject.FindGameObjectWithTag("Mau1");
    }
	
	void Update () {
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
        if (mau <= 0)
        {
            chet = true;
        }
        // Sent by every instance, not just the owner, so each peer rescales its bar every frame.
        this.GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
        if (GetComponent<NetworkView>().isMine)
        {
            // Speed is sent as an absolute value, so facing does not affect the animation blend.
            this.GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);
        }
        // Grounded when any collider in layer mask las lies within 0.1 units of ce.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // The input flags stay set while blocked, but velocity is left alone, so a knockback
        // velocity is not overwritten by walking.
        if (!hurt&&!dinh&&!die)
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
        if (att)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        if (sk1)
        {
            // At 60 frames per second this adds about 0.0167 per frame, so sk1 clears after about
            // 180 frames.
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 3) {
                demSkil1 = 0;
              sk1 =false;
            }
        }
        else
        {
            demSkil1 = 0;
        }
        if (sk2)
        {            
            demSkil2 += Time.deltaTime;
            if (demSkil2> 2)
            {
                demSkil2 = 0;
                sk2=false;

            }
        }
        else
        {
            demSkil2 = 0;
        }
        if (sk3)
        {
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 4)
            {
                // Restores the inspector speed that SKK3 raised to 20.
                speed = startSpeed;
                demSkil3 = 0;
                sk3 = false;
            }
        }
        else
        {
            demSkil3 = 0;
        }
        if (hurt1)
        {
            stone = false;
            // Example: with hu1 of 2, a hurt1 phase drains about 1.5 × 2 = 3 health.
            mau -= 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;
            // Ending either phase clears hurt and die even if the other phase is still running.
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
    [RPC]
    void Mauu()
    {
        
        // Example: mau 30 of MauMax 60 gives an x scale of 0.5; zero or negative health pins the
        // bar at 0.
        if (mau > 0)
        {
            MMa.transform.localScale = new Vector3(mau / MauMax, 1, 1);
        }
        else
        {
            MMa.transform.localScale = new Vector3(0, 1, 1);
        }
    }
    [RPC]
    void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee,bool chett, float sp, bool st)
    {


        myanim.SetBool("ground", gr);
        myanim.SetBool("att", at);
        myanim.SetBool("skil1", s1s);
        myanim.SetBool("skil2", s2s);
        myanim.SetBool("skil3", s3s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
        myanim.SetBool("stone", st);


    }

    public void Left()
    {
        // Facing is stored as the sign of the x scale, which ATTACKK, SKK3 read back.
        transform.localScale = new Vector3(-3.1f, 3.1f, 1);
        L = true;
    }
    public void Right()
    {
        transform.localScale = new Vector3(3.1f, 3.1f, 1);
        R = true;
    }
    public void Thooi()
    {
        R = false;
        L = false;
        // Zeroes only horizontal velocity, so a jump in progress continues.
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    public void JuMp()
    {
        
        // ground is the value from the last Update; a grounded jump leaves doubleJump false, so
        // one more jump is allowed in the air.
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
    public void ATTACKK()
    {
        att = true;
        if (transform.localScale.x > 0)
        {
            // A small lunge in the facing direction, for example speed 8 gives 2.
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }
    }
    public void Skill1()
    {
        // The three skills exclude each other and need the character grounded and not hurt.
        if (ground && !hurt && !sk3 && !sk2)
        {
            this.GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            t1 = 0;
            sk1 = true;
        }
    }
    public void Skill2()
    {
        if (ground && !hurt && !sk3 && !sk1)
        {
            this.GetComponent<NetworkView>().RPC("AudiSk23", RPCMode.All);
            t2 = 0;
            sk2 = true;
        }
    }
    public void Skill3()
    {
        if (ground && !hurt && !sk1 && !sk2)
        {
            this.GetComponent<NetworkView>().RPC("AudiSk23", RPCMode.All);
            t3 = 0;
            sk3 = true;
            StartCoroutine(SKK3());
        }

    }
    /// <summary>
    /// After 0.3 seconds, dashes at the current speed in the facing direction with vertical
    /// velocity zeroed, then sets speed to 20 until Update restores startSpeed once sk3 has run 4
    /// seconds.
    /// </summary>
    IEnumerator SKK3()
    {
        yield return new WaitForSeconds(0.3f);
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed, 0);
        }
        else
        {
            mybody.velocity = new Vector2(-speed, 0);
        }
        speed = 20;
    }
     [RPC]
    void AudiSk1()
    {
         // Skill 1's sound comes from the AudioSource on the ground-check object.
         ce.gameObject.GetComponent<AudioSource>().Play();

    }
     [RPC]
    void AudiSk23()
    {
        au3.gameObject.GetComponent<AudioSource>().Play();

    }
     [RPC]
    void AudiDau()
    {
        this.GetComponent<AudioSource>().Play();

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            // Only the owning instance sends the hit sound RPC.
            if (this.GetComponent<NetworkView>().isMine) this.GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;

            // Random.Range with int arguments excludes the upper bound, so roll is 1 to 8 and the
            // launch branch has a 1-in-8 chance.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                // Launches away from the other collider: if this character is to its right, x
                // velocity is positive.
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
                // Without the launch roll, the push is away at half speed with no vertical motion.
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2,0);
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
        // Knocks down and starts the faster drain with no knockback velocity.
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
                // Fixed horizontal launch of 10 regardless of speed.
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
        // Runs for every trigger; one without a SpriteRenderer leaves stone as it is.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone")
        {
            stone = true;
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping, so cau rerolls its 1-in-8 launch each step and a
    /// long overlap makes the launch likely.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;

        }
        // Keeps hurt set while inside; once ht2 passes hu2 the phase ends and the next step starts
        // it again.
        if (col.tag == "giu")
        {
            hurt = true;
            hurt2 = true;

        }
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            // Holds the character drifting upward at 3 with no horizontal motion while
            // overlapping.
            mybody.velocity = new Vector2(0, 3);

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
    void OnCollisionStay2D(Collision2D col) {
        

        // Called per touching collider, so a non-wall contact in the same step also clears dinh
        // and the last call wins.
        if (col.gameObject.tag=="wall"&&!ground)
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
        

        // Leaving a wall clears dinh, so held movement resumes.
        if (col.gameObject.tag == "wall" )
        {
            dinh = false;
        }
        
    }

}
