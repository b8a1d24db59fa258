/*
 * First-player counterpart of AlongJ, driven by DK12. Its bar is the object tagged "Mau", and t1
 * to t3 advance only once an object tagged "ene" exists. Otherwise it runs one networked fighter.
 * Public button methods set movement, jump, attack and skill flags. Update turns those flags into
 * Rigidbody2D velocity and clears each one after its fixed duration. Trigger callbacks set the
 * hurt flags that drain mau over time. Every copy redraws the health bar through Mauu each frame,
 * while only the owning copy broadcasts its flag state to Aniim so that all copies animate alike.
 */
using UnityEngine;
using System.Collections;

public class AlongH : MonoBehaviour {
	private Rigidbody2D mybody; 
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed;

	/// <summary>
	/// Set by Left and Right and cleared only by Thooi, so a move continues every frame until Thooi
	/// is called.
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

	public bool sk1,sk2,sk3;


	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	/// <summary>
	/// Seconds since each skill last started. They grow every frame once an "ene" object exists,
	/// reset to 0 in Skill1 to Skill3, and the control panels compare them with max1 to max3.
	/// </summary>
	public float t1, t2, t3;
	public float max1, max2,max3;


	public bool hurt;
	public bool hurt1;
	public bool hurt2;
	/// <summary>
	/// Seconds that hurt1 and hurt2 last. ht1 and ht2 accumulate toward them.
	/// </summary>
	public float hu1,hu2;

	float ht1;
	float ht2;
	public bool stone;
	public bool die;
	public bool chet;

	public float MauMax;
	public float mau;
	public bool dinh;
	GameObject enemy;
	public GameObject MMa;
	// Use this for initialization
	void Start () {
		startSpeed = speed;
		// Mauu divides by MauMax, so it must be nonzero.
		mau = MauMax;
		t1=0;
		t2=0;
		t3=0;
		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();
		MMa = GameObject.FindGameObjectWithTag ("Mau");
	}
	
	// Update is called once per frame
	void Update () {

		// t1 to t3 advance only once an object tagged "ene" exists.
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			t1+=Time.deltaTime;
			t2+=Time.deltaTime;
			t3+=Time.deltaTime;
		}

		if (mau <= 0) {
			chet = true;
		}

