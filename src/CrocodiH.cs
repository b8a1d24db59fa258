/*
 * Runs one networked 2D fighter. Input handlers set flags or velocity, and Update turns those
 * flags into movement, timers and health loss each frame. Tagged trigger hits set hurt and
 * knockdown flags and a knockback velocity, which Update counts down through hu1 or hu2. Flag
 * state reaches every peer's Animator through the Aniim RPC, and the Mauu RPC rescales the health
 * bar tagged "Mau". Skills 2 and 3 are RPCs, so each peer plays the trigger and spawns the
 * projectile prefabs after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrocodiH : MonoBehaviour
{

    private Rigidbody2D mybody;
    private Animator myanim;

    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Captured in Start so Update can restore speed and jump after Skill1 zeroes them.
    /// </summary>
    float startSpeed, startJumpHigh;

    /// <summary>
    /// Set by Right or Left and cleared only by Thooi; while set, Update reapplies horizontal
    /// velocity every frame.
    /// </summary>
    private bool R;
    private bool L;
    /// <summary>
    /// Recomputed every Update from a 0.1 radius circle at ce against las; JuMp and the skills read
    /// it.
    /// </summary>
    public bool ground;
    /// <summary>
    /// True once the airborne jump is spent; Update clears it whenever the fighter is grounded.
    /// </summary>
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;

    /// <summary>
    /// Set by ATTACKK and cleared by Update once attTimer passes MaxAttTimer.
    /// </summary>
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    public GameObject skil2;
    public GameObject skil3;

    public bool sk1;
    public float demSkil1;

    /// <summary>
    /// Accumulate time only after an object tagged "ene" has been found; each Skill method zeroes
    /// its own counter.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks movement input and all three skills. hurt1 drains 1.5 health per second for hu1
    /// seconds; hurt2 drains 2.5 per second for hu2 seconds.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    private float ht1;
    private float ht2;
    public bool stone;
    /// <summary>
    /// die is a knockdown flag that also blocks movement and skill spawns; chet is set when mau
    /// reaches zero, and nothing in this class clears it.
    /// </summary>
    public bool die;
    public bool chet;
    /// <summary>
    /// mau is current health, filled to MauMax in Start; the bar width is mau / MauMax.
    /// </summary>
    public float MauMax;
    public float mau;

    /// <summary>
    /// True while touching a "wall" in the air; Update then ignores left and right input.
    /// </summary>
    public bool dinh;

    /// <summary>
    /// First object tagged "ene", searched each frame until one is found.
    /// </summary>
    GameObject enemy;
    public GameObject MMa;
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

        // Mauu dereferences MMa every frame, so the scene needs an object tagged "Mau".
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
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }
        if (mau <= 0)
        {
            chet = true;

        }
        // Sent every frame by every instance, so each peer redraws the bar from its own copy of
        // mau.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
        // Only the owning instance broadcasts animation state.
        if (GetComponent<NetworkView>().isMine)
        GetComponent<NetworkView>().RPC("Aniim",RPCMode.All, ground, att, sk1, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);

        ground = Physics2D.OverlapCircle(ce.transform.position,0.1f,las);
        if (!hurt && !dinh && !die)
        {
            // If L and R are both set, R is applied last and wins.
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
            // Example: with MaxAttTimer 0.5, att stays true for just over half a second of frames.
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }

        }

        // Skill1 roots the fighter by zeroing speed and jump for just over 1 second. The else
        // branch sets their inspector values back every frame.
        if (sk1)
        {
            speed = 0;
            jumpHigh = 0;
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            speed = startSpeed;
            jumpHigh = startJumpHigh;
            demSkil1 = 0;
        }
        // Example: hu1 = 2 makes a "danh" hit cost about 1.5 × 2 = 3 health.
        if (hurt1)
        {
            stone = false;
            mau -= 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;
            if (ht1 > hu1)
            {
                // die is cleared here too, so a knockdown lasts exactly as long as the hurt timer.
                die = false;
                ht1 = 0;
                hurt = false;
                hurt1 = false;
            }
        }


        // If hurt1 and hurt2 are both active, both drain, and whichever timer expires first clears
        // hurt.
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
        // Clamps the bar at zero so negative health never mirrors the scale. Example: mau 30,
        // MauMax 100 gives x scale 0.3.
        if (mau > 0)
        {
            MMa.transform.localScale = new Vector3(mau / MauMax, 1f, 1f);
        }
        else
        {
            MMa.transform.localScale = new Vector3(0, 1f, 1f);
        }
    }
    [RPC]
    void Aniim(bool gr, bool at, bool s1s, bool hurtt, bool diee, bool chett, float sp,bool st)
    {
        myanim.SetBool("ground", gr);
        myanim.SetBool("att", at);
        myanim.SetBool("skil1", s1s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
        myanim.SetBool("stone", st);
    }

    /// <summary>
    /// The sign of localScale.x is the facing direction that ATTACKK and the skill spawns read.
    /// </summary>
    public void Left()
    {
        transform.localScale = new Vector3(-3.4f, 3.4f, 1f);
        L = true;
    }
    public void Right()
    {
        transform.localScale = new Vector3(3.4f, 3.4f, 1f);
        R = true;
    }
    /// <summary>
    /// Stops horizontal motion at once instead of waiting for Update, which only applies velocity
    /// while L or R is set.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// A grounded press always jumps; in the air exactly one extra jump is allowed until ground is
    /// touched again.
    /// </summary>
    public void JuMp()
    {
        if (ground)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if (!ground)
        {
            if (doubleJump == false)
            {
                mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
                doubleJump = true;
            }
        }
    }

    /// <summary>
    /// Lunges at a quarter of speed in the facing direction. Example: speed 8 gives 2; during
    /// Skill1 speed is 0, so there is no lunge.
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
    /// Only the local flag is set; the root effect itself is applied by Update.
    /// </summary>
    public void Skill1()
    {
        if (ground)
        {
            if (hurt == false)
            {
                t1 = 0;
                sk1 = true;
            }
        }
    }
    public void Skill2()
    {
        if (ground)
        {
            if (hurt == false && sk1 == false)
            {
                t2 = 0;
                // Sent through the network so every peer spawns the projectile.
                GetComponent<NetworkView>().RPC("SK2K", RPCMode.All);


            }
        }

    }
    [RPC]
    void SK2K()
    {
        myanim.SetTrigger("skil2");
        StartCoroutine(SKK2());
    }
    /// <summary>
    /// After 0.2 seconds, spawns at ce's x with the prefab's own y and z, mirroring the clone when
    /// the fighter faces left. A hit during the delay cancels the spawn.
    /// </summary>
    IEnumerator SKK2()
    {
        yield return new WaitForSeconds(0.2f);
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone2 = Instantiate(skil2, new Vector3(ce.transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
            if(transform.localScale.x<0)
            {
                float scale = BanClone2.transform.localScale.x;
                scale = -scale;
                BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1f);
                
            }
            
        }
    }

    public void Skill3()
    {
        if (ground)
        {
            if (hurt == false && sk1 == false)
            {
                t3 = 0;
                GetComponent<NetworkView>().RPC("SK3K", RPCMode.All);
                
            }
        }

    }
    [RPC]
    void SK3K()
    {
        myanim.SetTrigger("skil2");
        StartCoroutine(SKK3());
    }
    /// <summary>
    /// Spawns up to three projectiles at 0.2, 0.7 and 1.2 seconds. State is checked before each
    /// one, so a hit mid-sequence skips the rest.
    /// </summary>
    IEnumerator SKK3()
    {
        yield return new WaitForSeconds(0.2f);
        if (hurt == false && die == false && chet == false)
        {

            GameObject BanClone2 = Instantiate(skil3, new Vector3(ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
            if (transform.localScale.x < 0)
            {
                float scale = BanClone2.transform.localScale.x;
                scale = -scale;
                BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1f);

            }
        }
        yield return new WaitForSeconds(.5f);

        if (hurt == false && die == false && chet == false)
        {

            GameObject BanClone2 = Instantiate(skil3, new Vector3(ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
            if (transform.localScale.x < 0)
            {
                float scale = BanClone2.transform.localScale.x;
                scale = -scale;
                BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1f);

            }
        }
        yield return new WaitForSeconds(.5f);

        if (hurt == false && die == false && chet == false)
        {

            GameObject BanClone2 = Instantiate(skil3, new Vector3(ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
            if (transform.localScale.x < 0)
            {
                float scale = BanClone2.transform.localScale.x;
                scale = -scale;
                BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1f);

            }
        }

    }

    [RPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    //va cham voi enemi
    void OnTriggerEnter2D(Collider2D col)
    {

        // Only the owner sends the sound RPC, so it plays once per peer instead of once per
        // instance.
        if (col.tag == "danh")
        {
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;
            // Random.Range with ints excludes the upper bound, so roll is 1 to 8 and a knockdown
            // happens 1 time in 8.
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
                // A normal hit only pushes at half speed, with zero vertical velocity.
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

        // Same knockback rules as "danh", but it uses the heavier hurt2 drain and plays no sound.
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
        // Always a knockdown, and velocity is left unchanged.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Always a knockdown with a fixed horizontal push of 10, independent of speed.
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



        // stone stays set until a hurt1 or hurt2 tick clears it.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone")
        {
            stone = true;

        }

    }

    /// <summary>
    /// Runs every physics step while overlapping. Hurt flags are re-armed continuously, so drain
    /// continues as long as contact lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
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
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            // Resets velocity every step, holding a slow upward drift while inside.
            mybody.velocity = new Vector2(0, 3);
        }
        // Re-rolls every physics step, so a knockdown becomes likely over a long contact even at 1
        // in 8 per roll.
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

    void OnCollisionStay2D(Collision2D col)
    {

        // Any other contact that reports a stay, or a wall touched on the ground, clears dinh in
        // the same step.
        if (col.gameObject.tag == "wall" && ground == false)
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
        // Leaving the wall clears dinh even if no non-wall stay follows.
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }

}
