/*
 * Runs one networked fighter. Button methods set flags for movement, jump, attack, hoi and skills;
 * Update turns those flags into Rigidbody2D velocity and timers each frame; trigger and collision
 * callbacks set the hurt flags that drain mau. The fields carry state between these paths: L, R
 * and tapCount drive walking and the double-tap dash, sk1–sk3 with demSkil1–3 time active skills,
 * hurt1/hurt2 with ht1/ht2 time damage, and t1–t3 count time since each skill last started. Only
 * the owning client broadcasts animator state through the Aniim RPC, so every copy shows the
 * owner's pose. Mauu rescales the MMa bar on every client from that client's own mau.
 */
using UnityEngine;
public class SaboOn : MonoBehaviour
{
    Rigidbody2D mybody;
    Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
    /// <summary>
    /// L and R record which direction button is held. Update reapplies speed every frame while one
    /// is set, and Thooi clears both.
    /// </summary>
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
    /// <summary>
    /// tapCount counts direction presses for the double-tap dash, tapTimer times the gap since the first press,
    /// and tapWindow is the 0.5 s window in which a second press still counts.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    public bool sk1;//xung kich //
    public bool sk2; //dat phi//
    public bool sk3; //bay//
    /// <summary>
    /// demSkil1–3 time how long each skill has been active. Update resets each one to 0 whenever
    /// its skill is off.
    /// </summary>
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    /// <summary>
    /// t1–t3 count seconds since each skill was last started, and Skill1–3 reset them to 0.
    /// max1–max3 are not read in this class.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks movement and skill starts. hurt1 and hurt2 choose the drain rate and last hu1 or
    /// hu2 seconds, timed by ht1 and ht2. die marks the knock-up reaction and is cleared when a
    /// hurt timer ends. chet latches once mau reaches 0 and is never cleared here.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    public bool die;
    public bool chet;
    public float MauMax;
    public float mau;
    public bool hoi;
    /// <summary>
    /// dinh is true while pressed against a "wall" collider in the air, and it stops L/R from
    /// setting velocity.
    /// </summary>
    public bool dinh;
    GameObject enemy;
    public GameObject MMa;
    /// <summary>
    /// mau starts at MauMax. MMa is looked up by the "Mau" tag, and Mauu uses it every frame, so an
    /// object with that tag must exist when this starts.
    /// </summary>
    void Start()
    {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1 = 0;
        t2= 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        MMa= GameObject.FindGameObjectWithTag("Mau");
    }

    // Update is called once per frame

    void Update()
    {
        // t1–t3 only advance once an object tagged "ene" exists, the hoi bonus below too. Until
        // then the search repeats each frame.
        if(enemy==null)
        {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }
        else
        {
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }
        // While hoi is set the counters gain an extra 2 × deltaTime, so with enemy found they run
        // three times as fast: at deltaTime 0.02 each rises 0.06 per frame.
        if(hoi && enemy != null)
        {
            t1 +=2*Time.deltaTime;
            t2 += 2*Time.deltaTime;
            t3 +=2 * Time.deltaTime;
        }
        if (mau<=0)
        {
            chet = true;
        }
        // This runs on every client, and each one rescales the bar from its own copy of mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner sends animator state, so remote copies mirror it. The ground value sent
        // is from the previous frame, because the overlap check runs after this call.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All,ground,att,sk1,sk2,sk3,hurt,die,hoi,chet,Mathf.Abs(mybody.velocity.x));
        }
       
