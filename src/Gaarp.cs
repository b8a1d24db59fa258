/*
 * Drives a 2D fighter from public input methods and physics callbacks. Left, Right and Thooi set
 * movement flags that Update turns into horizontal velocity, while JuMp, ATTACKK and Skill1 to
 * Skill3 act at once and start timed states. Each frame Update advances t1 to t3, reads ground
 * contact, then counts down attack, double-tap dash, skill and hurt states. Trigger callbacks pick
 * a hurt kind and knockback from the other collider's tag, and wall contact in the air sets dinh,
 * which, like hurt and die, stops walking.
 */
using UnityEngine;

public class Gaarp : MonoBehaviour {

	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Saved in Start so each skill can restore speed and jumpHigh after zeroing them.
	/// </summary>
	float startSpeed, startJumpHigh;
	bool R,L;
	public bool ground, doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public bool sk1,sk2,sk3;
	public float demSkil1,demSkil2,demSkil3;
	/// <summary>
	/// Seconds since each skill last started: Skill1 to Skill3 reset one of them to 0, and Update
	/// adds to all three every frame.
	/// </summary>
	public float t1,t2,t3;
	public float max1,max2,max3;
	/// <summary>
	/// hurt blocks walking and skills; hurt1 and hurt2 choose which health drain runs, lasting hu1
	/// or hu2 seconds.
	/// </summary>
	public bool hurt, hurt1, hurt2;
	public float hu1, hu2;
	private float ht1, ht2;
	public bool die;
	public bool chet;
	public bool hoi;
	/// <summary>
	/// True while a wall-tagged collider touches the fighter in the air; while it is set, Update
	/// applies no walking velocity.
	/// </summary>
	public bool dinh;
	private int tapCount;
	private float tapTimer;
	private float tapWindow = 0.5f;

	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {

		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;
		if (hoi == true) {
			// With hoi on, the counters grow three times as fast, 1 plus 2 per second, so 0.5
			// seconds adds 1.5.
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}

		// chet is never cleared in this class, and from then on Left and Right no longer count
		// taps.
		if (HealthPla.Mau <0) {
			chet = true;
		}
		// Aniim runs before ground is refreshed, so the animator gets the previous frame's ground
		// value.
		Aniim ();
		// True when any collider on the las layers overlaps a circle of radius 0.1 at ce.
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
		if (att == true) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
		// tapCount counts direction presses. The first opens a 0.5 second window (tapWindow). A second press
		// inside that window sets velocity once to 15 times speed, e.g. 150 with speed 10.
		if (tapCount == 1) {
			tapTimer += Time.deltaTime;
			if (tapTimer > tapWindow) {
				tapCount = 0;
				tapTimer = 0;
			}
		}
		else if (tapCount >= 2) {

			if (L) {
				mybody.velocity = new Vector2 (-15 * speed, mybody.velocity.y);
			}
			if (R) {
				mybody.velocity = new Vector2 (15 * speed, mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}

		//skil

		//sdkl 1
		if (sk1 == true) {
			// Skill 1 zeroes speed and jumpHigh every frame for 2 seconds. It then sets them back to
			// the Inspector's values.
			speed = 0;
			jumpHigh = 0;
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 2) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil1 = 0;
				sk1 = false;
			}
		}
		else {
			demSkil1 = 0;
		}

		//skill2
		if (sk2 == true) {
			speed = 0;
			jumpHigh = 0;
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1.5f) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil2 = 0;
				sk2 = false;
			}
		}
		else {
			demSkil2 = 0;
		}

		//skill3
		if (sk3 == true) {
			// MoveTowards with a step of 1000 reaches y = -3.8 in one call unless the distance is
			// larger, so the fighter is pinned at that height on each frame of the skill.
			this.transform.position = Vector3.MoveTowards(this.transform.position, 
				new Vector3(this.transform.position.x,-3.8f,this.transform.position.z), 1000);
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		}
		else {
			demSkil3 = 0;
		}

		// HealthPla.TruMau is called on every frame this lasts. Both hurt1 and hurt2 clear the
		// shared hurt and die flags, so whichever ends first frees movement.
		if (hurt1 == true) {
			hoi = false;
			HealthPla.TruMau ();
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
			HealthPla.TruNhiuMau ();
			ht2 += Time.deltaTime;
			if (ht2 > hu2) {
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;

			}

		}

	}

	private void Aniim(){
		myanim.SetBool ("ground", ground);
		myanim.SetBool ("att", att);
		myanim.SetBool ("skil1", sk1);
		myanim.SetBool ("skil2", sk2);
		myanim.SetBool ("skil3", sk3);

		myanim.SetBool ("hurt", hurt);
		myanim.SetBool ("die", die);
		myanim.SetBool ("hoi", hoi);
		myanim.SetBool ("chet", chet);
		myanim.SetFloat ("speed", Mathf.Abs(mybody.velocity.x));
	}

	/// <summary>
	/// Ignored during skill 2. A negative x scale mirrors the sprite; L stays set until Thooi, and
	/// Left does not clear R.
	/// </summary>
	public void Left(){
		if (sk2 == false) {
			transform.localScale = new Vector3 (-3.7f, 3.7f, 1f);
			L = true;
			if ((hurt == false )&& (die == false) && (chet == false)) {
				tapCount++;
			}

		}
	}
	public void Right(){
		if (sk2 == false) {
			transform.localScale = new Vector3 (3.7f, 3.7f, 1f);
			R = true;
			if ((hurt == false )&& (die == false)&& (chet == false)) {
				tapCount++;
			}
		}
	}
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
	/// On the ground the second branch is skipped; in the air one extra jump is allowed until
	/// landing resets doubleJump.
	/// </summary>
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
			// Lunges at a quarter of speed in the facing direction read from the x scale, e.g. 2.5
			// with speed 10.
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}
	public void Skill1(){
		// A skill starts only on the ground, unhurt and with neither other skill active; calling
		// it again while active resets t1 but not demSkil1.
		if ((ground == true) && (hurt == false) &&(sk3 == false) && (sk2 == false)) {
			t1 = 0;
			sk1 = true;
		}
	}
	public void Skill2(){
		if ((ground == true) && (hurt == false)&&(sk3 == false) && (sk1 == false)) {
			t2 = 0;
			sk2 = true;
		}
	}
	public void Skill3(){
		if ((ground == true) && (hurt == false) && (sk1 == false) && (sk2 == false)) {
			t3 = 0;
			sk3 = true;
		}
	}

	/// <summary>
	/// The tag picks the effect: danh, da and bay use hurt1, while cau, box and kik use hurt2. box
	/// applies no push, and bay and kik always launch.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if (col.tag =="danh") {
			GetComponent<AudioSource> ().Play ();
			hurt = true;
			hurt1 = true;
			// The integer Range excludes its top, so roll runs from 1 to 8. On a 1 (1 in 8), the
			// fighter is launched away by speed and jumpHigh. Otherwise it is pushed away at half
			// speed with no lift.
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else {
					
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}


			} else if  (transform.position.x > col.transform.position.x) {
				// A normal hit pushes at half speed and zeroes vertical velocity, e.g. 5 with
				// speed 10.
				mybody.velocity = new Vector2 (speed /2, 0);
			} else {

				mybody.velocity = new Vector2 (-speed /2, 0);

			}
		}

		if (col.tag == "da") {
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
			} else if  (transform.position.x > col.transform.position.x) {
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

				mybody.velocity = new Vector2 (-speed /2, 0);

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
	/// Runs on every physics step while overlapping, so cau rolls again each step: after n steps
	/// the chance of no launch is (7/8)^n, about 0.26 after 10.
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
		if (col.tag == "len") {
			hurt = true;
			hurt1 = true;
			die = true;
			// len sets upward velocity to twice jumpHigh on every step of contact.
			mybody.velocity = new Vector2 (0, jumpHigh*2);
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

				mybody.velocity = new Vector2 (-speed /2, 0);

			}
		}

	}
	void OnCollisionStay2D(Collision2D col){

		// Each touching collider calls this, and any that is not a wall while airborne clears
		// dinh, so with several contacts the last call decides.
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
