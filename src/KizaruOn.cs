/*
 * Drives one networked fighter from flags that input methods and hit callbacks set, with Update
 * applying them every frame. Left, Right, Thooi, JuMp, ATTACKK and Skill1-3 only set flags or
 * velocity. Update then runs the running, dash, attack, skill and hurt timers, and hurt drains
 * mau. Each frame every copy sends Mauu to rescale the MMa bar, and the owning copy also sends
 * Aniim so all clients play the same animation state. Trigger and collision callbacks set hurt,
 * die, knockback and the dinh flag that Update reads.
 */
using UnityEngine;

public class KizaruOn : MonoBehaviour {
	private Rigidbody2D mybody; 
	private Animator myanim;
	public float speed;
	public float jumpHigh;
	float startSpeed, startJumpHigh;
	private bool R ; 
	private bool L ; 
	/// <summary>
	/// Update overwrites this every frame with a 0.1-radius overlap test at ce against las, so a
	/// value set from outside lasts one frame.
	/// </summary>
	public bool ground; 
	public bool doubleJump; 
	public Transform ce;
	public LayerMask las;

	public bool att;
	public float attTimer ;
	public float MaxAttTimer ;

	public GameObject skil3;
	public bool sk1,sk2,sk3;
	public float  demSkil1,demSkil2,demSkil3;
	/// <summary>
	/// Reset to 0 by the matching Skill method; they rise 1 per second once an "ene" object is
	/// found, plus 2 more per second while hoi holds.
	/// </summary>
	public float t1,t2,t3;
	public float max1,max2,max3;

	public bool hurt,hurt1,hurt2;
	public float hu1,hu2;
	private float   ht1,ht2;
	public bool die ;
	public bool chet;
	public float MauMax,mau;
	public bool hoi;
	public bool dinh;
	private GameObject enemy;
	public GameObject MMa;

	/// <summary>
	/// tapCount counts direction presses for the dash, and tapTimer times the tapWindow = 0.5 second window that tapCount == 1
	/// waits in.
	/// </summary>
	int tapCount;
	float tapTimer,tapWindow=0.5f;



	// Use this for initialization
	void Start () {
		startSpeed = speed;
		startJumpHigh = jumpHigh;
		mau = MauMax ;
		t1 = 0;
		t2 = 0;
		t3 = 0;
		mybody = GetComponent<Rigidbody2D> ();
		myanim = GetComponent<Animator> ();
		MMa = GameObject.FindGameObjectWithTag ("Mau");
	}
	
