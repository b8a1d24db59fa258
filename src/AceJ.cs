/*
 * Drives a second networked 2D fighter whose input, timer, damage and RPC flow matches AceH. Its
 * t1 to t3 skill timers advance every frame with no opponent lookup, and its bar object is found
 * by the tag Mau1. Input methods set flags and velocities, and Update counts those flags down and
 * drains mau while hurt1 or hurt2 holds. Update broadcasts Mauu to all peers each frame and, on
 * the owner only, Aniim with the Animator state.
 */
using UnityEngine;
using System.Collections;

public class AceJ : MonoBehaviour
{
	Rigidbody2D mybody;
	Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	/// <summary>
	/// Set by Right and Left and cleared together only by Thooi; when both are true, Update's later
	/// R branch decides the x velocity.
	/// </summary>
	bool R, L;
	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;
	public Transform ban;
	public Transform c;
	public GameObject Vong;
	public GameObject cau;
	public GameObject skil2;
	public bool sk1;
	public bool sk2;
	public bool sk3;
	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	/// <summary>
	/// Start zeroes these and each SkillN call resets its own. Unlike in AceH they grow every frame
	/// from the start, and DK10_10 shows b1 to b3 once they reach max1 to max3.
	/// </summary>
	public float t1,t2,t3;
	public float max1, max2, max3;
	public bool hurt;
	/// <summary>
	/// Each hurt flag has its own timer; the first to pass its limit clears hurt and die while the
	/// other flag may keep draining mau.
	/// </summary>
	public bool hurt1,hurt2;
	public float hu1,hu2;
	float ht1,ht2;
	public bool stone;
	public bool die;
	public bool chet;
	public float MauMax;
	public float mau;
	public bool dinh;
	/// <summary>
	/// Overwritten in Start with the object tagged Mau1.
	/// </summary>
	public GameObject MMa;
	// Use this for initialization
	void Start ()
	{
		startSpeed = speed;
		startJumpHigh = jumpHigh;


		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		MMa = GameObject.FindGameObjectWithTag ("Mau1");

	
			
	}

