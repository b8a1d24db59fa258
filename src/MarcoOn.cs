/*
 * Runs a Photon-networked 2D fighter whose input methods set flags that Update turns into
 * movement, attacks and timed skills. While an "ene" object exists, the skill counters t1 to t3
 * grow each frame, at triple rate while hoi is set. Trigger callbacks raise hurt flags that drain
 * mau over time and push the body away from the hitter. Update also sends RPCs that redraw the
 * shared MMa health bar and, from the owner, copy the animator state to every client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarcoOn : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;

    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Start captures these so that Skill1 and Skill3 can restore speed and jumpHigh after
    /// overriding them.
    /// </summary>
    float startSpeed, startJumpHigh;

    /// <summary>
    /// Left and Right set these and Thooi clears both. Update keeps applying horizontal velocity
    /// while one is set, and R wins if both are set because it is applied second.
    /// </summary>
    private bool R;
    private bool L;

    /// <summary>
    /// Recomputed every Update from an overlap circle at ce's position; a grounded frame also
    /// re-arms the air jump.
    /// </summary>
    public bool ground;
    public bool doubleJump;

    public Transform ce;
    public LayerMask las;

    /// <summary>
    /// Set by ATTACKK and during Skill3, then cleared once attTimer passes MaxAttTimer.
    /// </summary>
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    public bool sk1;
    public bool sk2;
    public bool sk3;

    /// <summary>
    /// Seconds each skill has been running, held at 0 while the skill is off.
    /// </summary>
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;

    /// <summary>
    /// These only grow, and they are zeroed when the matching skill starts.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;

    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks movement and skills. hurt1 drains 1.5 mau per second and hurt2 drains 2.5, for
    /// hu1 and hu2 seconds; with both set the drain is 4 per second.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;

    public float hu1;
    public float hu2;
    private float ht1;
    private float ht2;

    /// <summary>
    /// die is a knockdown flag cleared when a hurt timer ends. chet is set once mau is 0 or less,
    /// and nothing in this class clears it.
    /// </summary>
    public bool die;
    public bool chet;

    public float MauMax;
    public float mau;

    /// <summary>
    /// hoi speeds up the counters and blocks skills, and any hurt drain clears it. dinh is set
    /// while touching a wall in the air and blocks held movement.
    /// </summary>
    public bool hoi;
    public bool dinh;

    private GameObject enemy;

    /// <summary>
    /// Health starts full. An object tagged "Mau" must exist at this point, because Mauu scales it
    /// without a null check.
    /// </summary>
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


    void Update()
    {
        // Until an "ene" object is found, the counters stay still. The lookup frame itself does
        // not advance them, since the add sits in the else branch.
        if (enemy == null)
        {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }
        else
        {
            t1 = t1 + Time.deltaTime;
            t2 = t2 + Time.deltaTime;
            t3 = t3 + Time.deltaTime;
        }
        // This adds on top of the base increment, so with deltaTime 0.02 each counter grows by
        // 0.06 per frame.
        if (hoi == true && enemy != null)
        {
            t1 = t1 + 2 * Time.deltaTime;
            t2 = t2 + 2 * Time.deltaTime;
            t3 = t3 + 2 * Time.deltaTime;
        }

        if (mau <= 0)
        {
            chet = true;
        }
        // Every instance sends this each frame, redrawing the MMa bar on all clients.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);

        // Only the owner sends animator values, so remote copies mirror the owner rather than
        // their own flags.
        if (GetComponent<PhotonView>().isMine == true)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        // This runs after the Aniim send, so that RPC carries the previous frame's ground value.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

        #region hurt
        if (hurt == false && dinh == false &&die == false)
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
        #endregion


        // Landing re-arms the air jump that JuMp consumes.
        if (ground == true)
        {
            doubleJump = false;
        }
        if (att == true)
        {
            attTimer = attTimer + Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        #region run 2
        // Double-tap dash. Left/Right add 1 to tapCount, and a second press within tapWindow (0.5 s) makes tapCount ==
        // 2, which sets 15x speed for one frame. For example, speed 10 gives 150.
        if (tapCount == 1)
        {
            tapTimer = tapTimer + Time.deltaTime;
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
                mybody.velocity = new Vector2(-15 * speed, mybody.velocity.y);
            }
            if (R)
            {
                mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            }
            tapTimer = 0;
            tapCount = 0;
        }
        #endregion
        #region skill1
        // Skill1 roots the fighter for 1 s and then restores the inspector values.
        if (sk1 == true)
        {
            speed = 0;
            jumpHigh = 0;
            demSkil1 = demSkil1 + Time.deltaTime;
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
            demSkil1 = 0;
        }
        #endregion

        #region skill2

        // Skill2 only times its 1.5 s duration here; the dash itself comes from the SK2K
        // coroutine.
        if (sk2 == true)
        {
            demSkil2 = demSkil2 + Time.deltaTime;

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
        #endregion

        #region skill3
        if (sk3 == true)
        {
            // The target is looked up fresh each frame, so it follows whichever "ene" object the
            // tag search returns.
            var playerr = GameObject.FindGameObjectWithTag("ene");

            // From 1 s until the skill ends at 7 s, while an "ene" object exists, every frame sets
            // att and sends a turn-and-lunge RPC toward it.
            if (demSkil3 > 1 && playerr != null)
            {
                att = true;
                if (transform.position.x > playerr.transform.position.x)
                {
                    GetComponent<PhotonView>().RPC ("SXoay1", PhotonTargets.All);
                }
                else
                {
                    GetComponent<PhotonView>().RPC("SXoay2", PhotonTargets.All);
                }
            }

            // Forcing speed to 25 makes the lunges in XOOay1 and XOOay2 move at 75 units per
            // second.
            speed = 25;
            jumpHigh = 0;
            demSkil3 = demSkil3 + Time.deltaTime;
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
        #endregion

        // The drain is spread over the timer. For example, with hu1 at 2 about 3 mau is lost
        // before hurt1 clears.
        if (hurt1 == true)
        {
            hoi = false;
            mau = mau - 1.5f * Time.deltaTime;

            ht1 = ht1 + Time.deltaTime;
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
            hoi = false;
            mau = mau - 2.5f * Time.deltaTime;

            ht2 = ht2 + Time.deltaTime;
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
        // Each client's copy writes its own mau into the MMa object it found. For example, 30 of
        // 100 gives an x scale of 0.3, and values of 0 or below show an empty bar.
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
    /// Sets each animator parameter from one argument, in order; sp is the sender's absolute
    /// horizontal speed.
    /// </summary>
    [PunRPC]
    void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee , bool hhoh,bool chett, float sp)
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
    /// A scale x of -4 faces the sprite left. Each call also counts one tap toward the dash unless
    /// the fighter is hurt, knocked down or dead.
    /// </summary>
    public void Left()
    {
        transform.localScale = new Vector3(-4, 4, 1);
        L = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount = tapCount + 1;
        }
    }
    public void Right()
    {
        transform.localScale = new Vector3(4, 4, 1);
        R = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount = tapCount + 1;
        }
    }
    /// <summary>
    /// Stops the held movement and horizontal velocity, but leaves tapCount as it is, so a second
    /// tap can still dash.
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
    /// On the ground the first branch jumps, and the second branch cannot also run because it needs
    /// ground to be false. In the air, one extra jump is allowed until landing.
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
    /// Nudges the body a quarter of speed toward the facing side, which is 2 when speed is 8.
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
    /// Skills 1 to 3 exclude one another. Calling again while sk1 runs zeroes t1 but does not
    /// restart demSkil1.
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
        if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true)
        {
            t2 = 0;
            sk2 = true;

            // Sent to all clients, so each copy runs its own delayed dash.
            GetComponent<PhotonView>().RPC("SKK2",PhotonTargets.All);
        }
    }
    [PunRPC]
    void SKK2()
    {
        StartCoroutine(SK2K());
     
    }
    /// <summary>
    /// After 0.4 s it dashes at three times speed toward the facing side and zeroes vertical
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

    /// <summary>
    /// Skill3 then lasts 7 s in Update, with lunges starting after 1 s.
    /// </summary>
    public void Skill3()
    {
        if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true)
        {
            t3 = 0;
            sk3 = true;
        }
    }
    /// <summary>
    /// tapWindow is the double-tap window in seconds.
    /// </summary>
    private float tapTimer;
    /// <summary>
    /// Number of counted Left or Right taps. The dash runs when this reaches 2 within tapWindow.
    /// </summary>
    private int tapCount;
    private float tapWindow = 0.5f;

    /// <summary>
    /// The health bar object, found by its "Mau" tag in Start.
    /// </summary>
    public GameObject MMa;

    /// <summary>
    /// Skill3 sends these every frame, so many coroutines can be pending at once. Each one waits
    /// 0.5 s, then faces and lunges toward the side it was sent for.
    /// </summary>
    [PunRPC]
    void SXoay1()
    {
        StartCoroutine(XOOay1());
    }
    [PunRPC]
    void SXoay2()
    {
        StartCoroutine(XOOay2());
    }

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

    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Each tag sets its own hurt flags, then pushes the body away from the collider: positive x
    /// when this is to the right of it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        #region dam thuong
        if (col.tag == "danh")
        {

            // Only the owner sends the sound, so it plays once on every client instead of once per
            // copy.
            if (GetComponent<PhotonView>().isMine == true)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;

            // Random.Range with int bounds returns 1 to 8, so a hit knocks the fighter down with a
            // full launch one time in eight. Otherwise it only pushes at half speed.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                if (this.transform.position.x > col.transform.position.x)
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
                if (this.transform.position.x > col.transform.position.x)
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
                if (this.transform.position.x > col.transform.position.x)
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
                if (this.transform.position.x > col.transform.position.x)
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
            if (this.transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }

        }

        
        // A "box" hit knocks the fighter down and drains at the hurt2 rate, but applies no push.
        if (col.tag == "box")
        {

            hurt = true;
            hurt2 = true;
            die = true;
        }

        #endregion

        #region skillboss 1

        if (col.tag == "bay")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            if (this.transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }
        #endregion

        #region skillboss2

        if(col.tag == "kik")
        {
            hurt = true;
            hurt2 = true;
            die = true;
            if (this.transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else
            {
                mybody.velocity = new Vector2(-speed, jumpHigh);
            }
        }
        #endregion
    }

    /// <summary>
    /// Raising the flags again on every contact step keeps the drain going while contact lasts. The
    /// hurt timers are not reset by this, so a hurt ends and restarts at the next step.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        #region skillboss 1

        if (col.tag == "giu")
        {
            hurt = true;
            hurt1 = true;
        }
        #endregion


        #region skillboss3

        // Launches straight up at twice jumpHigh, with no horizontal push.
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
            if (this.transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }

        }
        #endregion

    }

    /// <summary>
    /// Any other staying collision clears dinh, so with several contacts at once the last callback
    /// decides its value.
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
        // Leaving the wall frees held movement even while still airborne.
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
