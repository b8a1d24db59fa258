/*
 * Drives one networked 2D fighter. Input methods such as Left, JuMp and Skill1 only set flags or
 * velocity, and Update turns those flags into movement, timers and state resets each frame. Skill
 * timers t1 to t3 climb continuously and are zeroed when a skill starts. Trigger and collision
 * callbacks put the fighter into timed hurt states that drain mau. Photon RPCs carry animator
 * parameters, the health bar, hit sounds and skill dashes to every client, and the owning client
 * sends the animator state and the hit sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MarcoOnE : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;

    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Base values captured in Start, so skills 1 and 3 can zero or override speed and jumpHigh and
    /// later put them back.
    /// </summary>
    float startSpeed, startJumpHigh;
    private bool R, L;

    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;

    public bool att;
    /// <summary>
    /// att stays set until attTimer exceeds MaxAttTimer. With MaxAttTimer at 0, att clears on the
    /// first frame with positive deltaTime after it is set.
    /// </summary>
    public float attTimer, MaxAttTimer = 0;

    public bool sk1, sk2, sk3;
    public float demSkil1, demSkil2, demSkil3;
    /// <summary>
    /// Time since each skill was last started; Skill1 to Skill3 reset them to 0.
    /// </summary>
    public float t1, t2, t3;
    public float max1, max2, max3;

    public bool hurt, hurt1, hurt2;
    /// <summary>
    /// hu1 and hu2 are how long the hurt1 and hurt2 states last; ht1 and ht2 count their elapsed
    /// time.
    /// </summary>
    public float hu1, hu2;
    private float ht1, ht2;
    public bool die, chet;

    public float MauMax;
    public float mau;
    private GameObject enemy;
    public GameObject MMa;
    public bool hoi;
    public bool dinh;
    /// <summary>
    /// Double-tap dash state: tapCount counts direction presses, and tapTimer measures the 0.5 s
    /// window after the first press.
    /// </summary>
    private float tapTimer, tapWindow = 0.5f;
    private int tapCount;

    private void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0; t2 = 0; t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa = GameObject.FindGameObjectWithTag("Mau1");
    }
    private void Update()
    {
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
        // While hoi is set the timers gain 2x extra, so they grow three times as fast; one second
        // adds 3 to each.
        if (hoi == true)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }
        if (mau <= 0)
        {
            chet = true;
        }
        // Every instance sends this each frame, owned or not. Each receiver redraws the bar in MMa
        // from its own local mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner reports animator state, so every copy of this fighter plays the owner's
        // animation.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }
        // Grounded when any collider on the las layers lies within 0.1 units of ce.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

        // Held-direction movement is blocked while hurt, stuck on a wall, or knocked down. If both
        // L and R are set, R wins because its assignment runs second.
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


        // Touching ground re-arms the air jump.
        if (ground == true)
        {
            doubleJump = false;
        }

        if (att == true)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // A first tap opens the window; if no second tap comes within 0.5 s the count resets. A
        // second tap inside the window sets a single-frame velocity of 15x speed in the held
        // direction, e.g. speed 5 gives 75.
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
            if (L == true)
            {
                mybody.velocity = new Vector2(-15 * speed, mybody.velocity.y);
            }

            if (R == true)
            {
                mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            }
            tapTimer = 0;
            tapCount = 0;
        }
        // Skill 1 roots the fighter for 1 s. It then restores the speed and jumpHigh the fighter
        // started with.
        if (sk1 == true)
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
            // Keeps the next use of skill 1 starting from a full second.
            demSkil1 = 0;
        }

        // Skill 2 state lasts 1.5 s; its dash itself comes from SK2K, 0.4 s after the start.
        if (sk2 == true)
        {
            demSkil2 += Time.deltaTime;

            if (demSkil2 > 1.5f)
            {
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0;
        }

        // Skill 3 lasts 7 s at speed 25 with jumping disabled. After the first second, while an
        // object tagged "pla" (the opponent) exists, every frame sets att and sends a dash toward
        // it.
        if (sk3 == true)
        {
            GameObject ke = GameObject.FindGameObjectWithTag("pla");

            if (demSkil3 > 1 && ke != null)
            {
                att = true;

                if (transform.position.x > ke.transform.position.x)
                {
                    GetComponent<PhotonView>().RPC("SXoay1", PhotonTargets.All);
                }
                else
                {
                    GetComponent<PhotonView>().RPC("SXoay2", PhotonTargets.All);
                }
            }


            // Re-applied every frame, so each XOOay dash started during skill 3 moves at 25 * 3 =
            // 75 units per second.
            speed = 25;
            jumpHigh = 0;

            // Each frame of skill 3 past the first second sends a new RPC, so several delayed
            // dashes overlap, each landing 0.5 s after its request.
            demSkil3 += Time.deltaTime;

            if (demSkil3 > 7)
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

        // hurt1 drains 1.5 health per second for hu1 seconds and cancels healing; with hu1 = 2
        // that is about 3 health. Whichever hurt state ends first clears hurt and die for both.
        if (hurt1 == true)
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
        // hurt2 is the heavier drain, 2.5 health per second for hu2 seconds.
        if (hurt2 == true)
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
    /// Sets the bar's x scale to the health fraction, e.g. mau 30 of MauMax 100 gives 0.3, and pins
    /// it at 0 once health is gone.
    /// </summary>
    [PunRPC]
    private void Mauu()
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
    /// Copies the sender's state into this copy's animator parameters; sp is the absolute
    /// horizontal speed.
    /// </summary>
    [PunRPC]
    private void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett, float sp)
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
    /// Flips the sprite to face left via a negative x scale, and counts a tap only when the fighter
    /// can act.
    /// </summary>
    public void Left()
    {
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
    /// Clears both held directions, which is the only place L and R are reset, and stops horizontal
    /// motion.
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
    /// A jump from the ground leaves doubleJump unset, so one more jump is allowed in the air, and
    /// further airborne calls do nothing until landing. During skills 1 and 3 jumpHigh is 0, so
    /// both jumps give no lift.
    /// </summary>
    public void JuMp()
    {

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

    /// <summary>
    /// Lunges a quarter of speed in the facing direction, read from the sign of the x scale.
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
    /// Skills start only on the ground, when not hurt or healing and with no other skill active.
    /// </summary>
    public void Skill1()
    {
        if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground == true)
        {
            t1 = 0;
            sk1 = true;
        }

    }

    public void Skill2()
    {

        // The RPC makes every client run the dash on its own copy of this fighter.
        if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true)
        {
            t2 = 0;
            sk2 = true;
            GetComponent<PhotonView>().RPC("SKK2", PhotonTargets.All);
        }
    }
    [PunRPC]
    private void SKK2()
    {
        StartCoroutine(SK2K());
    }
    /// <summary>
    /// After 0.4 s, dashes at three times speed in the facing direction and zeroes vertical
    /// velocity.
    /// </summary>
    IEnumerator SK2K()
    {
        yield return new WaitForSeconds(0.4f);
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed * 3, 0);
        }
        else
        {
            mybody.velocity = new Vector2(-speed * 3, 0);
        }

    }

    public void Skill3()
    {
        if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true)
        {
            t3 = 0;
            sk3 = true;
        }
    }
    [PunRPC]
    private void SXoay1()
    {
        StartCoroutine(XOOay1());
    }
    [PunRPC]
    private void SXoay2()
    {
        StartCoroutine(XOOay2());
    }
    /// <summary>
    /// Turns to face left and dashes left; XOOay2 mirrors this to the right.
    /// </summary>
    IEnumerator XOOay1()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(-4, 4, 1);
        mybody.velocity = new Vector2(-speed * 3, 0);
    }
    IEnumerator XOOay2()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(4, 4, 1);
        mybody.velocity = new Vector2(speed * 3, 0);
    }
    [PunRPC]
    private void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {

        // Only the owner sends the hit sound, so it plays once on each client rather than once per
        // copy.
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            // Knockback in every branch pushes away from the hitter's x position.
            hurt1 = true;
            // The integer overload excludes 9, so roll is 1 to 8. That gives a 1-in-8 chance of a
            // launch away from the hitter instead of a half-speed push.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                if (transform.position.x > col.transform.position.x)
                {
                    // A launch uses the current jumpHigh, so during skill 1 or 3 it has no
                    // vertical part.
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

        // Same outcome as "danh", without the hit sound.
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

        // Heavier drain with a half-speed push, and never a launch.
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

        // Knocks down and starts the heavier drain without changing velocity.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }

        // Always a full launch with the lighter drain; "kik" below does the same with the heavier
        // drain.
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
    /// Runs every physics step while overlapping, so these hazards keep re-arming the hurt states
    /// and velocities for as long as contact lasts.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // Holding in "giu" keeps hurt1 set, so health keeps draining and the timer only expires
        // after leaving.
        if (col.tag == "giu")
        {
            hurt = true;
            hurt1 = true;
        }
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            // Lifts straight up at twice jumpHigh.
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
    /// Touching a wall in mid-air sets dinh, which blocks held-direction movement in Update. A stay
    /// callback from any other collider sets it false again.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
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
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
