/*
 * Drives one networked 2D fighter. Input methods set direction flags, velocities and skill state,
 * and trigger callbacks set hurt and knockdown flags from tagged colliders. Update applies held
 * movement, counts down the attack, skill and hurt states, and drains health during hurt. Skills
 * run as RPCs on every peer, and each peer plays the sound, fires the animator trigger and spawns
 * projectiles from its own coroutine. Animator parameters follow the owner's values, while each
 * receiver rescales the health bar from its own health value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hosting fighter. Button calls set intent, Update turns it into motion and timers, and state is
/// pushed to all peers through RPCs every frame.
/// </summary>
public class NamiHost : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Left and Right only set these flags, and Thooi clears both. After Left then Right, both stay
    /// true and Update applies the rightward velocity last, so it wins.
    /// </summary>
    private bool R;
    private bool L;
    public bool ground;
    public bool doubleJump;
    /// <summary>
    /// Origin of the ground probe; its AudioSource also plays the Skill2 and Skill3 sound.
    /// </summary>
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    /// <summary>
    /// Projectile spawn point; its AudioSource plays the Skill1 sound.
    /// </summary>
    public Transform ban;
    public GameObject skil1;
    public GameObject skil2;
    /// <summary>
    /// True for 1.5 s after Skill1, and it blocks Skill2 and Skill3 during that time.
    /// </summary>
    public bool sk1;
    public float demSkil1;
    /// <summary>
    /// Seconds since each skill was last used; Skill1, Skill2 and Skill3 reset t1, t2 and t3 to 0.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks movement and skills. hurt1 and hurt2 are separate drain states lasting hu1 and
    /// hu2 seconds, and each clears hurt and die when it ends.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;

    public bool stone;
    public bool die;
    public bool chet;
    public float MauMax;
    /// <summary>
    /// Current health, which starts at MauMax; in this class only the hurt drains lower it.
    /// </summary>
    public float mau;
    /// <summary>
    /// Set while the fighter is airborne against a wall, and it suppresses held movement.
    /// </summary>
    public bool dinh;
    /// <summary>
    /// Null until an object tagged "ene" exists; until then the skill counters do not advance.
    /// </summary>
    GameObject enemy;

    /// <summary>
    /// Health bar whose x scale Mauu sets; Start finds it by the tag "Mau", replacing any inspector
    /// value.
    /// </summary>
    public GameObject MMa;




    void Start()
    {
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;


        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }

    void Update()
    {

        // The tag search repeats every frame until a match exists, so t1 to t3 stay at 0 before an
        // enemy appears.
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







        // chet is never cleared in this class, so once health reaches 0 the fighter stays in that
        // state.
        if (mau <= 0)
        {
            chet = true;
        }


        // Every copy sends this every frame, owner or not, and each receiver rescales the bar from
        // its own mau.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);

        if (GetComponent<NetworkView>().isMine)
        {
            // Only the owner broadcasts, so all animators follow the owner's flags. Speed is sent
            // as the absolute x velocity, so it is never negative when the fighter faces left.
            GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk1, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);

        }


        // Probe of radius 0.1 at ce against layers las. It runs after the RPCs above, so they
        // carry the previous frame's ground value.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // Knockdown, hurt or wall cling stops input motion, but gravity and any knockback velocity
        // already set still act.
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




        // Landing re-arms the single air jump that JuMp allows.
        if (ground == true) { doubleJump = false; }



        if (att == true)
        {
            attTimer += Time.deltaTime;
            // The test is strict, so with MaxAttTimer 0.3 the flag clears on the first frame past
            // 0.3 s.
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        if (sk1 == true)
        {

            demSkil1 += Time.deltaTime;
            // Fixed 1.5 s lockout. demSkil1 is zeroed whenever sk1 is false, so each use starts
            // counting from 0.
            if (demSkil1 > 1.5f)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0;
        }
        // Example: hu1 = 2 drains about 1.5 × 2 = 3 health. If hurt1 and hurt2 overlap, the drains
        // add to 4 per second, and whichever ends first clears hurt and die while the other keeps
        // draining.
        if (hurt1 == true)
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
        if (hurt2 == true)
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
    /// Runs on every receiver. With mau 30 and MauMax 100 the bar's x scale is 0.3, and health at
    /// or below 0 pins it to 0 instead of a negative scale.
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
    /// Receiving side of the owner's per-frame broadcast; the argument order must match the RPC
    /// call in Update.
    /// </summary>
    [RPC]
    void Aniim(bool gr, bool at, bool s1s, bool hurtt, bool diee, bool chett, float sp, bool st)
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

    // move

    public void Left()
    {
        // A negative x scale mirrors the sprite to face left. ATTACKK and the skill coroutines
        // read this sign as the facing direction.
        transform.localScale = new Vector3(-1.6f, 1.47f, 1);
        L = true;
    }
    public void Right()
    {
        transform.localScale = new Vector3(1.6f, 1.47f, 1);

        R = true;
    }
    public void Thooi()
    {
        // Clears both held directions and stops horizontal motion at once, keeping vertical
        // velocity.
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    public void JuMp()
    {

        // A grounded press takes only the first branch, because the second needs ground false. In
        // the air, one extra jump is allowed until Update sees ground again.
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
        // Lunges toward the facing side at a quarter of speed, e.g. speed 8 gives 2; an x scale of
        // exactly 0 counts as facing left.
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4f, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4f, mybody.velocity.y);
        }
    }

    public void Skill1()
    {
        // Needs ground and no hurt; t1 is not compared with max1 here. Setting sk1 locks out
        // Skill2 and Skill3 for 1.5 s.
        if (ground == true)
        {
            if (hurt == false)
            {
                t1 = 0;
                sk1 = true;

                // Both RPCs also run on this peer, so every copy spawns its own projectile.
                GetComponent<NetworkView>().RPC("AudiBan", RPCMode.All);
                GetComponent<NetworkView>().RPC("SK1K", RPCMode.All);
            }
        }
    }

    [RPC]
    void AudiBan()
    {
        ban.gameObject.GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Each peer fires the trigger immediately and spawns the shot on its own 0.5 s timer.
    /// </summary>
    [RPC]
    void SK1K()
    {
        myanim.SetTrigger("skil1");
        StartCoroutine(SKK1());
    }

    IEnumerator SKK1()
    {
        yield return new WaitForSeconds(0.5f);
        // The flags are checked after the wait, on this peer's copy, so a hit or knockdown during
        // the 0.5 s cancels the shot.
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(skil1, ban.transform.position, Quaternion.identity);
            // When facing left, the clone's x scale is negated so it points the same way;
            // otherwise the prefab scale is kept.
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
        // Unlike Skill1 and Skill3 this works in the air; only hurt or an active Skill1 blocks it.
        if (hurt == false)
        {
            if (sk1 == false)
            {
                t2 = 0;
                GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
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
    IEnumerator SKK2()
    {

        // There is no hurt check after the wait, so the shot spawns even if the fighter was hit in
        // the meantime.
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone = Instantiate(skil2, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }



    public void Skill3()
    {
        // Needs ground, no hurt and no active Skill1; it plays the same sound as Skill2.
        if (ground == true)
        {
            if (hurt == false)
            {
                if (sk1 == false)
                {
                    GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);

                    t3 = 0;
                    GetComponent<NetworkView>().RPC("SK3K", RPCMode.All);
                }
            }
        }
    }

    [RPC]
    void SK3K()
    {
        myanim.SetTrigger("skil3");
        StartCoroutine(SKK3());
    }
    IEnumerator SKK3()
    {


        // Three skil2 shots at 0.2 s, 0.4 s and 0.6 s. Facing is read again before each one, so
        // turning mid-volley flips the later shots.
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone = Instantiate(skil2, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone2 = Instantiate(skil2, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone2.transform.localScale.x;
            scale = -scale;
            BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone3 = Instantiate(skil2, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone3.transform.localScale.x;
            scale = -scale;
            BanClone3.transform.localScale = new Vector3(scale, BanClone3.transform.localScale.y, 1);
        }

    }

    [RPC]
    void AudiSk1()
    {
        ce.gameObject.GetComponent<AudioSource>().Play();
    }

    [RPC]
    void AudiDau()
    {
        // Hit sound from the fighter's own AudioSource, sent only by the owner on a "danh" hit.
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Only the owner sends the hit sound; every peer applies enter hits to its own copy. Each tag
    /// is tested on its own.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "danh")
        {
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;

            // The integer Random.Range excludes the max, so roll is 1–8. That gives a 1-in-8
            // knockdown launch. Otherwise the fighter is pushed at half speed and vertical
            // velocity is zeroed.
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
                mybody.velocity = new Vector2(speed / 2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0);
            }
        }

        // Same launch roll as "danh", but it starts the faster hurt2 drain and plays no sound.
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
                mybody.velocity = new Vector2(speed / 2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0);
            }
        }

        // Sets flags only; velocity is left unchanged.
        if (col.tag == "giu")
        {
            hurt = true;
            hurt2 = true;
        }



        // Knockdown with no push.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Always a knockdown, with a fixed horizontal launch of 10 away from the collider that is
        // not scaled by speed. "bay" starts hurt1 and "kik" starts hurt2.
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


        // Checked apart from the tags. If a hurt state is active, the next Update clears stone
        // again.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone")
        {
            stone = true;
        }


    }



    /// <summary>
    /// Owner-only. Each step of overlap sets the flags again, so the drain keeps running for as
    /// long as the contact lasts, even after a hurt timer expires.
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
            // Holds the fighter rising at 3 units per second for as long as it overlaps.
            if (col.tag == "len")
            {
                hurt = true;
                hurt1 = true;
                die = true;
                mybody.velocity = new Vector2(0, 3);
            }
            // A new roll every step, so a long overlap gives repeated 1-in-8 chances of a launch.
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
                else if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed / 2f, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2f, 0);
                }
            }
        }
    }


    /// <summary>
    /// Called once per touching collider. Any non-wall contact, or being grounded, sets dinh false,
    /// so with several contacts the last one reported decides.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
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
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }

}
