/*
 * Networks a 2D fighter over NetworkView RPCs. Every instance broadcasts Mauu each frame to scale
 * the health bar MMa, and only the owning instance broadcasts its state flags through Aniim, so
 * every peer's Animator matches. Input methods and trigger callbacks set flags and velocity, and
 * Update turns them into movement, skill expiry and health loss in mau while hurt1 or hurt2 is
 * set. Skill counters t1 to t3 advance only once an object tagged "ene" exists.
 */
using UnityEngine;

public class LufyHost : MonoBehaviour {
	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	private bool R;
	private bool L;
	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public GameObject Giap;
	public bool sk1;
	public bool sk2;
	public bool sk3;
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	public float t1;
	public float t2;
	public float t3;
	public float max1;
	public float max2;
	public float max3;
	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	public float hu1;
	public float hu2;
	private float ht1;
	private float ht2;
	/// <summary>
	/// Set by a trigger on sorting layer "stone", cleared whenever hurt1 or hurt2 runs, and sent to
	/// the Animator.
	/// </summary>
	public bool stone;
	public bool die;
	public bool chet;
	/// <summary>
	/// mau starts at MauMax in Start, and the bar scale is their ratio.
	/// </summary>
	public float MauMax;
	public float mau;
	public bool dinh;
	private GameObject enemy;
	/// <summary>
	/// Looked up by tag "Mau" in Start and resized in x by Mauu.
	/// </summary>
	public GameObject MMa;
	void Start () 
	{
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		this.MMa = GameObject.FindGameObjectWithTag("Mau");
	}


	void Update () 
	{
		// Searches by tag each frame until found. Until then, the skill counters stay frozen.
		if (enemy == null)
		{
			enemy = GameObject.FindGameObjectWithTag ("ene");
		}
		else
		{
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}
		if (mau <= 0)
		{
			chet = true;
		}

		// Sent by every instance every frame, owned or not.
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		if (GetComponent<NetworkView> ().isMine) {
				// Arguments must stay in the order of Aniim's parameters: ground, att, three
				// skills, hurt, die, chet, speed, stone.
				GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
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
		if (att) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}
		
		
		
		// Skills last just over 3, 3 and 7 seconds. They only gate each other and drive animation,
		// with no movement freeze.
		if (sk1) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 3) {
					demSkil1 = 0;
					sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}
		if (sk2) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 3) {
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}
		if (sk3) {
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 7) {
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}
		
		
		if (hurt1) {
			stone = false;
			// Drains 1.5 health per second. Example: hu1 of 2 costs about 3. With hurt2 also set,
			// the loss is 4 per second.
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
	/// Example: mau 30 of MauMax 100 gives x scale 0.3. Zero or negative mau gives 0.
	/// </summary>
	[RPC]
	void Mauu()
	{
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
	[RPC]
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool chett, float sp, bool st)
	{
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
	/// No skill gate or dash counting here, and the scale magnitude is 3.
	/// </summary>
	public void Left()
	{
		transform.localScale=new Vector3 (-3f, 3f, 1f);
		L = true;
	}
	public void Right()
	{
		transform.localScale=new Vector3 (3f, 3f, 1f);
		R = true;
	}
	/// <summary>
	/// Only the owning instance stops, and remote copies keep their L/R flags.
	/// </summary>
	public void Thooi()
	{
		if (GetComponent <NetworkView> ().isMine) {
				R = false;
				L = false;
				mybody.velocity = new Vector2 (0, mybody.velocity.y);
		}
	}
	public void JuMp()
	{
		if (ground) { 
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (!ground && !doubleJump) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}		
	}
	public void ATTACKK()
	{
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
		// During skill 3, an attack also plays Giap's "attack" state on all peers.
		if (sk3) {
				GetComponent<NetworkView> ().RPC ("GiapTan", RPCMode.All);
		}
	}
	[RPC]
	void GiapTan()
	{
		Giap.GetComponent<Animator> ().Play ("attack");
	}
	/// <summary>
	/// All three skills play ce's AudioSource on every peer through the same AudiSk1 RPC.
	/// </summary>
	public void Skill1()
	{
		if (ground && !hurt && !sk3 && !sk2) {
				GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
				t1 = 0;
				sk1 = true;
		}
	}
	public void Skill2()
	{
		if (ground && !hurt && !sk3 && !sk1) {
				GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
				t2 = 0;
				sk2 = true;
		}
	}
	public void Skill3()
	{
		if (ground && !hurt && !sk1 && !sk2) {
				GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
				t3 = 0;
				sk3 = true;
		}
	}
	[RPC]
	void AudiSk1 ()
	{
        ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	void AudiDau()
	{
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// Flags and knockback apply on every instance that detects the trigger. Only the hit sound is
	/// limited to the owner, so it plays once per peer.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "danh") {
				if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
				hurt = true;
				hurt1 = true;
				// Random.Range with ints excludes the upper bound, so roll runs from 1 to 8. That
				// gives a 1 in 8 chance of a full knockdown (speed away plus jumpHigh up).
				// Otherwise the fighter is pushed away at half speed with no vertical motion.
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
		if (col.tag == "giu") {
				hurt = true;
				hurt2 = true;
		}

		if (col.tag == "box") {
				hurt = true;
				hurt2 = true;
				die = true;
		}
		// "bay" and "kik" use a fixed horizontal speed of 10 instead of speed.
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
		if( col.GetComponent<SpriteRenderer>() != null && col.GetComponent<SpriteRenderer>().sortingLayerName =="stone")
		{
						stone = true;
		}
	}

	/// <summary>
	/// Only the owner applies these per-step effects. "cau" re-rolls its knockdown each physics
	/// step, and "len" lifts at a fixed 3.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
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
				mybody.velocity = new Vector2 (0, 3);		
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
	/// Any contact other than an airborne wall clears dinh, which blocks the L/R velocity writes in
	/// Update.
	/// </summary>
	void OnCollisionStay2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall" && !ground) {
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
