/*
 * Runs one networked 2D fighter. On-screen controls call the public methods (Left, Right, Thooi,
 * JuMp, ATTACKK, Skill1–Skill3), which set flags and velocities. Update turns those flags into
 * movement, timers and loss of mau each frame. Trigger and collision callbacks set hurt, die and
 * dinh, which block movement until the hurt timers clear them. Copies of the fighter are kept in
 * step by RPCs: Aniim pushes the owner's flags to every Animator, Mauu scales the MMa bar, and
 * SK2K/SK3K spawn skill objects on every copy. The control panels read t1–t3 against max1–max3 to
 * show which skills are ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrocodiJ : MonoBehaviour {
	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Set once in Start, so Update can put speed and jumpHigh back after Skill1 sets them to 0.
	/// </summary>
	float startSpeed, startJumpHigh;
	/// <summary>
	/// R and L are set by Right and Left and cleared only by Thooi; if both are set, Update applies
	/// the R velocity last, so the fighter moves right.
	/// </summary>
	bool R;
	bool L;
	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public GameObject skil2, skil3;
	public bool sk1 ;
	public float demSkil1;
	/// <summary>
	/// Seconds since each skill was last used; Skill1–Skill3 reset their own timer to 0, and
	/// otherwise the timers only grow.
	/// </summary>
	public float t1, t2, t3;
	public float max1, max2, max3;
	public bool hurt;
	public bool hurt1, hurt2; 
	/// <summary>
	/// hu1 and hu2 are how long hurt1 and hurt2 last; ht1 and ht2 count up to them.
	/// </summary>
	public float hu1, hu2;
	float ht1, ht2;
	public bool stone;
	public bool die,chet;
	public float MauMax,mau;
	public bool dinh;
	public GameObject MMa;

	void Start () {
        startSpeed = speed;
        startJumpHigh = jumpHigh;
        mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();
	MMa = GameObject.FindGameObjectWithTag ("Mau1");
		}

	// Update is called once per frame
		void Update () {
        t1 += Time.deltaTime;
        t2 += Time.deltaTime;
        t3 += Time.deltaTime;
		// Nothing in this class sets chet back to false.
		if (mau <= 0) {
			chet = true;
		}
			// Sent every frame; each receiving copy scales its MMa from its own mau.
			GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		// Only the owner sends Aniim, so every copy animates from the owner's flags. ground is
		// refreshed below, so the value sent is last frame's.
		if (GetComponent<NetworkView>().isMine){
			GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, 
				sk1, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);
		}
        // ground is true while a collider on layers las overlaps a circle of radius 0.1 at ce.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
		// Held L/R input is ignored while hurt, die or dinh (set while touching a wall in the air)
		// is true.
		if (hurt == false && dinh == false && die == false) {
			if (L){mybody.velocity = new Vector2(-speed, mybody.velocity.y);}		
			if (R){mybody.velocity = new Vector2( speed, mybody.velocity.y);}
		}

		// Touching the ground re-arms the second jump.
		if (ground) {
			doubleJump = false;
		}
		// Example: with MaxAttTimer 0.5 and 0.02 s frames, att clears when the sum passes 0.5,
		// around the 26th frame.
		if (att) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
		// Skill1 roots the fighter for just over 1 second. Otherwise speed and jumpHigh are set
		// back to their inspector values every frame.
		if (sk1 == true) {
			speed = 0;
			jumpHigh = 0;
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			speed = startSpeed;
			jumpHigh = startJumpHigh;
			demSkil1 = 0;
		}
		// hurt1 drains 1.5 mau per second until ht1 passes hu1; with hu1 = 2 that is about 3 mau.
		// It then clears die and hurt, which frees movement again.
		if (hurt1) {
			stone = false;
			mau -= 1.5f *Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false; 
			}
		}
		// hurt2 drains 2.5 per second; with hu2 = 2 that is about 5 mau.
		if (hurt2) {
			stone = false;
			mau -= 2.5f *Time.deltaTime;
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
	/// Example: mau 30 of MauMax 100 gives a bar x scale of 0.3. Values of 0 or below give 0.
	/// </summary>
	[RPC]
	void Mauu(){
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 ( 0, 1, 1);
		}
	}
	/// <summary>
	/// The arguments arrive in the order Update sends them; each parameter name must exist on the
	/// Animator.
	/// </summary>
	[RPC]
	void Aniim(bool gr,bool at,bool s1s, bool hurtt,bool diee, bool chett, float sp, bool st){
		myanim.SetBool("ground", gr);
		myanim.SetBool("att",at);
		myanim.SetBool("skil1", s1s);
		myanim.SetBool("hurt", hurtt);
		myanim.SetBool("die", diee);
		myanim.SetBool("chet", chett);

		myanim.SetFloat("speed", sp);
		myanim.SetBool("stone", st);

	}
	/// <summary>
	/// The sign of localScale.x marks the facing; ATTACKK and the skill coroutines read it.
	/// </summary>
	public void Left()
	{
		transform.localScale = new Vector3(-3.4f, 3.4f,1);
			L = true;
	}
	public void Right()
	{
		transform.localScale = new Vector3(3.4f, 3.4f,1);
			R = true;
	}
	/// <summary>
	/// Zeroes only the horizontal velocity, so a jump or fall continues.
	/// </summary>
	public void Thooi()
	{	
		R = false;
		L = false;
		mybody.velocity = new Vector2(0, mybody.velocity.y);
	}
	/// <summary>
	/// Each branch tests ground as last set by Update. While Skill1 has jumpHigh at 0, a press sets
	/// vertical velocity to 0, and in the air it uses up the second jump.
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
		/// Lunges a quarter of speed toward the facing side; for example, speed 8 gives 2. Update
		/// ends att after MaxAttTimer.
		/// </summary>
		public void ATTACKK()
		{
			att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed/4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed/4, mybody.velocity.y);
		}
		}
	/// <summary>
	/// sk1 stays local; other copies learn of it only through the skil1 value that Aniim sends.
	/// </summary>
	public void Skill1(){
		if (ground && !hurt) {
			t1 = 0;
			sk1 = true; 
		}
	}
	/// <summary>
	/// Sent to all copies, so each one plays the trigger and spawns its own projectile.
	/// </summary>
	public void Skill2(){
		if (ground && !hurt && !sk1) {
			t2 = 0;
			GetComponent<NetworkView> ().RPC ("SK2K", RPCMode.All);
		}
	}
	[RPC]
	void SK2K(){
			myanim.SetTrigger ("skil2");
			StartCoroutine (BRINOLOR2 ());
		}
	/// <summary>
	/// After 0.2 s, spawns at ce's x but keeps the prefab's own y and z. The clone's x scale is
	/// mirrored when the fighter faces left. The hurt, die and chet states are checked at spawn
	/// time.
	/// </summary>
	IEnumerator BRINOLOR2(){
		yield return new WaitForSeconds (0.2f);
		if (hurt==false && die == false && chet == false) {
			GameObject BanClone2 = Instantiate (skil2, new Vector3 (ce.transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone2.transform.localScale.x;
				scale = scale*-1;
				BanClone2.transform.localScale = new Vector3(scale,BanClone2.transform.localScale.y,1);
			}
		}
	}
	public void Skill3(){
		if (ground && !hurt && !sk1) {
			t3 = 0;
			GetComponent<NetworkView> ().RPC ("SK3K", RPCMode.All);
		}
	}
	[RPC]
	void SK3K(){
		// Uses the same "skil2" trigger as SK2K.
		myanim.SetTrigger ("skil2");
		StartCoroutine (BRINOLOR3 ());
	}
	/// <summary>
	/// Spawns up to three skil3 objects, at 0.2, 0.7 and 1.2 s. Each checks state on its own, so a
	/// hit partway through drops only the later spawns.
	/// </summary>
	IEnumerator BRINOLOR3(){
		yield return new WaitForSeconds (0.2f);
		if (hurt==false && die == false && chet == false) {
			GameObject BanClone2 = Instantiate (skil3, new Vector3 (ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone2.transform.localScale.x;
				scale = scale*-1;
				BanClone2.transform.localScale = new Vector3(scale,BanClone2.transform.localScale.y,1);
			}
		}
		yield return new WaitForSeconds (0.5f);
		if (hurt==false && die == false && chet == false) {
			GameObject BanClone2 = Instantiate (skil3, new Vector3 (ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone2.transform.localScale.x;
				scale = scale*-1;
				BanClone2.transform.localScale = new Vector3(scale,BanClone2.transform.localScale.y,1);
			}
		}
		yield return new WaitForSeconds (0.5f);
		if (hurt==false && die == false && chet == false) {
			GameObject BanClone2 = Instantiate (skil3, new Vector3 (ce.transform.position.x, skil3.transform.position.y, skil3.transform.position.z), Quaternion.identity);
			if (transform.localScale.x < 0) {
				float scale = BanClone2.transform.localScale.x;
				scale = scale*-1;
				BanClone2.transform.localScale = new Vector3(scale,BanClone2.transform.localScale.y,1);
			}
		}

	}
	/// <summary>
	/// Only the owner sends this, on a "danh" hit, so the sound plays once on each copy.
	/// </summary>
	[RPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "danh") {
			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;
			// Integer Random.Range excludes the top, so roll is 1 to 8 and the launch happens with a
			// 1 in 8 chance.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				// Pushes the fighter away from the collider: rightward if it stands to the
				// collider's right.
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed , jumpHigh );
				} else {
					mybody.velocity = new Vector2 (-speed , jumpHigh );
				}
			} else {
				// Without the launch, there is a half-speed push with vertical velocity set to 0.
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed/2 , 0 );
				} else {
					mybody.velocity = new Vector2 (-speed/2, 0 );
				}
			}
		}
		// Handled like "danh", but with the faster hurt2 drain and no sound. OnTriggerStay2D
		// repeats it for as long as the overlap lasts.
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed , jumpHigh );
				} else {
					mybody.velocity = new Vector2 (-speed , jumpHigh );
				}
			} else {
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed/2 , 0 );
				} else {
					mybody.velocity = new Vector2 (-speed/2, 0 );
				}
			}
		}
		// No knockback here; the velocity is left as it is.
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// The horizontal knock is a fixed 10, whatever speed is.
		if (col.tag == "bay") {
			hurt = true;
			hurt1 = true;
			die = true;
			if (this.transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10 , jumpHigh );
			} else {
				mybody.velocity = new Vector2 (-10 , jumpHigh );
			}
		}
		if (col.tag == "kik") {
			hurt = true;
			hurt2 = true;
			die = true;
			if (this.transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10 , jumpHigh );
			} else {
				mybody.velocity = new Vector2 (-10 , jumpHigh );
			}
		}
			// Runs for every collider. Update clears stone again while hurt1 or hurt2 is active.
			SpriteRenderer colRenderer = col.gameObject.GetComponent<SpriteRenderer>();
			if (colRenderer != null && colRenderer.sortingLayerName == "stone") {
			stone = true;
		}
	}
	/// <summary>
	/// These checks run on every physics step during an overlap, so the hurt flags keep being reset
	/// while touching. "giu" holds hurt2 without die, and "len" lifts at 3 with no horizontal
	/// motion.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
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
			mybody.velocity = new Vector2 (0 , 3 );
		}
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			// The roll repeats each step; over 10 steps the chance of at least one launch is 1 −
			// (7/8)^10 ≈ 0.74.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed , jumpHigh );
				} else {
					mybody.velocity = new Vector2 (-speed , jumpHigh );
				}
			} else {
				if (this.transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed/2 , 0 );
				} else {
					mybody.velocity = new Vector2 (-speed/2, 0 );
				}
			}
		}
	}
	/// <summary>
	/// Each touching collider reports on its own, so a non-wall contact in the same step can clear
	/// dinh.
	/// </summary>
	void OnCollisionStay2D(Collision2D col) {
		if ((col.gameObject.tag == "wall") && (ground == false)) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	void OnCollisionExit2D(Collision2D col) {
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