	// Update is called once per frame
	void Update ()
	{

			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		
		if (mau <= 0) {
			chet = true;
		}
		// Sent to all, so it runs locally too.
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		if (GetComponent<NetworkView> ().isMine) {
			// Sent only by the owner, carrying the absolute x speed because facing lives in
			// localScale; ground is still the previous frame's result at this point.
			GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}
		
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		
		// Any of hurt, dinh, die, sk2 or sk3 stops the walk from writing x velocity, which leaves
		// impact pushes in place.
		if (!hurt) {
			if (!dinh) {
				if (!die) {
					if (!sk2) {
						if (!sk3) {
							if (L) {
								mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
							}
							if (R) {
								mybody.velocity = new Vector2 (speed, mybody.velocity.y);
							}
						}
					}
				}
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
		// sk1 lasts just over 2 s: at 30 fps demSkil1 gains about 0.033 per frame and passes 2 on
		// about frame 61.
		if (sk1) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 2) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}
		if (sk2) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1.5f) {
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}
		// Runs every frame: speed and jump are 0 during sk3, otherwise their inspector values. This also zeroes the knockback and lunge during sk3.
		if (sk3) {
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2) {
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			speed = startSpeed;
			jumpHigh = startJumpHigh;
			demSkil3 = 0;
		}
		// hurt1 costs 1.5 mau per second for hu1 seconds, so hu1 = 1 costs about 1.5. Another hit
		// during it leaves ht1 running, so the period does not last longer.
		if (hurt1) {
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
		// hurt2 costs 2.5 per second; a box or giu trigger keeps setting it after each timeout, so
		// mau keeps falling while inside.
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
	/// With no arguments, each peer uses its own mau for this object: mau 45 of MauMax 60 gives x
	/// scale 0.75, and 0 or below gives 0.
	/// </summary>
	[RPC]
	void Mauu ()
	{
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau / MauMax, 1, 1);
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
		}
		
	}
	
	[RPC]
	void Aniim (bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool chett, float sp, bool st)
	{
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att", at);
		myanim.SetBool ("skil1", s1s);
		myanim.SetBool ("skil2", s2s);
		myanim.SetBool ("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat("speed",sp);
		myanim.SetBool("stone",st);
	}
	
	public void Left ()
	{
		transform.localScale = new Vector3 (-3, 3, 1);
		L = true;
	}
	
	public void Right ()
	{
		transform.localScale = new Vector3 (3, 3, 1);
		R = true;
	}
	
	public void Thooi ()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}
	
	/// <summary>
	/// Grounded calls take only the first branch; in the air the second grants one jump, which is
	/// restored when Update next sees ground.
	/// </summary>
	public void JuMp ()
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
	/// Runs with no gate; the lunge is speed / 4 toward the facing, so speed 6 gives 1.5.
	/// </summary>
	public void ATTACKK ()
	{
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}
	
	/// <summary>
	/// Requires ground and no hurt, sk2 or sk3. Calling it again during sk1 keeps demSkil1, so sk1
	/// still ends on time, and resetting t1 hides b1.
	/// </summary>
	public void Skill1 ()
	{
		if (ground) {
			if (!hurt) {
				if (!sk3) {
					if (!sk2) {
						GetComponent<NetworkView> ().RPC ("AudiSk1", RPCMode.All);
						t1 = 0;
						sk1 = true;
					}
				}
			}
		}
	}
	
	public void Skill2 ()
	{
		if (ground) {
			if (!hurt) {
				if (!sk3) {
					if (!sk1) {
						t2 = 0;
						sk2 = true;
						GetComponent<NetworkView> ().RPC ("SK2K", RPCMode.All);
					}
				}
			}
		}
	}
	
	[RPC]
	void SK2K ()
	{
		StartCoroutine (SKK2());
	}
	
	/// <summary>
	/// Every peer waits 0.3 s, then spawns a local copy only if its own hurt, die and chet are
	/// false. The x comes from ban, and the clone is mirrored when facing left.
	/// </summary>
	IEnumerator SKK2 ()
	{
		
		yield return  new WaitForSeconds (0.3f);
		if (!hurt) {
			if (!die) {
				if(!chet){
					GameObject BanClone2 = Instantiate (skil2, new Vector3 (ban.transform.position.x, skil2.transform.position.y, skil2.transform.position.z), Quaternion.identity);
					if (transform.localScale.x < 0) {
						float scale = BanClone2.transform.localScale.x;
						scale = -scale;
						BanClone2.transform.localScale = new Vector3 (scale, BanClone2.transform.localScale.y, 1);
					}
				}
			}
		}
	}
	
	public void Skill3 ()
	{
		if (ground) {
			if (!hurt) {
				if (!sk1) {
					if (!sk2) {
						t3 = 0;
						sk3 = true;
						GetComponent<NetworkView> ().RPC ("SK3K", RPCMode.All);
					}
				}
			}
		}
	}
	
	[RPC]
	void SK3K ()
	{
		StartCoroutine (SKK3());
	}
	
	/// <summary>
	/// Vong spawns at once at this x, and cau 0.1 s later at c's position, without checking hurt or
	/// die.
	/// </summary>
	IEnumerator SKK3 ()
	{
		Instantiate (Vong, new Vector3 (transform.position.x, Vong.transform.position.y, Vong.transform.position.z), Quaternion.identity);
		
		yield return  new WaitForSeconds (0.1f);
		GameObject BanClone2 = Instantiate (cau, new Vector3 (c.transform.position.x, c.transform.position.y, cau.transform.position.z), Quaternion.identity);
		if (transform.localScale.x < 0) {
			float scale = BanClone2.transform.localScale.x;
			scale = -scale;
			BanClone2.transform.localScale = new Vector3 (scale, BanClone2.transform.localScale.y, 1);
		}
		
	}
	
	[RPC]
	void AudiSk1 ()
	{
		ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	
	[RPC]
	void AudiDau ()
	{
		GetComponent<AudioSource> ().Play ();
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag == "danh") {
			// The hit sound is sent only by the owner, so each peer plays it once; the flags and
			// push apply on every peer that detects the trigger.
			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				// The push is positive when this fighter is right of the hitter and negative
				// otherwise, including equal x. Ordinary hits use half speed with y 0, so speed 6
				// gives 3.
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
		// The x push is a fixed 10, so sk3 does not zero it; only the jumpHigh lift drops to 0.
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
		// A collider without a SpriteRenderer leaves stone as it is.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone = true;
		}
	}
	
	/// <summary>
	/// Called each physics step while overlapping, so cau rerolls each step: across 4 steps the
	/// knockdown chance is 1 - (7/8)^4, about 0.41.
	/// </summary>
	void OnTriggerStay2D (Collider2D col)
	{
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die = true;
		}
		if(col.tag=="giu"){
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
	
	/// <summary>
	/// A non-wall contact clears dinh; a wall sets it only while ground is false.
	/// </summary>
	void OnCollisionStay2D (Collision2D col)
	{
		if (col.gameObject.tag == "wall" && !ground) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	
	void OnCollisionExit2D (Collision2D col)
	{
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
