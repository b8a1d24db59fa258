/*
 * Drives one networked 2D fighter. Public methods such as Left, Right, JuMp, ATTACKK and Skill1 to
 * Skill3 set flags and velocities, and Update turns those flags into movement, timers and health
 * drain every frame. Trigger callbacks read the tag of whatever touched the fighter and set the
 * hurt, knockdown (die) and stone states, which the hurt timers in Update later clear. Every
 * instance sends Mauu to all peers each frame, but only the owning instance sends Aniim, so the
 * animators on every peer follow the owner's flags.
 */
using UnityEngine;
using System.Collections;

public class ChopJoi : MonoBehaviour {
	private Rigidbody2D mybody;
	private Animator myanim;
	public GameObject Giap;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// These are captured in Start, and Update restores speed and jumpHigh from them on every frame
	/// that sk3 is off.
	/// </summary>
	float startSpeed, startJumpHigh;
	/// <summary>
	/// Left and Right set these, and Thooi clears both together; if both are set, Update applies R
	/// last, so right wins.
	/// </summary>
	bool R, L;
	public bool ground = false;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public bool sk1, sk2,sk3;
	public float demSkil1, demSkil2, demSkil3;
	/// <summary>
	/// Seconds since each skill was last started. They grow every frame without a cap, and the
	/// button controllers compare them with max1..max3.
	/// </summary>
	public float t1,t2,t3;
	public float max1,max2,max3;
	public bool hurt,hurt1,hurt2;
	public float hu1,hu2;
	private float ht1,ht2;
	public bool stone;
	public bool die;
	public bool chet;
	public float MauMax;
	public float mau;
	public bool dinh;
	public GameObject MMa;

	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent <Animator> ();
		// Health bar whose x scale Mauu sets; the first object tagged Mau1 is used.
		MMa = GameObject.FindGameObjectWithTag ("Mau1");
	}

	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;
		// Nothing in this class sets chet back to false, so it stays set once mau reaches 0.
		if (mau <= 0) {
			chet = true;
		}
		// No arguments are sent, so each peer scales the bar from its own copy of mau.
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		if (GetComponent<NetworkView> ().isMine == true) {
			// This is sent before ground is recomputed below, so the animator gets the previous
			// frame's ground value.
			GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// dinh is set while touching a wall in the air, so held input cannot push the fighter into
		// the wall.
		if (hurt == false && dinh == false && die == false) {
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
		if (att == true) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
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
		// sk3 runs 10 s at speed 4 with jump height 0. Otherwise speed and jumpHigh are set back to
		// their inspector values every frame.
		if (sk3 == true) {
			speed = 4;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 10) {
				demSkil3 = 0;
				sk3 = false;
			}

		} else {
			speed = startSpeed;
			jumpHigh = startJumpHigh;
			demSkil3 = 0;
		}
		// The two hurt states keep separate timers and drain rates, but either one ending clears
		// hurt and die for both. Example: hu1 = 2 drains about 1.5 × 2 = 3 mau.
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
	/// <summary>
	/// The x scale is mau as a fraction of MauMax, so mau 30 of 100 gives 0.3; zero or negative mau
	/// gives 0.
	/// </summary>
	[RPC]
	void Mauu(){
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1f, 1f);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1f, 1f);
		}
	}
	/// <summary>
	/// Copies the owner's state into this peer's animator, and also passes the horizontal speed to
	/// Giap's animator.
	/// </summary>
	[RPC]
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool chett, float sp, bool st){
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
		Giap.GetComponent<Animator> ().SetFloat ("speed", sp);
	}

	/// <summary>
	/// Facing is kept in the sign of localScale.x, which ATTACKK and the skill coroutines read to
	/// pick a direction.
	/// </summary>
	public void Left(){
		transform.localScale = new Vector3 (-3, 3, 1);
		L = true;
	}
	public void Right(){
		transform.localScale = new Vector3 (3, 3, 1);
		R = true;
	}
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity =  new Vector2 (0, mybody.velocity.y);
	}
	/// <summary>
	/// On the ground only the first branch runs. In the air, one extra jump is allowed until ground
	/// resets doubleJump in Update.
	/// </summary>
	public void JuMp(){
		if (ground == true) {
			mybody.velocity =  new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (ground == false && doubleJump == false) {
			mybody.velocity =  new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	/// <summary>
	/// Without sk3 the attack lunges at a quarter of speed in the facing direction. With sk3 it
	/// instead plays Giap's attack animation on all peers.
	/// </summary>
	public void ATTACKK(){
		att = true;
		if (sk3 == false) {
			if (transform.localScale.x > 0) {
				mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
			} else {
				mybody.velocity =  new Vector2 (-speed / 4, mybody.velocity.y);
			}
		}
		if (sk3 == true) {
			GetComponent<NetworkView> ().RPC ("GiapTan", RPCMode.All);
		}

	}
	[RPC]
	void GiapTan(){
		Giap.GetComponent<Animator> ().Play ("attack");
	}
	/// <summary>
	/// This needs ground, no hurt and no other skill running. t1 is reset here but not checked; the
	/// button controllers only show the skill button once t1 reaches max1.
	/// </summary>
	public void Skill1(){
		if (ground == true && hurt == false && sk3 == false && sk2 == false) {
			t1 = 0;
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			sk1 = true;
			StartCoroutine (SKK1 ());
		}
	}
	/// <summary>
	/// The dash zeroes vertical velocity. For example, speed 6 gives 30 units/s in the facing
	/// direction.
	/// </summary>
	IEnumerator SKK1(){
		yield return new WaitForSeconds (0.4f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed * 5, 0);
		} else {
			mybody.velocity =  new Vector2 (-speed * 5, 0);
		}
	}
	/// <summary>
	/// The gating is the same as Skill1, with sk1 in place of sk2. SKK2 dashes at twice speed after
	/// 0.4 s.
	/// </summary>
	public void Skill2(){
		if (ground == true && hurt == false && sk3 == false && sk1 == false) {
			t2 = 0;
			sk2 = true;
			GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
			StartCoroutine (SKK2 ());
		}
	}
	IEnumerator SKK2(){
		yield return new WaitForSeconds (0.4f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed * 2, 0);
		} else {
			mybody.velocity =  new Vector2 (-speed * 2, 0);
		}
	}
	/// <summary>
	/// This only sets sk3 and t3. Calling it during sk3 resets t3 but not demSkil3, so it does not
	/// lengthen the 10 s.
	/// </summary>
	public void Skill3(){
		if (ground == true && hurt == false && sk1 == false && sk2 == false) {
			t3 = 0;
			sk3 = true;
		}
	}
	[RPC]
	void AudiSk1(){
		ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// The push direction comes from comparing x positions: a fighter to the right of the collider
	/// is pushed right. During sk3 jumpHigh is 0, so a knockdown launches flat.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "danh") {
			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;
			// Integer Random.Range excludes the max, so roll is 1..8, a 1-in-8 knockdown.
			int roll = Random.Range (1, 9);
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x){
					mybody.velocity =  new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);
				}
			}else if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2 (speed/2 , 0);
			} else {
				mybody.velocity =  new Vector2 (-speed/2 , 0);
			}
		}
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x){
					mybody.velocity =  new Vector2 (speed, jumpHigh);
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);
				}
			}else if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2 (speed/2 , 0);
			} else {
				mybody.velocity =  new Vector2 (-speed/2 , 0);
			}
		}
		// giu and box add no push, while bay and kik push a fixed 10 units sideways whatever speed
		// is.
		if (col.tag == "giu") {
			hurt = true;
			hurt2 = true;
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
			if(transform.position.x > col.transform.position.x){
				mybody.velocity =  new Vector2 (10, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10, jumpHigh);
			}
		}
		if (col.tag == "kik") {
			hurt = true;
			hurt2 = true;
			die = true;
			if(transform.position.x > col.transform.position.x){
				mybody.velocity =  new Vector2 (10, jumpHigh);
			} else {
				mybody.velocity = new Vector2 (-10, jumpHigh);
			}
		}
		// A trigger without a SpriteRenderer leaves stone as it is.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone = true;
		}
	}
	/// <summary>
	/// Runs only on the owner, on every physics step while overlapping. cau therefore re-rolls its
	/// 1-in-8 knockdown each step, and box, giu and len keep setting their states.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		if (GetComponent<NetworkView> ().isMine == true) {
			
			if (col.tag == "box") {
				hurt = true;
				hurt2 = true;
				die = true;
			}
			if (col.tag == "giu") {
				hurt = true;
				hurt2 = true;
			}
			if (col.tag == "len") {
				hurt = true;
				hurt1 = true;
				die = true;
				// len lifts the fighter straight up at 3 units/s.
				mybody.velocity = new Vector2 (0, 3);
			}
			if (col.tag == "cau") {
				hurt = true;
				hurt2 = true;
				int roll = Random.Range (1, 9);
				if(roll == 1){
					die = true;
					if(transform.position.x > col.transform.position.x){
						mybody.velocity =  new Vector2 (speed, jumpHigh);
					} else {
						mybody.velocity = new Vector2 (-speed, jumpHigh);
					}
				}else if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2 (speed/2 , 0);
				} else {
					mybody.velocity =  new Vector2 (-speed/2 , 0);
				}
			}
		}
	}
	/// <summary>
	/// Each stay callback overwrites dinh, so a non-wall contact in the same step, or touching a
	/// wall while grounded, clears it.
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
