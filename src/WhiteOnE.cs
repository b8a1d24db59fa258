/*
 * Runs the second networked fighter with the same flag-driven control as the first. Panel calls
 * set flags and velocities, Update applies movement, dashes, skill locks and health drain, and the
 * trigger callbacks mark hits and knockdowns. The owner mirrors its flags to every copy through
 * Aniim. Unlike the first fighter, its bar is the object tagged Mau1, and its cooldown clocks run
 * whether or not an opponent exists.
 */
using UnityEngine;
using UnityEngine.UI;


public class WhiteOnE : MonoBehaviour {
	
	Rigidbody2D mybody;
	Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	
	
	/// <summary>
	/// Direction flags held between Left or Right and Thooi, reapplied as velocity every frame.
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
	/// Cooldown clocks that the button panel compares with max1 to max3; each restarts at 0 when
	/// its skill fires.
	/// </summary>
	public float t1 = 0;
	public float t2 = 0;
	public float t3 = 0;
	
	public float max1;
	public float max2;
	public float max3;
	
	/// <summary>
	/// hurt1 drains 1.5 and hurt2 drains 2.5 health per second, for hu1 and hu2 seconds
	/// respectively.
	/// </summary>
	public bool hurt;
	public bool hurt1;
	
	public bool hurt2;
	
	public float hu1;
	public float hu2;
	
	float ht1 = 0;
	float ht2 = 0;
	
	public bool die;
	/// <summary>
	/// Set when health reaches zero and never reset in this class; it blocks dash counting and is
	/// sent to the animator.
	/// </summary>
	public bool chet;
	public float MauMax;
	public float mau;
	
	public bool hoi;
	
	public bool dinh;
	
	GameObject enemy;
	
	public GameObject MMa;

	/// <summary>
	/// A press counter, the seconds since the first press, and a 0.5 second double-tap window.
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
		MMa = GameObject.FindGameObjectWithTag ("Mau1");
	}
	
	[PunRPC]
	void Mauu(){
		// The bar width follows health from 1 down to 0. For example, mau 45 and MauMax 90 give
		// 0.5, and negative health is shown as 0.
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
		
		// The clocks always advance; charging below triples their rate, so a max2 of 9 is reached
		// in 3 seconds.
		t1 += Time.deltaTime;
		
		
		t2 += Time.deltaTime;
		
		
		t3 += Time.deltaTime;
		if (hoi == true) {
			t1 += 2 * Time.deltaTime;
			t2 += 2 * Time.deltaTime;
			t3 += 2 * Time.deltaTime;
		}
		
		
		if (mau <= 0) {
			chet = true;
		}
		// Every client runs the bar update from its own mau. Only the owner sends animation flags,
		// with absolute horizontal speed.
		GetComponent<PhotonView> ().RPC ("Mauu", PhotonTargets.All);
		if (GetComponent<PhotonView> ().isMine){
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs (mybody.velocity.x));
			
		}
		ground = Physics2D.OverlapCircle (ce.transform.position, 0.1f, las);
		
		// Knockback, knockdown and a wall contact in the air each stop held input from overwriting
		// velocity.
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
		
		// After one press the window runs for 0.5 seconds. A second press within it sets one frame
		// of 15 times speed in the held direction, then the counter clears; once the window
		// expires, the next press starts again at 1.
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
			// The fighter is pinned to y -3.8. Speed and jump are zeroed for one second, then
			// restored.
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
		// Same pin and freeze as skill 2, lasting two seconds.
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
		// The heavier hit drains 2.5 per second; with hu2 of 1 that is about 2.5 health. Clearing
		// both hurt and die ends the reaction.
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
	
	
	
	public void Left(){
		
		// Skills lock out turning; hurt, downed or dead fighters can turn but cannot start a dash.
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
	/// Allows one ground jump plus one air jump; doubleJump resets only when Update finds ground.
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
	
	public void ATTACKK(){
		
		att = true;
		if(transform.localScale.x > 0){
			mybody.velocity = new Vector2(speed/4,mybody.velocity.y);
		}
		else{
			mybody.velocity = new Vector2(-speed/4,mybody.velocity.y);
		}
	}
	public void Skill1(){
		// No cooldown check here, only state checks: grounded, unhurt, not charging, no other
		// skill active.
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
		// Values 1 to 8 are possible, so one in eight danh or da hits launches the fighter away
		// from the hitter; the rest give a flat half-speed push. Only danh triggers the networked
		// sound.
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
		
		// kik uses the faster drain and always launches away from the hitter.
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
	/// Overlap here repeats every physics step, so giu and cau keep the fighter hurt and len keeps
	/// lifting it at twice jumpHigh.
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
	/// Airborne wall contact stops walking input; a grounded or non-wall contact sets dinh false.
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