	void Update () {
		// The search repeats each frame until an "ene" object exists, and only after that do the
		// timers run at the normal rate.
		if(enemy == null){
			enemy = GameObject.FindGameObjectWithTag ("ene");
		}
		else 
		{
			t1 +=  Time.deltaTime;
			t2 +=  Time.deltaTime;
			t3 +=  Time.deltaTime;
		}
		if(hoi && enemy != null){
			t1 +=  2f * Time.deltaTime;
			t2 +=  2f * Time.deltaTime;
			t3 +=  2f * Time.deltaTime;
		}
		if(mau <= 0){
			chet = true;
		}

		// Every copy sends this each frame, not only the owner.
		GetComponent<PhotonView> ().RPC ("Mauu", PhotonTargets.All);

		if (GetComponent<PhotonView>().isMine) {
			GetComponent<PhotonView> ().RPC ("Aniim", PhotonTargets.All , ground , att , sk1 , sk2 , sk3 , hurt , die , hoi , chet , Mathf.Abs(mybody.velocity.x ));

			}

		// kiem tra nhan vat di tren nen ground . 
		ground = Physics2D.OverlapCircle(ce.transform.position,0.1f,las);


		// toc do chay . 
		if(!hurt && !dinh && !die){
		if(L)
		{
			mybody.velocity = new Vector2(-speed,mybody.velocity.y);
		}
		if(R)
		{
			mybody.velocity = new Vector2(speed,mybody.velocity.y);
		}
	}
		// mien nhay 2 lan khi cham dat 
		if (ground) {
			doubleJump = false ; 
		}

		// tan cong varriable . 
		if(att){
			attTimer += Time.deltaTime;
			if(attTimer > MaxAttTimer){
				attTimer = 0;
				att = false;
			}
		}
		// kiem tra giua hay chay 
		if(tapCount == 1){
		    tapTimer += Time.deltaTime;
			if (tapTimer > tapWindow){
			tapCount = 0;
            tapTimer=0;
			}
		}    
		else if(tapCount >= 2){
		    if(L)
		     {
			mybody.velocity = new Vector2(-15 * speed,mybody.velocity.y);
		     }
		    if(R)
		     {
			mybody.velocity = new Vector2(15 * speed,mybody.velocity.y);
		     }
			tapTimer=0;
			tapCount=0;
		}
		// skill 1 
		if(sk1){
			// A max step of 1000 snaps the fighter to y = -3.8 at once. Zeroing speed and jumpHigh
			// freezes running, jumping and the attack lunge, and on expiry they get back the
			// values they held at Start.
			transform.position = Vector3.MoveTowards(transform.position,new Vector3 (transform.position.x,-3.8f,transform.position.z),1000);
			speed = 0;
			jumpHigh = 0;
			demSkil1 += Time.deltaTime;
			if(demSkil1 > 2)
			{
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil1 = 0;
				sk1 = false;
			}
		}
		else 
		{
			demSkil1 =0;
		}

			// skill 2

		if(sk2){
			transform.position = Vector3.MoveTowards(transform.position,new Vector3 (transform.position.x,-3.8f,transform.position.z),1000);
			speed = 0;
			jumpHigh = 0;
			demSkil2 +=  Time.deltaTime;
			if(demSkil2 > 1.5f)
			{
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil2 = 0;
				sk2= false;
			}
		}
		else 
		{
			demSkil2 =0;
		} 
		// skill 3 
		if(sk3){
			transform.position = Vector3.MoveTowards(transform.position,new Vector3 (transform.position.x,-3.8f,transform.position.z),1000);
			// Mirrors skil3 while facing left, meaning Left set scale x to -4, and puts it back to
			// 0.3 when the skill ends.
			if(transform.localScale.x < -0.1)
			{
				skil3.transform.localScale = new Vector3( -0.3f ,skil3.transform.localScale.y ,1);
			}
			speed = 0;
			jumpHigh = 0;
			demSkil3 +=  Time.deltaTime;
			if(demSkil3 > 2)
			{
				skil3.transform.localScale = new Vector3( 0.3f ,skil3.transform.localScale.y ,1);
				speed = startSpeed;
				jumpHigh = startJumpHigh;
				demSkil3 = 0;
				sk3 = false;
			}
		}
		else 
		{
			demSkil3 =0;
		} 
		// nhan vat bi danh 
		if(hurt1){
			// Drains 1.5 mau per second for hu1 seconds (hurt2 drains 2.5 for hu2) and cancels
			// hoi. For example, hu1 = 2 costs about 3 mau. Whichever timer ends first clears hurt
			// and die.
			hoi = false ;
			mau -= 1.5f  * Time.deltaTime;
			ht1 +=  Time.deltaTime;
			if(ht1 > hu1){
				die = false;
				ht1 = 0;
				hurt = false;
				hurt1 = false;
			}
		}
		if(hurt2){
			hoi = false ;
			mau -= 2.5f  * Time.deltaTime;
			ht2 +=  Time.deltaTime;
			if(ht2 > hu2){
				die = false;
				ht2 = 0;
				hurt = false;
				hurt2 = false;
			}
		}
	}
	[PunRPC]
	void Mauu(){
		// The bar width is the health fraction, for example 30/100 gives 0.3, and it is held at 0
		// once mau is spent.
		if(mau > 0){
			MMa.transform.localScale = new Vector3 (mau/MauMax,1,1);
		}
		else{
			MMa.transform.localScale = new Vector3 (0f,1,1);
		}
	}
	[PunRPC]
	void Aniim(bool gr , bool at , bool s1s , bool s2s , bool s3s , bool hurtt , bool diee , bool hhoh , bool chett , float sp){

		// These names must match the Animator's parameters, or SetBool has no effect.
		myanim.SetBool ("ground" ,gr);
		myanim.SetBool ("att" ,at);
		myanim.SetBool ("skil1" ,s1s);
		myanim.SetBool ("skil2" ,s2s);
		myanim.SetBool ("skil3" ,s3s);
		myanim.SetBool ("hurt" ,hurtt);
		myanim.SetBool ("die" ,diee);
		myanim.SetBool ("hoi" ,hhoh);
		myanim.SetBool ("chet" ,chett);
		myanim.SetFloat ("speed" ,sp);
	}

	public void Left (){
		// The sign of scale x is the facing that ATTACKK, Skill3 and Update read.
		transform.localScale = new Vector3 (-4,4,1);
		L = true ;
		if(!hurt && !die && !chet){
			tapCount +=  1;
		}
	}

	public void Right(){
		transform.localScale = new Vector3 (4,4,1);
		R = true ;
		if(!hurt && !die && !chet){
			tapCount +=  1;
		}
	}

