/*
 * Drives one networked fighter: outside callers press and release buttons through the public
 * methods, which set flags, and Update turns those flags into Rigidbody2D velocity each frame and
 * runs the timers that clear them again. Update also advances the skill timers t1 to t3 once an
 * object tagged "ene" exists, and drains mau while a hurt state is active. Trigger and collision
 * callbacks choose hurt, knockdown and knockback by the other object's tag. Every frame each copy
 * broadcasts Mauu to resize the shared health bar. Only the owning client broadcasts Aniim, so
 * every copy's Animator shows the same state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class DofOn : MonoBehaviour
{
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;

    /// <summary>
    /// Held-direction flags: Left and Right set them and Thooi clears both.
    /// </summary>
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    /// <summary>
    /// Centre of the ground check; Update tests a 0.1-radius circle here against the las layers.
    /// </summary>
    public Transform ce;
    public LayerMask las;

    public bool att;
    public float attTimer;
    public float MaxAttTimer;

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
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    /// <summary>
    /// Seconds spent so far in the hurt1 and hurt2 states; each is compared with hu1 or hu2.
    /// </summary>
    float ht1;
    float ht2;
    public bool die;
    public bool chet;

    public float MauMax;
    public float mau;

    /// <summary>
    /// dinh is true while touching a wall in the air, and it blocks walking in Update.
    /// </summary>
    public bool hoi;
    public bool dinh;

    /// <summary>
    /// Found by the tag "ene"; it is used only to gate the t1 to t3 timers.
    /// </summary>
    GameObject enemy;
    public GameObject MMa;
    /// <summary>
    /// Double-tap dash state: tapCount counts direction taps, tapTimer is the time since the first tap, and tapWindow is
    /// the 0.5 s window.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;




    private void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;


        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        // The health bar is a separate object found by the tag "Mau"; Mauu sets its x scale.
        MMa = GameObject.FindGameObjectWithTag("Mau");



    }

    // Update is called once per frame

    void Update()
    {
        // Until an "ene" object exists, the search runs every frame and the timers stay still.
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


        // This adds to the normal rate, so while hoi is on and enemy is found the timers run three
        // times faster: 1 s of play adds 3 s to t1.
        if (hoi == true && enemy != null)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }

        // Nothing in this class sets chet back to false.
        if (mau <= 0)
        {
            chet = true;
        }


        // Every copy sends this each frame, whatever its ownership, and each receiver scales MMa
        // from its own local mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);

        if (GetComponent<PhotonView>().isMine)
        {
            // The speed is sent without its sign, so the Animator sees running speed and not
            // direction. ground is still last frame's value here, because it is refreshed below.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);







        // A held direction overwrites horizontal velocity every frame. If both flags are set, R
        // wins because it is applied last.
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

        // Landing gives back the air jump used by JuMp.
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


        // With one tap, the window closes after tapWindow = 0.5 s. A second tap inside it (tapCount == 2) applies
        // 15 × speed for one frame, for example 150 with speed 10, and then resets.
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




        //skils

        if (sk1 == true)
        {
            // Skills 1 and 2 each last one second; the else branch keeps their counters at zero
            // while inactive.
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0;
        }

        if (sk2 == true)
        {
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1)
            {
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0;
        }

        if (sk3 == true)
        {
            // Skill 3 roots the fighter for 2.5 s. It then restores speed and jumpHigh to the
            // values they held at Start.
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 2.5)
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



        // xet hurt


        if (hurt1 == true)
        {
            // Taking damage cancels hoi. Drain runs at 1.5 per second for hu1 seconds, for example
            // 3 health when hu1 = 2, and expiry clears hurt and die.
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

        if (hurt2 == true)
        {
            // This is the heavier drain, 2.5 per second for hu2 seconds. If hurt1 and hurt2
            // overlap, both drains add up, and whichever ends first clears hurt.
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
        // The x scale is the remaining fraction: mau 30 of MauMax 100 gives 0.3. At or below zero
        // it is held at 0.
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
    /// The arguments are applied in the order Update sends them, and the string names must match
    /// the Animator's parameters.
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

    public void Left()
    {

        // Turning is ignored during skills 1 and 3. The ±4 x scale is also the facing sign that
        // ATTACKK and SK1K read.
        if (sk1 == false && sk3 == false)
        {
            transform.localScale = new Vector3(-4, 4, 1);
            L = true;

            // A tap counts toward the dash only when the fighter is not hurt, knocked down or
            // dead.
            if (hurt == false && die == false && chet == false)
            {
                tapCount++;
            }

        }



    }

    public void Right()
    {
        // This mirrors Left with a positive scale.
        if (sk1 == false && sk3 == false)
        {
            transform.localScale = new Vector3(4, 4, 1);
            R = true;
            if (hurt == false && die == false && chet == false)
            {
                tapCount++;
            }
        }


    }

    public void Thooi()
    {
        // Release clears both directions and stops horizontal motion but keeps vertical speed.
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }

    public void HoiSkil()
    {
        // While hoi is set, skill timers speed up and Skills 1 to 3 refuse to start; any hurt
        // clears it.
        hoi = true;
    }

    public void ThoiHoi()
    {
        hoi = false;
    }

    public void JuMp()
    {
        // After a ground jump, ground stays true until Update's next check, so one call never
        // spends the air jump too.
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
        // There is no state check here. The lunge is a quarter of speed in the facing direction,
        // 2.5 when speed is 10.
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

    public void Skill1()//dash
    {
        // Starts only on the ground, unhurt, with no other skill and no hoi. It zeroes t1 and
        // sends the dash to all clients so each copy moves its body.
        if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground == true)
        {
            t1 = 0;
            sk1 = true;
            GetComponent<PhotonView>().RPC("SKK1", PhotonTargets.All);


        }






    }


    [PunRPC]
    void SKK1()
    {


        StartCoroutine(SK1K());
    }

    IEnumerator SK1K()
    {
        // After a 0.4 s wind-up the dash is 3 × speed in the facing direction, 30 for speed 10,
        // with vertical speed zeroed.
        yield return new WaitForSeconds(.4f);


        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(+speed * 3, 0);

        }
        else
        {
            mybody.velocity = new Vector2(-speed * 3, 0);


        }

    }


    public void Skill2()//melee damage
    {
        // This only sets flags; its effect here is the skil2 animation parameter and the
        // one-second timer in Update.
        if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true)
        {
            t2 = 0;
            sk2 = true;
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
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Knockback always points away from the other collider's x position.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {


        if (col.tag == "danh")
        {
            // The hit sound is played on every client, but only for "danh".
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }

            hurt = true;
            hurt1 = true;
            // The integer Range excludes its upper bound, so roll runs from 1 to 8. That gives a
            // 1-in-8 knockdown with a launch of (speed, jumpHigh); otherwise the push is speed / 2
            // with no lift.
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

        // "cau" gives heavy drain and a push but never a knockdown.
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


        // "box" knocks down in place without touching velocity.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }




        // "bay" and "kik" always knock down and launch; "kik" uses the heavier drain.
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
    /// These run on every physics step while overlapping. Setting hurt1 or hurt2 again does not
    /// reset ht1 or ht2, so an overlap past the hurt time ends the hurt and then starts it again at
    /// once.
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
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            // "len" lifts straight up at twice jumpHigh on every step of contact.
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

    private void OnCollisionStay2D(Collision2D col)
    {
        // This is called for each touching collider. Any non-wall contact, or being grounded,
        // clears dinh.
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
