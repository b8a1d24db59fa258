/*
 * Drives one networked fighter. The input methods only set flags (L, R, att, sk1–sk3, hoi). Update
 * turns those flags into Rigidbody2D velocity and runs every timer, and the trigger callbacks
 * raise hurt flags and apply knockback, which Update then drains from mau. Every frame the health
 * bar is rescaled through the Mauu RPC. On the owning client the animator flags and
 * horizontal speed are also broadcast through Aniim. hurt, die and dinh suppress steering, and sk1
 * and sk3 block turning.
 */
using UnityEngine;
using System.Collections;
 
public class DofOnE : MonoBehaviour {
	 
	private Rigidbody2D mybody;
	 
	private Animator myanim;
	 
	public float speed;
	 
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	 
	private bool R;
	 
	private bool L;
	 
	 
	/// <summary>
	/// Rewritten every Update by the overlap circle at ce, so JuMp always sees the value from the
	/// last frame.
	/// </summary>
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
	/// Each tN grows by deltaTime every frame, three times as fast while hoi is set, and is zeroed
	/// when its skill fires.
	/// </summary>
	public float t1,t2,t3,max1,max2,max3;
	 
	 
	public bool hurt,hurt1,hurt2;
	 
	/// <summary>
	/// hu1 and hu2 set how long a hurt1 or hurt2 spell lasts in seconds; ht1 and ht2 are the
	/// running timers for those spells.
	/// </summary>
	public float hu1,hu2;
	 
	private float ht1,ht2;
	 
	 
	/// <summary>
	/// die blocks steering and is cleared when a hurt spell ends. chet is set once mau reaches
	/// zero, and nothing here clears it.
	/// </summary>
	public bool die;
	public bool chet;
	 
	public float MauMax;

	public float mau;

	public bool hoi;

	/// <summary>
	/// Set while the fighter is airborne and touching a wall, so L and R stop overriding its
	/// velocity.
	/// </summary>
	public bool dinh;

	GameObject enemy;
	public GameObject MMa;

	/// <summary>
	/// Counts direction presses for the double-tap dash; tapTimer times the window and tapWindow is its 0.5 s
	/// length.
	/// </summary>
	private int tapCount;

	private float tapTimer;
	private float tapWindow = 0.5f;
 
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		mau = MauMax;

			t1 = 0;
			t2 = 0;
			t3 = 0;

		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();