	/// <summary>
	/// Stops only horizontal motion and keeps any fall or jump going.
	/// </summary>
	public void Thooi(){
		R = false ;
		L = false ;
		mybody.velocity = new Vector2(0,mybody.velocity.y);
	}
	public void HoiSkil(){
		hoi = true;
	}
	public void ThoiHoi(){
		hoi = false;
	}
	/// <summary>
	/// On the ground this always jumps; in the air it allows one more jump until landing resets
	/// doubleJump, and it does nothing while a skill has zeroed jumpHigh.
	/// </summary>
	public void JuMp(){
		if (ground) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
		}
		if (!ground && !doubleJump) {
			mybody.velocity = new Vector2 (mybody.velocity.x, jumpHigh);
			doubleJump = true;
		}
	}

	/// <summary>
	/// Lunges at a quarter of speed in the facing direction.
	/// </summary>
	public void ATTACKK(){
		att = true;
		if(transform.localScale.x > 0){
			mybody.velocity = new Vector2(speed/4,mybody.velocity.y);
		}
		else
		{
			mybody.velocity = new Vector2(-speed/4,mybody.velocity.y);
		}
	}
	public void Skill1(){
		// The skill starts only on the ground, while not hurt and not charging, and while neither
		// other skill runs.
		if(!hurt && !sk3 && !sk2 && !hoi && ground)
		{
			t1 = 0;
			sk1 = true;
		}
	}
	public void Skill2(){
		if(!hurt && !sk3 && !sk1 && !hoi && ground)
		{
			t2= 0;
			sk2 = true;
		}
	}
	public void Skill3(){
		if(!hurt && !sk1 && !sk2 && !hoi && ground)
		{
			t3 = 0 ;
			sk3 = true;
		}
	}
	[PunRPC]
	void AudiDau(){
		// Plays this fighter's AudioSource on every client.
		GetComponent<AudioSource> ().Play ();
	}
		void OnTriggerEnter2D(Collider2D col){
			// Random.Range(1,9) returns 1-8, so a 1 in 8 hit knocks down and launches away from
			// the hitter at (speed, jumpHigh). Other hits push away at speed/2 with vertical speed
			// zeroed. "da" below behaves the same but plays no sound.
			if(col.tag == "danh")
			{
			if (GetComponent<PhotonView>().isMine) {
				GetComponent<PhotonView> ().RPC ("AudiDau", PhotonTargets.All);
			}
				hurt = true;
				hurt1 = true;
				int roll = Random.Range(1,9) ;
				if(roll == 1){
					die = true;
					if(transform.position.x > col.transform.position.x)
					{
					mybody.velocity = new Vector2(speed, jumpHigh );
					}
					else 
					{
						mybody.velocity = new Vector2(-speed, jumpHigh );
					}
				}
				else 
				{
					if(transform.position.x > col.transform.position.x)
					{
						mybody.velocity = new Vector2( speed /2 , 0 );
					}
					else 
					{
						mybody.velocity = new Vector2(-speed /2 , 0 );
					}
				}
			}
		if(col.tag == "da")
		{
			hurt = true;
			hurt1 = true;
			int roll = Random.Range(1,9) ;
			if(roll == 1){
				die = true;
				if(transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed, jumpHigh );
				}
				else 
				{
					mybody.velocity = new Vector2(-speed, jumpHigh );
				}
			}
			else 
			{
				if(transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2( speed /2 , 0 );
				}
				else 
				{
					mybody.velocity = new Vector2(-speed /2 , 0 );
				}
			}
		}
		if(col.tag == "cau")
		{
			hurt = true;
			hurt2 = true;
			if(transform.position.x > col.transform.position.x)
			{
				mybody.velocity = new Vector2( speed /2 , 0 );
			}
			else 
			{
				mybody.velocity = new Vector2(-speed /2 , 0 );
			}
		}
		// Damage and knockdown with no change of velocity.
		if(col.tag == "box")
		{
			hurt = true;
			hurt2 = true;
			die = true;
		}
		// "bay" and "kik" always knock down and launch; they differ only in the drain rate they
		// start.
		if(col.tag == "bay")
		{
			hurt = true;
			hurt1 = true;
			die = true;
				if(transform.position.x > col.transform.position.x)
				{
					mybody.velocity = new Vector2(speed, jumpHigh );
				}
				else 
				{
					mybody.velocity = new Vector2(-speed, jumpHigh );
				}
		}
		if(col.tag == "kik")
		{
			hurt = true;
			hurt2 = true;
			die = true;
			if(transform.position.x > col.transform.position.x)
			{
				mybody.velocity = new Vector2(speed, jumpHigh );
			}
			else 
			{
				mybody.velocity = new Vector2(-speed, jumpHigh );
			}
		}
	}
		void OnTriggerStay2D(Collider2D col){
			// Stay callbacks fire on every physics step while overlapping, so these hold the hurt
			// flags on for as long as contact lasts.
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
			      // Launches straight up at twice jumpHigh.
			      mybody.velocity = new Vector2(0 ,jumpHigh*2);
		}
			if(col.tag == "cau")
			{
					hurt = true;
				hurt2 = true;
					if(transform.position.x > col.transform.position.x)
					{
						mybody.velocity = new Vector2( speed /2 , 0 );
					}
					else 
					{
						mybody.velocity = new Vector2(-speed /2 , 0 );
					}
			}
		}
	void OnCollisionStay2D(Collision2D col){
		// Set only while touching a wall off the ground, which stops running in Update.
		if (col.gameObject.tag == "wall" && !ground) {
			dinh = true;
		} else 
		{
			dinh = false;
		}
	}
	void OnCollisionExit2D(Collision2D col){
		if (col.gameObject.tag == "wall") {
			dinh = false;
		}
	}
}
