/*
 * Drives one networked fighter in a 2D scene. Button methods set direction, jump, attack, skill
 * and hoi flags. Update turns those flags into velocity, runs the timers that clear them, and
 * drains mau while a hurt window lasts. Trigger and collision callbacks on tagged objects start
 * hurt windows and push the body away from the source. Each frame the owning client broadcasts its
 * flags and horizontal speed so every copy's Animator matches, and every client rescales the
 * object tagged "Mau" to show the remaining mau.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.Advertisements;
/// <summary>
/// Online first-player fighter with CrocodOn's controls: skills only hold a flag for 1 s and spawn
/// nothing, and only sk1 blocks turning.
/// </summary>
public class LuciOn : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Held-direction flags. Left and Right set them and only Thooi clears them; Update reads them
    /// both to walk and to dash.
    /// </summary>
    bool R = false, L = false;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;

    public bool att;
    public float attTimer, MaxAttTimer;


    public bool sk1, sk2, sk3;
    /// <summary>
    /// demSkil1 to demSkil3 measure how long each skill flag has been on. t1 to t3 restart at zero
    /// when the matching skill starts and otherwise keep growing.
    /// </summary>
    public float demSkil1, demSkil2, demSkil3,t1,t2,t3,max1,max2,max3;


    public bool hurt,hurt1,hurt2;
    /// <summary>
    /// hu1 and hu2 are the lengths of the hurt1 and hurt2 windows; ht1 and ht2 are their running
    /// clocks.
    /// </summary>
    public float hu1,hu2;
    float ht1,ht2;
    public bool die,chet;

    /// <summary>
    /// Within this class, Start sets mau to MauMax, and after that only the hurt drains in Update
    /// lower it.
    /// </summary>
    public float MauMax,mau;
  
    public bool hoi;
    public bool dinh;

    GameObject enemy;
	
	public GameObject MMa;

    /// <summary>
    /// Left and Right count presses here toward a double-tap dash, and the clock drops a lone press
    /// after tapWindow seconds.
    /// </summary>
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    void Start()
    {
        mau = MauMax;
        t1= 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();

		MMa = GameObject.FindGameObjectWithTag("Mau");

    }

    void Update()
    {
        // Skill timers start counting only after an object tagged "ene" is found. The hoi bonus
        // below waits for it too.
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
        // While hoi is on, each timer gains three times the frame time (1 above plus 2 here). With
        // deltaTime 0.02, t1 grows by 0.06 per frame.
        if (hoi && enemy != null)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }


        // chet latches, because nothing in this class sets it back to false. Once it is set, Left
        // and Right stop counting taps.
        if (mau <= 0)
        {
            chet = true;
        }


        // This is sent every frame by every client; each receiver sizes the bar from its own mau.
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        if (GetComponent<PhotonView>().isMine)
        {
            // Only the owner broadcasts, so remote copies animate from the owner's state. The
            // argument order must match Aniim's parameters. ground is refreshed below this call,
            // so the value sent is the previous frame's.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));

        }

		// The character counts as grounded when any collider on the las layers lies within 0.1
		// units of ce.
		ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // Walking is skipped while hurt, dinh or die is set, which leaves the knockback velocity
        // from the trigger callbacks in place.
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


        // Landing re-arms the single air jump that JuMp allows.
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
        // A lone press waits up to tapWindow (0.5 s). A second press inside that window reaches
        // the dash branch below.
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
            // The dash sets x velocity to 15 times speed, so speed 5 gives 75. The next Update's
            // walking code puts it back to plus or minus speed while the direction is held. If
            // Thooi has already cleared L and R, the count still resets but no dash happens.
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
        // Each skill flag stays on until its counter passes one second, then clears. The else
        // branch holds the counter at zero while the skill is idle.
        if (sk1)
        {
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 1f)
            {
                demSkil1 = 0;
                sk1 = false;
            }
        }else
        {
            demSkil1 = 0;
        }
        if (sk2)
        {
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1f)
            {
                demSkil2 = 0;
                sk2 = false;
            }
        }
        else
        {
            demSkil2 = 0;
        }
        if (sk3)
        {
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 1f)
            {
                demSkil3 = 0;
                sk3 = false;
            }
        }
        else
        {
            demSkil3 = 0;
        }
        // hurt1 drains 1.5 mau per second for hu1 seconds, so hu1 = 2 costs about 3 mau. Any hurt
        // window also switches hoi off.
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
        // hurt2 drains 2.5 per second, and it can overlap hurt1 for a total of 4 per second. hurt
        // and die are shared by both windows, so whichever window ends first clears them.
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
	/// With mau 30 and MauMax 100 the bar's x scale is 0.3. At zero or below it is held at 0
	/// instead of going negative.
	/// </summary>
	[PunRPC]
	void Mauu()
	{
		if (mau > 0) {
			MMa.transform.localScale = new Vector3((mau/MauMax),1,1);
		} 
		else 
		{
			MMa.transform.localScale = new Vector3(0,1,1);
		}
	}

	[PunRPC]
	void Aniim(bool gr,bool at,bool s1s,bool s2s,bool s3s,bool hurtt,bool diee,bool hhoh,bool chett,float sp)
	{
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att", at);
		myanim.SetBool ("skil1", s1s);
		myanim.SetBool ("skil2", s2s);
		myanim.SetBool ("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("hoi", hhoh);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed",sp);
	}

    /// <summary>
    /// Facing is the sign of the x scale at size 4, and ATTACKK reads that sign. While sk1 is on,
    /// the whole press is ignored, including the direction flag.
    /// </summary>
    public void Left()
    {
        if (!sk1)
        {
            transform.localScale = new Vector3(-4, 4, 1);
            L = true;
            if(!hurt && !die && !chet)
                tapCount++;
        }
    }
    public void Right()
    {
        if (!sk1)
        {
            transform.localScale = new Vector3(4, 4, 1);
            R = true;
            if (!hurt && !die && !chet)
                tapCount++;
        }
    }
    /// <summary>
    /// Release stops horizontal motion at once but keeps vertical velocity, so a fall or jump
    /// carries on.
    /// </summary>
    public void Thooi()
    {
        R = false;
        L = false;
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    /// <summary>
    /// While hoi is set, no skill can start and the skill timers run faster. Any hurt window turns
    /// it off.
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
    /// On the ground this jumps; in the air it gives one extra jump until ground is detected again.
    /// Only one branch runs per call, because ground does not change between the two checks.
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
    /// A small lunge in the facing direction at a quarter of speed, so speed 8 gives 2. Neither
    /// hurt nor an active skill blocks it.
    /// </summary>
    public void ATTACKK()
    {

        att = true;
        if(transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }

    }
    /// <summary>
    /// A skill starts only when the character is grounded, unhurt, not in hoi and has no other
    /// skill active. Through these three methods, at most one skill flag is on at a time.
    /// </summary>
    public void Skill1()
    {
        if (!hurt && !sk3 && !sk2 && !hoi &&ground)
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
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only the owner sends the hit sound, so each client plays it once per hit.
        if (col.tag == "danh")
        {
			if (GetComponent<PhotonView>().isMine)
			{
				GetComponent<PhotonView> ().RPC ("AudiDau", PhotonTargets.All);
			}
            hurt = true;
            hurt1 = true;
            // roll is 1 to 8 because the maximum is excluded. That gives a 1 in 8 chance of a launch
            // away from the hazard; otherwise the character gets a flat speed/2 push.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                // Knockback points away from the hazard. A body at x 3 hit by a hazard at x 1 is
                // launched to the right at (speed, jumpHigh).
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
                if(transform.position.x > col.transform.position.x)
                {
                    mybody.velocity = new Vector2(speed/2f, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2f, 0);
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
                    mybody.velocity = new Vector2(speed/2f, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed/2f, 0);
                }
            }
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed/2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed/2f, 0);
            }
        }
        // box sets hurt2 and die but leaves velocity unchanged, so the body keeps its current
        // motion while walking is blocked.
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
    /// Stay callbacks repeat on every physics step while the overlap lasts. These tags keep
    /// renewing their hurt flags, so a window whose timer has expired starts again at once while
    /// contact continues.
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
       
        // len sets upward velocity to twice jumpHigh on every step inside it, with no sideways
        // motion.
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            mybody.velocity = new Vector2(0, jumpHigh*2f);
        }
        if (col.tag == "cau")
        {
            hurt = true;
            hurt2 = true;
            if (transform.position.x > col.transform.position.x)
            {
                mybody.velocity = new Vector2(speed/2f, 0);
            }
            else
            {
                mybody.velocity = new Vector2(-speed/2f, 0);
            }
        }
    }
    /// <summary>
    /// Touching a wall while airborne sets dinh, which stops walking in Update. This runs once for
    /// each touching collider, so a non-wall contact in the same step sets dinh back to false.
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
    /// <summary>
    /// Leaving a wall clears dinh every time, so it does not outlast the wall contact.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
