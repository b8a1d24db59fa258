/*
 * Drives a computer-controlled fighter that picks a random object tagged "pla" as its target,
 * turns to face it and acts on a random roll each frame. Update is the hub: it advances the
 * cooldown, skill, rest, dash and hurt timers, pushes state into the Animator, and calls Movve
 * only after a 3 s warm-up and while no hurt, death, skill2 or rest state blocks it. Movve chooses
 * walking, dashing, jumping, resting or one of three skills; the skill methods set flags that
 * Update later clears by elapsed time. Trigger callbacks set the hurt flags, and Update turns them
 * into calls on HealthEne for the hurt duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChopEne : MonoBehaviour {
	Rigidbody2D mybody;
	Animator myanim;
	/// <summary>
	/// Candidate targets; targetIndex picks the one this enemy faces.
	/// </summary>
	public GameObject[] plaa;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Inspector values of speed and jumpHigh, kept so the end of Skill 3 can restore them.
	/// </summary>
	float startSpeed, startJumpHigh;
	bool R;
	bool L;
	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	/// <summary>
	/// Active-skill flags. Skill1, Skill2 and Skill3 each refuse to start while another of them is
	/// set, and Update clears each after its duration.
	/// </summary>
	public bool sk1;
	public bool sk2;
	public bool sk3;
	/// <summary>
	/// Elapsed time of each active skill, counted in Update and reset to 0 whenever that skill is
	/// off.
	/// </summary>
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	/// <summary>
	/// Cooldown clocks. Movve can start a skill only once its clock reaches max1, max2 or max3, and
	/// starting it resets the clock to 0.
	/// </summary>
	public float t1;
	public float t2;
	public float t3;
	public float max1;
	public float max2;
	public float max3;
	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	/// <summary>
	/// Hurt durations for hurt1 and hurt2; ht1 and ht2 count up to them.
	/// </summary>
	public float hu1;
	public float hu2;
	float ht1;
	float ht2;
	public bool die;
	public bool chet;
	/// <summary>
	/// Warm-up clock. Start sets it to 0, and Movve stays blocked until it passes 3.
	/// </summary>
	public float demm;
	public bool hoi;
	public float Hoii;
	float restDuration;
	/// <summary>
	/// Ends of the sight line cast against the mas layers; a hit sets sightAtt, which makes the
	/// enemy attack.
	/// </summary>
	public Transform stat;
	public Transform attt;
	public bool sightAtt;
	public LayerMask mas;
	public bool tele;
	/// <summary>
	/// Time since the last dash; the dash stays locked until this passes teleCooldown.
	/// </summary>
	float teleTimer;
	float teleCooldown = 1.5f;
	int targetIndex;
	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		demm = 0;
		// int Range gives 0 to Length-1. With no player found, targetIndex stays 0 and Update searches
		// again.
		plaa = GameObject.FindGameObjectsWithTag ("pla");
		if (plaa.Length > 1) {
			targetIndex = Random.Range (0, plaa.Length);
		} else {
			targetIndex = 0;
		}
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		// A destroyed target compares equal to null in Unity, so losing the current target, or
		// having none, triggers a new tag search and a new random pick.
		if (plaa.Length == 0 || (plaa.Length > 0 && plaa [targetIndex] == null)) {
			plaa = GameObject.FindGameObjectsWithTag ("pla");
			if (plaa.Length > 1) {
				targetIndex = Random.Range (0, plaa.Length);
			} else {
				targetIndex = 0;
			}
		}
		// The cooldown clocks always run at normal speed here; the rest branch below adds twice as
		// much again.
		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;
		// Rest state lasts restDuration seconds (1 to 3.5). Skill timers run three times as fast during it,
		// and movement is suspended.
		if (hoi) {
			Hoii += Time.deltaTime;
			if (Hoii >= restDuration) {
				hoi = false;
				Hoii = 0;
			}
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		} else {
			Hoii = 0;
		}
		if (demm < 3) {
			demm += Time.deltaTime;
		}
		// Aniim runs before the ground check below, so the animator sees the previous frame's
		// ground value.
		Aniim ();

		// HealthEne.Mau is read through the type, so it is a static value shared by every ChopEne.
		// chet is set only here and never cleared in this class.
		if (HealthEne.Mau <= 0) {
			chet = true;
		}
		if (!hurt && demm > 3 && !chet && !die && !sk2 && !hoi) {
			Movve ();
		}
		// ground is true when any collider on the las layers lies within 0.1 units of ce.
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// While a target exists, a new coroutine starts every frame, so facing follows it with a
		// 0.5 s lag. sk2 is checked only when each coroutine starts.
		if (plaa.Length > 0 && transform.position.x > plaa[targetIndex].transform.position.x) {
			StartCoroutine (XOOay1());
		} else if (plaa.Length > 0) {
			StartCoroutine (XOOay2());
		}
		// Landing re-arms the air jump used by Jumpp.
		if (ground) {
			doubleJump = false;
		}
		// While hurt or in any skill, sightAtt keeps its last value, so an attack already under
		// way goes on.
		if (!hurt && !sk1 && !sk2 && !sk3) {
			Debug.DrawLine (stat.transform.position, attt.transform.position, Color.red);
			sightAtt = Physics2D.Linecast (stat.transform.position, attt.transform.position, mas);
		}

		// Attacking also cuts short any rest.
		if (sightAtt) {
			Attackk ();
			hoi = false;
		} else {
			att = false;
		}
		// The dash in Movve is locked for teleCooldown seconds (1.5).
		if (tele) {
			teleTimer +=  Time.deltaTime;
			if (teleTimer > teleCooldown) {
				tele = false;
				teleTimer = 0;
			}
		}
		if (sk1) {
			demSkil1 += Time.deltaTime;

			if (demSkil1 > 1.5f) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}
		if (sk2) {
			demSkil2 += Time.deltaTime;

			if (demSkil2 > 1.5f) {
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}
		// Skill 3 lasts 7 s at reduced speed with no jumping. Range(1,10) gives 1 to 9, so the
		// attack chance is 1 in 9 per frame. On exit, speed and jumpHigh get back their inspector
		// values.
		if (sk3) {
			// Forced every frame of the skill, so any change made to speed or jumpHigh during it
			// is overwritten.
			speed = 5;
			jumpHigh = 0;
			int roll = Random.Range (1, 10);
			if (roll == 3) {
				Attackk ();
			}
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 7f) {
				speed = startSpeed; jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}				
		// HealthEne.TruMau is called every frame for hu1 seconds. Ending the hurt state also
		// clears die, so a knockdown lasts as long as the hurt.
		if (hurt1) {
			hoi = false;
			HealthEne.TruMau ();

			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		// Same as hurt1, but calls HealthEne.TruNhiuMau for hu2 seconds.
		if (hurt2) {
			hoi = false;
			HealthEne.TruNhiuMau ();
			ht2 += Time.deltaTime;
			if (ht2 > hu2) {
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}
		}
	}
	/// <summary>
	/// Negative x scale faces left, so the enemy turns left when it is to the right of its target.
	/// </summary>
	IEnumerator XOOay1(){
		if (!sk2) {
			yield return  new WaitForSeconds (0.5f);
			transform.localScale = new Vector3 (-3.5f, 3.5f, 1);
		}
	}
	IEnumerator XOOay2(){
		if (!sk2) {
			yield return  new WaitForSeconds (0.5f);
			transform.localScale = new Vector3 (3.5f, 3.5f, 1);
		}
	}
	/// <summary>
	/// Copies the state flags into Animator parameters; speed is the absolute horizontal velocity,
	/// so both directions drive the same value.
	/// </summary>
	void Aniim(){
		myanim.SetBool ("ground", ground);
		myanim.SetBool ("att", att);
		myanim.SetBool ("skil1", sk1);
		myanim.SetBool ("skil2", sk2);
		myanim.SetBool ("skil3", sk3);
		myanim.SetBool ("hurt", hurt);
		myanim.SetBool ("die", die);
		myanim.SetBool ("hoi", hoi);
		myanim.SetBool ("chet", chet);
		myanim.SetFloat ("speed", Mathf.Abs (mybody.velocity.x));
	}
	void Movve(){
		// roll is 1 to 99 and is drawn every frame. Bands: 1-10 walk, 11-14 stop, 20/30/40 skills,
		// 50-60 dash, 80 jump, 83 rest. The rest do nothing.
		int roll = Random.Range (1, 100);
		if (!hurt) {
			//left right
			if (roll >= 1 && roll <= 10) {
				if (transform.localScale.x > 0) {
					mybody.velocity = new Vector2 (speed, mybody.velocity.y);
				} else {
					mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
				}
			}
			//tele
			if (roll >= 50 && roll <= 60 && !tele) {
				if (transform.localScale.x > 0) {
					mybody.velocity = new Vector2 (5 * speed, mybody.velocity.y);
				} else {
					mybody.velocity = new Vector2 (-5 * speed, mybody.velocity.y);
				}
				tele = true;
			}
			//stop
			if (roll > 10 && roll < 15 && ground) {
				mybody.velocity = new Vector2 (0, mybody.velocity.y);
			}

			//jumppp
			if (roll == 80) {
				Jumpp ();
			}
			//hoi skil
			if (roll == 83 && !att) {
				HoiSkil ();
			}
			//skill1
			if (roll == 20 && t1 >= max1) {
				mybody.velocity = new Vector2 (0, mybody.velocity.y);
				Skill1 ();
			}
			//skill2
			if (roll == 30 && t2 >= max2) {
				Skill2 ();
			}
			//skill3
			if (roll == 40 && t3 >= max3) {
				mybody.velocity = new Vector2 (0, mybody.velocity.y);
				Skill3 ();
			}
		}
	}
	/// <summary>
	/// Picks a float rest length that Update counts Hoii against; while hoi is set, Movve is not
	/// called and all three skills refuse to start.
	/// </summary>
	public void HoiSkil(){
		restDuration = Random.Range (1f, 3.5f);
		hoi = true;
	}
	/// <summary>
	/// From the ground both branches usually fire and use up the air jump, but Update re-arms it
	/// while still grounded; in the air one more jump is allowed if doubleJump is still clear.
	/// During Skill 3 jumpHigh is 0, so this only cancels vertical motion.
	/// </summary>
	public void Jumpp(){
		if (ground) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (!doubleJump) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	/// <summary>
	/// Sets att for the animator and creeps forward at a quarter of speed in the facing direction,
	/// e.g. speed 8 gives 2. att stays set until sightAtt is lost.
	/// </summary>
	public void Attackk(){
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}

	}
	/// <summary>
	/// Needs ground and no hurt, rest or other skill; starting resets the cooldown clock t1.
	/// </summary>
	public void Skill1(){
		if (!hurt &&!sk3 && !sk2 && !hoi && ground) {
			t1 = 0;
			sk1 = true;
			StartCoroutine (SKK1 ());
		}
	}
	/// <summary>
	/// After 0.6 s, lunges at walking speed with vertical velocity zeroed, in whatever direction
	/// the enemy faces at that moment.
	/// </summary>
	IEnumerator SKK1(){
		yield return new WaitForSeconds (0.6f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed, 0);
		} else {
			mybody.velocity = new Vector2 (-speed, 0);
		}
	}
	/// <summary>
	/// While sk2 is set, Movve is not called and newly started facing coroutines do not flip the
	/// enemy, so the charge keeps its direction.
	/// </summary>
	public void Skill2(){
		if (!hurt && !sk3 && !sk1 && !hoi && ground) {
			t2 = 0;
			sk2 = true;
			StartCoroutine (SKK2 ());
		}
	}
	/// <summary>
	/// After 0.7 s, charges at three times speed with vertical velocity zeroed.
	/// </summary>
	IEnumerator SKK2(){
		yield return new WaitForSeconds (0.7f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed * 3,0);
		} else {
			mybody.velocity = new Vector2 (-speed * 3, 0);
		}
	}
	/// <summary>
	/// Sets the flag only; Update applies the slowdown, the random attacks and the restore.
	/// </summary>
	public void Skill3(){
		if (!hurt && !sk1 && !sk2 && !hoi && ground) {
			t3 = 0;
			sk3 = true;
		}
	}
	/// <summary>
	/// Each tag is checked separately. hurt1 or hurt2 chooses which HealthEne call and which
	/// duration Update applies.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "danh" ){
			GetComponent<AudioSource> ().Play ();
			hurt = true;
			hurt1 = true;
			// Range(1, 9) gives 1 to 8, so 1 hit in 8 knocks the enemy up and away from the
			// collider; the rest push it away at half speed with no lift.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed,jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed,jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}
		if(col.tag == "da" ){
			hurt = true;
			hurt1 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed,jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed,jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}
		if(col.tag == "cau" ){
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed,jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed,jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}
		// box knocks the enemy down without any push.
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// bay and kik always knock the enemy down, launching it away from the collider.
		if(col.tag == "bay"){
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed,jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-speed,jumpHigh);
			}
		}
		if(col.tag == "kik"){
			hurt = true;
			hurt2 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed,jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-speed,jumpHigh);
			}
		}
	}
	/// <summary>
	/// Runs on every physics step of overlap, so cau rerolls each step and the chance of a
	/// knockdown grows with contact time.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}

		if(col.tag == "giu"){
			hurt = true;
			hurt1 = true;
		}
		if(col.tag == "len"){
			hurt = true;
			hurt1 = true;
			die = true;
			// len launches the enemy straight up at twice jumpHigh.
			mybody.velocity = new Vector2 (0, jumpHigh*2);
		}
		if(col.tag == "cau" ){
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed,jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed,jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}
	}
}
