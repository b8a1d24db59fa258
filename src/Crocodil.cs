/*
 * Runs one local fighter from button calls and trigger hits. Each frame Update ages the skill
 * timers, pushes the flags to the Animator and recomputes ground. It then applies held movement
 * and the double-tap dash, and expires the attack, skill and hurt flags. Button methods only set
 * flags or a one-off velocity, and only Thooi stops a held move. Hurt frames call into HealthPla,
 * whose Mau value also decides chet.
 */
using UnityEngine;

/// <summary>
/// Local fighter driven by Control13. Health lives in the static HealthPla, a quick double tap
/// dashes, and hoi speeds up skill recharge. Each skill only holds its flag for 1 s and spawns
/// nothing.
/// </summary>
public class Crocodil : MonoBehaviour {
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
	public bool sk1;
	public bool sk2;
	public bool sk3;
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	/// <summary>
	/// Skill1 to Skill3 reset these to 0 but do not compare them with max1 to max3. They age from
	/// Start without waiting for an opponent.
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
	public float hu1;
	public float hu2;
	private float ht1;
	private float ht2;
	public bool die;
	public bool chet;
	/// <summary>
	/// Set by HoiSkil and cleared by ThoiHoi or by any hurt frame. While it is set, all three
	/// skills are blocked.
	/// </summary>
	public bool hoi;
	public bool dinh;
	int tapCount;
	float tapTimer;
	float tapWindow = 0.5f;

	void Start () 
	{
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
	}
	void Update()
	{
		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;
		// With hoi set, each timer gains three times real time, so holding it for 1 s adds 3 s.
		if (hoi) {
			t1 +=  2*Time.deltaTime;
			t2 +=  2*Time.deltaTime;
			t3 +=  2*Time.deltaTime;
		}	
		// Only a value below zero sets chet, and nothing in this class clears it.
		if (HealthPla.Mau < 0) {
			chet = true;
		}
		// Runs before ground is recomputed, so the Animator gets the previous frame's ground.
		Aniim ();
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// R wins over L because it is written last. Hurt, dinh or die skip this block and keep the
		// knockback velocity.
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
		// tapCount counts Left and Right presses. After the first press, a second press within tapWindow
		// (0.5 s) reaches tapCount == 2.
		if (tapCount == 1) {
			tapTimer += Time.deltaTime;
			if (tapTimer > tapWindow) {
				tapCount = 0;
				tapTimer = 0;
			}
		} else if (tapCount >= 2) {
			// The dash writes 15 times speed once, so speed 4 gives 60, then resets the count. The
			// next frame's normal move overwrites it. A Left followed by a Right also reaches 2,
			// and the dash runs even while hurt, dinh or die is set.
			if (L) {
				mybody.velocity = new Vector2 (-15 * speed, mybody.velocity.y);
			}
			if (R) {
				mybody.velocity = new Vector2 (15 * speed, mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}

		
		// Each skill flag lasts just over 1 s, and its counter is zeroed while the flag is off.
		if (sk1) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1f) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}
		if (sk2) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1f) {
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}
		if (sk3) {
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 1f) {
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}
		
		
		// TruMau runs once per frame for about hu1 seconds. A new hit during the drain does not
		// reset ht1.
		if (hurt1) {
			hoi = false;
			HealthPla.TruMau();
			ht1 += Time.deltaTime;
			// This expiry clears hurt and die even while hurt2 still runs, so input resumes during
			// that drain.
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		if (hurt2) {
			hoi = false;
			HealthPla.TruNhiuMau();
			ht2 += Time.deltaTime;
			if (ht2 > hu2) {
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}
		} 
	}
	void Aniim()
	{
		myanim.SetBool ("ground", ground);
		myanim.SetBool ("att", att);
		myanim.SetBool ("skil1", sk1);
		myanim.SetBool ("skil2", sk2);
		myanim.SetBool ("skil3", sk3);
		myanim.SetBool ("hurt", hurt);
		myanim.SetBool ("die", die);
		myanim.SetBool ("hoi", hoi);
		myanim.SetBool ("chet", chet);
		myanim.SetFloat ("speed", Mathf.Abs (mybody.velocity.x));
	}
	public void Left()
	{
		// During sk2 or sk3 a press neither turns nor moves the fighter. Presses made while hurt,
		// die or chet still move it but do not count as taps.
		if (!sk2 && !sk3) {
			transform.localScale=new Vector3 (-3.5f, 3.5f, 1f);
			L = true;
			if (!hurt && !die && !chet) {
				tapCount+=1;
			}
		}
	}
	public void Right()
	{
		if (!sk2 && !sk3) {
			transform.localScale=new Vector3 (3.5f, 3.5f, 1f);
			R = true;
			if (!hurt && !die && !chet) {
				tapCount+=1;
			}
		}
	}
	public void Thooi()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}
	public void HoiSkil()
	{
		hoi = true;
	}
	public void ThoiHoi()
	{
		hoi = false;
	}
	/// <summary>
	/// On the ground the second test fails, because ground only changes in Update. In the air one
	/// extra jump is allowed until landing.
	/// </summary>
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
	/// <summary>
	/// Lunges at a quarter of speed toward the facing side, so speed 8 gives 2.
	/// </summary>
	public void ATTACKK()
	{
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}
	public void Skill1()
	{
		if (!hurt && !sk3 && !sk2 && !hoi && ground) {
			t1 = 0;
			sk1 = true;
		}
	}
	public void Skill2()
	{
		if (!hurt && !sk3 && !sk1 && !hoi && ground) {
			t2 = 0;
			sk2 = true;
		}
	}
	public void Skill3()
	{
		if (!hurt && !sk1 && !sk2 && !hoi && ground) {
			t3 = 0;
			sk3 = true;
		}
	}
	/// <summary>
	/// A collider has one tag, so at most one branch applies. Pushes point away from the collider,
	/// and an equal x counts as left. "da" acts like "danh" without the sound.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "danh") {
			GetComponent<AudioSource>().Play();
			hurt = true;
			hurt1 = true;
			// There is a 1 in 8 knockdown chance, as roll runs from 1 to 8.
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
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// "bay" and "kik" always knock the fighter down, launching it at full speed and jumpHigh.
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
	/// Runs every physics step of overlap, so these flags return right after their drains expire,
	/// and "cau" rerolls each step.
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
			hurt1 = true;
		}
		
		// Pushes up at twice jumpHigh each step, so jumpHigh 7 gives 14.
		if (col.tag == "len") {
			hurt = true;
			hurt1 = true;
			die = true;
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
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else {
					mybody.velocity = new Vector2 (-speed / 2, 0);
				}
			}	
		}
	}

	/// <summary>
	/// Fires for each touching collider, so the last one in a step decides dinh. An airborne wall
	/// contact stops move input but not jumps.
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
