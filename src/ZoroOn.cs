/*
 * Drives a networked 2D fighter. Public input methods (Left, Right, JuMp, ATTACKK, Skill1 to
 * Skill3) set movement and action flags. Update then advances timers, applies horizontal velocity,
 * clears expired attack, skill and hurt states, and drains mau while a hurt flag is set. Trigger
 * and collision callbacks set the hurt, die and dinh flags and apply knockback. Photon RPCs
 * rescale the health bar on every client, and the owner copies its flags into every animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZoroOn : MonoBehaviour {

	private Rigidbody2D mybody;
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	/// <summary>
	/// Captured in Start so that Skill1 can zero speed and jumpHigh and later restore them.
	/// </summary>
	float startSpeed, startJumpHigh;
	/// <summary>
	/// Left and Right set these flags and only Thooi clears them. While a flag is set, Update
	/// reapplies the run velocity every frame. If both are set, R is applied second and wins.
	/// </summary>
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
	/// <summary>
	/// Seconds spent so far in the hurt1 and hurt2 states. They are compared with hu1 and hu2.
	/// </summary>
	private float ht1;
	private float ht2;
	public bool die;

	public bool chet;
	public float MauMax;
	public float mau;
	public bool hoi;
	public bool dinh;
	GameObject enemy;
	public GameObject MMa;
	/// <summary>
	/// Counts direction presses for the double-tap dash. Update measures tapWindow after the first
	/// press using tapTimer.
	/// </summary>
	int tapCount;
	float tapTimer;
	float tapWindow=0.5f;
	void Start () {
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
	void Update () {

		// t1 to t3 only grow once an object tagged "ene" exists. The frame that first finds it
		// adds nothing.
		if (enemy == null) {

			enemy = GameObject.FindGameObjectWithTag ("ene");
		} else {
			t1 += Time.deltaTime;
			t2 += Time.deltaTime;
			t3 += Time.deltaTime;
		}

		// hoi adds twice the frame time on top of the normal increment, so the counters run three
		// times as fast. With deltaTime 0.02, each one grows by 0.06 per frame.
		if (hoi == true && enemy != null) {
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}
		// Nothing in this class clears chet once mau has dropped to 0.
		if(mau <= 0){
			chet = true;
		}
		// Every client sends this each frame, not only the owner. Each client then rescales MMa
		// from its own copy of mau.
		GetComponent<PhotonView>().RPC("Mauu",PhotonTargets.All);

		if(GetComponent<PhotonView>().isMine){
		// Only the owner broadcasts animator state.
		GetComponent<PhotonView>().RPC ("Aniim", PhotonTargets.All,ground,att,sk1,sk2,sk3,hurt,die,hoi,chet,Mathf.Abs(mybody.velocity.x));
		}
		// The ground test runs after the Aniim send, so the animator receives the previous frame's
		// ground value.
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		// Running input is ignored while stunned, dying, or pinned against a wall in mid-air
		// (dinh).
		if(!hurt && !dinh && !die){
		if (L == true) {
			mybody.velocity = new Vector2 (-speed, mybody.velocity.y);
		}
		if(R == true){
				mybody.velocity = new Vector2 (speed, mybody.velocity.y);
			}
		}


		if (ground == true){
			doubleJump = false;
		}
		// An attack lasts just over MaxAttTimer seconds, then att resets on its own.
		if (att == true) {
			attTimer += Time.deltaTime;
			if (attTimer > MaxAttTimer) {
				attTimer = 0;
				att = false;
			}
		}

			// Double-tap dash: each Left or Right press while able to act adds one to tapCount. A second
			// press within tapWindow (0.5 s) gives tapCount == 2, which sets a single frame of 15 × speed (speed
			// 10 gives 150); otherwise the window resets tapCount to 0.
			if(tapCount==1){
				tapTimer+=Time.deltaTime;
				if(tapTimer>tapWindow){
				tapCount = 0;
					tapTimer = 0;
				}
		}else if(tapCount>=2){
				if (L == true) {
					// The dash applies only if a direction flag is still set on this frame.
					// Otherwise the count simply resets.
					mybody.velocity = new Vector2 (-15*speed, mybody.velocity.y);
				}
				if(R == true){
					mybody.velocity = new Vector2 (15*speed, mybody.velocity.y);
				}
				tapTimer = 0;
				tapCount = 0;
		}

		// Skill 1 freezes running and jumping for one second. Afterwards speed and jumpHigh return
		// to their starting values.
		if(sk1 == true){
			speed = 0;
			jumpHigh = 0;
			demSkil1 += Time.deltaTime;
							if(demSkil1>1){
							speed = startSpeed;
							jumpHigh = startJumpHigh;
							demSkil1 = 0;
							sk1 = false;
		}

	}else{
			demSkil1 = 0;
		
}

		// sk2 runs for 0.7 s and sk3 runs for 1.5 s. Both timers are zeroed whenever their skill
		// is inactive.
		if(sk2 == true){
			
			demSkil2 += Time.deltaTime;
			if(demSkil2>0.7f){
				demSkil2 = 0;
				sk2= false;

			}
		}
		else {
			demSkil2 = 0;
			
		}
		if(sk3 == true){
			demSkil3 += Time.deltaTime;
			if(demSkil3>1.5f){
				demSkil3 = 0;
				sk3 = false;

			}
		}else {
			
			demSkil3 = 0;
		}

	

	
		// hurt1 cancels hoi and drains 1.5 mau per second until ht1 passes hu1. For example, hu1 =
		// 1 costs about 1.5 mau. Whichever hurt timer finishes first also clears hurt and die.
		if(hurt1 == true){
			hoi = false;
			mau-=1.5f*Time.deltaTime;
			ht1+= Time.deltaTime;
			if(ht1>hu1){
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
			}
		// hurt2 drains mau faster, at 2.5 per second, for hu2 seconds.
		if(hurt2 == true){
			hoi = false;
			mau-=2.5f*Time.deltaTime;
			ht2+= Time.deltaTime;
			if(ht2>hu2){
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}
		}
		
	}
	[PunRPC]
		void Mauu(){
		// The bar's x scale is the fraction of health left. With mau 50 and MauMax 100 the scale
		// is 0.5. Health at or below zero pins the scale at 0.
		if(mau > 0){
			MMa.transform.localScale = new Vector3(mau/MauMax,1,1);
		}else{
				MMa.transform.localScale = new Vector3(0,1,1);
			}
	}
	[PunRPC]
	void Aniim(bool gr,bool at,bool s1s,bool s2s,bool s3s,bool hurtt,bool diee,bool hhoh,bool chett,float sp){
		myanim.SetBool ("ground", gr);
		myanim.SetBool ("att",at);
		myanim.SetBool ("skil1",s1s);
		myanim.SetBool("skil2", s2s);
		myanim.SetBool("skil3", s3s);
		myanim.SetBool ("hurt", hurtt);
		myanim.SetBool ("die", diee);
		myanim.SetBool ("hoi", hhoh);
		myanim.SetBool ("chet", chett);
		myanim.SetFloat ("speed", sp);
	}
	/// <summary>
	/// Ignored during skill 2. A negative x scale turns the sprite to face left. A tap counts
	/// toward the dash only when the character is not hurt, launched or dead.
	/// </summary>
	public void Left(){
		if (!sk2) {
		transform.localScale = new Vector3 (-3.5f, 3.5f, 1);
		L = true;
			if(hurt==false && die == false && chet == false){
								tapCount+=1;
			}
	}
	}
	public void Right(){
		if (!sk2) {
		transform.localScale = new Vector3 (3.5f, 3.5f, 1);
		R = true;
			if(hurt==false && die == false && chet == false){
								tapCount+=1;
			}
	}
	}
	/// <summary>
	/// Releasing a direction clears both flags and stops horizontal motion at once.
	/// </summary>
	public void Thooi(){
		R = false;
		L = false;
		mybody.velocity = new Vector2 (0, mybody.velocity.y);
	}
	public void HoiSkil(){
		hoi = true;
	}
	public void ThoiHoi(){
		hoi = false;
	}
	/// <summary>
	/// A grounded jump does not set doubleJump, so one more jump stays available in the air until
	/// ground is seen again.
	/// </summary>
	public void JuMp(){
		if (ground == true) {
			mybody.velocity = new Vector2(mybody.velocity.x,jumpHigh);
		} 
		if(ground == false && doubleJump == false){
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}
	/// <summary>
	/// Steps forward at a quarter of speed in the facing direction, which the sign of the x scale
	/// gives.
	/// </summary>
	public void ATTACKK(){
		att = true;
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed / 4, mybody.velocity.y);
		} else {
			mybody.velocity = new Vector2 (-speed / 4, mybody.velocity.y);
		}
	}
	/// <summary>
	/// Starts only on the ground, outside hurt and hoi, and with no other skill active. Resetting
	/// t1 restarts its elapsed-time counter.
	/// </summary>
	public void Skill1(){
		if (hurt == false && sk3 == false && sk2 == false && hoi == false && ground == true) {
						t1 = 0;
						sk1 = true;

				}
	}
	/// <summary>
	/// Besides the local flag, the RPC makes every client run the SK2K lunge.
	/// </summary>
	public void Skill2(){
		if (hurt == false && sk3 == false && sk1 == false && hoi == false && ground == true) {
			t2 = 0;
			sk2 = true;
			GetComponent<PhotonView> ().RPC ("SKK2", PhotonTargets.All);
		}
	}
	[PunRPC]
	void SKK2(){
		StartCoroutine(SK2K ());
	}
	/// <summary>
	/// Every client runs this through the RPC. After 0.4 s it lunges at 5 × speed and zeroes
	/// vertical velocity.
	/// </summary>
	IEnumerator SK2K(){
		yield return new WaitForSeconds (0.4f);
		if (transform.localScale.x > 0) {
			mybody.velocity = new Vector2 (speed * 5, 0);
		} else {
			mybody.velocity = new Vector2 (-speed * 5, 0);
		}
	}
	public void Skill3(){
		if (hurt == false && sk1 == false && sk2 == false && hoi == false && ground == true) {
			t3 = 0;
						sk3 = true;

				}
	}
	[PunRPC]
	void AudiDau(){
		GetComponent<AudioSource> ().Play ();
	}
	/// <summary>
	/// Knockback always points away from the collider: positive x when this object is to its right.
	/// Only "danh" hits also play the hit sound, and only the owner sends that RPC.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag =="danh"){
			if(GetComponent<PhotonView>().isMine){
				GetComponent<PhotonView>().RPC("AudiDau",PhotonTargets.All);
			}
			hurt = true;
			hurt1 = true;
			// The integer overload excludes the upper bound, so roll is 1 to 8 and a launch happens
			// on one hit in eight.
			int roll = Random.Range (1, 9);
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed,jumpHigh);
				}else{
					mybody.velocity = new Vector2(-speed,jumpHigh);
				}
			}else{
				if(transform.position.x > col.transform.position.x){
					mybody.velocity = new Vector2(speed/2,0);
				}else{
					mybody.velocity = new Vector2(-speed/2,0);
				}

			}

		}

		// Same as "danh", with the same one-in-eight launch, but without the sound.
		if(col.tag=="da"){
			hurt = true;
			hurt1 = true;
			int roll = Random.Range(1,9);
			if(roll==1){
				die = true;
				if(transform.position.x>col.transform.position.x){
					mybody.velocity = new Vector2(speed,jumpHigh);
				}else{
					mybody.velocity = new Vector2(-speed,jumpHigh);
				}

			}else{
				if(transform.position.x>col.transform.position.x){
					mybody.velocity = new Vector2(speed/2,0);
				}else{
					mybody.velocity = new Vector2(-speed/2,0);
				}
			}
		}

		// Starts the heavier hurt2 drain and pushes away at half speed, with no launch.
		if(col.tag == "cau"){
			hurt = true;
			hurt2 = true;
			if(transform.position.x>col.transform.position.x){
				mybody.velocity = new Vector2(speed/2,0);
			}else{
				mybody.velocity = new Vector2(-speed/2,0);
			}
		}

		// Marks a launch without changing velocity.
		if(col.tag == "box"){
			hurt = true;
			hurt2 = true;
			die = true;
		}

		if(col.tag == "bay"){
			hurt = true;
			hurt1 = true;
			die = true;
			if(transform.position.x>col.transform.position.x){
				mybody.velocity = new Vector2(speed,jumpHigh);
			}else{
				mybody.velocity = new Vector2(-speed,jumpHigh);
			
		}
		}
			if(col.tag == "kik"){
				hurt = true;
				hurt2 = true;
				die = true;
				if(transform.position.x>col.transform.position.x){
					mybody.velocity = new Vector2(speed,jumpHigh);
				}else{
					mybody.velocity = new Vector2(-speed,jumpHigh);
				
		}
		}
			}

	/// <summary>
	/// Runs on every physics step while overlapping, so these hurt flags keep being set again after
	/// their timers expire. "len" keeps lifting the character at twice jumpHigh.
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
			mybody.velocity = new Vector2(0,jumpHigh* 2);
		}
		if(col.tag == "cau"){
			hurt = true;
			hurt2 = true;
			if(transform.position.x>col.transform.position.x){
				mybody.velocity = new Vector2(speed/2,0);
			}else{
				mybody.velocity = new Vector2(-speed/2,0);
			}
		}
	}
	/// <summary>
	/// dinh holds only while touching a wall in mid-air. A grounded contact or one with any other
	/// object clears it.
	/// </summary>
	void OnCollisionStay2D(Collision2D col){
		if(col.gameObject.tag == "wall"&&!ground){
			dinh = true;

		}else{
				dinh= false;		
	
			
	}
	}
	void OnCollisionExit2D(Collision2D col){
		if(col.gameObject.tag == "wall"){
			dinh = false;
		}
	}
	
	}