        // The fighter counts as grounded when any collider in las overlaps a 0.1-unit circle at
        // ce.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // Skipped while hurt, dinh or die is set. If L and R were both true, R would win because
        // it is applied last.
        if (hurt == false && dinh == false && die == false)
        {
            if (L) mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            if (R) mybody.velocity = new Vector2(speed, mybody.velocity.y);
        }
        if (ground == true) doubleJump = false;
        if (att == true)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // After the first press, tapCount stays 1 for up to tapWindow = 0.5 s; if no second press comes in time,
        // tapCount and tapTimer reset. A second press in time makes tapCount 2, and this frame sets horizontal velocity
        // to 15 × speed toward the held side (150 at speed 10), then clears tapCount and tapTimer.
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
            if (L) mybody.velocity = new Vector2(-15 * speed, mybody.velocity.y);
            if (R) mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            tapTimer = 0;
            tapCount = 0;
        }
        if (sk1 == true)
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
        // sk2 snaps y to -3.8 in one step, because a max distance of 1000 covers any gap. It holds
        // speed and jumpHigh at 0 for 1.5 s, then restores their starting values.
        if (sk2 == true)
        {
            transform.position=Vector3.MoveTowards (transform.position,new Vector3(transform.position.x,-3.8f,transform.position.z),1000);
            speed = 0;
            jumpHigh = 0;
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1.5f)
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
        // sk3 runs for 7 s at speed 20 with jumping disabled, then restores the starting speed and
        // jumpHigh.
        if (sk3 == true)
        {
            speed = 20;
            jumpHigh = 0;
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
        // hurt1 cancels hoi and drains 1.5 mau per second for hu1 seconds; with hu1 = 2 that is
        // about 3 mau. When it ends it clears hurt and die, even if hurt2 is still running.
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
        // hurt2 drains 2.5 per second for hu2 seconds. When both timers run together the drain is
        // 4 per second.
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
    /// Sets the bar's x scale to the mau fraction, so 30 of 100 gives 0.3. At 0 or below the scale
    /// stays at 0 instead of going negative.
    /// </summary>
    [PunRPC]
    void Mauu()
    {
        if (mau > 0)
        {
            MMa.transform.localScale = new Vector3(mau / MauMax, 1, 1);
        }
        else MMa.transform.localScale = new Vector3(0, 1, 1);
    }
    /// <summary>
    /// Applies the owner's flags and horizontal speed to this copy's Animator. sp is non-negative
    /// because the caller passes Mathf.Abs.
    /// </summary>
    [PunRPC]
    void Aniim(bool gr,bool at,bool s1s,bool s2s,bool s3s,
        bool hurtt,bool diee,bool hhoh,bool chett,float sp)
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
    /// Facing comes from the sign of the x scale, which ATTACKK reads. L is set even while hurt,
    /// but a dash press is only counted when hurt, die and chet are all false.
    /// </summary>
    public void Left()
    {
        transform.localScale = new Vector3(-3.5f, 3.5f, 1);
        L = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount += 1;
        }

    }
    public void Right()
    {
        transform.localScale = new Vector3(3.5f, 3.5f, 1);
        R = true;
        if (hurt == false && die == false && chet == false)
        {
            tapCount += 1;
        }
    }
    /// <summary>
    /// Releases both directions and stops horizontal motion at once, keeping vertical speed.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// hoi stays set until ThoiHoi runs or a hurt timer clears it.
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
    /// A grounded jump leaves doubleJump false, which allows one more jump in the air. After that,
    /// further air jumps are refused until Update sees ground again.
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
    /// Sets att and adds a short lunge of speed/4 toward the facing side, e.g. 2.5 at speed 10.
    /// </summary>
    public void ATTACKK()
    {
        att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
    }
    /// <summary>
    /// Starts only on the ground, when not hurt, not in hoi and with no other skill active. t1 is
    /// not compared with max1 here.
    /// </summary>
    public void Skill1()
    {
        if (hurt == false && sk3 == false && sk2 == false&&hoi==false&& ground==true)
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
    /// <summary>
    /// The owner triggers it for all clients from the "danh" branch below.
    /// </summary>
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// All pushes point away from col: positive x when this object is to its right.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // Random.Range(1, 9) returns 1 to 8, so a knock-up at (speed, jumpHigh) happens one
            // time in eight. Otherwise the push is a flat slide at speed/2.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                if (transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else mybody.velocity = new Vector2(-speed, jumpHigh);
            }
            else if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else mybody.velocity = new Vector2(-speed / 2, 0);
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
                else mybody.velocity = new Vector2(-speed, jumpHigh);
            }
            else if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else mybody.velocity = new Vector2(-speed / 2, 0);
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed / 2, 0);
            }
            else mybody.velocity = new Vector2(-speed / 2, 0);
        }
        // "box" sets the hurt2 drain and die with no push. "bay" and "kik" always knock up, using
        // the hurt1 and hurt2 drains respectively.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        if (col.tag == "bay")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed, jumpHigh);
            }
            else mybody.velocity = new Vector2(-speed, jumpHigh);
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
            else mybody.velocity = new Vector2(-speed, jumpHigh);
        }
    }
    /// <summary>
    /// This runs every physics step during the overlap and sets the flags again each time, so the
    /// drain continues for as long as the overlap lasts.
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
        // While the overlap lasts, "len" lifts the body straight up at twice jumpHigh on every
        // step.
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
            else mybody.velocity = new Vector2(-speed / 2, 0);
        }
    }
    /// <summary>
    /// dinh follows the latest contact. A wall while airborne sets it; any other contact, or a wall
    /// while grounded, clears it.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall" && ground == false)
        {
            dinh = true;
        }
        else dinh = false;
    }
    /// <summary>
    /// Leaving a wall always clears dinh.
    /// </summary>
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
