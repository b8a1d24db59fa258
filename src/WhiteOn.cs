/*
 * Runs one networked fighter. The touch-panel methods (Left, JuMp, Skill1 and the rest) only set
 * flags and velocities, and Update turns those flags into walking, dashes, timed skills and health
 * drain each frame. Trigger and collision callbacks set the hurt, knockdown and wall flags that
 * Update later reads and clears. The owning client sends its flags to every copy through Aniim so
 * all players see the same animation. Mauu rescales the bar tagged Mau from the local health
 * value.
 */
using UnityEngine;
using UnityEngine.UI;


public class WhiteOn : MonoBehaviour {
	
	Rigidbody2D mybody;
	Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;


	/// <summary>
	/// Held-direction flags set by Left or Right and cleared together by Thooi; while one is set,
	/// Update keeps reapplying speed.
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

	public bool sk1;
	public bool sk2;
	public bool sk3;

	public float demSkil1;
	public float demSkil2;
	public float demSkil3;
	
	/// <summary>
	/// Skill cooldown clocks that grow with time and restart at 0 when their skill fires; the
	/// button panel compares them with max1 to max3.
	/// </summary>
	public float t1 = 0;
	public float t2 = 0;
	public float t3 = 0;
	
	public float max1;
	public float max2;
	public float max3;
	
	/// <summary>
	/// hurt blocks walking and skills, while hurt1 and hurt2 select a drain of 1.5 or 2.5 health
	/// per second lasting hu1 or hu2 seconds.
	/// </summary>
	public bool hurt;
	public bool hurt1;

	public bool hurt2;
	
	public float hu1;
	public float hu2;
	
	float ht1 = 0;
	float ht2 = 0;
	
	/// <summary>
	/// die marks a knockdown and is cleared when a hurt timer ends; chet is set once health reaches
	/// zero, and nothing in this class clears it.
	/// </summary>
	public bool die;
	public bool chet;
	public float MauMax;
	public float mau;
	
	public bool hoi;
	
	public bool dinh;

	GameObject enemy;

	public GameObject MMa;

