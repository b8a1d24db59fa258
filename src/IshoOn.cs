/*
 * Runs one networked fighter. The public button methods only set direction, jump, attack, skill
 * and hoi flags or velocity, and Update turns those flags into motion, a double-tap dash, timed
 * skill locks and hurt states that drain mau. Trigger and collision callbacks raise hurt, die and
 * dinh, which Update clears on timers. Every copy sends Mauu each frame to scale the bar tagged
 * "Mau", and only the owning copy sends Aniim so every client shows the same animator state.
 * Cooldown counters t1 to t3 start only once an object tagged "ene" exists.
 */
using UnityEngine;

public class IshoOn : MonoBehaviour
{
	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	bool R;
	bool L;
	public bool ground;
	public bool doubleJump;
	public Transform ce;
	public LayerMask las;
	public bool att;
	public float attTimer;
	public float MaxAttTimer;

	public bool sk1, sk2, sk3;

	public float demSkil1, demSkil2, demSkil3;
	public float t1;
	public float t2;
	public float t3;
	public float max1;
	public float max2;
	public float max3;

	public bool hurt;
	public bool hurt1, hurt2;
	public float hu1, hu2;
	float ht1, ht2;

	public bool die;
	public bool chet;
	public float MauMax;
	public float mau;
	public bool hoi;
	public bool dinh;
	GameObject enemy;
	public GameObject MMa;

	/// <summary>
	/// tapCount counts Left and Right presses for the dash, tapTimer times the gap after the first press, and tapWindow
	/// is the 0.5 second window for the second press.
	/// </summary>
	int tapCount;
	float tapTimer;
	private float tapWindow = 0.5f;

	void Start()
	{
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
	void Update()
	{
		// Until an object tagged "ene" is found, the cooldown counters stay frozen.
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
		// hoi adds two extra frame deltas, so at 0.02 s per frame each t grows 0.06 instead of
		// 0.02; this too waits for an "ene" object.
		if (hoi == true && enemy != null)
		{
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}
		if (mau <= 0)
		{
			chet = true;
		}
		GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
		if(GetComponent<PhotonView>().isMine == true)
		{
			//Animator
			GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All,
			ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
		}
      
			// ground is refreshed here, after Aniim was sent, so the animator always gets the
			// previous frame's ground value.
			ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
		
		if (hurt == false && dinh == false && die == false)
		{
			if (L == true)
			{
				mybody.velocity = new Vector2(-speed, mybody.velocity.y);
			}
			if (R == true)
			{
				mybody.velocity = new Vector2(speed, mybody.velocity.y);
			}
		}
		if (ground == true)
		{
			doubleJump = false;
		}
		//Timer of attack
		if (att == true)
		{
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer)
			{
				attTimer = 0;
				att = false;
			}
		}
		// One press opens the 0.5 s window; a second press inside it makes tapCount 2, and the dash sets
		// 15 times speed for one frame, e.g. 150 at speed 10, then tapCount and tapTimer reset.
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
			if (L == true)
			{
				mybody.velocity = new Vector2(-15f * speed, mybody.velocity.y);
			}
			if (R == true)
			{
				mybody.velocity = new Vector2(15f * speed, mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}

		//Skils
		//Skils 1
		if (sk1 == true)
		{
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1f)
			{
				demSkil1 = 0;
				sk1 = false;
			}
		}
		else
		{
			demSkil1 = 0f;
		}
		//Skils 2
		if (sk2 == true)
		{

			// MoveTowards with a 1000 step snaps y to -3.8 in one call. Zero speed and jumpHigh
			// stop input and jumps for one second, after which they get back the values they held
			// at Start.
			transform.position = Vector3.MoveTowards(transform.position,
			new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);

			speed = 0;
			jumpHigh = 0;
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1f)
			{
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil2 = 0;
				sk2 = false;
			}
		}
		else
		{
			demSkil2 = 0f;
		}
		//Skil 3
		if (sk3 == true)
		{
			transform.position = Vector3.MoveTowards(transform.position,
			new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2f)
			{
				transform.position = Vector3.MoveTowards(transform.position,
				new Vector3(transform.position.x, -3.8f, transform.position.z), 1000f);
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
				
			}
		}
		else
		{
			demSkil3 = 0f;
		}

