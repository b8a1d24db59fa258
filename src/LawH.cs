/*
 * Runs one networked 2D fighter: public input methods set direction, jump, attack and skill flags,
 * and Update turns those flags into velocity and clears each one after a fixed time. Update also
 * sends Mauu, which rescales the MMa bar from mau/MauMax. The owning copy sends Aniim so that
 * every peer's Animator mirrors its flags and horizontal speed. Trigger and collision callbacks
 * set hurt, die, stone and dinh, and hurt1 and hurt2 drain mau until hu1 or hu2 seconds pass.
 * Skill RPCs spawn prefabs on all peers, two of them through delayed coroutines.
 */
using UnityEngine;
using System.Collections;

public class LawH : MonoBehaviour {

	private Rigidbody2D mybody;
	private Animator myanim;

	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Left and Right set these, and only Thooi clears them, both at once. If both are true, Update
	/// writes L's velocity first and R's last, so moving right wins.
	/// </summary>
	private bool R;
	private bool L;

	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public Transform ban;
	public Transform dan;

	public GameObject Romm;
	public GameObject rommth;
	public GameObject skil2;
	public GameObject skil3;

	public bool sk;
	public bool sk1;
	public bool sk2;
	public bool sk3;



	/// <summary>
	/// Each counter grows only while its sk flag is true and is zeroed in any frame the flag is
	/// false, so a new activation is timed from zero.
	/// </summary>
	public float demSkil;
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;



	public float t1;
	public float t2;
	public float t3;


	public float max1;
	public float max2;
	public float max3;

	/// <summary>
	/// hurt1 drains 1.5 of mau per second for hu1 seconds, and hurt2 drains 2.5 per second for hu2
	/// seconds; with hu2 = 2 that is about 5. When either expires it clears the shared hurt and die
	/// flags, even if the other is still running.
	/// </summary>
	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	public float hu1;
	public float hu2;

	private float ht1;
	private float ht2;

	public bool stone;

	public bool die;
	public bool chet;

	public float MauMax;
	public float mau;


	public bool dinh;

	private GameObject enemy;

	public GameObject MMa;

	// Use this for initialization
	void Start () {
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

		// t1 to t3 stay frozen until an object tagged ene exists, and the lookup repeats every
		// frame while enemy is null.
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		}
		else {
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}



		if (mau <= 0) {
			chet = true;
		}

		// Every copy sends this each frame, owner or not, and each receiver rescales its MMa from
		// its own mau.
		GetComponent<NetworkView>().RPC ("Mauu", RPCMode.All);
 
