/*
 * Controls a single networked fighter. Button methods only raise flags, and Update converts them
 * into velocity, skill charge, dash, attack and skill durations. Trigger callbacks mark hurt
 * spells and knockback, which Update drains from mau. The health bar is rescaled on every client
 * through the buffered Mauu RPC. Only the owning client broadcasts animator flags and speed
 * through Aniim. Steering stops while hurt, die or dinh is set, and turning stops during sk1 and
 * sk3.
 */
using UnityEngine;
using System.Collections;
 
public class DofOn : MonoBehaviour {
	 
	private Rigidbody2D mybody;
	 
	private Animator myanim;
	 
	public float speed;
	 
	public float jumpHigh;
	 
	private bool R;
	 
	private bool L;
	 
	 
	/// <summary>
	/// Set each Update from the overlap circle at ce. JuMp and the skills read the most recent
	/// value.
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
	/// Each tN counts up every frame, three times as fast under hoi, and is reset to zero when its
	/// skill fires.
	/// </summary>
	public float t1,t2,t3,max1,max2,max3;
	 
	 
	public bool hurt,hurt1,hurt2;
	 
	/// <summary>
	/// hu1 and hu2 are the lengths of the two hurt spells in seconds; ht1 and ht2 time them.
	/// </summary>
	public float hu1,hu2;
	 
	private float ht1,ht2;
	 
	 
	/// <summary>
	/// die stops steering until a hurt spell ends. chet latches once mau is zero or less, since
	/// nothing here resets it.
	/// </summary>
	public bool die;
	public bool chet;
	 
	public float MauMax;

	public float mau;

	public bool hoi;

	/// <summary>
	/// True while airborne against a wall, so steering does not overwrite velocity there.
	/// </summary>
	public bool dinh;

	public int c;

	private float a;
	private float b;

	GameObject plaa;
	public GameObject MMa;
 
	void Start () {
		mau = MauMax;

		 	// Resets the double-tap dash; b is the 0.5 s window in which a second press must land.
		 	c = 0;
			a = 0;
			b = 0.5f;

			t1 = 0;
			t2 = 0;
			t3 = 0;

		mybody = GetComponent<Rigidbody2D>();
		myanim = GetComponent<Animator>();

		// Looked up once, so an object tagged Mau1 must exist when this fighter starts.
		MMa = GameObject.FindGameObjectWithTag("Mau1");
	}
	
 
	void Update () {

		t1 += Time.deltaTime;
		t2 += Time.deltaTime;
		t3 += Time.deltaTime;

		if (hoi == true){
			// With hoi the total rate is 3× real time, so two seconds of hoi add six seconds of
			// charge.
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}

		if (mau <= 0) {
			chet = true;
		}

		// Goes to all clients each frame, and each rescales MMa from its own mau.
		GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.AllBuffered);

		if (GetComponent<PhotonView>().isMine)
        {
			// The owner alone sends its flags, so remote copies follow it. Speed is an absolute
			// value because localScale holds the facing.
			GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.AllBuffered, ground, att,sk1,sk2,sk3,hurt,die,hoi,chet,Mathf.Abs(mybody.velocity.x));
		}

		// A circle of radius 0.1 at ce against las. It is computed after the broadcast above, so
		// the animator receives the previous frame's value.
		ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);

		//if ground move/jump
		if (hurt == false && dinh == false && die == false) {
			// Vertical speed is kept. With L and R both set, the R assignment comes second and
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
			// Landing gives the mid-air jump back.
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

		// With c at 1, a counts toward b and the dash is cancelled after 0.5 s. A second press in
		// time makes c 2, and the held direction gets 15×speed for one frame, which is 150 at
		// speed 10.
		if(c == 1)
  		{
    	  a += Time.deltaTime;
    	  if(a>b){
      	  c=0;
      	  a=0;
    	  }
  		}
  		else if(c == 2){
      	if(L == true)
  		{
			mybody.velocity = new Vector2(-15*speed,mybody.velocity.y);
  		}
  		if(R == true)
  		{
			mybody.velocity = new Vector2(15*speed,mybody.velocity.y);
  		}
      	a=0;
      	c=0;
  		}

		//skill
		if (sk1 == true) {
			// sk1 and sk2 end just after one second, and their counters stay at zero while
			// inactive.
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
			// Skill3 freezes movement and jumping for 2.5 s, then sets speed to 10 and jumpHigh to
			// 12.
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2.5) {
				speed = 10;
				jumpHigh = 12;
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}

		//hurt
		if (hurt1 == true) {
			// hurt1 cancels hoi and removes 1.5 mau per second until ht1 exceeds hu1. With hu1 = 2
			// that is about 3 mau.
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
			// hurt2 removes 2.5 per second, so hu2 = 2 costs about 5 mau.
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
		// At zero or below the bar is shown empty. Otherwise its width is the fraction of MauMax:
		// 45 of 90 gives 0.5.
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
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett,float sp)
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
	/// Ignored during sk1 and sk3. L stays set until Thooi, and presses while able to act count
	/// toward the dash.
	/// </summary>
	public void Left () {

		if (!sk1 && !sk3) {
			transform.localScale = new Vector3(-4,4,1);

			L = true;

			if (!hurt && !die && !chet) {
				c++;
			}
		}
		
	}

	public void Right () {

		if (!sk1 && !sk3) {
			transform.localScale = new Vector3(4,4,1);
			
			R = true;

			if (!hurt && !die && !chet) {
				c++;
			}
		}
		
	}

	/// <summary>
	/// Button release clears both directions and halts horizontal speed only.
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
	/// ground is fixed for the length of this call, so the second branch fires only in the air and
	/// consumes the single extra jump.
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
	/// Lunges a quarter of speed toward the facing given by the sign of localScale.x. Update ends
	/// att after MaxAttTimer.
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
	/// Requires the fighter grounded, unhurt, not in hoi and with no other skill running. SKK1
	/// plays the dash on all clients.
	/// </summary>
	public void Skill1 () {

		if (!hurt && !sk3 && !sk2 && !hoi && ground == true) {
			t1 = 0;
			sk1 = true;

			GetComponent<PhotonView>().RPC("SKK1", PhotonTargets.AllBuffered);
		}
		
	}

	[PunRPC]
	void SKK1() {
		StartCoroutine (SK1K ());
	}

	/// <summary>
	/// After 0.4 s the fighter is driven at 3×speed in its facing with vertical speed cleared,
	/// which is 30 at speed 10.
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
	/// Every tag marks hurt with hurt1 (1.5 per second) or hurt2 (2.5 per second), and Update
	/// drains mau. Knockback sends the fighter away from the collider's x.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
 
		if (col.tag == "danh") {

			 GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.AllBuffered);

             hurt = true;
			 hurt1 = true;

			// The integer range is 1–8. A roll of 1 (12.5%) flings the fighter up and away with
			// die set; any other roll pushes it sideways at half speed.
			int mc = Random.Range(1,9);

			if (mc == 1) {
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

			int mc = Random.Range(1,9);
			
			if (mc == 1) {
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
	/// Runs every physics step, so the hurt flags are raised again and damage keeps flowing while
	/// contact lasts.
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

		// Pushes straight up at twice the jump height, which is 24 with jumpHigh 12.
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
	/// Each contact in contact overwrites dinh: an airborne wall contact sets it, and anything else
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
