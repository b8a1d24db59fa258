/*
 * Runs one networked 2D fighter. Input methods such as Left, Right, JuMp, ATTACKK and Skill1 to
 * Skill3 set flags and velocities. Update advances the timers that clear those flags and applies
 * walking unless a blocking flag holds. Trigger and collision callbacks set hurt, die, stone and
 * dinh, and Update drains mau while hurt1 or hurt2 holds. Every frame Update sends Mauu to all
 * peers, and the owning instance also sends its flags through Aniim so each peer's Animator
 * follows the owner; Skill2 and Skill3 spawn their effects through RPCs that start coroutines on
 * every peer.
 */
using UnityEngine;
using System.Collections;

public class AceH : MonoBehaviour
{
	Rigidbody2D mybody;
	Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	/// <summary>
	/// Right and Left set R and L, and only Thooi clears them, so both can be true at once; Update
	/// applies R last, so its velocity wins.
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
	/// Seconds since each skill last started; they advance only after an ene-tagged object has been
	/// found, and DK10 compares them with max1 to max3.
	/// </summary>
	public float t1,t2,t3;
	public float max1, max2, max3;
	public bool hurt;
	/// <summary>
	/// hurt1 and hurt2 run separate timers, ht1 against hu1 and ht2 against hu2; whichever runs out
	/// first clears hurt and die even while the other flag keeps draining mau.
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
	GameObject enemy;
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
		MMa = GameObject.FindGameObjectWithTag ("Mau");
			}

	// Update is called once per frame
	void Update ()
	{
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}
		if (mau <= 0) {
			chet = true;
		}
		// Sent to all, so the call also runs locally.
		GetComponent<NetworkView> ().RPC ("Mauu", RPCMode.All);
		if (GetComponent<NetworkView> ().isMine) {
			// Only the owner broadcasts, so every peer's Animator mirrors the owner's flags. The x
			// speed is sent as an absolute value because facing is carried by localScale, and
			// ground here still holds the previous frame's value because it is recomputed just
			// below.
			GetComponent<NetworkView> ().RPC ("Aniim", RPCMode.All, ground, att, sk1, sk2, sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}

		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);

		// Walking overrides x velocity only when none of hurt, dinh, die, sk2 or sk3 holds, so a
		// knockback set on impact is not overwritten.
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
		// sk1 and sk3 end after 2 s and sk2 after 1.5 s; at 60 fps demSkil1 gains about 0.0167 a
		// frame, so sk1 ends near frame 121.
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
		// These run every frame: speed and jump are 0 during sk3, otherwise their inspector
		// values. The knockback and attack lunge read speed, so they are zero during
		// sk3.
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
		// hurt1 drains 1.5 mau per second until ht1 passes hu1, so with hu1 = 2 a danh hit costs
		// about 3. A repeat hit while it runs does not reset ht1, so the period is not extended.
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
		// hurt2 drains 2.5 per second, so hu2 = 1 costs about 2.5; standing in a box or giu
		// trigger sets hurt2 again after it times out, so the drain resumes.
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
	/// Takes no arguments, so each peer scales MMa by the mau it holds for this object: mau 30 of
	/// MauMax 100 gives x scale 0.3, and mau at or below 0 gives 0.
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
	/// On the ground only the first branch runs, since the second requires !ground; in the air the
	/// second branch grants one jump until Update sees ground again.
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
	/// Has no state checks, so it fires while hurt or during a skill; the lunge is a quarter of
	/// speed toward the facing, so speed 8 gives x velocity 2 or -2.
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

	public void Skill1 ()
	{
		// Needs ground, no hurt, and neither sk2 nor sk3. It may restart while sk1 already runs,
		// but demSkil1 is not reset, so the end time stays. Resetting t1 hides b1 in DK10 until
		// max1 passes.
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
	/// Each peer spawns its own copy after 0.3 s, using its local hurt, die and chet at that
	/// moment. The x comes from ban, y and z come from the prefab, and the clone's x scale is
	/// negated when facing left.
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
	/// Vong appears at once at this object's x, then cau 0.1 s later at c's x and y; unlike SKK2,
	/// there is no hurt or die check.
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

	/// <summary>
	/// Knockback pushes away from the collider along x. Random.Range with ints excludes the max, so
	/// roll is 1..8 and roll == 1 is a 1 in 8 knockdown.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col)
	{
		// Only the owner sends AudiDau, so each peer hears the hit once; hurt and velocity are set
		// on every peer that detects the trigger.
		if (col.tag == "danh") {
			if (GetComponent<NetworkView> ().isMine) GetComponent<NetworkView> ().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				// If this fighter's x is greater, the push is positive; equal x pushes negative.
				// Ordinary hits use half speed with y 0, so speed 8 gives x 4.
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
		// The x push is a fixed 10, so it still applies during sk3; only the jumpHigh lift drops
		// to 0 then.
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
		// A trigger without a SpriteRenderer leaves stone as it is.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone = true;
		}
	}

	/// <summary>
	/// Runs on each physics step of overlap, so cau rerolls every step: over 8 steps the chance of
	/// at least one knockdown is 1 - (7/8)^8, about 0.66.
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
	/// Any non-wall contact clears dinh, and a wall contact sets it only while ground is false.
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
