/*
 * Controls one networked 2D fighter through flags that the public button methods set and Update
 * resolves into velocity, dash, attack, skill and hurt timers. Tag-based trigger and collision
 * callbacks add the hurt, die and wall states with knockback, and the hurt states drain mau until
 * chet is raised. The owning copy broadcasts its flags to every copy's Animator through Aniim, and
 * every copy rescales the bar tagged Mau1 through Mauu. Unlike the enemy-gated timing elsewhere,
 * the skill timers here start counting from the first frame.
 */
using UnityEngine;

public class KumaOnE : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;

    public float speed;
    public float jumpHigh;

    /// <summary>
    /// Left or Right sets a flag, and only Thooi clears them, so the run velocity is reapplied
    /// every frame while a button is held.
    /// </summary>
    private bool R;
    private bool L;

    /// <summary>
    /// Refreshed in each Update by the overlap circle at ce, with a radius of 0.1 against the las
    /// layers.
    /// </summary>
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;

    /// <summary>
    /// ATTACKK sets att and attTimer clears it after MaxAttTimer seconds; a repeat press does not
    /// restart the timer.
    /// </summary>
    public bool att;
    public float attTimer;
    public float MaxAttTimer;

    public bool sk1;
    public bool sk2;
    public bool sk3;

    /// <summary>
    /// Each counter is held at 0 while its skill is off, so sk1 and sk3 end just after 2 seconds
    /// and sk2 just after 1.
    /// </summary>
    public float demSkil1;
    public float demSkil2;
    public float demSkil3;

    public float t1;	//Skill1 time
    public float t2;	//Skill2 time
    public float t3;	//Skill3 time

    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt gates movement and skills; hurt1 drains 1.5 per second for hu1 seconds and hurt2 drains
    /// 2.5 per second for hu2 seconds.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;

    public float hu1;
    public float hu2;
    float ht1;
    float ht2;

    /// <summary>
    /// chet is only ever set, once mau reaches 0; die ends with whichever hurt timer expires first.
    /// </summary>
    public bool die;
    public bool chet;

    public float MauMax;
    public float mau;
    /// <summary>
    /// While true, skill starts are refused and t1 to t3 gain speed; any hurt drain clears it.
    /// </summary>
    public bool hoi;

    /// <summary>
    /// Set while touching a wall in the air, which makes Update skip the run velocity.
    /// </summary>
    public bool dinh;


    // Start is called before the first frame update
    private GameObject enemy;
    public GameObject MMa;
    void Start()
    {
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();
        // The bar tagged Mau1 must exist by the first Update, since Mauu uses it every frame.
        MMa = GameObject.FindGameObjectWithTag("Mau1");

    }

    // Update is called once per frame
	int tapCount=0;
	/// <summary>
	/// Dash state: the first Left or Right tap opens a window of tapWindow seconds, and a second
	/// tap inside it fires the dash.
	/// </summary>
	float tapTimer=0, tapWindow=0.5f;
    void Update()
    {
		
			// The timers run from the first frame. Example: with hoi held for 1 second, each of t1
			// to t3 gains 3.
			t1+= Time.deltaTime;
			t2+= Time.deltaTime;
			t3+= Time.deltaTime;
		
		if (hoi) {
			t1+=2*Time.deltaTime;
			t2+=2*Time.deltaTime;
			t3+=2*Time.deltaTime;
		}
        if (mau <= 0) {
            chet = true;
        }
		// Every copy sends this each frame.
		GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All, null);
		// The owner's flags drive the animators on all copies; the argument order is bound to
		// Aniim's parameters.
		if (GetComponent<PhotonView> ().isMine) {
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs (mybody.velocity.x));
		}
	
        //có mặt đất hay ko
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        
        
        //ken bi day hoac trung chieu
        if ((!hurt && !dinh && !die))
        {
            // With both flags set, the R assignment comes second and takes effect.
            if (L)
            {
                mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            }
            if (R)
            {
                mybody.velocity = new Vector2(speed, mybody.velocity.y);
            }
        }

        //nhay khi dinh gan nha
        if (ground)
        {
            doubleJump = false;
        }
        //danhdanh
        if (att)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }

        //dang does long
        if (tapCount == 1)
        {
            tapTimer+=Time.deltaTime;
            if(tapTimer>tapWindow)
            {tapCount=0;tapTimer=0;}
        }
        //does long nhanh 
        else if(tapCount >= 2)
        {
            // A one-off burst at 15 times speed, for example 45 with speed 3, which the next
            // frame's run branch replaces while the button is held.
            if (L)
            {
                mybody.velocity = new Vector2(-15*speed, mybody.velocity.y);
            }
            if (R)
            {
                mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            }
			tapTimer=0;tapCount=0;
		}
        
        //gim skil
        if (sk1)
        {
           
            // Zeroed in the else branch, so each activation times from 0.
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 2)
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
        if (sk3)
        {
            
            demSkil3+=Time.deltaTime;
            if(demSkil3>2)
            {
                demSkil3=0;
                sk3=false;
            }
            
        }
        else
        {
            demSkil3=0;
        }

        // Running hurt1 and hurt2 together costs 4 health per second; for example, hu2 = 2 makes
        // one hurt2 episode cost about 5.
        if (hurt1)
        {
            hoi = false;
            mau -= 1.5f*Time.deltaTime;
            ht1 += Time.deltaTime;
            if (ht1 > hu1)
            {
                // Either timer ending clears hurt and die, even if the other drain continues.
                die = false;
                ht1 = 0;
                hurt = false;
                hurt1 = false;
            }
        }
        if (hurt2)
        {
            hoi = false;
            mau -= 2.5f*Time.deltaTime;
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
	void Mauu(){
		// Example: mau 45 of MauMax 60 gives an x scale of 0.75, and any mau at or below 0 gives
		// an empty bar.
		if (mau>0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1f, 1f);
	
		} else {
			MMa.transform.localScale = new Vector3 (0f, 1f, 1f);
		
		}
	}

	[PunRPC]
	void Aniim(bool gr, bool at, bool s1s,bool s2s,bool s3s,bool hurtt,bool diee,bool hhoh,bool chett,float sp){
		// These names must exist as Animator parameters; ResMulti reads chet from here to declare
		// the result.
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att", at);
		myanim.SetBool ("skil1", s1s);
		myanim.SetBool ("skil2", s2s);
		myanim.SetBool ("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("hoi", hhoh);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed", sp); 
	}
	public void Left() {
        // A negative x scale faces left, and ATTACKK lunges by this sign.
        transform.localScale = new Vector3(-5f, 5f, 1f);
        L = true;
        // Taps made while hurt, dying or dead do not count toward the dash.
        if (!hurt && !die && !chet)
        {
			tapCount++;
        }
    }
    public void Right()
    {
        transform.localScale = new Vector3(5f, 5f, 1f);
        R = true;
        if (!hurt && !die && !chet)
        {
			tapCount++;
        }
    }
    /// <summary>
    /// Clears both direction flags and zeroes horizontal speed, keeping the vertical speed.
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
    /// A jump from the ground keeps the air jump, and a jump in the air spends it until ground is
    /// detected again.
    /// </summary>
    public void JuMp()
    {
        if (ground)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if (!ground) {
            if (!doubleJump) {
                mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
                doubleJump = true;
            }
        }
    }
    /// <summary>
    /// Works in any state; the lunge is speed / 4 toward the facing side, for example -2.5 facing
    /// left with speed 10.
    /// </summary>
    public void ATTACKK()
    {
        
        att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed/4, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed/4, mybody.velocity.y);
        }
    }
    public void Skill1()
    {
        // Needs ground and no hurt, hoi or other active skill; t1 restarts from 0.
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
	void AudiDau(){
		// Runs on each receiving copy, so every client plays the sound.
		GetComponent<AudioSource> ().Play ();
	}
    private void OnTriggerEnter2D(Collider2D col)
    {
        // đồ vật trong game
        if (col.tag == "danh")
        {
			// Only the owner sends it, so each client plays one sound per hit.
			if (GetComponent<PhotonView> ().isMine) {
				GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All, null);
			}
            hurt = true;
            hurt1 = true;
            // The integer Random.Range excludes 9, so roll is 1 to 8 and one hit in eight becomes
            // a knock-up with die.
            int roll = Random.Range(1, 9);
            if (roll == 1)
            {
                die = true;
                // Knockback points away from the other collider's x position.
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
        // Same outcomes as danh, but silent.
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

        // Half-speed push with the faster drain; die is left unchanged.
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
        // Sets the faster drain and die but leaves the velocity unchanged.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }

        // Always a knock-up, with the slower drain.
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
        // Always a knock-up, with the faster drain.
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
    /// Repeats every physics step while the overlap lasts, so the hurt flags come back as soon as a
    /// timer clears them and the drain continues for the whole contact.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        // đồ vật trong game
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
            // Launches the fighter straight up at twice jumpHigh on each step it stays inside.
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
    /// Any contact other than an airborne wall contact clears dinh, including a ground contact in
    /// the same step.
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
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
