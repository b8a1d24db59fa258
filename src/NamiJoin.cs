/*
 * Drives a networked 2D fighter in the same way as NamiHost, with two differences: its health bar
 * is the object tagged "Mau1", and its skill counters advance from the first frame with no enemy
 * lookup. Input methods set flags, and Update turns them into movement, attack, skill and hurt
 * timing. Skills go through RPCs, so every peer plays the sound and spawns its own projectiles.
 * The owner alone broadcasts animator state, while every copy rescales the bar from its own
 * health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NamiJoin : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Held-direction flags. Both stay set until Thooi clears them, and with both true Update
    /// applies the rightward velocity last.
    /// </summary>
    private bool R;
    private bool L;
    public bool ground;
    public bool doubleJump;
    /// <summary>
    /// Ground-probe origin, whose AudioSource also plays the Skill2 and Skill3 sound.
    /// </summary>
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    /// <summary>
    /// Projectile spawn point and Skill1 sound source.
    /// </summary>
    public Transform ban;
    public GameObject skil1;
    public GameObject skil2;
    public bool sk1;
    public float demSkil1;
    /// <summary>
    /// Seconds since each skill was last used, zeroed by the matching skill method.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks input; hurt1 and hurt2 drain health for hu1 and hu2 seconds and then clear hurt
    /// and die.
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
    /// Health, set to MauMax in Start and lowered only by the hurt drains here.
    /// </summary>
    public float mau;
    /// <summary>
    /// Wall-cling flag that blocks held movement while airborne against a wall.
    /// </summary>
    public bool dinh;
    GameObject enemy;

    public GameObject MMa;




    void Start()
    {

        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;



        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        // Tag "Mau1" selects this fighter's bar; it replaces any inspector value.
        MMa = GameObject.FindGameObjectWithTag("Mau1");
    }

    void Update()
    {






        // Counts up every frame from the start, with no wait for an enemy, so a counter can reach
        // its max before any opponent appears.
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;








        // chet is only ever set here and never cleared.
        if (mau <= 0)
        {
            chet = true;
        }


        // Every copy sends this each frame, and receivers use their own mau.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);

        if (GetComponent<NetworkView>().isMine)
        {
            // The owner alone drives every peer's animator; the speed sent is the absolute
            // horizontal velocity.
            GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk1, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);

        }

        // Refreshed after the broadcasts above, so they send the previous frame's ground value.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // Movement input is ignored while hurt, knocked down or clinging to a wall.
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




        if (ground == true) { doubleJump = false; }



        // attTimer counts until it passes MaxAttTimer, then att resets.
        if (att == true)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        if (sk1 == true)
        {

            demSkil1 += Time.deltaTime;
            // After 1.5 s Skill2 and Skill3 become usable again.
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
        // Example: with hu2 = 1, hurt2 costs about 2.5 health. With both states active health
        // falls 4 per second, and the first to expire clears hurt and die for both.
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
    /// On each receiver the bar's x scale is mau / MauMax, e.g. 45 / 90 = 0.5, or 0 when health is
    /// gone.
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
    /// Applies the owner's broadcast values; parameter order matches the RPC call in Update.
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
        // The sign of the x scale is the facing that ATTACKK and the shot coroutines read.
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
        // Stops horizontal motion immediately and clears both held directions.
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    public void JuMp()
    {

        // On the ground only the first branch applies. In the air, the second grants one jump that
        // landing re-arms.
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
        // Pushes at speed / 4 toward the facing side; speed 12 gives 3.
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
        // Grounded and unhurt only, with no cooldown check against max1; sk1 then blocks the other
        // skills for 1.5 s.
        if (ground == true)
        {
            if (hurt == false)
            {
                t1 = 0;
                sk1 = true;


                // Runs on all peers including this one, so each spawns its own shot.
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
    /// The trigger fires at once, and the spawn waits 0.5 s in the coroutine on each peer.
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
        // Flags are read after the delay, so a hit taken during it cancels the shot on that peer.
        if (hurt == false && die == false && chet == false)
        {
            GameObject BanClone = Instantiate(skil1, ban.transform.position, Quaternion.identity);
            // Negating the clone's x scale makes a left-facing shot match the fighter.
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
        // Works while airborne, unlike Skill1 and Skill3.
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

        // Spawns after 0.2 s with no hurt or death check.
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
        // Needs ground, no hurt and no active Skill1.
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


        // Spawns skil2 three times, 0.2 s apart, re-reading facing before each shot.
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
        // Shared sound for Skill2 and Skill3.
        ce.gameObject.GetComponent<AudioSource>().Play();
    }

    [RPC]
    void AudiDau()
    {
        // Hit sound on the fighter itself, requested only by the owner for "danh".
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Every peer handles enter hits without an ownership check; only the owner sends the hit sound.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "danh")
        {
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;

            // roll is in 1–8, so roll == 1 is a 1-in-8 launch. Otherwise there is a half-speed push with
            // vertical velocity zeroed.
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

        // Like "danh", but it uses the hurt2 drain and plays no sound.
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

        // Flags only, with no push.
        if (col.tag == "giu")
        {
            hurt = true;
            hurt2 = true;
        }



        // Knockdown without any velocity change.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Guaranteed knockdown with a fixed x launch of 10 away from the collider; "bay" starts
        // hurt1 and "kik" starts hurt2.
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


        // Independent of the tag checks; an active hurt state clears it on the next Update.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone")
        {
            stone = true;
        }


    }



    /// <summary>
    /// Runs only on the owner and sets the flags again every step, so contact damage lasts as long
    /// as the overlap.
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
            // Keeps the fighter moving up at 3 units per second while inside.
            if (col.tag == "len")
            {
                hurt = true;
                hurt1 = true;
                die = true;
                mybody.velocity = new Vector2(0, 3);
            }
            if (col.tag == "cau")
            {
                hurt = true;
                hurt2 = true;
                // Rolled again each step, giving repeated 1-in-8 launch chances.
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
    /// Evaluated per contact, so a non-wall contact reported later in the same step clears dinh.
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