		//hurtttt
		if (hurt1 == true)
		{
			// hurt1 cancels hoi and drains mau at 1.5 per second until ht1 passes hu1, e.g. about
			// 3 mau for hu1 = 2. Its end clears the shared hurt and die flags even if hurt2 is
			// still draining.
			hoi = false;
			mau -= 1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1)
			{
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		//hurtttt long
		if (hurt2 == true)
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
	/// <summary>
	/// The bar's x scale is mau / MauMax, e.g. 50 of 100 gives 0.5; zero or negative mau gives 0
	/// instead of a negative scale.
	/// </summary>
	[PunRPC]
	void Mauu()
	{
		if (mau > 0)
		{
			MMa.transform.localScale = new Vector3(mau / MauMax, 1, 1);
		}
		else
		{
			MMa.transform.localScale = new Vector3(0, 1, 1);
		}
	}
	[PunRPC]
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett, float sp)
	{
		//Animator
		myanim.SetBool("ground", gr);
		myanim.SetBool("att", at);
		myanim.SetBool("skil1", s1s);
		myanim.SetBool("skil2", s2s);
		myanim.SetBool("skil3", s3s);
		myanim.SetBool("hurt", hurtt);
		myanim.SetBool("die", diee);
		myanim.SetBool("hoi", hhoh);
		myanim.SetBool("chet", chett);
		myanim.SetFloat("speed", sp);
	}
	public void Left()
	{
		transform.localScale = new Vector3(-4, 4, 1);
		L = true;
		if (hurt == false && die == false && chet == false)
		{
			tapCount += 1;
		}
	}
	public void Right()
	{
		transform.localScale = new Vector3(4, 4, 1);
		R = true;
		if (hurt == false && die == false && chet == false)
		{
			tapCount += 1;
		}
	}
	public void Thooi()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2(0, mybody.velocity.y);
	}
	public void HoiSkil()
	{
		hoi = true;
	}
	public void ThoiHoi()
	{
		hoi = false;
	}
	public void JuMp()
	{
		if (ground == true)
		{
			mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
		}
		if (ground == false && doubleJump == false)
		{
			mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	public void ATTACKK()
	{
		att = true;
		//Phat Hien Huong
		if (transform.localScale.x > 0)
		{
			mybody.velocity = new Vector2(speed / 4f, mybody.velocity.y);
		}
		else
		{
			mybody.velocity = new Vector2(-speed / 4f, mybody.velocity.y);
		}
	}
	//Skills att
	public void Skill1()
	{
		// Skill1 does not compare t1 with max1; it only restarts t1 from zero.
		if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground == true)
		{
			t1 = 0f;
			sk1 = true;
		}

	}
	public void Skill2()
	{
		if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true)
		{
			t2 = 0f;
			sk2 = true;
		}
	}
	public void Skill3()
	{
		if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true)
		{
			t3 = 0f;
			sk3 = true;
		}
	}
	[PunRPC]
	void AudiDau()
	{
		GetComponent<AudioSource>().Play();
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "danh")
		{
			if(GetComponent<PhotonView>().isMine == true)
			{
				GetComponent<PhotonView>().RPC("AudiDau",PhotonTargets.All);
			}
			hurt = true;
			hurt1 = true;
			// The int upper bound is excluded, so roll is 1 to 8: one "danh" hit in eight sets die
			// and launches at (speed, jumpHigh), and the rest push at half speed with no lift.
			// Pushes go away from the collider, toward positive x when this body is to its right.
			int roll = Random.Range(1, 9);
			if (roll == 1)
			{
				die = true;
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed, jumpHigh);
				}
				else
				{
					mybody.velocity = new Vector2(-speed, jumpHigh);
				}
			}
			else
			{
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed / 2f, 0);
				}
				else
				{
					mybody.velocity = new Vector2(-speed / 2f, 0);
				}
			}
		}
		if (col.tag == "da") // ne da tung bay
		{
			hurt = true;
			hurt1 = true;
			int roll = Random.Range(1, 9);
			if (roll == 1)
			{
				die = true;

				if (transform.position.x > col.transform.position.x) //tre ben phai
				{
					mybody.velocity = new Vector2(speed, jumpHigh);
				}
				else //tre ben trai
				{
					mybody.velocity = new Vector2(-speed, jumpHigh);
				}
			}
			else
			{
				if (transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed / 2f, 0);
				}
				else
				{
					mybody.velocity = new Vector2(-speed / 2f, 0);
				}
			}
		}
		if (col.tag == "cau")
		{
			hurt = true;
			hurt2 = true;
			if (transform.position.x > col.transform.position.x)
			{
				mybody.velocity = new Vector2(speed / 2f, 0);
			}
			else
			{
				mybody.velocity = new Vector2(-speed / 2f, 0);
			}
		}
		if (col.tag == "box")
		{
			hurt = true;
			hurt2 = true;
			die = true;

		}
		if (col.tag == "bay")
		{
			hurt = true;
			hurt1 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) //tre ben phai
			{
				mybody.velocity = new Vector2(speed, jumpHigh);
			}
			else //tre ben trai
			{
				mybody.velocity = new Vector2(-speed, jumpHigh);
			}
		}
		if (col.tag == "kik")
		{
			hurt = true;
			hurt2 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) //tre ben phai
			{
				mybody.velocity = new Vector2(speed, jumpHigh);
			}
			else //tre ben trai
			{
				mybody.velocity = new Vector2(-speed, jumpHigh);
			}
		}
	}
	/// <summary>
	/// Runs every physics step while overlapping, so these flags are raised again right after their
	/// timers end and the hurt lasts as long as the contact.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		if (col.tag == "box")
		{
			hurt = true;
			hurt2 = true;
			die = true;

		}
		if (col.tag == "giu")
		{
			hurt = true;
			hurt1 = true;
		}
		if (col.tag == "len") //ne da
		{
			hurt = true;
			hurt1 = true;
			die = true;
			mybody.velocity = new Vector2(0, jumpHigh * 2f);
		}

		if (col.tag == "cau") //ne qua cau
		{
			hurt = true;
			hurt2 = true;
			if (transform.position.x > col.transform.position.x)
			{
				mybody.velocity = new Vector2(speed / 2f, 0);
			}
			else
			{
				mybody.velocity = new Vector2(-speed / 2f, 0);
			}
		}
	}
	void OnCollisionStay2D(Collision2D col)
	{
		// dinh is set only by a wall while airborne; it blocks input velocity in Update, and any
		// other staying contact clears it.
		if (col.gameObject.tag == "wall" && ground == false)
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
