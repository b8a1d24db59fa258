/*
 * Drives a networked 2D fighter. Public methods such as Left, Right, JuMp, ATTACKK and Skill1–3
 * set flags and velocities, and Update advances the timers that clear those flags. Trigger and
 * collision callbacks set hurt and knockdown states from the tag of what touched the body. Each
 * frame every instance sends the health-bar RPC, and only the owning instance sends its flags and
 * horizontal speed, so every peer's Animator shows the same state. Health in mau drops only while
 * hurt1 or hurt2 is set.
 */
using UnityEngine;

public class LuffyJoin : MonoBehaviour {

	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// R and L stay set after Left or Right until Thooi clears both, so Update keeps applying speed
	/// every frame.
	/// </summary>
	bool R;
	bool L;
	public bool ground;
	public bool doubleJump;
	/// <summary>
	/// ce is both the centre of the ground check in Update and the holder of the AudioSource that
	/// AudiSk1 plays.
	/// </summary>
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;

	public GameObject Giap;

	public bool sk1;
	public bool sk2;
	public bool sk3;
	/// <summary>
	/// Seconds each skill flag has been on; sk1 and sk2 end after 3 seconds, sk3 after 7.
	/// </summary>
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	/// <summary>
	/// Reset to zero when the matching skill starts, otherwise grown by deltaTime every frame.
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
	/// Seconds a hurt1 or hurt2 state lasts; ht1 and ht2 count toward them.
	/// </summary>
	public float hu1;
	public float hu2;
	private float ht1;
	private float ht2;
	public bool stone;
	public bool die;
	public bool chet;

	public float MauMax;
	public float mau;
	public bool hoi;
	/// <summary>
	/// Set while touching a "wall" in the air; it blocks horizontal input in Update.
	/// </summary>
	public bool dinh;


	public GameObject MMa;


	void Start () {
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();
		// Health bar found by tag; Mauu scales its x to the remaining health.
		MMa = GameObject.FindGameObjectWithTag ("Mau1");
	}

	void Update () {

		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;



		// chet is set here once health reaches zero and is not cleared anywhere in this class.
		if (mau <= 0) {
			chet = true;
		}
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);