		if (GetComponent<NetworkView>().isMine) {

			// The argument order must match Aniim's parameter list. ground is refreshed below this
			// send, so the Animator gets the previous frame's value.
			GetComponent<NetworkView>().RPC ("Aniim", RPCMode.All, ground,att,sk,sk1,sk2,sk3,hurt,die,chet, Mathf.Abs (mybody.velocity.x),stone);
		}

		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);

		if (!hurt && !dinh && !die && !sk2 && !sk3) {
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
			attTimer = attTimer + Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}

		}

		// sk times out 0.5 s after any skill. sk1, sk2 and sk3 run 3 s, 1.5 s and 2 s, and while
		// sk2 or sk3 is set, L and R input is frozen.
		if (sk == true) {
			demSkil = demSkil + Time.deltaTime;			
			if (demSkil > 0.5f) {
				demSkil=0;
				sk = false;
			}
		} else {
			demSkil = 0;
		}

		if (sk1 == true) {
			demSkil1 = demSkil1 + Time.deltaTime;			
			if (demSkil1 > 3f) {
				demSkil1=0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}

		if (sk2 == true) {
			demSkil2 = demSkil2 + Time.deltaTime;			
			if (demSkil2 > 1.5f) {
				demSkil2=0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}

		if (sk3 == true) {
			demSkil3 = demSkil3 + Time.deltaTime;			
			if (demSkil3 > 2f) {
				demSkil3=0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}


		if (hurt1 == true) {
			stone = false;
			mau = mau - 1.5f*Time.deltaTime;
			ht1 = ht1 + Time.deltaTime;			
			if (ht1 > hu1) {
				die = false;
				ht1=0;
				hurt = false;
				hurt1 = false;
			}
		}


		if (hurt2 == true) {
			stone = false;
			mau = mau - 2.5f*Time.deltaTime;
			ht2 = ht2 + Time.deltaTime;			
			if (ht2 > hu2) {
				die = false;
				ht2=0;
				hurt = false;
				hurt2 = false;
			}
		}
	}




	/// <summary>
	/// Mauu clamps at zero so a negative mau does not flip the bar: mau 30 of MauMax 100 gives an x
	/// scale of 0.3, and mau -2 gives 0.
	/// </summary>
	[RPC]
	void Mauu()
	{
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau/MauMax, 1f, 1f);
		} else {
			MMa.transform.localScale = new Vector3 (0f, 1f, 1f);
		}
	}

	[RPC]
	void Aniim(bool gr, bool at, bool ss, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool chett, float sp, bool st)
	{
		myanim.SetBool ("ground",gr);
		myanim.SetBool ("att",at);
		myanim.SetBool ("skil",ss);
		myanim.SetBool ("skil1",s1s);
		myanim.SetBool ("skil2",s2s);
		myanim.SetBool ("skil3",s3s);
		myanim.SetBool ("hurt",hurtt);
		myanim.SetBool ("die",diee);
		myanim.SetBool ("chet",chett);
		myanim.SetFloat ("speed", sp);
		myanim.SetBool ("stone", st);
	}


	public void Left()
	{
		transform.localScale = new Vector3 (-3f, 3f, 1f);
		L = true;
	}
	public void Right()
	{
		transform.localScale = new Vector3 (3f, 3f, 1f);
		R = true;
	}
	public void Thooi()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0f, mybody.velocity.y);
	}


	public void JuMp()
	{
		if (ground == true) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (ground == false && doubleJump == false) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}

	/// <summary>
	/// ATTACKK lunges a quarter of speed toward the facing side, read from localScale.x; speed 8
	/// gives 2. It has no hurt or ground check.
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
	/// Skill1 needs ground, no hurt, and idle sk2 and sk3. It does not check sk1, so Skill1 can
	/// repeat during its own 3 s run.
	/// </summary>
	public void Skill1()
	{
		if (ground && hurt == false && sk3 == false && sk2 == false) {
			t1 = 0;
			GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			sk = true;
			sk1 = true;
			GetComponent<NetworkView>().RPC ("SK1K", RPCMode.All);
		}
	}

	[RPC]
	void SK1K()
	{
		Instantiate(Romm, new Vector3(transform.position.x, Romm.transform.position.y, Romm.transform.position.z),Quaternion.identity);
	}

	public void Skill2()
	{
		if (ground && hurt == false && sk3 == false && sk1 == false) {
			t2 = 0;
			GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			sk = true;
			sk2 = true;
			GetComponent<NetworkView>().RPC ("SK2K", RPCMode.All);
		}
	}

	[RPC]
	void SK2K()
	{
		StartCoroutine (SKK2());
	}


	/// <summary>
	/// The first effect spawns at once. skil2 spawns 0.4 s later at ban's x, and only if hurt, die
	/// and chet are all still false on this copy.
	/// </summary>
	IEnumerator SKK2()
	{
		Instantiate(rommth, new Vector3(transform.position.x, rommth.transform.position.y, rommth.transform.position.z),Quaternion.identity);
		yield return new WaitForSeconds (0.4f);
		if (hurt == false && die==false && chet==false) {
			Instantiate (skil2, new Vector3 (ban.transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
		}
	}

	public void Skill3()
	{
		if (ground && hurt == false && sk1 == false && sk2 == false) {
			GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			t3 = 0;
			sk = true;
			sk3 = true;
			GetComponent<NetworkView>().RPC ("SK3K", RPCMode.All);
		}
	}

	[RPC]
	void SK3K()
	{
		StartCoroutine (SKK3());
	}


	/// <summary>
	/// The skil3 spawn after 0.6 s has no hurt check. When the player faces left, the clone's x
	/// scale is negated, for example 1.5 becomes -1.5, and its z scale is set to 1.
	/// </summary>
	IEnumerator SKK3()
	{
		Instantiate(rommth, new Vector3(transform.position.x, rommth.transform.position.y, rommth.transform.position.z),Quaternion.identity);
		yield return new WaitForSeconds (0.6f);
		GameObject BanClone2 = Instantiate (skil3, dan.transform.position, Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone2.transform.localScale.x;

			scale = -scale;

			BanClone2.transform.localScale = new Vector3 (scale, BanClone2.transform.localScale.y, 1f);
		}
	}

	[RPC]
	void AudiSk1()
	{
		ce.gameObject.GetComponent<AudioSource>().Play();
	}

	[RPC]
	void AudiDau()
	{
		GetComponent<AudioSource>().Play();
	}

	void OnTriggerEnter2D(Collider2D col)
	{

		if (col.tag == "danh") {

			if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;

			// Int Random.Range excludes the top, so roll is 1 to 8. That gives a 1-in-8 launch,
			// otherwise a half-speed ground push, always away from the collider.
			int roll = Random.Range (1, 9);

			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);			
				} else {
					mybody.velocity = new Vector2 (-speed, jumpHigh);
				}
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed / 2, 0f);			
			} else {
				mybody.velocity = new Vector2 (-speed / 2, 0f);
			}
		}

		// cau is handled here and again in OnTriggerStay2D, so the one-in-eight launch is rerolled
		// on every physics step of overlap.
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
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed / 2, 0f);			
			} else {
				mybody.velocity = new Vector2 (-speed / 2, 0f);
			}
		}

		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}

		// bay and kik launch away from the collider with a fixed 10 sideways instead of speed. bay
		// uses the hurt1 drain and kik the hurt2 drain.
		if (col.tag == "bay") {
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10f, jumpHigh);			
			} else {
				mybody.velocity = new Vector2 (-10f, jumpHigh);
			}
		}

		if (col.tag == "kik") {
			hurt = true;
			hurt2 = true;
			die = true;

			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10f, jumpHigh);			
			} else {
				mybody.velocity = new Vector2 (-10f, jumpHigh);
			}
		}

		// A trigger without a SpriteRenderer leaves stone as it is.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone = true;
		}

	}

	/// <summary>
	/// This runs every physics step while overlapping, so box, giu and len keep re-arming their
	/// hurt states, and len pins velocity at (0, 3).
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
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
			mybody.velocity = new Vector2 (0f, 3f);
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
			} else if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (speed / 2, 0f);			
			} else {
				mybody.velocity = new Vector2 (-speed / 2, 0f);
			}
		}
	}

	/// <summary>
	/// With several contacts, the last callback in a step decides dinh, because a non-wall contact
	/// sets it false.
	/// </summary>
	void OnCollisionStay2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall" && ground == false) {
			dinh = true;
		} else {
			dinh = false;
		}
	}

	void OnCollisionExit2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