	/// <summary>
	/// Double-tap dash state: tapCount counts direction presses, tapTimer is the time since the first press, and
	/// tapWindow is the 0.5 second window.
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
		MMa = GameObject.FindGameObjectWithTag ("Mau");
	}

	[PunRPC]
	void Mauu(){
		if (mau > 0) {
			MMa.transform.localScale = new Vector3 (mau/MauMax, 1, 1);
			
		} else {
			MMa.transform.localScale = new Vector3 (0, 1, 1);
			
		}
		
	}
	[PunRPC]
	void Aniim(bool gr, bool at, bool s1s, bool s2s, bool s3s, bool hurtt, bool diee, bool hhoh, bool chett, float sp){
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att", at);
		myanim.SetBool ("skil1", s1s);
		myanim.SetBool ("skil2", s2s);
		myanim.SetBool ("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("hoi", hhoh);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed", sp);
	}
	// Update is called once per frame
	void Update () {
		// The base cooldown clocks start only once an object tagged ene exists.
		if (enemy == null) {
			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			
			t1 += Time.deltaTime;
		
		
			t2 += Time.deltaTime;
		
		
			t3 += Time.deltaTime;
		}
		// Charging adds twice the frame time, so with an opponent present the clocks run three
		// times as fast; a max1 of 6 is then reached in 2 seconds.
		if (hoi == true && enemy != null) {
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}
		

		if (mau <= 0) {
			chet = true;
		}
		// Speed is sent as an absolute value so the animator ignores facing.
		GetComponent<PhotonView> ().RPC ("Mauu", PhotonTargets.All);
		if (GetComponent<PhotonView> ().isMine){
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs (mybody.velocity.x));
			
		}
		// Ground is sampled after the animation RPC, so the animator gets the previous frame's
		// grounded value.
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		
		if (hurt == false && dinh == false && die == false) {
			if(L == true){
				mybody.velocity = new Vector2(-speed,mybody.velocity.y);
			}
			if(R == true){
				mybody.velocity = new Vector2(speed,mybody.velocity.y);
			}
		}
		
		
		if(ground == true){
			doubleJump = false;
		}
		
		if(att == true){
			attTimer += Time.deltaTime;
			if(attTimer > MaxAttTimer){
				attTimer = 0;
				att = false;
			}
		}
		
		// A first press opens the 0.5 second window. A second press inside it makes tapCount equal 2,
		// which sets horizontal velocity to 15 times speed for one frame (150 with speed 10) and
		// then resets the counter.
		if (tapCount == 1) {
			tapTimer += Time.deltaTime;
			if (tapTimer > tapWindow) {
				tapCount = 0;
				tapTimer = 0;
			}
		
		} else if (tapCount >= 2) {
			if(L == true){
				mybody.velocity = new Vector2(-15*speed,mybody.velocity.y);
			}
			if(R == true){
				mybody.velocity = new Vector2(15*speed,mybody.velocity.y);
			}
			tapTimer = 0;
			tapCount = 0;
		}
		
		
		if (sk1 == true) {
			demSkil1 += Time.deltaTime;
			if (demSkil1 > 1) {
				demSkil1 = 0;
				sk1 = false;
			}
		} else {
			demSkil1 = 0;
		}
		
		if (sk2 == true) {
			// A MoveTowards step of 1000 puts the fighter at y -3.8 at once. Movement and jumping
			// stay at 0 for one second, then return to their starting values.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, -3.8f, transform.position.z), 1000);
			speed = 0;
			jumpHigh = 0;
			demSkil2 += Time.deltaTime;
			if (demSkil2 > 1) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil2 = 0;
				sk2 = false;
			}
		} else {
			demSkil2 = 0;
		}
		if (sk3 == true) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, -3.8f, transform.position.z), 1000);
			speed = 0;
			jumpHigh = 0;
			demSkil3 += Time.deltaTime;
			if (demSkil3 > 2) {
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		} else {
			demSkil3 = 0;
		}
		
		
		// The hit cancels charging and drains health until the timer passes hu1; with hu1 of 2
		// that costs about 3 health. Only then are hurt and die cleared.
		if (hurt1 == true) {
			hoi = false;
			mau -= 1.5f * Time.deltaTime;
			ht1 += Time.deltaTime;
			if (ht1 > hu1) {
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		if (hurt2 == true) {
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
	
	
	
	/// <summary>
	/// Any running skill ignores the press entirely, facing flip included. A hurt or downed fighter
	/// still turns but adds nothing toward a dash.
	/// </summary>
	public void Left(){
		
		if(sk1 == false && sk2 == false && sk3 == false){
			transform.localScale = new Vector3(-4,4,1);
			L = true;
			if(hurt == false && die == false && chet == false){
				tapCount ++;
			}
		}
	}
	
	public void Right(){
		if(sk1 == false && sk2 == false && sk3 == false){
			transform.localScale = new Vector3(4,4,1);
			R = true;
			if(hurt == false && die == false && chet == false){
				tapCount ++;
			}
		}
	}
	
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity = new Vector2(0,mybody.velocity.y);
	}
	
	public void HoiSkil(){
		hoi = true;
	}
	
	
	public void ThoiHoi(){
		hoi = false;
	}
	
	/// <summary>
	/// On the ground only the first branch runs, because ground is still true. In the air one more
	/// jump is allowed until Update sees ground and clears doubleJump.
	/// </summary>
	public void JuMp(){
		if(ground == true){	
			mybody.velocity = new Vector2(mybody.velocity.x,jumpHigh);
		}
		
		if(ground == false && doubleJump == false){
			mybody.velocity = new Vector2(mybody.velocity.x,jumpHigh);
			doubleJump = true;
		}
	}
	
	/// <summary>
	/// Lunges at a quarter of speed toward the facing direction, read from the sign of the x scale;
	/// Update clears att after MaxAttTimer seconds.
	/// </summary>
	public void ATTACKK(){
		
		att = true;
		if(transform.localScale.x > 0){
			mybody.velocity = new Vector2(speed/4,mybody.velocity.y);
		}
		else{
			mybody.velocity = new Vector2(-speed/4,mybody.velocity.y);
		}
	}
	/// <summary>
	/// Skills do not check their clock here. They need the fighter standing, unhurt, not charging
	/// and with no other skill running.
	/// </summary>
	public void Skill1(){
		if(hurt == false && sk3 == false && sk2 == false && hoi == false && ground == true){
			t1 = 0;
			sk1 = true;
			
		}
	}
	public void Skill2(){
		if(hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true){
			t2 = 0;
			sk2 = true;
			
		}
	}
	public void Skill3(){
		if( hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true){
			t3 = 0;
			sk3 = true;
			
		}
	}
	[PunRPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	void OnTriggerEnter2D(Collider2D col){
		// Integer Random.Range excludes 9, so danh and da knock down 1 time in 8, launching the
		// fighter at speed and jumpHigh away from the hitter. Otherwise the fighter is pushed at
		// half speed with vertical velocity zeroed. Only danh plays the sound, which the owner
		// sends to all clients.
		if(col.tag == "danh"){
			if (GetComponent<PhotonView> ().isMine){
				GetComponent<PhotonView> ().RPC ("AudiDau", PhotonTargets.All);
			}
			hurt = true;
			hurt1 = true;
			int roll = Random.Range(1,9);
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed,jumpHigh);
				}
				else{
					mybody.velocity = new Vector2(-speed,jumpHigh);
				}
			}
			else{
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed/2,0);
				}
				else{
					mybody.velocity = new Vector2(-speed/2,0);
				}
			}
		}
		
		if(col.tag == "da"){
			hurt = true;
			hurt1 = true;
			int roll = Random.Range(1,9);
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed,jumpHigh);
				}
				else{
					mybody.velocity = new Vector2(-speed,jumpHigh);
				}
			}
			else{
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed/2,0);
				}
				else{
					mybody.velocity = new Vector2(-speed/2,0);
				}
			}
		}
		
		if(col.tag == "cau"){
			hurt = true;
			hurt2 = true;
			if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2(speed/2,0);
			}
			else{
				mybody.velocity = new Vector2(-speed/2,0);
			}
			
		}
		// box sets damage and knockdown without moving the fighter; bay and kik always launch,
		// differing only in drain rate.
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}
		if(col.tag == "bay"){
			hurt = true;
			hurt1 = true;
			die = true;
			if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2(speed,jumpHigh);
			}
			else{
				mybody.velocity = new Vector2(-speed,jumpHigh);
			}
		}
		
		if(col.tag == "kik"){
			hurt = true;
			hurt2 = true;
			die = true;
			if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2(speed,jumpHigh);
			}
			else{
				mybody.velocity = new Vector2(-speed,jumpHigh);
			}
		}
	}
	

	/// <summary>
	/// These tags act on every physics step while overlapping, so a hurt flag is set again right
	/// after its timer ends, and len keeps forcing upward velocity to twice jumpHigh.
	/// </summary>
	void OnTriggerStay2D(Collider2D col){
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}
		if(col.tag == "giu"){
			hurt = true;
			hurt1 = true;
		}
		
		if(col.tag == "len"){
			hurt = true;
			hurt1 = true;
			die = true;
			mybody.velocity = new Vector2(0,jumpHigh*2);
		}
		if(col.tag == "cau"){
			hurt = true;
			hurt2 = true;
			if(transform.position.x > col.transform.position.x){
				mybody.velocity = new Vector2(speed/2,0);
			}
			else{
				mybody.velocity = new Vector2(-speed/2,0);
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Each contact is reported separately, so a non-wall contact in the same step can set dinh
	/// back to false.
	/// </summary>
	void OnCollisionStay2D(Collision2D col){
		if (col.gameObject.tag == "wall" && ground == false) {
			dinh = true;
		} else {
			dinh = false;
		}
	}
	void OnCollisionExit2D(Collision2D col){
		if(col.gameObject.tag == "wall"){
			dinh = false;
		}
	}
}
