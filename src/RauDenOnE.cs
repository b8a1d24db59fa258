/*
 * Controls one networked fighter whose health bar is the object tagged "Mau1". Touch-panel methods
 * set direction, jump, attack and skill flags, and Update turns them into velocity, timers and
 * health each frame. Trigger and collision callbacks raise hurt flags with knockback, which Update
 * drains from health over a timed window before clearing them. The Mauu RPC refreshes the bar on
 * all clients each frame, while only the owner sends its flags through Aniim so every copy
 * animates alike. The skill timers advance every frame from the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RauDenOnE : MonoBehaviour
{
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// Set by Left and Right and cleared only by Thooi; the movement step reads them every frame.
    /// </summary>
    private bool R;
    private bool L;
    /// <summary>
    /// Recomputed in Update, so JuMp and the skill methods act on the previous frame's ground
    /// state.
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
    /// Seconds since each skill last fired; the skill methods zero them and Update advances them.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;
    /// <summary>
    /// hurt blocks movement and skills; hurt1 and hurt2 select a 1.5 or 2.5 per second drain, each
    /// ending when ht1 passes hu1 or ht2 passes hu2.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    /// <summary>
    /// die blocks movement until a hurt timer ends; chet is set at zero health and nothing here
    /// clears it.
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
    /// tapCount counts direction taps, tapTimer times the gap after the first tap, and tapWindow is the 0.5 s allowed for
    /// the second.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    /// <summary>
    /// MMa is found by the tag "Mau1", overriding any inspector value; health starts at MauMax.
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
        MMa = GameObject.FindGameObjectWithTag("Mau1");
    }

    // Update is called once per frame
    void Update()
    {
        
            // The timers advance unconditionally, whether or not an opponent exists.
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        
        // Recharging adds 2*deltaTime on top of the base step, tripling the rate: at deltaTime
        // 0.02, each frame adds 0.06 s.
        if (hoi)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }
        if (mau <= 0)
        {

            chet = true;
        }
        // Every client runs this each frame and scales the bar from its own mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner sends its flags and absolute horizontal speed, so the other copies
        // animate from the owner's state.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        // The overlap result is a collider or null, read as true or false; the radius is 0.1 at ce
        // over the layers in las.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // A held direction sets horizontal speed while keeping vertical; R is applied after L, so
        // it wins if both are set.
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
            doubleJump = false;
        }
        // att ends just after MaxAttTimer seconds; another ATTACKK during that time does not
        // restart the count.
        if (att == true)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // One tap starts the window; once tapTimer exceeds tapWindow (0.5 s) without a second tap, the count
        // resets.
        if (tapCount == 1)
        {
            tapTimer += Time.deltaTime;
            if (tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
        }
        else
        if (tapCount >= 2)
        {
            // Two taps within the window dash at 15 times speed in the held direction (150 for
            // speed 10) until the next frame's movement step or Thooi replaces it.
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
        // demSkil1 times skill 1 for just over one second and is kept at zero when the skill is
        // off.
        if (sk1)
        {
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
        if (sk2)
        {
            // Skill 2 moves the fighter straight to height -3.8, since a step of 1000 reaches it
            // at once. It holds speed and jumpHigh at zero, so knockback built from them is zero
            // too, then restores their starting values after just over a second.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -3.8f , transform.position.z), 1000);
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
        // Skill 3 does the same for just over two seconds.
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
                sk3 = false;
            }
        }
        else
        {
            demSkil3 = 0;
        }
        // A light hit ends recharging and drains 1.5 health per second until ht1 passes hu1; with
        // hu1 at 0.4, about 0.6 health is lost.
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
        // A heavy hit drains 2.5 per second for hu2 seconds; both drains stack if both flags are
        // set.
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
    /// The bar's x scale becomes the health fraction (mau 30 of MauMax 100 gives 0.3) and is held
    /// at 0 when health is zero or below.
    /// </summary>
    [PunRPC]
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
    /// Writes the received state into the Animator parameters on each client that receives the RPC.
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
    /// Ignored while any skill runs. It sets the x scale to -4, which ATTACKK reads as facing left,
    /// and counts a dash tap only when hurt, die and chet are false.
    /// </summary>
    public void Left()
    {
        if (sk1 == false && sk2 == false && sk3 == false)
        {
            transform.localScale = new Vector3(-4, 4, 1);
            L = true;
            if (hurt == false && die == false && chet == false)
            {
                tapCount++;
            }
        }
    }
    /// <summary>
    /// Faces right with x scale 4 and counts a dash tap under the same checks as Left.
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
    /// Clears both direction flags and zeroes horizontal speed at once, keeping vertical speed.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// hoi raises the timer rate and blocks the skills; any hurt timer clears it.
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
    /// A grounded jump and an air jump are exclusive branches; the air jump is used up until Update
    /// sees the ground again.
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
    /// Lunges forward at speed/4 in the facing given by the sign of x scale (2.5 for speed 10) and
    /// opens the att window.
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
    /// A skill starts only when grounded, not hurt, not recharging and with no other skill running,
    /// and it zeroes its own cooldown timer.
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
    /// Each hitbox tag picks a hurt level, whether to knock down, and a push away from the other
    /// collider along x.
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
            // The integer Random.Range excludes its top, so roll is 1 to 8 and one hit in eight
            // knocks down. With speed 10 and jumpHigh 12 the launch is (±10, 12); otherwise the
            // push is (±5, 0).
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
        // A light hit with the same one-in-eight knockdown, without the sound RPC.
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
        // Heavy hit, pushed away at half speed, with no knockdown.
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
        // Always knocks down with a light hit and launches away at speed and jumpHigh.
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
    /// Called every physics step during overlap, so the flags are raised again and health keeps
    /// draining while contact lasts.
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
        // Launches straight up at twice jumpHigh (24 for 12) and zeroes x velocity.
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
    /// dinh holds only while touching a wall in the air; any other ongoing contact resets it.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall" && ground == false)
        {
            dinh = true;
        }
        else
            dinh = false;
    }
    /// <summary>
    /// Leaving a wall contact clears dinh.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
