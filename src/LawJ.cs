/*
 * Controls one networked 2D fighter whose Update advances skill timers, applies left and right
 * input, and clears attack, skill and hurt flags after fixed durations. Each copy broadcasts Mauu
 * so every peer rescales the Mau1-tagged bar, while only the owner broadcasts Aniim to copy its
 * flags and horizontal speed into every Animator. Hit triggers set hurt1 or hurt2, which drain mau
 * until hu1 or hu2 elapses, and some hits also launch the body away from the collider. Skill
 * methods check their guards, then use RPCs so every peer spawns the effects.
 */
using UnityEngine;
using System.Collections;

public class LawJ : MonoBehaviour {

	private Rigidbody2D mybody;
	private Animator myanim;

	public float speed;
	public float jumpHigh;
	/// <summary>
	/// If L and R are both set, R's velocity is written last in Update and wins. Thooi is the only
	/// place either is cleared.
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
	/// These are zeroed in any frame their sk flag is false, so each activation is timed from zero.
	/// The check is strict, so sk ends on the first frame past 0.5 s.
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
	/// hurt1 costs 1.5 of mau per second and hurt2 costs 2.5; over hu1 = 3 s the first drains about
	/// 4.5. Both may run together, and whichever ends first clears hurt and die for both.
	/// </summary>
	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	public float hu1;
	public float hu2;

	/// <summary>
	/// A fresh hit does not reset these, so a repeat hit mid-state does not extend it.
	/// </summary>
	private float ht1;
	private float ht2;

	public bool stone;

	public bool die;
	public bool chet;

	public float MauMax;
	public float mau;


	public bool dinh;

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

		// These run from the first frame, with no wait for an enemy object.
		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;

		if (mau <= 0) {
			chet = true;
		}

		// Every copy sends this each frame, and receivers scale their own bar from their own mau.
		GetComponent<NetworkView>().RPC ("Mauu", RPCMode.All);

		if(GetComponent<NetworkView>().isMine)
		{
		// The parameter order must match Aniim. ground is refreshed after this line, so the
		// Animator sees the last frame's contact.
		GetComponent<NetworkView>().RPC ("Aniim", RPCMode.All,ground,att,sk,sk1,sk2,sk3,hurt,die,chet, Mathf.Abs (mybody.velocity.x),stone);
		}

		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);

		// Input is ignored while hurt, die, dinh, sk2 or sk3 is true, which lets trigger knockback
		// play out.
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

		// sk2 lasts 1.5 s and sk3 lasts 2 s, and both also hold L and R input off through the
		// guard above.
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
	/// A negative mau would give a negative scale, so it is clamped to 0. mau 45 with MauMax 90
	/// gives 0.5.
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
		myanim.SetBool ("stone",st);
	}


	/// <summary>
	/// Facing is the sign of localScale.x, which ATTACKK and SKK3 read for direction.
	/// </summary>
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


	/// <summary>
	/// Grounded jumps are unlimited. One extra jump is allowed in the air, and landing clears
	/// doubleJump.
	/// </summary>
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
	/// Skill1 leaves sk1 out of its guard. Skill2 refuses during sk1 or sk3, and Skill3 refuses
	/// during sk1 or sk2.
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
		// Only x follows the player; y and z come from the Romm prefab.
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
	/// If hurt, die or chet becomes true on this copy within the 0.4 s wait, skil2 is not spawned.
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
	/// skil3 spawns at dan after 0.6 s with no hurt check. A left-facing player negates the clone's
	/// x scale, for example 2 becomes -2.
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

			// Only the owner sends AudiDau, and RPCMode.All then plays it on every peer, this one
			// included.
			if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;

			// The int overload excludes 9, so roll is 1 to 8: one chance in eight of a launch,
			// otherwise a half-speed push, always away from the collider.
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

		// box sets hurt2 and die but leaves velocity alone.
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
				mybody.velocity = new Vector2 (10f, jumpHigh);			
			} else {
				mybody.velocity = new Vector2 (-10f, jumpHigh);
			}
		}

		// The launch here is a fixed 10 sideways, not speed, plus jumpHigh upward.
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
	/// This repeats each physics step of overlap, so cau rerolls its launch chance every step and
	/// len holds velocity at (0, 3).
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

	void OnCollisionStay2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall" && ground == false) {
			dinh = true;
		} else {
			dinh = false;
		}
	}

	/// <summary>
	/// Leaving a wall clears dinh, which re-enables input once no hurt, die or skill flag is set.
	/// </summary>
	void OnCollisionExit2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
