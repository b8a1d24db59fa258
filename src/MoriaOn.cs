/*
 * Simulates one networked 2D fighter. The button methods only set flags or velocities. Update
 * turns the held direction into horizontal speed, runs the attack, skill, dash and hurt timers,
 * and advances the counters t1 to t3 once an object tagged "ene" exists. Trigger and collision
 * callbacks set the hurt, knockdown and wall flags and apply knockback; Update later clears these
 * flags while draining mau. Health is drawn by scaling the bar tagged "Mau", and Skill2 spawns
 * skil2 on every client through SKK2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fighter driven by the on-screen button methods below. Update runs on every client's copy of the
/// fighter; only the animator broadcast and the hit sound are limited to the owner.
/// </summary>
public class MoriaOn : MonoBehaviour
{

    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// Right and Left set these, and only Thooi clears them, always both together; if both are set,
    /// Update applies R last, so the fighter moves right.
    /// </summary>
    private bool R;
    private bool L;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    public GameObject skil2;

    /// <summary>
    /// These are the active-skill flags. Update ends each one after its own time: 1 s, 0.5 s and 7
    /// s.
    /// </summary>
    public bool sk1;
    public bool sk2;
    public bool sk3;

    public float demSkil1;
    public float demSkil2;
    public float demSkil3;

    /// <summary>
    /// Counters that grow with time and drop back to 0 when the matching skill starts.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;

    public float max1;
    public float max2;
    public float max3;
    /// <summary>
    /// hurt blocks movement input and skill starts. hurt1 drains mau at 1.5 per second and hurt2 at
    /// 2.5 per second, for hu1 and hu2 seconds, timed by ht1 and ht2.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    private float ht1;
    private float ht2;
    /// <summary>
    /// die marks a knockdown and is cleared when a hurt timer ends; chet is set once mau reaches 0
    /// and nothing in this class clears it.
    /// </summary>
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    /// <summary>
    /// hoi speeds up the counters and blocks skill starts, and every hurt frame cancels it; dinh
    /// holds while the fighter is pressed against a wall in the air.
    /// </summary>
    public bool hoi;
    public bool dinh;

    private GameObject enemy;

    public GameObject MMa;

    private int tapCount;
    private float tapTimer;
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
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }

    // Update is called once per frame
    void Update()
    {
        // The counters stay still until an object tagged "ene" is found, and the frame that finds
        // it adds nothing.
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

        // Adds twice deltaTime on top of the base rate, so the counters run three times as fast:
        // at deltaTime 0.02 each gains 0.06 per frame.
        if (hoi && enemy != null)
        {
            t1 += 2f * Time.deltaTime;
            t2 += 2f * Time.deltaTime;
            t3 += 2f * Time.deltaTime;
        }

        if (mau <= 0)
        {
            chet = true;
        }

        // Every copy sends this to all clients on every frame, and each receiver scales its bar
        // from the mau it holds locally.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);

        if (GetComponent<PhotonView>().isMine)
        {
            // The argument order must match Aniim's parameters. ground is sent before it is
            // recomputed below, so the animator gets the previous frame's value.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

        // Input is ignored while the fighter is hurt, knocked down or stuck against a wall in the
        // air, so it does not overwrite knockback velocity.
        if (!hurt && !dinh && !die)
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

        // A single press expires after tapWindow. A second press within 0.5 s gives one frame at
        // 15 times speed, so speed 4 gives 60; on later frames a held direction sets speed again.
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
            if (L)
            {
                mybody.velocity = new Vector2(-15f * speed, mybody.velocity.y);

            }
            if (R)
            {
                mybody.velocity = new Vector2(15f * speed, mybody.velocity.y);
            }
            tapTimer = 0;
            tapCount = 0;
        }
        // demSkil1 is zeroed while idle, so each activation counts from 0; sk1 ends on the first
        // frame that passes 1 s.
        if (sk1)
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
            demSkil1 = 0;
        }

        if (sk2)
        {
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 0.5f)
            {
                demSkil2 = 0;
                sk2 = false;
            }

        }
        else
        {
            demSkil2 = 0;
        }
        // Skill 3 forces speed 5 and jumpHigh 0 on every frame it is active, so jumps give no lift
        // for its 7 s.
        if (sk3)
        {
            speed = 5;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 7f)
            {
                // The end of skill 3 restores the speed and jumpHigh the fighter started with.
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

        // With hu1 = 2, about 3 mau drains. If hurt1 and hurt2 run together, the drain is 4 per
        // second, and whichever ends first clears hurt and die.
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
    [PunRPC]
    void Mauu()
    {
        // The bar width is mau / MauMax: mau 30 of MauMax 100 gives x scale 0.3, and at 0 or below
        // it is held at zero width.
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


    /// <summary>
    /// The sign of the x scale is the facing that ATTACKK and SK2K read; a tap counts only while
    /// the fighter is able to act.
    /// </summary>
    public void Left()
    {
        transform.localScale = new Vector3(-4, 4, 1);
        L = true;
        if (!hurt && !die && !chet)
        {
            tapCount += 1;
        }
    }

    public void Right()
    {
        transform.localScale = new Vector3(4, 4, 1);
        R = true;
        if (!hurt && !die && !chet)
        {
            tapCount += 1;
        }
    }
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
    /// A grounded jump is always allowed, and one more is allowed in the air until ground resets
    /// doubleJump. Both jumps set vertical speed to jumpHigh rather than add to it.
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
    /// Lunges at a quarter of speed in the facing direction; a held direction overrides this on the
    /// next Update.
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
    /// Starts only when the fighter is grounded, unhurt, not using hoi and has no other skill
    /// active; starting zeroes t1.
    /// </summary>
    public void Skill1()
    {
        if (!hurt && !sk3 && !sk2 && !hoi && ground)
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
            GetComponent<PhotonView>().RPC("SKK2", PhotonTargets.All);
        }
    }
    [PunRPC]
    void SKK2()
    {
        StartCoroutine(SK2K());
    }
    /// <summary>
    /// After 0.2 s, places a local skil2 instance at the fighter's x but at the prefab's own y and
    /// z, mirrored when the fighter faces left.
    /// </summary>
    IEnumerator SK2K()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone = Instantiate(skil2, new Vector3(transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
        if (transform.localScale.x < 0)
        {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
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
    /// Every pushing branch moves the fighter away from the other collider, so a fighter to its
    /// right gets positive x.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // The integer Random.Range excludes the upper bound, so roll is 1 to 8 and one hit in 8
            // knocks the fighter down.
            int roll = Random.Range(1, 9);
            // A knockdown launches the fighter at (±speed, jumpHigh); otherwise it slides at half
            // speed with vertical speed zeroed.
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
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
            }
        }
        // Uses the faster hurt2 drain with a half-speed push and no chance of knockdown.
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }
        }
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Always a knockdown, using the hurt1 drain and a launch away from the collider; "kik"
        // below does the same with hurt2.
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

        if (col.tag == "kik")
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
    /// Runs on each physics step while the colliders overlap and re-arms the hurt flags after their
    /// timers clear, so the drain lasts as long as the overlap.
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
            hurt1 = true;
        }
        // Lifts the fighter straight up at twice jumpHigh on every step of the overlap.
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            mybody.velocity = new Vector2(0, jumpHigh * 2);
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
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

    /// <summary>
    /// Each contact's callback overwrites dinh, so a stay on any collider that is not a wall clears
    /// it.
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
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
