/*
 * Runs one networked fighter. Button methods set movement, jump, attack and skill flags, and
 * Update turns those flags into velocity changes, times them out, and drains health while a hurt
 * mode lasts. Trigger and collision callbacks set the hurt flags and apply knockback. Each frame
 * the owning client broadcasts the whole flag set through Aniim so every copy's Animator matches,
 * and every copy sends Mauu to rescale the tagged bar by its health fraction. The public clocks t1
 * to t3 rise every frame and drop back to zero when a skill starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoroOnE : MonoBehaviour
{

    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// R and L record a held direction button; Update applies speed while they are set, and only
    /// Thooi clears them.
    /// </summary>
    bool R;
    bool L;
    /// <summary>
    /// Recomputed every Update from a 0.1-radius overlap circle at ce against the las layers.
    /// </summary>
    public bool ground;
    /// <summary>
    /// Set once the single mid-air jump is spent; landing clears it.
    /// </summary>
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    /// <summary>
    /// demSkil1 to demSkil3 time each active skill and are zeroed whenever that skill is off.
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
    /// <summary>
    /// hurt blocks walking and skill starts; hurt1 and hurt2 are two damage-over-time modes lasting
    /// hu1 and hu2 seconds, timed by ht1 and ht2.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    /// <summary>
    /// die marks a knockdown and is cleared when a hurt timer ends; chet latches true once mau
    /// reaches zero and nothing here resets it.
    /// </summary>
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    /// <summary>
    /// hoi speeds up the skill clocks and is cancelled by any hurt drain; dinh is set while pressed
    /// against a wall in the air and blocks walking.
    /// </summary>
    public bool hoi;
    public bool dinh;
    GameObject enemy;
    public GameObject MMa;
    /// <summary>
    /// Counts direction presses; a second press within tapWindow seconds triggers a dash in Update.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    // Use this for initialization
    void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0f;
        t2 = 0f;
        t3 = 0f;

        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();

        // The health bar is found by tag once, so its x scale shows this fighter's mau / MauMax.
        MMa = GameObject.FindGameObjectWithTag("Mau1");

    }

    // Update is called once per frame
    void Update()
    {
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
        // With hoi set the clocks gain another 2x on top of the line above, so 3x in total:
        // holding it for 0.5 s adds 1.5 s.
        if (hoi)
        {
            t1 = t1 + 2f * Time.deltaTime;
            t2 = t2 + 2f * Time.deltaTime;
            t3 = t3 + 2f * Time.deltaTime;
        }
        if (mau <= 0)
        {
            chet = true;
        }

        // Every copy on every client sends this each frame, and each receiver rescales MMa from
        // its own mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);

        // Only the owner sends its flags, so remote copies animate from the owner's state rather
        // than from their own fields.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));

        }

        // ground must be refreshed before the movement below and the doubleJump reset.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // If L and R are both set, R wins because it is written last.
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
                attTimer = 0f;
                att = false;
            }
        }

        // After a first press the window runs; if 0.5 s passes with no second press the count
        // resets.
        if (tapCount == 1)
        {
            tapTimer = tapTimer + Time.deltaTime;
            if (tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0f;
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
            tapTimer = 0f;
            tapCount = 0;
        }
        // Skill1 freezes the fighter for just over one second by zeroing speed and jumpHigh, then
        // writes back the values it started with.
        if (sk1)
        {
            speed = 0f;
            jumpHigh = 0f;
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1f)
            {
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil1 = 0f;
                sk1 = false;

            }
        }
        else
        {
            demSkil1 = 0f;
        }


        // sk2 lasts just over 0.7 s; the dash itself comes from SK2K at 0.4 s.
        if (sk2)
        {
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 0.7f)
            {
                demSkil2 = 0f;
                sk2 = false;

            }
        }
        else
        {
            demSkil2 = 0f;
        }

        if (sk3)
        {
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 1.5f)
            {
                demSkil3 = 0f;
                sk3 = false;

            }
        }
        else
        {
            demSkil3 = 0f;
        }
        // Drains 1.5 health per second until ht1 passes hu1, e.g. hu1 = 2 costs about 3 health. A
        // new hit does not reset ht1, so it does not lengthen the window.
        if (hurt1)
        {
            hoi = false;
            mau = mau - 1.5f * Time.deltaTime;
            ht1 += Time.deltaTime;

            if (ht1 > hu1)
            {
                die = false;
                ht1 = 0f;
                hurt = false;
                hurt1 = false;


            }
        }

        // Drains 2.5 per second; running together with hurt1, the drain is 4 per second.
        if (hurt2)
        {
            hoi = false;
            mau = mau - 2.5f * Time.deltaTime;
            ht2 += Time.deltaTime;

            if (ht2 > hu2)
            {
                die = false;
                ht2 = 0f;
                hurt = false;
                hurt2 = false;


            }
        }
    }
    [PunRPC]
    void Mauu()
    {
        // Non-positive health is pinned to zero scale, because a negative x scale would mirror the
        // bar.
        if (mau > 0)
        {
            MMa.transform.localScale = new Vector3(mau / MauMax, 1f, 1f);
        }
        else
        {
            MMa.transform.localScale = new Vector3(0f, 1f, 1f);
        }

    }


    /// <summary>
    /// The argument order must match the RPC call in Update; sp is the absolute horizontal speed,
    /// so the speed parameter ignores facing.
    /// </summary>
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
    /// Ignored during sk2, so the dash keeps its facing. The sign of localScale.x is the facing
    /// that ATTACKK and SK2K read. Presses while hurt, knocked down or dead still move the fighter
    /// but do not count toward a dash.
    /// </summary>
    public void Left()
    {
        if (!sk2)
        {
            transform.localScale = new Vector3(-3.5f, 3.5f, 1f);
            L = true;
            if (!hurt && !die && !chet)
            {
                tapCount += 1;
            }
        }
    }
    public void Right()
    {
        if (!sk2)
        {
            transform.localScale = new Vector3(3.5f, 3.5f, 1f);
            R = true;
            if (!hurt && !die && !chet)
            {
                tapCount += 1;
            }

        }
    }
    /// <summary>
    /// Zeroing horizontal velocity stops the fighter at once instead of letting it slide.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0f, mybody.velocity.y);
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
    /// On the ground the first branch jumps; in the air one more jump is allowed until landing,
    /// which also holds after walking off a ledge.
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
    /// Lunges at a quarter of speed toward the facing; attTimer is not reset, so pressing again
    /// mid-attack does not lengthen it.
    /// </summary>
    public void ATTACKK()
    {
        att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4f, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4f, mybody.velocity.y);

        }
    }
    /// <summary>
    /// A skill starts only on the ground with no other skill, no hurt and no hoi active, and
    /// starting it resets its clock.
    /// </summary>
    public void Skill1()
    {
        if (!hurt && !sk3 && !sk2 && !hoi && ground)
        {
            t1 = 0f;
            sk1 = true;
        }
    }
    public void Skill2()
    {
        if (!hurt && !sk3 && !sk1 && !hoi && ground)
        {
            t2 = 0f;
            sk2 = true;
            // Sent to all clients so each copy runs the dash coroutine on its own body.
            GetComponent<PhotonView>().RPC("SKK2", PhotonTargets.All);

        }
    }
    /// <summary>
    /// After 0.4 s, sets velocity to five times speed toward the facing with no vertical part, e.g.
    /// 50 when speed is 10.
    /// </summary>
    IEnumerator SK2K()
    {

        yield return new WaitForSeconds(0.4f);
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed * 5f, 0f);
        }
        else
        {
            mybody.velocity = new Vector2(-speed * 5f, 0f);

        }
    }
    public void Skill3()
    {
        if (!hurt && !sk1 && !sk2 && !hoi && ground)
        {
            t3 = 0f;
            sk3 = true;
        }
    }
    [PunRPC]
    void SKK2()
    {
        StartCoroutine(SK2K());
    }
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Tags choose the hurt mode and knockback. "Away" comes from comparing x positions, so a tie
    /// pushes left.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {



        // Only this tag plays the hit sound, which the owner sends to every client.
        if (col.tag == "danh")
        {

            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // The int Range excludes its upper bound, giving 1 to 8, so a knockdown launch has a
            // 1-in-8 chance; otherwise the push is half speed with no lift.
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

                    mybody.velocity = new Vector2(speed / 2f, 0f);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2f, 0f);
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

                    mybody.velocity = new Vector2(speed / 2f, 0f);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2f, 0f);
                }
            }



        }
        // Hurt2 without knockdown, applied again every step in OnTriggerStay2D.
        if (col.tag == "cau")
        {

            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {

                mybody.velocity = new Vector2(speed / 2f, 0f);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0f);
            }


        }
        // Knockdown with hurt2 and no velocity change.
        if (col.tag == "box")
        {

            hurt = true;
            hurt2 = true;
            die = true;
        }
        // "bay" and "kik" always knock down and launch away; they differ only in drain mode.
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
    /// Fires every physics step while overlapping, so these states keep being renewed until the
    /// fighter leaves.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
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
        // Launches straight up at twice jumpHigh with no horizontal part.
        if (col.tag == "len")
        {

            hurt = true;
            hurt1 = true;
            die = true;
            mybody.velocity = new Vector2(0, jumpHigh * 2f);

        }
        if (col.tag == "cau")
        {

            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {

                mybody.velocity = new Vector2(speed / 2f, 0f);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2f, 0f);
            }


        }

    }
    /// <summary>
    /// Each stay callback overwrites dinh, so a stay from another collider in the same step can
    /// clear it.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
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
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }

    }
}
