/*
 * Drives one networked fighter. The touch-panel methods set direction, jump, attack and skill
 * flags, and Update turns those flags into Rigidbody2D velocity, timers and health each frame.
 * Trigger and collision callbacks raise hurt flags and apply knockback; Update then drains health
 * over a timed window and clears the flags. Every frame the health bar is refreshed on all clients
 * through the Mauu RPC, and only the owner broadcasts its state through Aniim, so every copy
 * animates the same. The skill timers t1 to t3 restart when a skill fires and only advance once an
 * object tagged "ene" exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class RauDenOn : MonoBehaviour
{
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// Direction flags are set by Left and Right and cleared only by Thooi; the movement step in
    /// Update reads them every frame.
    /// </summary>
    private bool R;
    private bool L;
    /// <summary>
    /// Refreshed each Update from the overlap check at ce, so JuMp and the skill methods see the
    /// value from the last frame.
    /// </summary>
    public bool ground;
    public bool doubleJump;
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
    /// <summary>
    /// Seconds since each skill was last fired; Skill1 to Skill3 reset these to zero and Update
    /// advances them.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;
    /// <summary>
    /// hurt blocks movement and skills; hurt1 and hurt2 pick the slower or faster health drain, and
    /// each clears hurt when its own timer runs out (ht1 against hu1, ht2 against hu2).
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    /// <summary>
    /// die blocks movement and is cleared when a hurt timer ends; chet is set once health reaches
    /// zero and nothing in this class clears it.
    /// </summary>
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    public bool hoi;
    public bool dinh;
    GameObject enemy;
    public GameObject MMa;
    /// <summary>
    /// Dash state: tapCount counts taps of Left or Right, tapTimer is the time since the first tap and tapWindow is the
    /// 0.5 s window for the second tap.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    /// <summary>
    /// Health starts full and skill timers start at zero; MMa is looked up by the tag "Mau",
    /// replacing any value assigned in the inspector.
    /// </summary>
    void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody =  GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }

    // Update is called once per frame
    void Update()
    {
        // The skill timers stay frozen until an object tagged ene is found.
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
        // While recharging, the timers gain an extra 2*deltaTime, so with ene present they run at
        // three times normal speed: at deltaTime 0.02 each frame adds 0.06 s.
        if (hoi && enemy != null)
        {
            t1 += 2*Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }
        // Reaching zero health sets chet, which then stops Left and Right from counting dash taps.
        if (mau <= 0)
        {

            chet = true;
        }
        // Runs on every client each frame, and each client scales the bar from its own copy of
        // mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner sends its flags and absolute horizontal speed, so remote copies animate
        // from the owner's state rather than their own.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        // OverlapCircle returns a collider or null, which converts to true or false; the test uses
        // radius 0.1 around ce against the layers in las.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // A held direction sets horizontal speed and keeps vertical speed; if both flags are set,
        // R runs last and wins.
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
        if (ground==true)
        {
            doubleJump= false;
        }
        // att stays true for just over MaxAttTimer seconds; calling ATTACKK again while it is true
        // does not restart the count.
        if (att==true)
        {
            attTimer+=Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // After one tap, tapTimer counts up; if more than tapWindow (0.5 s) passes without a second tap, the
        // counter resets.
        if (tapCount== 1)
        {
            tapTimer += Time.deltaTime;
            if (tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
        }
        else
        if (tapCount>=2)
        {
            // A second tap inside the window dashes. x velocity is set to 15 times speed in the
            // held direction (speed 10 gives 150) and stays until the next frame's movement step
            // or Thooi overwrites it.
            if (L == true)
            {
                mybody.velocity = new Vector2(-15 * speed, mybody.velocity.y);
            }
            if (R == true)
            {
                mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            }
            tapTimer = 0;
            tapCount=0;
        }
        // Skill 1 lasts just over one second; demSkil1 counts that time and is held at zero while
        // the skill is off.
        if (sk1)
        {
            demSkil1 += Time.deltaTime;
           
            if(demSkil1 > 1)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0;
        }
        // Skill 2 snaps the fighter to height -3.8 (a step of 1000 covers any normal distance at
        // once). It zeroes speed and jumpHigh, which also zeroes any knockback built from them,
        // and after just over one second restores their starting values.
        if (sk2)
        {
            transform.position= Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -3.8f,transform.position.z), 1000);
            speed = 0;
            jumpHigh = 0;
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1)
            {
                
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0;
        }
        // Skill 3 works the same way but lasts just over two seconds.
        if (sk3)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -3.8f, transform.position.z), 1000);
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 2)
            {

                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil3 = 0;
                sk3= false;
            }
        }
        else
        {
            demSkil3 = 0;
        }
        // A light hit cancels recharging and drains 1.5 health per second; with hu1 at 0.4, about
        // 0.6 health is lost before hurt, hurt1 and die clear.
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
        // A heavy hit drains 2.5 per second over hu2 seconds in the same way; if both flags are
        // set, both drains run together.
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
    /// <summary>
    /// Sets the bar's x scale to the health fraction, for example 0.3 for mau 30 of MauMax 100; at
    /// zero or below the scale stays 0 instead of going negative.
    /// </summary>
    [PunRPC]
    void Mauu ()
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
    /// Copies the received flags and speed into the Animator parameters, so every client's Animator
    /// follows the owner.
    /// </summary>
    [PunRPC]
    void Aniim (bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee,bool hhoh,bool chett,float sp)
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
    /// Ignored while any skill is active. Facing left flips the x scale to -4, which ATTACKK reads
    /// as facing. A dash tap is counted only when hurt, die and chet are all false.
    /// </summary>
    public void Left()
    {
        if (sk1== false && sk2 == false && sk3 == false)
        {
            transform.localScale = new Vector3(-4, 4, 1);
            L = true;
            if(hurt == false&& die==false&& chet==false)
            {
                tapCount++;
            }
        }
    }
    /// <summary>
    /// Faces right with x scale 4 and counts a dash tap under the same conditions as Left.
    /// </summary>
    public void Right()
    {
        if (sk1 == false && sk2 == false && sk3 == false)
        {
            transform.localScale = new Vector3(4, 4, 1);
            R = true;
            if (hurt == false && die == false && chet == false)
            {
                tapCount++;
            }
        }
            
    }
    /// <summary>
    /// Releasing the direction buttons clears both flags and stops horizontal motion at once,
    /// keeping vertical speed.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// hoi speeds up the skill timers in Update and blocks all three skills; any running hurt timer
    /// clears it again.
    /// </summary>
    public void HoiSkil()
    {
        hoi = true;
    }
    public void ThoiHoi()
    {
        hoi = false;
    }
    /// <summary>
    /// The two branches are exclusive. On the ground the jump sets vertical speed to jumpHigh; in
    /// the air, one more jump is allowed until Update sees ground again.
    /// </summary>
    public void JuMp()
    {
        if(ground==true)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if(ground == false && doubleJump == false)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }
    /// <summary>
    /// Lunges at a quarter of speed in the facing given by the sign of x scale (2.5 for speed 10),
    /// then opens the att window that Update counts down.
    /// </summary>
    public void ATTACKK()
    {
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }
        att = true;
    }
    /// <summary>
    /// Each skill starts only when the fighter is grounded, not hurt, not recharging and no other
    /// skill is running; it also restarts its own cooldown timer.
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
    /// Reacts to hitboxes by their tag. Knockback always points away from the other collider along
    /// x, so a fighter to its right is pushed toward positive x.
    /// </summary>
    void OnTriggerEnter2D (Collider2D col)
    {
        if ( col.tag=="danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // Random.Range with ints excludes the upper bound, so roll is 1 to 8 and one hit in
            // eight knocks down. With speed 10 and jumpHigh 12 that launches at (±10, 12);
            // otherwise the push is (±5, 0).
            int roll = Random.Range(1, 9);
            if (roll==1)
            {
                die = true;
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed , jumpHigh);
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
        // The same light hit and one-in-eight knockdown as above, without the hit sound.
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
                    mybody.velocity = new Vector2(speed , jumpHigh);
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
        // Heavy hit with a flat push at half speed and no knockdown.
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
            hurt2= true;
            die = true;
        }
        // Light hit that always knocks down and launches away at full speed and jumpHigh.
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
    /// Runs every physics step while overlapping, so the hurt flags are raised again and the drain
    /// continues for as long as contact lasts.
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
        // Launches straight up at twice jumpHigh (24 when jumpHigh is 12) and sets x velocity to
        // zero.
        if (col.tag=="len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            mybody.velocity = new Vector2(0,jumpHigh*2);
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            if(transform.position.x>col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed/2, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed/2, 0);
            }
        }
    }
    /// <summary>
    /// dinh is true only while touching a wall in the air; any other ongoing contact, such as
    /// ground, sets it false.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag=="wall" && ground==false)
        {
            dinh = true;
        }
        else
        dinh = false;
    }
    /// <summary>
    /// Leaving a wall clears dinh even if no other contact reports in that step.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
