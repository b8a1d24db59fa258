/*
 * Controls a networked player fighter through Unity's NetworkView RPCs. Left, Right, Thooi and
 * JuMp steer and jump locally, while the attack and skill methods send RPCs so every peer plays
 * the sound, triggers the animation and runs a coroutine that spawns projectiles after 0.5 s on
 * its own side. Update counts timers, drains health while hurt, broadcasts the health-bar update
 * every frame and has the owning peer broadcast animator state. Trigger and collision callbacks
 * set the hurt, death, stone and wall flags that Update and the spawn coroutines read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UsopJoin : MonoBehaviour {
	Rigidbody2D mybody;
	Animator myanim;

	public float speed;
	public float jumpHigh;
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
	/// dan is the projectile for the plain attack and Skill1; ban, ban1 and ban2 are its spawn
	/// points.
	/// </summary>
	public GameObject dan;
	public Transform ban;
	public Transform ban1;
	public Transform ban2;
	/// <summary>
	/// Projectile prefabs for Skill2, spawned at all three points, and Skill3, spawned at ban only.
	/// </summary>
	public GameObject skil2;
	public GameObject skil3;
	/// <summary>
	/// Each is set to 0 when its skill starts and counts up in Update.
	/// </summary>
	public float t1;
	public float t2;
	public float t3;
	public float max1;
	public float max2;
	public float max3;
	/// <summary>
	/// hurt1 drains 1.5 health per second for hu1 seconds, hurt2 drains 2.5 per second for hu2
	/// seconds, and both can run at once.
	/// </summary>
	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	public float hu1;
	public float hu2;
	float ht1;
	float ht2;
	/// <summary>
	/// Set by touching a trigger on the "stone" sorting layer and cleared while either hurt flag is
	/// set.
	/// </summary>
	public bool stone;
	public bool die;
	public bool chet;
	/// <summary>
	/// Health: Start fills mau to MauMax, and chet is set once it reaches 0.
	/// </summary>
	public float MauMax;
	public float mau;
	/// <summary>
	/// True while pressed against a wall in the air; it blocks steering.
	/// </summary>
	public bool dinh;
	/// <summary>
	/// Health bar object, found by the "Mau1" tag and scaled by Mauu.
	/// </summary>
	public GameObject MMa;
	// Use this for initialization
	void Start () {
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		MMa = GameObject.FindGameObjectWithTag ("Mau1");
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;
		if (mau <= 0) {
			chet = true;
		}
		// Every instance sends Mauu to all peers every frame; each peer then scales MMa from its
		// own copy's mau.
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		// Only the owner sends animator state, so remote copies show the owner's values rather
		// than their own.
		if (GetComponent<NetworkView> ().isMine) {
			GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);

		// Both flags can be set at once; R is applied last, so it wins. dinh stops steering while
		// clinging to a wall.
		if (!hurt && !dinh && !die) {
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
		// att stays set for MaxAttTimer seconds after ATTACKK; this is the attack cooldown, and it
		// also blocks Skill1 and Skill2.
		if (att) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
		if (hurt1) {
			stone = false;
			// Example: a hurt1 lasting hu1 = 2 s costs 3 health, and a hurt2 lasting 2 s costs 5.
			mau -= 1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		if (hurt2) {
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
	/// <summary>
	/// Scales MMa on x by mau / MauMax, e.g. mau 30 of 100 gives 0.3; at or below 0 it is pinned to
	/// 0, so the bar never flips.
	/// </summary>
	[RPC]
	void Mauu(){
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
	/// <summary>
	/// Applies the state sent by the owner; sp already arrives as an absolute speed.
	/// </summary>
	[RPC]
	void Aniim(bool gr,bool hurtt,bool diee,bool chett,float sp,bool st){
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed", sp);
		myanim.SetBool ("stone", st);
	}
	/// <summary>
	/// Negative x scale faces left; ATTA and the skill coroutines read this sign to mirror
	/// projectiles.
	/// </summary>
	public void Left(){
		transform.localScale = new Vector3 (-3.1f, 3.1f, 1);
		L = true;
	}
	public void Right(){
		transform.localScale = new Vector3 (3.1f, 3.1f, 1);
		R = true;
	}
	/// <summary>
	/// Releases both directions and stops horizontal motion while keeping vertical speed.
	/// </summary>
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}
	/// <summary>
	/// The second jump needs the player to be airborne with the air jump unused; Update re-arms it
	/// on landing.
	/// </summary>
	public void JuMp(){
		if (ground) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (!ground && !doubleJump) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	/// <summary>
	/// The guard runs only on the calling peer; the RPCs then make every peer play the sound and
	/// run Danhh.
	/// </summary>
	public void ATTACKK(){
		
		if (!att && !hurt && !die && !chet) {
			att = true;
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			GetComponent<NetworkView> ().RPC ("Danhh", RPCMode.All);
		}
	}
	[RPC]
	void Danhh(){
		myanim.SetTrigger ("att");
		StartCoroutine (ATTA ());
	}
	/// <summary>
	/// Runs on every peer, so each peer instantiates its own local projectile. After 0.5 s it halts
	/// horizontal motion, then spawns dan at ban unless hurt, mirrored when facing left.
	/// </summary>
	IEnumerator ATTA(){
		yield return new WaitForSeconds (0.5f);
		mybody.velocity = new Vector2 (0, mybody.velocity.y);

		if (!hurt) {
			GameObject BanClone = Instantiate (dan, ban.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
	}
	/// <summary>
	/// Needs ground and no hurt or running attack, and does not set att itself.
	/// </summary>
	public void Skill1(){

		if (ground && !hurt && !att ) {
			t1 = 0;
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			GetComponent<NetworkView> ().RPC ("Danhh1", RPCMode.All);
		}
	}
	[RPC]
	void Danhh1(){
		myanim.SetTrigger ("skil1");
		StartCoroutine (SKK1 ());
	}
	/// <summary>
	/// Spawns three dan at ban, ban1 and ban2, and each spawn rechecks hurt, die and chet.
	/// </summary>
	IEnumerator SKK1(){
		yield return new WaitForSeconds (0.5f);
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (dan, ban.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (dan, ban1.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (dan, ban2.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
	}
	/// <summary>
	/// Unlike Skill1, this does not need ground.
	/// </summary>
	public void Skill2(){
		if (!hurt && !att ) {
			t2 = 0;
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			GetComponent<NetworkView> ().RPC ("Danhh2", RPCMode.All);
		}
	}
	[RPC]
	void Danhh2(){
		// Only the owner sends Da on to all peers.
		if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("Da", RPCMode.All);
		StartCoroutine (SKK2 ());
	}
	/// <summary>
	/// Triggers the plain attack animation for Skill2.
	/// </summary>
	[RPC]
	void Da(){
		myanim.SetTrigger ("att");
	}
	/// <summary>
	/// Works like SKK1 but spawns skil2.
	/// </summary>
	IEnumerator SKK2(){
		yield return new WaitForSeconds (0.5f);
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (skil2, ban.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (skil2, ban1.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
		if (!hurt && !die && !chet) {
			GameObject BanClone = Instantiate (skil2, ban2.transform.position, Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone.transform.localScale.x;
				scale = -scale;
				BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
			}
		}
	}
	/// <summary>
	/// The upward launch at 1.5 times jumpHigh and the t3 reset happen only on the calling peer.
	/// </summary>
	public void Skill3(){
		
		if (!hurt && !die && !chet) {
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			GetComponent<NetworkView> ().RPC ("Danhh3", RPCMode.All);     
			mybody.velocity = new Vector2 (0, jumpHigh * 1.5f);
			t3 = 0;
		}
	}
	[RPC]
	void Danhh3(){
		myanim.SetTrigger ("skil3");
		StartCoroutine (SKK3 ());
	}
	/// <summary>
	/// The owner also starts the plain attack on all peers before waiting. The skil3 projectile
	/// then spawns without a hurt check.
	/// </summary>
	IEnumerator SKK3(){
		if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("Danhh", RPCMode.All);
		yield return new WaitForSeconds (0.5f);
		GameObject BanClone = Instantiate (skil3, ban.transform.position, Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone.transform.localScale.x;
			scale = -scale;
			BanClone.transform.localScale = new Vector3 (scale, BanClone.transform.localScale.y, 1);
		}
	}
	/// <summary>
	/// Plays the AudioSource on ce's object for attacks and skills; AudiDau plays the one on this
	/// object for hits.
	/// </summary>
	[RPC]
	void AudiSk1(){
		ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// Runs on every peer with no ownership check, unlike OnTriggerStay2D. Each tag is checked
	/// separately.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){

		if(col.tag == "danh" ){
			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
	
			hurt = true;
			hurt1 = true;
			// Random.Range with ints excludes the upper bound, so roll is 1 to 8. That makes a
			// knockdown 1 in 8; otherwise the player is pushed away at half speed.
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
		// Same 1-in-8 knockdown as danh, but sets hurt2, the heavier drain.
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
		// giu hurts without pushing.
		if(col.tag == "giu"){
			hurt = true;
			hurt2 = true;
		}
		// box knocks the player down without any push.
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// bay and kik launch the player away from the collider at a fixed 10 units per second
		// horizontally rather than at speed.
		if(col.tag == "bay"){
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10,jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10,jumpHigh);
			}
		}
		if(col.tag == "kik"){
			hurt = true;
			hurt2 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10,jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10,jumpHigh);
			}
		}
		// Where the trigger carries a SpriteRenderer, its sorting layer decides stone.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone = true;
		}
	}
	/// <summary>
	/// Only the owner applies these, on every physics step of overlap, so cau rerolls each step.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		if (GetComponent<NetworkView> ().isMine) {
			if(col.tag == "box"){
				hurt = true;
				hurt2 = true;
				die = true;
			}

			if(col.tag == "giu"){
				hurt = true;
				hurt2 = true;
			}
			if(col.tag == "len"){
				hurt = true;
				hurt1 = true;
				die = true;
				// len lifts the player straight up at 3.
				mybody.velocity = new Vector2 (0, 3);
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
	/// <summary>
	/// Each contact's call overwrites dinh, so with several contacts the last call in the step
	/// decides.
	/// </summary>
	void OnCollisionStay2D(Collision2D col){
		if (col.gameObject.tag == "wall" && !ground) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	/// <summary>
	/// Leaving a wall clears the flag so steering resumes.
	/// </summary>
	void OnCollisionExit2D(Collision2D col){
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
