/*
 * Runs a second networked fighter with the same controls, skills and hit reactions as SaboOn.
 * Button methods set flags, Update converts them to velocity and timers each frame, and trigger
 * and collision callbacks start the hurt timers that drain mau. Two things differ from SaboOn: the
 * bar is found by the "Mau1" tag, and t1–t3 advance from the first frame without waiting for an
 * "ene" object. The owner broadcasts animator state through Aniim so every copy shows its pose.
 * Mauu redraws the bar on every client from that client's mau.
 */
using UnityEngine;

public class SaboOnE : MonoBehaviour
{
     Rigidbody2D mybody;
     Animator myanim;
    public float speed;
    public float jumpHigh;
    float startSpeed, startJumpHigh;
     /// <summary>
     /// L and R hold the pressed direction until Thooi clears them. Update turns them into
     /// horizontal velocity every frame.
     /// </summary>
     bool R;
     bool L;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;
     /// <summary>
     /// tapCount counts direction presses, tapTimer times the gap after the first one, and tapWindow = 0.5 s is the
     /// window for the second press that triggers a dash.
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
    /// demSkil1–3 measure each skill's active time and return to 0 whenever the skill is off.
    /// </summary>
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;
    /// <summary>
    /// t1–t3 count up from each skill's last start, and Skill1–3 reset them. max1–max3 are not read
    /// in this class.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;
    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks walking and skill starts. hurt1 drains 1.5 and hurt2 drains 2.5 mau per second,
    /// for hu1 and hu2 seconds, timed by ht1 and ht2. die marks a knock-up and ends with either
    /// hurt timer. chet latches at mau ≤ 0.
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
    /// dinh is set while touching a "wall" in the air and keeps L/R from driving velocity.
    /// </summary>
    public bool dinh;

    GameObject enemy;
    public GameObject MMa;


     /// <summary>
     /// MMa must carry the "Mau1" tag and exist at start, because Mauu scales it every frame.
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
        // The counters tick every frame. Under hoi they get 2 × deltaTime more, 3 × deltaTime in
        // total: 0.06 per frame at deltaTime 0.02.
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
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
        // Every client runs the bar update against its own mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        // Only the owner broadcasts. The ground value sent comes from the previous frame, because
        // the check below runs after this call.
        if (GetComponent<PhotonView>().isMine)
        {
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }

        // Ground means a collider in las overlaps a 0.1-unit circle at ce.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // Walking is suppressed while hurt, dinh or die is set. R is applied after L, so it wins
        // if both are set.
        if (hurt == false && dinh == false && die == false)
        {
            if (L) mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            if (R) mybody.velocity = new Vector2(speed, mybody.velocity.y);
        }
        // Touching ground re-arms the double jump.
        if (ground == true) doubleJump = false;
        // att clears itself after MaxAttTimer seconds.
        if (att == true)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // A lone press expires after tapWindow = 0.5 s. A second press within it makes tapCount 2, and this
        // branch dashes at 15 × speed toward the held side, e.g. 150 at speed 10, then resets tapCount
        // and tapTimer.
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
            if (R)  mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            tapTimer = 0;
            tapCount = 0;
        }
        // sk1 stays on for just over one second.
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
        // sk2 drops y to -3.8 in a single step and freezes speed and jumpHigh at 0 for 1.5 s, then
        // restores their starting values.
        if (sk2 == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -3.8f, transform.position.z), 1000);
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
        // sk3 gives speed 20 and no jumping for 7 s, then restores the starting values.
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
        // hurt1 cancels hoi and drains mau until ht1 passes hu1; at hu1 = 2 that removes about 3.
        // Its end also clears hurt and die for a running hurt2.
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
        // The hurt2 drain stacks with hurt1, giving 4 mau per second while both are active.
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
    /// The bar's x scale is mau / MauMax, e.g. 45 of 90 gives 0.5. It is clamped to 0 once mau is
    /// gone.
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
      /// Copies the owner's state into this client's Animator. sp arrives non-negative through
      /// Mathf.Abs.
      /// </summary>
      [PunRPC]
     void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s,
        bool hurtt, bool diee, bool hhoh, bool chett, float sp)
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
     /// The scale sign sets facing for ATTACKK. A dash press is counted only while hurt, die and
     /// chet are false, though L is set regardless.
     /// </summary>
     public void Left()
    {
        transform.localScale = new Vector3(-3.5f, 3.5f, 1);
        L = true;
        if (hurt == false && die == false&&chet==false)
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
     /// Clears both directions and zeroes horizontal velocity while keeping vertical speed.
     /// </summary>
     public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// hoi lasts until ThoiHoi runs or a hurt timer clears it.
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
    /// One jump from the ground plus one in the air. doubleJump blocks further air jumps until
    /// Update sees ground.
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
     /// Lunges speed/4 toward the facing side and starts the att timer.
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
     /// Requires ground, no hurt, no hoi and no other active skill. t1 is not checked against max1
     /// here.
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
    /// <summary>
    /// Called on all clients when the owner's copy enters a "danh" trigger.
    /// </summary>
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Knockback always points away from col, to positive x when this object is to its right.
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
            // Random.Range(1, 9) yields 1 to 8, so one hit in eight knocks up at (speed,
            // jumpHigh); the rest slide flat at speed/2.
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
        // "box" sets hurt2 and die without a push. "bay" and "kik" always knock up, using hurt1
        // and hurt2 respectively.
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
    /// This runs each physics step of an overlap, setting the flags again so the drain keeps going
    /// until the overlap ends.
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
        // "len" launches straight up at 2 × jumpHigh on every step of the overlap.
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
    /// The latest contact decides dinh: an airborne wall sets it, and anything else clears it.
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
