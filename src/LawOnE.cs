/*
 * Drives a networked 2D character whose buttons call Left, Right, Thooi, JuMp, ATTACKK and the
 * Skill methods, which set flags that Update turns into walking, a double-tap dash, timed resets
 * and a drain of mau. Starting a skill sends an RPC so that each client runs a coroutine which,
 * after a delay, spawns the vong, vongKo or dap prefab at y -3.8. While a skill runs, speed and
 * jumpHigh are zero and the character is held at that height; startSpeed and startJumpHigh restore
 * them. Trigger and collision callbacks set the hurt, die and dinh flags, and Update sends Mauu
 * and Aniim to keep the MMa bar and animators matched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class LawOnE : MonoBehaviour
{
    private Rigidbody2D mybody;
    private Animator myanim;
    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Captured once in Start and written back whenever a skill ends, so any later change to speed
    /// or jumpHigh is lost after the next skill.
    /// </summary>
    float startSpeed, startJumpHigh;
    bool R = false, L = false;
    public bool ground;
    public bool doubleJump;
    public Transform ce;
    public LayerMask las;

    public bool att;
    public float attTimer, MaxAttTimer;
    /// <summary>
    /// Its x position picks where SK2K places the dap instance.
    /// </summary>
    public Transform da;

    /// <summary>
    /// Prefabs spawned by the skill coroutines: vong for skills 1 and 3, vongKo and then dap for
    /// skill 2.
    /// </summary>
    public GameObject vong,vongKo,dap;


    public bool sk1, sk2, sk3;
    /// <summary>
    /// demSkil1 to demSkil3 time how long each skill flag has been on; t1 to t3 are zeroed when the
    /// matching skill starts.
    /// </summary>
    public float demSkil1, demSkil2, demSkil3, t1, t2, t3, max1, max2, max3;


    /// <summary>
    /// hurt blocks walking and new skills; hurt1 and hurt2 choose the drain rate and which timer,
    /// ht1 against hu1 or ht2 against hu2, ends it.
    /// </summary>
    public bool hurt,hurt1,hurt2;
    public float hu1,hu2;
    float ht1,ht2;
    /// <summary>
    /// chet is set once mau reaches zero and is not cleared in this class; it stops tap counting.
    /// </summary>
    public bool die,chet;

    /// <summary>
    /// Mauu divides mau by MauMax, so MauMax must not be zero.
    /// </summary>
    public float MauMax,mau;
   
    public bool hoi;
    /// <summary>
    /// True while touching a "wall" object in the air; it blocks walking.
    /// </summary>
    public bool dinh;

    GameObject enemy;

	public GameObject MMa;

    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
    void Start()
    {
        // Must be read here, before any skill can zero the fields.
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
        t1= 0;
        t2 = 0;
        t3 = 0;
        mybody = GetComponent<Rigidbody2D>();
        myanim = GetComponent<Animator>();

		// Each instance resizes whichever object FindGameObjectWithTag returns for this tag.
		MMa = GameObject.FindGameObjectWithTag("Mau1");

    }

    void Update()
    {

        // These grow from the first frame on; with hoi each grows at three times the frame time,
        // so 3 s of hoi adds 9 to each.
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


		// This is sent every frame by every client, without arguments. Each receiver sizes the bar
		// from its own copy of mau.
		GetComponent<PhotonView> ().RPC ("Mauu", PhotonTargets.All);
		if (GetComponent<PhotonView> ().isMine) {
			// Only the owner sends its state; the speed argument is the absolute x velocity, and
			// ground is the previous frame's value because it is refreshed below.
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs (mybody.velocity.x));

		}

        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        // During a skill speed is 0, so holding L or R here writes a horizontal velocity of zero.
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
        // att clears on the first frame after its timer passes MaxAttTimer.
        if (att)
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // Double-tap dash: each counted Left/Right press increments tapCount. The first press opens a 0.5
        // s window (tapWindow), and a second press inside it reaches the branch below.
        if(tapCount == 1)
        {
            tapTimer += Time.deltaTime;
            if(tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
        }else if(tapCount >= 2)
        {
            // While a skill runs, Left and Right are ignored and speed is 0, so no dash can start,
            // and any dash that does fire gives 15 × 0 = 0.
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

        if (sk1)
        {
            // A step limit of 1000 moves y straight to -3.8 each frame unless it is more than 1000
            // units away; x and z stay put.
            transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x, -3.8f, transform.position.z),1000);
            // Movement and jumping are locked for the skill's duration: 2 s here and for sk3, 1 s
            // for sk2. Afterwards they get back the values they held at Start.
            speed = 0;
            jumpHigh = 0;
            demSkil1 += Time.deltaTime;
            if (demSkil1 > 2f)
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
        // Unlike sk1 and sk3, sk2 keeps the current height and only locks movement.
        if (sk2)
        {
           
            speed = 0;
            jumpHigh = 0;
            demSkil2 += Time.deltaTime;
            if (demSkil2 > 1f)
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
        // Same snap and 2-second lock as sk1.
        if (sk3)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -3.8f, transform.position.z), 1000);
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 2f)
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
        // hurt1 drains 1.5 per second for about hu1 seconds, so hu1 of 2 removes about 3; with
        // hurt2 running too the drain is 4 per second.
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
        // Either timer's expiry clears hurt and die.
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

	[PunRPC]
	void Mauu()
	{
		// Scales the bar to mau / MauMax: 45 of 90 gives 0.5, and zero or below shows 0.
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
    /// Blocked during any skill, which also keeps facing fixed while the skill coroutines read the
    /// x scale.
    /// </summary>
    public void Left()
    {
        if (!sk1 && !sk2 && !sk3)
        {
            transform.localScale = new Vector3(-3.5f, 3.5f, 1);
            L = true;
            if(!hurt && !die && !chet)
                tapCount++;
        }
    }
    public void Right()
    {
        if (!sk1 && !sk2 && !sk3)
        {
            transform.localScale = new Vector3(3.5f, 3.5f, 1);
            R = true;
            if (!hurt && !die && !chet)
                tapCount++;
        }
    }
    /// <summary>
    /// Clears both direction flags and zeroes horizontal velocity, keeping vertical motion.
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
    /// During a skill jumpHigh is 0, so an air jump sets vertical velocity to 0 and still uses up
    /// the extra jump.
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
    /// Not gated by state; during a skill speed/4 is 0, so it stops horizontal motion instead of
    /// nudging.
    /// </summary>
    public void ATTACKK()
    {

        att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed/4f, mybody.velocity.y);
        }
        else
        {
            mybody.velocity = new Vector2(-speed/4f, mybody.velocity.y);
        }

    }
    /// <summary>
    /// The skills exclude one another and need ground with no hurt or hoi; the caller sets sk1
    /// locally, and only the spawn goes through the RPC.
    /// </summary>
    public void Skill1()
    {
        if (!hurt && !sk3 && !sk2 && !hoi &&ground)
        {
            t1 = 0;
            sk1 = true;
			// All runs the coroutine on every client.
			// Each client spawns its own local copy of the effect.
			GetComponent<PhotonView> ().RPC ("SKK1", PhotonTargets.All);
        }
    }

	[PunRPC]
	void SKK1()
	{
		StartCoroutine (SK1K ());
	}

	/// <summary>
	/// Waits 0.4 s, then spawns vong at ce's x, y -3.8 and the prefab's own z, mirroring it when
	/// this character faces left at spawn time.
	/// </summary>
	IEnumerator SK1K(){
		

			yield return new WaitForSeconds (0.4f);
		GameObject BanClone = Instantiate (vong, new Vector3 (ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone.transform.localScale.x;
			scale = -scale;
			BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
		}
	}

    public void Skill2()
    {
        if (!hurt && !sk3 && !sk1 && !hoi && ground)
        {
            t2 = 0;
			sk2 = true;
			GetComponent<PhotonView> ().RPC ("SKK2", PhotonTargets.All);

        }
    }

	[PunRPC]
	void SKK2()
	{
		StartCoroutine (SK2K ());
	}

	/// <summary>
	/// Spawns vongKo after 0.4 s, then dap 0.2 s later at da's x, 0.6 s after the RPC, well inside
	/// sk2's 1-second lock; both take their z from the vong prefab.
	/// </summary>
	IEnumerator SK2K(){

		yield return new WaitForSeconds (0.4f);
		GameObject BanClone = Instantiate (vongKo, new Vector3 (ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone.transform.localScale.x;
			scale = -scale;
			BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
		}
		yield return new WaitForSeconds (0.2f);	
		Instantiate (dap, new Vector3 (da.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
	}

    public void Skill3()
    {
        if (!hurt && !sk1 && !sk2 && !hoi && ground)
        {
            t3 = 0;
			sk3 = true;
			GetComponent<PhotonView> ().RPC ("SKK3", PhotonTargets.All);

        }
    }

	[PunRPC]
	void SKK3()
	{
		StartCoroutine (SK3K ());
	}

	/// <summary>
	/// Same timing and placement as SK1K, using the vong prefab.
	/// </summary>
	IEnumerator SK3K(){

		yield return new WaitForSeconds (0.4f);
		GameObject BanClone = Instantiate (vong, new Vector3 (ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone.transform.localScale.x;
			scale = -scale;
			BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
		}
	}
	/// <summary>
	/// Played on all clients when the owner is hit by a "danh" trigger.
	/// </summary>
	[PunRPC]
	void AudiDau()
	{
		GetComponent<AudioSource>().Play();
	}
    /// <summary>
    /// Each tag is tested with its own if, so the flags set depend only on which tag the collider
    /// has.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "danh")
        {
			if (GetComponent<PhotonView> ().isMine) {
				GetComponent<PhotonView> ().RPC ("AudiDau", PhotonTargets.All);
			}
            hurt = true;
            hurt1 = true;
            // Integer Random.Range excludes the maximum, so roll is 1 to 8. That gives a 1 in 8
            // chance of a launch at (±speed, jumpHigh) with die set. Otherwise the character gets
            // a flat push of speed/2 with vertical velocity zeroed.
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
        // Same roll and outcomes as "danh" but with no sound RPC.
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
        // Always a flat push away from the object and never die.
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
        // Sets the flags without touching velocity.
        if (col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;

        }

        // These two tags skip the roll and always launch the character and set die.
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
    /// Called every physics step while overlapping, so these flags are reasserted for as long as
    /// contact lasts.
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
       
        // Each step sets the upward velocity to twice jumpHigh; during a skill jumpHigh is 0, so
        // this gives 0.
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
    /// Each contact overwrites dinh, so with several contacts the last callback in a step decides.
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
    /// Leaving a wall always clears dinh, even when another wall contact remains.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
