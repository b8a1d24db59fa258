/*
 * Drives one networked fighter. The public input methods set flags or velocity, and Update turns
 * the flags into Rigidbody2D motion, ticks the attack, skill and hurt timers and drains health
 * while a hurt flag is set. Trigger and collision callbacks raise the hurt, die and dinh flags
 * that Update later clears. Every frame the health bar is redrawn through the Mauu RPC, and the
 * owner sends its flags through Aniim so each client's Animator matches.
 */
using UnityEngine;
using System.Collections;

public class AceOn : MonoBehaviour {

	Rigidbody2D mybody;
	Animator myanim;

	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Values of speed and jumpHigh taken in Start; sk2 and sk3 write them back after zeroing them.
	/// </summary>
	float startSpeed, startJumpHigh;


	/// <summary>
	/// Held directions, set by Left and Right and cleared only by Thooi. If both are set, R wins
	/// because Update applies it last.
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

	public GameObject vong;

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

	float ht1;
	float ht2;

	public bool die;
	public bool chet;

	public float MauMax;
	public float mau;

	public bool hoi;

	public bool dinh;

	GameObject enemy;

	public GameObject MMa;

	/// <summary>
	/// Each counted Left or Right press adds one to tapCount. A second press within tapWindow
	/// seconds of the first triggers a dash.
	/// </summary>
	int tapCount;
	float tapTimer;
	float tapWindow = 0.5f;
	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		mau = MauMax;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();
		MMa = GameObject.FindGameObjectWithTag("Mau");

	}
	
	// Update is called once per frame
	void Update () {
		// The cooldown clocks stay frozen until an object tagged "ene" exists, and the frame that
		// finds it does not advance them.
		if (enemy == null)
		{
			enemy = GameObject.FindGameObjectWithTag("ene");
		}
		else 
		{
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}

		// With hoi set the clocks run three times as fast, e.g. a 0.1 s frame adds 0.3 s.
		if (hoi && enemy != null)
		{
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}

		if (mau <= 0) 
		{
			chet = true;
		}

		GetComponent<PhotonView>().RPC("Mauu",PhotonTargets.All);

		if (GetComponent<PhotonView>().isMine)
		{
			// Only the owner sends animator state, and every client applies it in Aniim. Speed is
			// sent as the absolute x velocity, so it is never negative.
			GetComponent<PhotonView>().RPC("Aniim",PhotonTargets.All , ground , att , sk1 , sk2 , sk3 , hurt , die , hoi , chet , Mathf.Abs(mybody.velocity.x));
		}
		
		// ground is refreshed after the Aniim call above, so the Animator receives the previous
		// frame's value.
		ground = Physics2D.OverlapCircle(ce.transform.position , 0.1f, las);


		// Held input is reapplied every frame, which replaces any knockback or dash velocity
		// unless hurt, dinh or die blocks it.
		if (!hurt && !dinh && !die)
		{
			if (L)
			{
				mybody.velocity = new Vector2(-speed , mybody.velocity.y);
			}

			if (R)
			{
				mybody.velocity = new Vector2(speed , mybody.velocity.y);
			}
		}

		if (ground)
		{
			doubleJump = false;
		}

		if (att)
		{
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer)
			{
				attTimer = 0;
				att = false;
			}
		}


		if (tapCount == 1)
		{
			tapTimer += Time.deltaTime;

			if (tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
		}

		else if (tapCount >= 2)
		{
			// The dash sets 15 times speed, e.g. 60 when speed is 4. The next Update puts a held
			// direction back to plain speed.
			if (L)
			{
				mybody.velocity = new Vector2(-15 * speed , mybody.velocity.y);
			}
			if (R)
			{
				mybody.velocity = new Vector2(15 * speed , mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}

		


		if (sk1)
		{
			
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 2f)
			{
				demSkil1 = 0;
				sk1 = false;
			}
		}
		else
		{
			demSkil1 = 0;
		}

		// Movement and jumping are zeroed for just over 1 s. Afterwards they get back the values
		// they held at Start.
		if (sk2)
		{
			speed = 0;
			jumpHigh = 0;
			
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1)
			{
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil2 = 0;
				sk2 = false;
			}
		}
		else
		{
			demSkil2 = 0;
		}


		if (sk3)
		{
			// Snaps y to -3.8 every frame while sk3 lasts, since a step of 1000 covers any
			// distance up to 1000 at once.
			transform.position = Vector3.MoveTowards(transform.position , new Vector3(transform.position.x , -3.8f , transform.position.z) , 1000); 
			speed = 0;
			jumpHigh = 0;
			
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 1.5f)
			{
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		}
		else
		{
			demSkil3 = 0;
		}



		
		// Drains 1.5 health per second for hu1 seconds, e.g. about 3 when hu1 is 2, and keeps hoi
		// off meanwhile.
		if (hurt1)
		{
			
			hoi = false;
			mau -= 1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1)
			{
				// Ending either hurt timer clears hurt and die, even while the other timer still
				// runs.
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}

			if (hurt2)
		{
			hoi = false;
			mau -= 2.5f * Time.deltaTime;
			ht2 += Time.deltaTime;
			if (ht2 > hu2)
			{
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}
		}
	}
	[PunRPC]
	void Mauu() 
	{
		if (mau > 0)
		{
			MMa.transform.localScale = new Vector3(mau / MauMax,1,1);
		}
		else
		{
			MMa.transform.localScale = new Vector3(0,1,1);
		}
	}

	[PunRPC]
	void Aniim(bool gr , bool at , bool s1s , bool s2s , bool s3s , bool hurtt , bool diee , bool hhoh , bool chett , float sp)
	{
		myanim.SetBool("ground" , gr);
		myanim.SetBool("att" , at);
		myanim.SetBool("skil1" , s1s);
		myanim.SetBool("skil2" , s2s);
		myanim.SetBool("skil3" , s3s);
		myanim.SetBool("hurt" , hurtt);
		myanim.SetBool("die" , diee);
		myanim.SetBool("hoi" , hhoh);
		myanim.SetBool("chet" , chett);
		myanim.SetFloat("speed" , sp);
	}


	/// <summary>
	/// Ignored while sk2 or sk3 runs. Otherwise it faces left through the x scale sign and holds L,
	/// and it counts the tap only while not hurt, die or chet.
	/// </summary>
	public void Left()
	{
		if (!sk2 && !sk3)
		{
			transform.localScale = new Vector3(-3.5f , 3.5f , 1);
		L = true;
			if (!hurt && !die && !chet)
			{
				tapCount = tapCount + 1;
			}
		}
		

	}

	public void Right()
	{
		if (!sk2 && !sk3)
		{
			transform.localScale = new Vector3(3.5f , 3.5f , 1);
		R = true;
			if (!hurt && !die && !chet)
			{
				tapCount = tapCount + 1;
			}
		}
		
	}

	/// <summary>
	/// Clears both held directions and stops horizontal motion at once; tapCount is left as it is.
	/// </summary>
	public void Thooi()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2(0 , mybody.velocity.y);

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
	/// A grounded call jumps. An airborne call jumps only until doubleJump is set, which ground
	/// clears in Update; during sk2 or sk3 jumpHigh is 0.
	/// </summary>
	public void JuMp()
	{
		if (ground)
		{
			mybody.velocity = new Vector2(mybody.velocity.x , jumpHigh);
		}

		if (!ground && !doubleJump)
		{
			mybody.velocity = new Vector2(mybody.velocity.x , jumpHigh);
			doubleJump = true;
		}

	}



	/// <summary>
	/// Lunges at a quarter of speed toward the facing given by the localScale.x sign, e.g. 1 when
	/// speed is 4. Update clears att after MaxAttTimer.
	/// </summary>
	public void ATTACKK()
	{
		att = true;

		if (transform.localScale.x > 0)
		{
			mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
					
		}
		else
		{
			mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
		}
	}

	/// <summary>
	/// Needs ground and no hurt, hoi or other running skill. The cooldown is enforced only by the
	/// controller hiding the button.
	/// </summary>
	public void Skill1()
	{
		if (!hurt && !sk3 && !sk2 && !hoi && ground)
		{
			t1 = 0;
			sk1 = true;

			
		}
	}

	public void Skill2()
	{
		if (!hurt && !sk3 && !sk1 && !hoi && ground)
		{
			t2 = 0;
			sk2 = true;

			
		}
	}

	public void Skill3()
	{
		if (!hurt && !sk1 && !sk2 && !hoi && ground)
		{
			t3 = 0;
			sk3 = true;
			// sk3 is set only locally, while SKK3 runs on every client. Each client spawns vong
			// with a plain Instantiate 0.2 s later at its own copy's position.
			GetComponent<PhotonView>().RPC("SKK3",PhotonTargets.All);
		}
	}

	[PunRPC]
	void SKK3()
	{
		StartCoroutine(SK3K());
	}

	IEnumerator SK3K()
	{
		yield return new WaitForSeconds(0.2f);
		Instantiate(vong , transform.position ,Quaternion.identity);
	}

		[PunRPC]
	void AudiDau()
	{
		GetComponent<AudioSource>().Play();
	}




	/// <summary>
	/// Every matching tag raises hurt with one of the two drain timers. Any knockback points away
	/// from the collider by comparing x positions, and it is zero during sk2 or sk3 because speed
	/// and jumpHigh are 0 then.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.tag == "danh")
			{
				// Only the owner sends the sound RPC, so each client plays it once per hit.
				if (GetComponent<PhotonView>().isMine)
				{
					GetComponent<PhotonView>().RPC("AudiDau",PhotonTargets.All);
				}

				hurt = true;
				hurt1 = true;

				// The int overload excludes 9, so roll runs from 1 to 8. That gives a launch 1 time
				// in 8, and otherwise a half-speed push with no lift.
				int roll = Random.Range(1,9);
				if (roll == 1)
				{
					die = true;
					if (transform.position.x > col.transform.position.x)
					{
						mybody.velocity = new Vector2(speed , jumpHigh);
					}
					else 
					{
						mybody.velocity = new Vector2(-speed , jumpHigh);
					}
				}
				else if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed /2 , 0);
				}
				else 
				{
					mybody.velocity = new Vector2(-speed/2 , 0);
				}
				
			}


			if(col.tag == "da")
			{
				
				hurt = true;
				hurt1 = true;

				int roll = Random.Range(1,9);

				if (roll == 1)
				{
					
					die = true;
				
					if (transform.position.x > col.transform.position.x)
					{
						mybody.velocity = new Vector2(speed , jumpHigh);
					}
					else 
					{
						mybody.velocity = new Vector2(-speed , jumpHigh);
					}
				}
					else if (transform.position.x > col.transform.position.x)
					{
						mybody.velocity = new Vector2(speed /2 , 0);
					}
					else 
					{
						mybody.velocity = new Vector2(-speed / 2 , 0);
					}
			}



				if(col.tag == "cau")
			{
			
			hurt = true;
				hurt2 = true;
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed / 2, 0);
				}
				else 
				{
					mybody.velocity = new Vector2(-speed / 2, 0);
				}
				
			}

				if(col.tag == "box")
			{
				
				hurt = true;
				hurt2 = true;
				die = true;
						
				
			}

				if(col.tag == "bay")
			{
				
				hurt = true;
				hurt1 = true;
				die = true;
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed , jumpHigh);
				}
				else 
				{
					mybody.velocity = new Vector2(-speed , jumpHigh);
				}
						
				
			}

				if(col.tag == "kik")
			{
				
				hurt = true;
				hurt2 = true;
				die = true;
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed , jumpHigh);
				}
				else 
				{
					mybody.velocity = new Vector2(-speed , jumpHigh);
				}
						
				
			}
			
			
				

	}

	/// <summary>
	/// Runs every physics step during an overlap, so the flags come back right after Update clears
	/// them and draining lasts as long as the overlap.
	/// </summary>
	void OnTriggerStay2D (Collider2D col)
	{
		if(col.tag == "box")
			{
				
				hurt = true;
				hurt2 = true;
				die = true;
						
				
			}

			if(col.tag == "giu")
			{
				
				hurt = true;
				hurt1 = true;
				
						
				
			}

			if(col.tag == "len")
			{
				
				hurt = true;
				hurt1 = true;
				die = true;
				mybody.velocity = new Vector2(0 , jumpHigh * 2);
						
				
			}


				if(col.tag == "cau")
			{
				
				hurt = true;
				hurt2 = true;
				
				
				
			if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed/2 , 0);
				}
				else 
				{
					mybody.velocity = new Vector2(-speed/2 , 0);
				}
				
			}
	}

	void OnCollisionStay2D (Collision2D col)
	{
			// dinh is set only for an airborne wall contact, and any other contact, the floor
			// included, clears it.
			if (col.gameObject.tag == "wall" && !ground)
			{
				dinh = true;
				
			}
			else
			{
				dinh = false;
			}
	}


		void OnCollisionExit2D(Collision2D col)
	{
			if (col.gameObject.tag == "wall")
			{
				dinh = false;
				
			}
	}
}