		// Found once here, so the object tagged Mau1 must already exist when this fighter starts.
		MMa = GameObject.FindGameObjectWithTag("Mau1");
	}
	
 
	void Update () {

		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;

		if (hoi == true){
			// The extra 2× makes charge run at three times real time, so one second of hoi adds
			// three seconds to each tN.
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}

		if (mau <= 0) {
			chet = true;
		}

		// Sent to every client each frame, and each client scales MMa from its own copy of mau.
		GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);

		if (GetComponent<PhotonView>().isMine)
        {
			// Only the owner broadcasts, so remote copies animate from the owner's flags. The
			// speed is sent unsigned because localScale carries the facing.
			GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att,sk1,sk2,sk3,hurt,die,hoi,chet,Mathf.Abs(mybody.velocity.x));
		}

		// The ground test uses a 0.1-radius circle at ce against las. It runs after the broadcast,
		// so the state sent this frame holds last frame's ground value.
		ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

		//if ground move/jump
		if (hurt == false && dinh == false && die == false) {
			// Steering keeps the vertical velocity. If both L and R are set, R is applied last and
			// wins.
			if (L == true)
			{
				mybody.velocity = new Vector2(-speed,mybody.velocity.y);; 
			}
			if (R == true)
			{
				mybody.velocity = new Vector2(speed,mybody.velocity.y);;
			}
		}
			
		//double jump
		if (ground == true) {
			// Touching the ground restores the single mid-air jump.
			doubleJump = false;
		}

		//att
		if (att == true){
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}

		// The first accepted press opens a 0.5 s window. A second press inside it sets tapCount to 2, and
		// for that one frame velocity becomes 15×speed in the held direction, which is 150 at
		// speed 10.
		if(tapCount == 1)
  		{
    	  tapTimer += Time.deltaTime;
    	  if(tapTimer>tapWindow){
      	  tapCount=0;
      	  tapTimer=0;
    	  }
  		}
  		else if(tapCount >= 2){
      	if(L == true)
  		{
			mybody.velocity = new Vector2(-15*speed,mybody.velocity.y);
  		}
  		if(R == true)
  		{
			mybody.velocity = new Vector2(15*speed,mybody.velocity.y);
  		}
      	tapTimer=0;
      	tapCount=0;
  		}

		//skill
		if (sk1 == true) {
			// sk1 and sk2 each last just over one second, and their counters are held at zero
			// while off.
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}

		if (sk2 == true) {
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1) {
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}

		if (sk3 == true) {
			// Roots the fighter for 2.5 s by zeroing speed and jumpHigh, then restores the values
			// they held at Start.
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2.5) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}

		//hurt
		if (hurt1 == true) {
			// A hurt1 spell cancels hoi and drains 1.5 mau per second until ht1 passes hu1. With
			// hu1 = 2 it costs about 3 mau.
			hoi = false;
			mau -=  1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}

		if (hurt2 == true) {
			// A hurt2 spell drains 2.5 per second, so hu2 = 2 costs about 5 mau.
			hoi = false;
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

	[PunRPC]
	void Mauu()
	{
		// A mau of zero or less shows an empty bar. For example, mau 30 of MauMax 100 gives an x
		// scale of 0.3.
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
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett, float sp)
	{
		myanim.SetBool("ground",gr);
		myanim.SetBool("att",at);
		myanim.SetBool("skil1",s1s);
		myanim.SetBool("skil2",s2s);
		myanim.SetBool("skil3",s3s);
		myanim.SetBool("hurt",hurtt);
		myanim.SetBool("die",diee);
        myanim.SetBool("hoi",hhoh);
		myanim.SetBool("chet",chett);
        myanim.SetFloat("speed",sp);
	}
	
	/// <summary>
	/// Turning is refused during sk1 and sk3. L stays set until Thooi, and each press made while
	/// able to act counts toward the dash.
	/// </summary>
	public void Left () {

		if (!sk1 && !sk3) {
			transform.localScale = new Vector3(-4,4,1);

			L = true;

			if (!hurt && !die && !chet) {
				tapCount++;
			}
		}
		
	}

	public void Right () {

		if (!sk1 && !sk3) {
			transform.localScale = new Vector3(4,4,1);
			
			R = true;

			if (!hurt && !die && !chet) {
				tapCount++;
			}
		}
		
	}

	/// <summary>
	/// Releasing the button clears both directions and stops horizontal motion, keeping the
	/// vertical speed.
	/// </summary>
	public void Thooi () {
		R = false;
		L = false;
		mybody.velocity = new Vector2(0,mybody.velocity.y);
	}

	public void HoiSkil () {
		hoi = true;
	}

	public void ThoiHoi () {
		hoi = false;
	}

	/// <summary>
	/// ground does not change inside this call, so the second branch runs only when airborne and
	/// uses up the one extra jump until landing.
	/// </summary>
	public void JuMp () {
		//nhay 2 lan
		if (ground == true) {
			mybody.velocity = new Vector2(mybody.velocity.x,jumpHigh);
		}

		if (ground == false && doubleJump == false) {
			mybody.velocity = new Vector2(mybody.velocity.x,jumpHigh);
			doubleJump = true;
		}
	
	}

	/// <summary>
	/// Lunges at a quarter of speed in the direction taken from the sign of localScale.x. Update
	/// clears att after MaxAttTimer.
	/// </summary>
	public void ATTACKK () {

		att = true;
			
			if (transform.localScale.x > 0) {
				mybody.velocity = new Vector2(speed/4,mybody.velocity.y);
			} else {
				mybody.velocity = new Vector2(-speed/4,mybody.velocity.y);
			}

	}

	/// <summary>
	/// Needs the fighter grounded, unhurt, not in hoi and with no other skill active. SKK1 then
	/// runs the dash on every client.
	/// </summary>
	public void Skill1 () {

		if (!hurt && !sk3 && !sk2 && !hoi && ground == true) {
			t1 = 0;
			sk1 = true;

			GetComponent<PhotonView>().RPC("SKK1", PhotonTargets.All);
		}
		
	}

	[PunRPC]
	void SKK1() {
		StartCoroutine (SK1K ());
	}

	/// <summary>
	/// After 0.4 s the fighter dashes at three times speed in its facing direction with vertical
	/// velocity zeroed, which is 30 at speed 10.
	/// </summary>
	IEnumerator SK1K() {
			yield return new WaitForSeconds (0.4f);
			if (transform.localScale.x > 0) {
				mybody.velocity = new Vector2(speed*3,0);
			} else {
				mybody.velocity = new Vector2(-speed*3,0);
			}
		}

	public void Skill2 () {

		if (!hurt && !sk3 && !sk1 && !hoi && ground == true) {
			t2 = 0;
			sk2 = true;

		}

	}

	public void Skill3 () {

		if (!hurt && !sk1 && !sk2 && !hoi && ground == true) {
			t3 = 0;
			sk3 = true;
		}
	}

	[PunRPC]
	void AudiDau()
	{
		GetComponent<AudioSource>().Play();
	}


	/// <summary>
	/// Each tag sets hurt plus hurt1 for a slower drain or hurt2 for a faster one, and Update
	/// applies the damage. Knockback always points away from the collider's x position.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
 
		if (col.tag == "danh") {

			if (GetComponent<PhotonView>().isMine) {
				GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
			}

             hurt = true;
			 hurt1 = true;

			// Integer Random.Range excludes 9, giving 1–8. A roll of 1, one chance in eight,
			// launches the fighter up and away and sets die; otherwise it is shoved sideways at
			// half speed.
			int roll = Random.Range(1,9);

			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed,jumpHigh);
				}else {
					mybody.velocity = new Vector2(-speed, jumpHigh);
				}
			}else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed/2, 0);
				} else {
					mybody.velocity = new Vector2(-speed/2, 0);
				}
			}

		}else if (col.tag == "da"){
			hurt = true;
			hurt1 = true;

			int roll = Random.Range(1,9);
			
			if (roll == 1) {
				die = true;
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed,jumpHigh);
				}else {
					mybody.velocity = new Vector2(-speed, jumpHigh);
				}
			}else {
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed/2, 0);
				} else {
					mybody.velocity = new Vector2(-speed/2, 0);
				}
			}
			
		}else if (col.tag == "cau"){
			hurt = true;
			hurt2 = true;
			
				if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed/2, 0);
				} else {
					mybody.velocity = new Vector2(-speed/2, 0);
				}
			
		}else if (col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
			
		}else if (col.tag == "bay"){
			hurt = true;
			hurt1 = true;
			die = true;
			

			if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed,jumpHigh);
			}else {
					mybody.velocity = new Vector2(-speed, jumpHigh);
			}
			
		}else if (col.tag == "kik"){
			hurt = true;
			hurt2 = true;
			die = true;
			

			if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed,jumpHigh);
			}else {
					mybody.velocity = new Vector2(-speed, jumpHigh);
			}
			
		}

	}

	/// <summary>
	/// These checks repeat every physics step, so the flags keep being raised and damage continues
	/// for as long as contact lasts.
	/// </summary>
	void OnTriggerStay2D (Collider2D col) {
 
		if (col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
			
		}

		if (col.tag == "giu"){
			hurt = true;
			hurt1 = true;
		}

		// Launches straight up at twice the jump height, which is 24 with jumpHigh 12.
		if (col.tag == "len"){
			hurt = true;
			hurt1 = true;
			die = true;
			mybody.velocity = new Vector2(0, jumpHigh * 2);
		}

		if (col.tag == "cau"){
			hurt = true;
			hurt2 = true;

			if (transform.position.x > col.transform.position.x) {
					mybody.velocity = new Vector2(speed/2, 0);
			} else {
					mybody.velocity = new Vector2(-speed/2, 0);
			}
			
		}
	}

	/// <summary>
	/// Every contact in contact resets dinh: a wall while airborne sets it, and any other contact
	/// clears it.
	/// </summary>
	void OnCollisionStay2D(Collision2D col) {

		if (col.gameObject.tag == "wall" && ground == false) {
			dinh = true;
		}else {
			dinh = false;
		}
	}

	void OnCollisionExit2D(Collision2D col) {
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
	 
}
