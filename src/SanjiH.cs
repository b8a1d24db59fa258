/*
 * Runs a networked 2D fighter with its own health. Update starts advancing t1 to t3 only once an
 * ene-tagged object exists. It then sends health and animator state through RPCs, applies walking,
 * and counts down attack, skill and hurt states that drain mau. Skill methods also play sounds on
 * all peers, and trigger callbacks set hurt kinds and knockback from the other collider's tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SanjiH : MonoBehaviour {
	private Rigidbody2D mybody;
	private Animator myanim;
	public GameObject Pla;
	public float speed;
	public float jumpHigh;
	float startSpeed;
	bool R,L;
	public bool ground, doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public bool sk1,sk2,sk3;
	public float demSkil1,demSkil2,demSkil3;
	public GameObject au3;
	public float t1,t2,t3;
	public float max1,max2,max3;
	public bool hurt, hurt1, hurt2;
	public float hu1, hu2;
	private float ht1, ht2;
	public bool stone;
	public bool die;
	public bool chet;
	public float MauMax;
	/// <summary>
	/// Starts at MauMax and drains 1.5 per second under hurt1 and 2.5 under hurt2, e.g. 3 health
	/// over a 2-second hurt1.
	/// </summary>
	public float mau;
	public bool dinh;
	/// <summary>
	/// Searched for each frame until found; until then the skill counters do not advance.
	/// </summary>
	private GameObject enemy;
	public GameObject MMa;
	// Use this for initialization
	void Start () {
		startSpeed = speed;
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		// First object tagged Mau; Mauu scales its x by the health fraction.
		MMa = GameObject.FindGameObjectWithTag ("Mau");
	}
		
	// Update is called once per frame
	void Update () {
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}

			// chet is never cleared here.
			if (mau <= 0) {
				chet = true;
			}
			// Every instance sends this each frame, not just the owner.
			GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);

			// Only the owner sends state, and since ground is refreshed afterwards, the sent value
			// is the previous frame's. Argument order must match Aniim's parameters.
			if (GetComponent<NetworkView>().isMine) {
				GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
			}
			// True when any collider on las overlaps a circle of radius 0.1 at ce.
			ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
			if (hurt == false && dinh == false && die==false) {
				if (L) {
					mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
				}
				if (R) {
					mybody.velocity = new Vector2 (speed, mybody.velocity.y);
				}
			}
			if (ground) {
				doubleJump = false;
			}
			// Attack state lasts until attTimer passes MaxAttTimer.
			if (att == true) {
				attTimer += Time.deltaTime;
				if (attTimer > MaxAttTimer) {
					attTimer = 0;
					att = false;
				}
			}

			//skil

			//sdkl 1
			if (sk1 == true) {
				
				// Skill 1 lasts 3 seconds and skill 2 lasts 2; neither changes speed.
				demSkil1 += Time.deltaTime;
				if (demSkil1 > 3) {
					demSkil1 = 0;
					sk1 = false;
				}
			}
			else {
				demSkil1 = 0;
			}

			//skill2
			if (sk2 == true) {
				
				demSkil2 += Time.deltaTime;
				if (demSkil2 > 2) {
					demSkil2 = 0;
					sk2 = false;
				}
			}
			else {
				demSkil2 = 0;
			}

			//skill3
			if (sk3 == true) {
				
				// After 4 seconds speed goes back to its inspector value, which undoes the 20 set in
				// SKK3.
				demSkil3 += Time.deltaTime;
				if (demSkil3 > 4) {
					speed = startSpeed;
					demSkil3 = 0;
					sk3 = false;
				}
			}
			else {
				demSkil3 = 0;
			}

			if (hurt1 == true) {
				stone = false;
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
				stone = false;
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
	[RPC]
	private void Mauu (){
		// Each peer runs this with its own copy's mau, e.g. 50 of 100 gives an x scale of 0.5;
		// zero or less gives 0.
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
	[RPC]
	private void Aniim(bool gr, bool at, bool s1s,bool s2s,bool s3s, bool hurtt,bool diee, bool chett, float sp, bool st){
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att", at);
		myanim.SetBool ("skil1", s1s);
		myanim.SetBool ("skil2", s2s);
		myanim.SetBool ("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed", sp);
		myanim.SetBool ("stone", st);


	}

	/// <summary>
	/// Like Right, sets a flag that stays until Thooi and does not clear the other; if both are
	/// set, R wins in Update.
	/// </summary>
	public void Left(){
		transform.localScale = new Vector3 (-3.1f, 3.1f, 1f);
		L = true;

	}
	public void Right(){
		transform.localScale = new Vector3 (3.1f, 3.1f, 1f);
		R = true;
	}
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}
	public void JuMp(){
		if (ground) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if ((ground == false) && (doubleJump == false)) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	public void ATTACKK(){
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}

	/// <summary>
	/// Requires ground, no hurt and neither other skill; the sound RPC goes to every peer before
	/// the state changes locally.
	/// </summary>
	public void Skill1(){
		if (ground == true && (hurt == false) && (sk3 == false) && (sk2 == false)) {
			GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
				t1 = 0;
				sk1 = true;
		}
	}
	public void Skill2(){
		if (ground == true && (hurt == false)&& (sk3 == false) &&(sk1 == false)) {
			GetComponent<NetworkView>().RPC("AudiSk23", RPCMode.All);
				t2 = 0;
				sk2 = true;
		}
	}
	public void Skill3(){
		if ((ground == true) && (hurt == false) && (sk1 == false) && (sk2 == false)) {
			GetComponent<NetworkView>().RPC("AudiSk23", RPCMode.All);
				t3 = 0;
				sk3 = true;
				StartCoroutine (SKK3());
		}
	}

	/// <summary>
	/// Waits 0.3 seconds and dashes at the current speed in the facing direction with no vertical
	/// motion. It then sets speed to 20 for walking until Update restores it.
	/// </summary>
	IEnumerator SKK3(){
		yield return new WaitForSeconds(0.3f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed, 0);
		} else {
			mybody.velocity = new Vector2 (-speed, 0);
		}
		speed = 20;
	}
	[RPC]
	private void AudiSk1(){
		ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	private void AudiSk23(){
		au3.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	private void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.tag =="danh") {
				// Only the owner sends the hit sound, so each peer plays it once.
				if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);

			hurt = true;
			hurt1 = true;
			// roll runs from 1 to 8. On a 1 (1 in 8), the fighter is launched away by speed and
			// jumpHigh. Otherwise it is pushed away at half speed with no lift.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed /2, 0);
			} else {
				mybody.velocity = new Vector2 (-speed /2, 0);
			}
		}
			
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}
			} else if  (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed /2, 0);
			} else {

				mybody.velocity = new Vector2 (-speed /2,0);

			}
		}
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
				// bay and kik launch with a fixed horizontal 10 instead of speed.
				mybody.velocity = new Vector2 (10, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10, jumpHigh);

			}
		}

		if (col.tag == "kik") {
			hurt = true;
			hurt2 = true;
			die = true;

			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10, jumpHigh);

			}
		}
		// Any trigger whose sprite is on the stone sorting layer sets stone; the next Update
		// clears it if hurt1 or hurt2 is set.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {

			stone = true;

		}
	}
	void OnTriggerStay2D(Collider2D col){

		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}

		// Here giu uses hurt2, the drain of 2.5 per second.
		if (col.tag == "giu") {
			hurt = true;
			hurt2 = true;
		}
		if (col.tag == "len") {
			hurt = true;
			hurt1 = true;
			die = true;
			// len lifts with a fixed vertical 3 on every step of contact.
			mybody.velocity = new Vector2 (0, 3);
		}


		// Rolled again on each physics step of contact, so a long overlap makes a launch likely.
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}
			} else if  (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed /2, 0);
			} else {

				mybody.velocity = new Vector2 (-speed /2, 0);

			}
		}

	}

	void OnCollisionStay2D(Collision2D col){

		// Any non-wall contact, or a wall touched on the ground, clears dinh; with several
		// contacts the last call decides.
		if ((col.gameObject.tag == "wall") && (ground == false)) {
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
