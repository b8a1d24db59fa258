/*
 * Drives a networked 2D fighter: button methods set movement and skill flags, Update turns those
 * flags and timers into Rigidbody2D velocity every frame, and trigger and collision callbacks set
 * the hurt and die flags that block movement. Skill timers t1 to t3 only run once an object tagged
 * "ene" exists, and Ctr4 compares them with max1 to max3. The owning client sends its flags to
 * every copy through the Aniim RPC so all Animators match, while the Mauu RPC scales the MMa bar
 * from mau. Photon finds RPCs by name, so the string names must stay matched to the method names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChopOn : MonoBehaviour {
	Rigidbody2D mybody;
	Animator myanim;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Captured in Start so the sk3 branch of Update can restore speed and jumpHigh after
	/// overwriting them.
	/// </summary>
	float startSpeed, startJumpHigh;
	/// <summary>
	/// Left and Right set these and only Thooi clears them, so both can be set at once; R is
	/// applied after L in Update, so R's velocity then wins.
	/// </summary>
	bool R, L;
	public bool ground ;
	public bool doubleJump ;
	public Transform ce;
	public LayerMask las;

	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public bool sk1, sk2, sk3;
	public float demSkil1, demSkil2, demSkil3;
	public float t1, t2, t3;
	public float max1, max2, max3;
	public bool hurt,hurt1,hurt2;
	public float hu1, hu2;
	float ht1, ht2;
	public bool die, chet;
	public float MauMax;
	public float mau;
	public bool hoi;
	public bool dinh;
	GameObject enemy;
	public GameObject MMa;
	/// <summary>
	/// Counts Left/Right presses; a second press within tapWindow seconds of the first makes Update
	/// dash.
	/// </summary>
	int tapCount ; 
	float tapWindow= 0.5f, tapTimer;

	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		MMa = GameObject.FindGameObjectWithTag ("Mau");
	}
	// Update is called once per frame
	void Update () {
		// Cooldown timers stay frozen until an object tagged "ene" is found, and the search
		// repeats every frame until then.
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}
		// With hoi on and an enemy present the timers gain an extra 2*deltaTime, three times the
		// normal rate: a max1 of 6 s is reached after 2 s.
		if (hoi && enemy != null) {
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}
		// chet is only ever set true here; nothing in this class sets it back to false.
		if (mau <= 0) {
			chet = true;
		}


		// Every instance calls this every frame on all clients, so each copy rescales its MMa bar
		// from its own local mau.
		GetComponent<PhotonView>().RPC("Mauu",PhotonTargets.All);

		// Only the owner broadcasts, so remote copies animate from the owner's flags. ground is
		// still last frame's value here because the overlap check runs below.
		if (GetComponent<PhotonView> ().isMine) {
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All,ground,att, sk1, sk2, sk3,hurt,die,hoi,chet, Mathf.Abs (mybody.velocity.x));
		}

		// Grounded when any collider on the las layers lies within 0.1 units of ce.
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// Held-direction velocity is applied only while not hurt, not dinh and not die.
		if (!hurt && !dinh && !die) {
			if (L == true) {
				mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
			}
			if (R == true) {
				mybody.velocity = new Vector2 (speed, mybody.velocity.y);
			}
		}

		if (ground == true) {
			doubleJump = false;
		}

		// att stays true for MaxAttTimer seconds after ATTACKK, then resets.
		if (att == true) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}

		// One press opens a 0.5 s window; the timer only advances while tapCount is 1, and letting
		// it lapse resets the count.
		if (tapCount == 1) {
			tapTimer += Time.deltaTime;
			if (tapTimer > tapWindow) {
				tapCount = 0;
				tapTimer = 0;
			}
		} else if (tapCount >= 2) {
			if (L == true) {
				mybody.velocity = new Vector2 (-15f * speed, mybody.velocity.y);
			}
			if (R == true) {
				mybody.velocity = new Vector2 (15f * speed, mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}

		// sk1 and sk2 each last 1.5 s; their counters are zeroed whenever the flag is off.
		if (sk1 == true) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1.5f) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}

		if (sk2 == true) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1.5f) {
				demSkil2 = 0;
				sk2 = false;
			}
			
		} else {
			demSkil2 = 0;
		}
		// Skill 3 drops speed to 5 and jump height to 0 for 7 s. Afterwards speed and jumpHigh
		// get back the values they held at Start.
		if (sk3 == true) {
			speed = 5;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 7f) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
			
		}else {
			demSkil3 = 0;
		}

		// hurt1 drains mau at 1.5 per second for hu1 seconds, e.g. hu1 = 2 costs 3 mau; hurt2
		// below drains 2.5 per second for hu2. Both cancel hoi, and whichever ends first clears
		// hurt and die even if the other is still running.
		if (hurt1 == true) {
			hoi = false;
			mau -= 1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		if (hurt2 == true) {
			hoi = false;
			mau -= 2.5f * Time.deltaTime;
			ht2 += Time.deltaTime;
			if (ht2 > hu2) {
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}

		}


	}
	[PunRPC]
	void Mauu(){
		// Bar scale x is mau/MauMax, e.g. 30 of 120 gives 0.25; at or below zero it is pinned at
		// 0.
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
	/// <summary>
	/// Receiving end of the owner's broadcast; the argument order must match the RPC call in
	/// Update, and sp is the absolute horizontal velocity.
	/// </summary>
	[PunRPC]
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh,bool chett,float sp ){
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

	/// <summary>
	/// Facing is kept in the sign of localScale.x, which ATTACKK and the skill lunges read back.
	/// </summary>
	public void Left(){
		transform.localScale = new Vector3 (-3.5f, 3.5f, 1);
		L = true;
		if (hurt == false && die == false && chet == false) {
			tapCount++;
		}
	}

	public void Right(){
		transform.localScale = new Vector3 (3.5f, 3.5f, 1);
		R = true;
		if (hurt == false && die == false && chet == false) {

			tapCount++;
		}
	}

	/// <summary>
	/// Clears both directions and stops horizontal motion while keeping vertical velocity.
	/// </summary>
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);

	}
	public void HoiSkil(){
		hoi = true;
	}
	public void ThoiHoi(){
		hoi = false;
	}

	/// <summary>
	/// On the ground this sets vertical velocity to jumpHigh; in the air it allows one more jump,
	/// after which doubleJump blocks jumps until Update sees ground again. Both branches test
	/// ground, so only one runs per call.
	/// </summary>
	public void JuMp(){
		if (ground == true) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}

		if (ground == false && doubleJump == false) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}

	/// <summary>
	/// Nudges the body forward at a quarter of speed in the facing direction.
	/// </summary>
	public void ATTACKK(){
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}
	/// <summary>
	/// Refused while hurt, airborne, using hoi, or while another skill runs. t1 is not checked
	/// here; Ctr4 only shows b1 once t1 reaches max1.
	/// </summary>
	public void Skill1(){
		if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground==true) {
			t1 = 0;	
			sk1 = true;
			// Sent to all clients so the lunge runs on every copy.
			GetComponent<PhotonView> ().RPC ("SKK1", PhotonTargets.All);
		}
	}
	[PunRPC]
	void SKK1(){
		StartCoroutine (SK1K ());
	}

	/// <summary>
	/// After 0.6 s the body lunges at three times speed in the facing direction, with vertical
	/// velocity set to zero.
	/// </summary>
	IEnumerator SK1K(){
		yield return new WaitForSeconds (0.6f);
		if (transform.localScale.x > 0) {
			
			mybody.velocity = new Vector2 (speed * 3, 0);
		} else {
			mybody.velocity = new Vector2 (-speed * 3, 0);
		}

	}
	public void Skill2(){
		if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true) {
			t2 = 0;	
			sk2 = true;
			GetComponent<PhotonView> ().RPC ("SKK2", PhotonTargets.All);
		}
	}
	[PunRPC]
	void SKK2(){
		StartCoroutine (SK2K ());
	}
	IEnumerator SK2K(){
		yield return new WaitForSeconds (0.7f);

		if (transform.localScale.x > 0) {
			
			mybody.velocity = new Vector2 (speed * 3, 0);
		} else {
			mybody.velocity = new Vector2 (-speed * 3, 0);
		}

	}
	/// <summary>
	/// Same guards as Skill1 but with no RPC, so the sk3 slowdown in Update runs only on the
	/// instance where this is called.
	/// </summary>
	public void Skill3(){
		if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground==true) {
			t3 = 0f;	
			sk3 = true;
		}
	}
	[PunRPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// Each tag sets hurt plus hurt1 or hurt2 and pushes the body away from the collider: when this
	/// body is to its right, the push is toward +x.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		// Only the owner broadcasts AudiDau, so each client plays the hit sound once.
		if (col.tag == "danh") {
			if (GetComponent<PhotonView> ().isMine) {
				GetComponent<PhotonView>().RPC ("AudiDau",PhotonTargets.All);
			}
			hurt = true;
			hurt1 = true;
			// Integer Random.Range excludes the max, so roll is 1 to 8: a 1 in 8 chance of die
			// with a full knock-up of speed and jumpHigh, otherwise a half-speed push with no
			// lift.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}	
		if (col.tag == "da" ) {
			hurt = true;
			hurt1 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);
				}
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}
		}
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed/2, 0);
			} else {
				mybody.velocity = new Vector2 (-speed/2, 0);
			}
		}	
		// box sets die without touching velocity.
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}	
		if (col.tag == "bay") {
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-speed, jumpHigh);
			}
		}
		if (col.tag == "kik") {
			hurt = true;
			hurt2 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-speed, jumpHigh);
			}
		}
	}

	/// <summary>
	/// These run on every physics step while overlapping and keep re-arming the hurt flags, so mau
	/// keeps draining as long as the body stays inside.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}	
		if (col.tag == "giu") {
			hurt = true;
			hurt1 = true;
		}	
		// len launches the body straight up at twice jumpHigh.
		if (col.tag == "len") {
			hurt = true;
			hurt1 = true;
			die = true;
			mybody.velocity = new Vector2 (0, jumpHigh*2);
		}
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed/2, 0);
			} else {
				mybody.velocity = new Vector2 (-speed/2, 0);
			}
		}
	}

	/// <summary>
	/// dinh is true only while touching a wall in the air. Each contact reports separately, so a
	/// non-wall contact in the same step can overwrite it with false.
	/// </summary>
	void OnCollisionStay2D(Collision2D col){
		if (col.gameObject.tag == "wall" && ground == false) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	void OnCollisionExit2D(Collision2D col){
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