		if (GetComponent<NetworkView> ().isMine) {
			// Argument order must match the parameters of Aniim; speed is sent as an absolute
			// value.
			GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, att, sk1,sk2,sk3,hurt,die,chet,Mathf.Abs(mybody.velocity.x),stone);

		}


		// Grounded when any collider in las lies within 0.1 units of ce.
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// L is applied before R, so if both are set R's velocity wins; vertical velocity is kept.
		if (!hurt && !dinh && !die) {
			if (L) {
				mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
			}
			if (R) {
				mybody.velocity = new Vector2 (speed, mybody.velocity.y);
			}
		}
		if (ground) {
			// Landing re-arms the mid-air jump.
			doubleJump = false;
		}

		if (att) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
		// While off, the counter is held at 0, so each use runs the full time: for example, at 60
		// frames per second sk1 clears after about 181 frames.
		if (sk1) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 3) {
        demSkil1 = 0;
				sk1 = false;
			}
		}else{
			demSkil1 = 0;
		}
		if (sk2) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 3) {
				demSkil2 = 0;
				sk2 = false;
			}
		}else{
			demSkil2 = 0;
		}
		if (sk3) {
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 7) {
				demSkil3 = 0;
				sk3 = false;
			}
		}else{
			demSkil3 = 0;
		}



		// Drains 1.5 health per second; with hu1 = 2 about 3 health is lost. Expiry also clears
		// hurt and die, even if hurt2 is still running.
		if (hurt1) {
			// stone is cleared on every frame that a hurt state runs.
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
	[RPC]
	void Mauu(){
		if (mau > 0) {
			// With mau 50 and MauMax 100 the bar's x scale is 0.5; zero or negative health gives
			// 0.
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);


		}else{
			MMa.transform.localScale = new Vector3 (0, 1, 1);

		}
	}
	[RPC]
	void Aniim(bool gr,bool at,bool s1s,bool s2s,bool s3s,bool hurtt,bool diee,bool chett, float sp,bool st){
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
	public void Left(){
		// The sign of the x scale sets facing; ATTACKK reads it to choose its lunge direction.
		transform.localScale = new Vector3 (-3, 3, 1);
		L = true;
	}
	public void Right(){
		transform.localScale = new Vector3 (3, 3, 1);
		R = true;
	}
	public void Thooi(){
		if (GetComponent<NetworkView>().isMine==true) {
			R = false;
			L = false;
			mybody.velocity = new Vector2 (0, mybody.velocity.y);
		}
	}
	public void JuMp(){
		// The first call in the air also jumps and uses up doubleJump.
		if (ground) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (!ground && !doubleJump) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	/// <summary>
	/// Lunges at a quarter of speed toward the facing side; Update clears att after MaxAttTimer.
	/// </summary>
	public void ATTACKK(){
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed/4,mybody.velocity.y);

		} else {
			mybody.velocity = new Vector2 (-speed/4,mybody.velocity.y);
		}

		if (sk3) {
			GetComponent<NetworkView>().RPC("GiapTan",RPCMode.All);
		}
	}
	[RPC]
	void GiapTan(){
		Giap.GetComponent<Animator>().Play("attack");
	}
	public void Skill1(){
		// The three skills exclude each other and all need ground and no hurt. Each start plays
		// the same sound on every peer.
		if (ground && !hurt && !sk3 && !sk2) {
			GetComponent<NetworkView> ().RPC ("AudiSk1" ,RPCMode.All);
			t1 = 0;
			sk1 = true;
		}
	}
	public void Skill2(){
		if (ground && !hurt && !sk3 && !sk1) {
			GetComponent<NetworkView> ().RPC ("AudiSk1" ,RPCMode.All);
			t2 = 0;
			sk2 = true;
		}
	}
	public void Skill3(){
		if (ground && !hurt && !sk1 && !sk2) {
			GetComponent<NetworkView> ().RPC ("AudiSk1" ,RPCMode.All);
			t3 = 0;
			sk3 = true;
		}
	}
	[RPC]
	void AudiSk1(){
		ce.gameObject.GetComponent<AudioSource>().Play ();
	}
	[RPC]
	void AudiDau(){
		GetComponent<AudioSource>().Play ();
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.tag == "danh") {

			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau" ,RPCMode.All);

			hurt = true;
			hurt1 = true;
			// Random.Range with ints excludes the upper bound, so roll is 1 to 8 and a knockdown
			// happens one time in eight.
			int roll = Random.Range (1, 9);
			if (roll==1) {
				// A knockdown throws the body away from the collider at full speed and jumpHigh;
				// otherwise it is pushed away at half speed with no lift.
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);

				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed/2, 0);
			} else {
				mybody.velocity = new Vector2 (-speed /2, 0);
			}
		}
		// Same as "danh" but uses hurt2, the faster drain, and plays no sound.
		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll==1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);

				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);

				}
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed/2, 0);
			} else {
				mybody.velocity = new Vector2 (-speed/2, 0);
			}
		}
		// "giu" hurts without a push; "box" also knocks down.
		if (col.tag == "giu") {
			hurt = true;
			hurt2 = true;
		}
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// Always a knockdown, thrown 10 units per second away from the collider.
		if (col.tag == "bay") {
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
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

		// Read for all tags, where the trigger has a SpriteRenderer; stone is set here; Update
		// clears it while hurt1 or hurt2 is set.
		if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone") {
			stone = true;

		}
	}
	void OnTriggerStay2D(Collider2D col){
		// Runs each physics step while overlapping and only on the owner, so staying inside keeps
		// re-arming hurt; for "cau" the one-in-eight roll repeats every step.
		if (GetComponent<NetworkView> ().isMine) {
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
				// "len" lifts the body straight up at 3 units per second.
				mybody.velocity = new Vector2 (0, 3);

			}
			if (col.tag == "cau") {
				hurt = true;
				hurt2 = true;
				int roll = Random.Range (1, 9);
				if (roll==1) {
					die = true;
					if (transform.position.x > col.transform.position.x) {
						mybody.velocity = new Vector2 (speed, jumpHigh);

					} else {
						mybody.velocity = new Vector2 (-speed, jumpHigh);

					}
				} else if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed/2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed /2, 0);
				}
			}
		}
	}
	void OnCollisionStay2D(Collision2D col){
		// Any other contact, or the same wall while grounded, clears dinh.
		if (col.gameObject.tag == "wall" && !ground) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	void OnCollisionExit2D(Collision2D col){
		// Leaving a wall clears dinh even if another wall is still touched.
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