		// Sent by every copy, not only the owner, so each client redraws the bar every frame.
		GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
		if (GetComponent<NetworkView>().isMine) {
			// The argument order must match the Aniim parameters. The speed value is an absolute
			// value, so it carries no direction. The ground value sent here is the one computed on
			// the previous frame.
			GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att,sk1,sk2,sk3, hurt, die, chet, Mathf.Abs (mybody.velocity.x), stone);
		}
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);


		// Input is ignored while hurt, while dinh is set or while die is set. If L and R are both
		// set, R wins because it is applied second.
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
			attTimer +=Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0f;
				att = false;
			}
		}

		// The skills last 1, 2 and 4 seconds. Each demSkil counter is zeroed while its flag is
		// off, so every activation counts from zero.
		if (sk1) {
			demSkil1+=Time.deltaTime;
			if (demSkil1 > 1) {
				demSkil1=0f;
				sk1 = false;
			}
		} else
			demSkil1 = 0f;

		if (sk2) {
			demSkil2+=Time.deltaTime;
			if (demSkil2 > 2) {
				demSkil2=0f;
				sk2 = false;
			}
		} else
			demSkil2 = 0f;

		if (sk3) {
			demSkil3+=Time.deltaTime;
			if (demSkil3 > 4) {
				// Ending skill 3 sets speed back to its inspector value, replacing the 20 set in
				// SKK3.
				speed = startSpeed;
				demSkil3=0f;
				sk3 = false;
			}
		} else
			demSkil3 = 0f;


			// Drains 1.5 mau per second for hu1 seconds. For example, hu1 = 2 costs about 3. When
			// both hurt flags are set, both drains apply.
			if (hurt1) {
		
				stone=false;
				mau-=1.5f*Time.deltaTime;
				ht1+=Time.deltaTime;
			if(ht1>hu1)
			{
				die = false;
				ht1 = 0f;
				hurt = false;
				hurt1 = false;
			}
		}

		// Drains 2.5 per second. For example, hu2 = 2 costs about 5.
		if (hurt2) {
			stone=false;

				mau-=2.5f*Time.deltaTime;

				
				
				ht2+=Time.deltaTime;
			if(ht2>hu2)
			{
				die = false;
				ht2 = 0f;
				hurt = false;
				hurt2 = false;

			}
		}

	}

	/// <summary>
	/// Scales the bar's x by mau/MauMax, clamped to 0. For example, mau 25 of 100 gives 0.25.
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
	/// A negative x scale faces left. ATTACKK, SKK2 and SKK3 read the sign of localScale.x to pick
	/// their direction.
	/// </summary>
	public void Left()
	{
		transform.localScale = new Vector3 (-3, 3, 1);
		L = true;
	
	}

	public void Right()
	{
		
		transform.localScale = new Vector3 (3, 3, 1);
		R = true;
	}

	public void Thooi()
	{
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}

	/// <summary>
	/// On the ground the second branch is skipped because ground only changes in Update. In the air
	/// one extra jump is allowed until landing, and that includes walking off a ledge.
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
	/// Lunges at a quarter of speed in the facing direction. For example, speed 10 gives 2.5.
	/// </summary>
	public void ATTACKK()
	{
		att = true;
		if (transform.localScale.x > 0) {

			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed /4, mybody.velocity.y);
		}

	}

	public void Skill1()
	{
		// Needs ground, no hurt and neither of the other skills active. The methods do not check
		// t1 against max1.
		if (ground && !hurt && !sk3 && !sk2) {

		
		GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			t1=0;
		sk1 =true;
		}
	}

	public void Skill2()
	{
		if (ground && !hurt && !sk3 && !sk1) {
	
		
		GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			t2=0;
		sk2 =true;
			// Runs on all clients, and each applies the delayed velocity to its own copy.
			GetComponent<NetworkView>().RPC ("SK2K", RPCMode.All);
		}
	}

	[RPC]
	void SK2K()
	{
		StartCoroutine (SKK2 ());
	}

	/// <summary>
	/// After 0.3 s it leaps at triple speed with jumpHigh upward. For example, speed 10 gives 30.
	/// </summary>
	IEnumerator SKK2()
	{
		yield return new WaitForSeconds (0.3f);

		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed * 3, jumpHigh);
		} else {
			mybody.velocity = new Vector2 (-speed * 3, jumpHigh);
		}
	}

	public void Skill3()
	{
		if (ground && !hurt && !sk1 && !sk2) {

	
		GetComponent<NetworkView>().RPC ("AudiSk1", RPCMode.All);
			t3=0;
		sk3 =true;
			GetComponent<NetworkView>().RPC ("SK3K", RPCMode.All);
		}
	}

	[RPC]
	void SK3K()
	{
		StartCoroutine (SKK3 ());
	}
	/// <summary>
	/// Dashes flat at triple speed, then sets speed to 20 until sk3 ends. The 4 s count started in
	/// Skill3.
	/// </summary>
	IEnumerator SKK3()
	{
		yield return new WaitForSeconds (0.3f);
		if (transform.localScale.x > 0) {

			mybody.velocity = new Vector2 (speed * 3, 0);
		} else {
			mybody.velocity = new Vector2 (-speed * 3, 0);
		}
		speed = 20f;
	}

	[RPC]
	void AudiSk1()
	{
		ce.gameObject.GetComponent<AudioSource> ().Play ();
	}
	[RPC]
	void AudiDau()
	{
		GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// For "danh" and "cau", Random.Range(1, 9) yields 1 to 8, so a 1 in 8 roll sets die with a
	/// full knockback away from the collider. Otherwise the push is at half speed.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{

		if (col.tag == "danh") {
		
			if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC ("AudiDau", RPCMode.All);
			hurt = true;
			hurt1 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else
					mybody.velocity = new Vector2 (-speed, jumpHigh);
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else
					mybody.velocity = new Vector2 (-speed / 2, 0);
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
				} else
					mybody.velocity = new Vector2 (-speed, jumpHigh);
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else
					mybody.velocity = new Vector2 (-speed / 2, 0);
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
				mybody.velocity = new Vector2 (10, jumpHigh);
			} else
				mybody.velocity = new Vector2 (-10, jumpHigh);
		}

		if (col.tag == "kik") {
			
			hurt = true;
			hurt2 = true;
			die = true;
			if (transform.position.x > col.transform.position.x) {
				mybody.velocity = new Vector2 (10, jumpHigh);
			} else
				mybody.velocity = new Vector2 (-10, jumpHigh);
		}

		// Reads the SpriteRenderer of every collider entered that has one. Either hurt tick clears
		// stone.
		if (col.gameObject.GetComponent<SpriteRenderer> () != null && col.gameObject.GetComponent<SpriteRenderer> ().sortingLayerName == "stone") {
			stone=true;
		}
	}
	/// <summary>
	/// Runs every physics step while overlapping, so "cau" rerolls each step and the hurt flags are
	/// set again after they expire.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		
		if (col.tag == "box") {
			hurt = true;
			hurt2 = true;
			die =  true;
		}
		if (col.tag == "giu") {
			hurt = true;
			hurt2 = true;
		}

		if (col.tag == "len") {
			hurt = true;
			hurt1 = true;
			die =  true;
			mybody.velocity = new Vector2(0,3);
		}

		if (col.tag == "cau") {
			hurt = true;
			hurt2 = true;
			int roll = Random.Range (1, 9);
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed, jumpHigh);
				} else
					mybody.velocity = new Vector2 (-speed, jumpHigh);
			} else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2 (speed / 2, 0);
				} else
					mybody.velocity = new Vector2 (-speed / 2, 0);
			}
		}
		

	}

	void OnCollisionStay2D(Collision2D col)
	{
		// Fires once per touching collider, so the last callback in a step decides dinh.
		if(col.gameObject.tag == "wall" && ground == false)
        {
			dinh = true;
        }else
        {
			dinh = false;
		}
	}

	void OnCollisionExit2D(Collision2D col)
	{
		if (col.gameObject.tag == "wall") {
			dinh=false;
		}
	}


		

}
