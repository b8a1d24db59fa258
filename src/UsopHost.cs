/*
 * Drives a networked 2D fighter. Input methods set movement flags and fire attacks or skills,
 * Update turns the flags into Rigidbody2D velocity and runs the attack and damage timers, and
 * trigger callbacks mark the character hurt according to the tag of whatever touches it. Attacks
 * and skills go out as NetworkView RPCs to every peer, so each peer plays the animation and sound,
 * runs the coroutine and spawns its own projectile copies after a half-second delay. Animator
 * state is pushed only by the owning peer, while every instance sends the health bar RPC each
 * frame. The flags hurt, die, dinh and chet are shared gates that movement, attacks and skills
 * check before acting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UsopHost : MonoBehaviour
{
    /// <summary>
    /// Horizontal input and knockback both write this body's velocity directly, usually keeping the
    /// current vertical component.
    /// </summary>
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    bool R;
    bool L;
    /// <summary>
    /// Recomputed every Update from a 0.1-unit circle at ce against the las layers; JuMp, Skill1
    /// and the wall check in OnCollisionStay2D read it.
    /// </summary>
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    /// <summary>
    /// While att is true, ATTACKK, Skill1 and Skill2 refuse to start; Update clears it once
    /// attTimer passes MaxAttTimer.
    /// </summary>
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    //--------------------------------------------
    public GameObject dan;
    /// <summary>
    /// Spawn points: a plain attack and Skill3 use ban only, while Skill1 and Skill2 spawn one
    /// object at each of the three.
    /// </summary>
    public Transform ban, ban1, ban2;
    public GameObject skil2;
    public GameObject skil3;
    /// <summary>
    /// Reset to zero when their skill fires, and advanced in Update only after an object tagged
    /// "ene" has been found.
    /// </summary>
    public float t1, t2, t3;
    public float max1, max2, max3;
    /// <summary>
    /// hurt is the general gate; hurt1 and hurt2 select which damage drain and timer Update runs.
    /// </summary>
    public bool hurt, hurt1, hurt2;
    /// <summary>
    /// Durations of the hurt1 and hurt2 states in seconds, compared against the private counters
    /// ht1 and ht2.
    /// </summary>
    public float hu1, hu2;
    float ht1, ht2;
    //---------------------------------------------
    public bool stone;
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    /// <summary>
    /// Set while touching a "wall" collider in the air; it blocks horizontal input in Update.
    /// </summary>
    public bool dinh;
    GameObject enemy;
    //---------------------------------------------
    public GameObject MMa;
    // Start is called before the first frame update
    void Start()
    {
        // Health starts full so the bar begins at scale 1; MMa, found by the "Mau" tag, is the
        // object Mauu resizes.
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }

    // Update is called once per frame
    void Update()
    {
        // Until an "ene"-tagged object exists the lookup repeats each frame and t1 to t3 stay
        // frozen.
        if (enemy == null)  enemy = GameObject.FindGameObjectWithTag("ene"); else
        {
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }
        //---------------------------------------------
        if (mau <= 0) chet = true;
        // The bar update goes to all peers each frame, but only the owner broadcasts animator
        // state, so remote copies mirror the owner's ground, hurt, die, chet, speed and stone
        // values.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
        //--------------------------------------------- all
        if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);        
        //------hoat ao----------------------------------
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // ground has just been refreshed. Input steers only while not hurt, not against a wall and
        // not in the die state; if L and R are both set, R is applied last and wins.
        if (hurt == false && dinh == false && die == false)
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
        if (ground == true)
        {
            // Landing restores the air jump that JuMp consumes.
            doubleJump = false;
        }
        if (att == true)
        {
            // Example: with MaxAttTimer 0.4 the lock lasts until the accumulated time first
            // exceeds 0.4 seconds.
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }

        }
        //----------------------------------------
        if (hurt1 == true)
        {
            stone = false;
            // Health drains 1.5 per second while this state lasts; with hu1 = 2 that is about 3
            // health.
            mau -= 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;
            if (ht1 > hu1)
            {
                // Ending the state releases the movement and attack gates; if hurt1 and hurt2 run
                // together, whichever timer ends first clears hurt and die for both.
                die = false;
                ht1 = 0;
                hurt = false;
                hurt1 = false;
            }
        }
        if (hurt2 == true)
        {
            stone = false;
            // hurt2 drains faster on its own timer; with hu2 = 2 about 5 health is lost.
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
    //--------------------------------------
    [RPC]
    void Mauu()
    {
        // The bar's x scale is the health fraction, e.g. mau 30 of MauMax 120 gives 0.25; zero or
        // negative health pins it at 0.
        if (mau > 0) MMa.transform.localScale = new Vector3((mau / MauMax), 1, 1); else MMa.transform.localScale = new Vector3(0, 1, 1);
    }
    [RPC]
    void Aniim(bool gr, bool hurtt, bool diee, bool chett, float sp, bool st)
    {
        // Parameters arrive in the order the owner passes them in Update, with speed already made
        // non-negative by Mathf.Abs.
        myanim.SetBool("ground", gr);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
        myanim.SetBool("stone", st);
    }
    //======
    public void Left()
    {
        // The sign of x scale records facing; the spawn coroutines read it to mirror projectiles
        // when it is negative.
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
        // Clears both flags and stops horizontal motion at once, so releasing input halts the body
        // instead of letting it coast.
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    public void JuMp()
    {
        // Jump height is set directly, not added, so a jump always reaches the same vertical
        // speed.
        if (ground == true)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        // Setting velocity above does not change ground within this call, so a grounded call skips
        // this branch and cannot spend the air jump too.
        if (ground == false && doubleJump == false)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }

    public void ATTACKK()
    {
        // Sound and animation go to all peers; each peer then spawns its own projectile in ATTA.
        if (att == false && hurt == false && die == false && chet == false)
        {
            att = true;
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("Danhh", RPCMode.All);
        }
    }
    [RPC]
    void Danhh()
    {
        myanim.SetTrigger("att");
        // Runs on every peer that receives the RPC, so each starts its own delayed spawn.
        StartCoroutine(ATTA());
    }
    IEnumerator ATTA()
    {
        yield return new WaitForSeconds(0.5f);
        // After the delay horizontal motion is stopped, and the projectile appears only if the
        // character was not hit in the meantime.
        mybody.velocity = new Vector2(0, mybody.velocity.y);
        if (hurt == false)
        {
            GameObject BanClone = Instantiate(dan, ban.transform.position, Quaternion.identity); // phfn vaf spawn danj
            // Facing left flips the clone's x scale so it points the same way as the character.
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
    }
    public void Skill1()
    {
        // Needs the ground; resets t1 to zero but does not compare it with max1 here.
        if (ground == true && hurt == false && att == false)
        {
            t1 = 0;
            //--------------------
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("Danhh1", RPCMode.All);
            //--------------------
        }

    }
    [RPC]
    void Danhh1()
    {
        myanim.SetTrigger("skil1");
        StartCoroutine(SKK1());
    }
    IEnumerator SKK1()
    {
        yield return new WaitForSeconds(0.5f);
        // Each of the three spawns rechecks the gates, though no time passes between them, so all
        // three appear or none.
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(dan, ban.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(dan, ban1.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(dan, ban2.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
    }
    public void Skill2()
    {
        // Unlike Skill1 this can be used in the air.
        if (hurt == false && att == false)
        {
            t2 = 0;
            //--------------------
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("Danhh2", RPCMode.All);
            //--------------------
        }

    }
    [RPC]
    void Danhh2()
    {
        // Only the owner sends Da, so the "att" trigger fires once per peer rather than once per
        // receiving peer.
        if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("Da", RPCMode.All);
        StartCoroutine(SKK2());
    }
    [RPC]
    void Da()
    {
        myanim.SetTrigger("att");
    }
    IEnumerator SKK2()
    {
        // Same three-point spawn as SKK1, using the skil2 prefab.
        yield return new WaitForSeconds(0.5f);
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(skil2, ban.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(skil2, ban1.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(skil2, ban2.transform.position, Quaternion.identity); // phfn vaf spawn danj
            if (transform.localScale.x < 0)
            {
                float scale = BanClone.transform.localScale.x;
                scale = -scale;
                BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
            }
        }
    }
    public void Skill3()
    {
        // Ignores att, launches straight up at 1.5 times jumpHigh (jumpHigh 8 gives 12) and resets
        // t3.
        if (hurt == false && die == false && chet == false)
        {
            //--------------------
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            GetComponent<NetworkView>().RPC("Danhh3", RPCMode.All);
            //--------------------

            mybody.velocity = new Vector2(0, jumpHigh * 1.5f);
            t3 = 0;
        }

    }
    [RPC]
    void Danhh3()
    {
        myanim.SetTrigger("skil3");
        StartCoroutine(SKK3());
    }
    IEnumerator SKK3()
    {
        // The owner also sends Danhh at the start, so each peer plays the "att" trigger and runs
        // ATTA, adding a plain shot alongside the skil3 object.
        if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("Danhh", RPCMode.All);
        yield return new WaitForSeconds(0.5f);
        // This spawn has no hurt or die check.
        GameObject BanClone = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }
    [RPC]
    void AudiSk1()
    {
        // The skill sound comes from the AudioSource on ce's object, separate from the hit sound
        // on this object.
        ce.gameObject.GetComponent<AudioSource>().Play();
    }
    [RPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    //--------------------------------------------------
    void OnTriggerEnter2D(Collider2D col)
    {
        // The hit sound is requested only by the owner so it plays once on each peer.
        if (col.tag == "danh")
        {
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;
            // Random.Range with ints excludes the upper bound, so roll is 1 to 8 and a full launch
            // with die set happens one hit in eight; the rest push away at half speed with
            // vertical speed zeroed.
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
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }
        }
        // Same knockback roll as "danh" but with the faster hurt2 drain and no sound.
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
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }
        }
        // Starts the hurt2 drain without any knockback.
        if (col.tag == "giu")
        {
            hurt = true;
            hurt2 = true;
        }
        // Also enters the die state, blocking movement until the hurt2 timer clears it.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Always launches away from the collider at a fixed horizontal speed of 10 and vertical
        // jumpHigh.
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
        // Same launch as "bay" but with the hurt2 drain.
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
            // stone stays set until a hurt1 or hurt2 state is running, since Update clears it each
            // frame while either is active.
            stone = true;
        }
    }
    //==============================
    private void OnTriggerStay2D(Collider2D col)
    {
        // Runs every physics step while overlapping and only on the owner, so lingering contact
        // keeps re-arming the hurt states.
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
            // Holds the die state and pins velocity to a slow upward 3 for as long as the overlap
            // lasts.
            if (col.tag == "len")
            {
                hurt = true;
                hurt1 = true;
                die = true;
                mybody.velocity = new Vector2(0, 3);
            }
            // The roll repeats every step of contact, so a long overlap makes the launch on a roll
            // of 1 increasingly likely.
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
        // With several contacts, each callback overwrites dinh, so the last contact processed
        // decides its value.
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
        // Leaving a wall releases the lock even if the body is still airborne.
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
