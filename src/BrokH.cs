/*
 * Runs a networked 2D fighter character. External input calls (Left, Right, Thooi, JuMp, ATTACKK,
 * Skill1 to Skill3) set flags and velocities, and Update checks ground contact, applies walking
 * and counts down the timers that clear those flags. Physics callbacks set the hurt, knockdown,
 * wall-cling and stone flags from the other object's tag, and hurt states drain health until their
 * timers run out. The owning instance sends its animation flags to all peers by RPC every frame.
 * Skill projectiles are spawned on every peer by RPC-started coroutines, and health is drawn by
 * scaling a bar object found by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrokH : MonoBehaviour {
    Rigidbody2D mybody;
    Animator myanim;

    public float speed;
    public float jumpHigh;
    /// <summary>
    /// Left and Right set these flags, Thooi clears both, and Update turns them into horizontal
    /// velocity.
    /// </summary>
    bool R;
    bool L;
    public bool ground;
    public bool doubleJump;
    /// <summary>
    /// Centre of the ground-check circle; its AudioSource is also the one AudiSk1 plays.
    /// </summary>
    public Transform ce;
    public LayerMask las;

    public bool att;
    public float attTimer;
    public float MaxAttTimer;
    public Transform ban;
    public GameObject skil2;
    public GameObject skil3;
    public bool sk1;
    public bool sk3;
    public float demSkil1;
    public float demSkil3;

    /// <summary>
    /// Update advances these only once an enemy has been found; each Skill method resets its own
    /// counter to 0.
    /// </summary>
    public float t1;
    public float t2;
    public float t3;

    public float max1;
    public float max2;
    public float max3;

    /// <summary>
    /// hurt blocks walking and the skills, hurt1 drains 1.5 health per second for hu1 seconds, and
    /// hurt2 drains 2.5 per second for hu2 seconds.
    /// </summary>
    public bool hurt;
    public bool hurt1;
    public bool hurt2;
    public float hu1;
    public float hu2;
    float ht1;
    float ht2;
    public bool stone;
    /// <summary>
    /// die is the knockdown flag that the hurt timers clear; chet is only ever set true in this
    /// class.
    /// </summary>
    public bool die;
    public bool chet;

    /// <summary>
    /// The health bar width is mau / MauMax, so 30 health out of 100 scales the bar to 0.3.
    /// </summary>
    public float MauMax;
    public float mau;

    /// <summary>
    /// True while touching a wall in the air; it suppresses walking input.
    /// </summary>
    public bool dinh;

    GameObject enemy;

    public GameObject MMa;


    void Start () {
        mau = MauMax;
        t1 = 0;
        t2 = 0;
        t3 = 0;
     mybody=   GetComponent<Rigidbody2D>();
     myanim=   GetComponent<Animator>();
        // FindGameObjectWithTag returns a single object, so every instance of this script scales
        // that same bar.
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }
	

	void Update () {
        // The lookup repeats every frame while no object tagged "ene" exists, and the counters
        // stay frozen until one does.
        if (enemy == null) {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }
        else {
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }

        // Health is not clamped here and keeps falling under hurt drains; Mauu clamps only the
        // displayed width.
        if (mau <= 0) {
            chet = true;
        }

        // Every instance redraws the health bar each frame, sent to all players.
        GetComponent<NetworkView>().RPC("Mauu", RPCMode.All);
        if (GetComponent<NetworkView>().isMine) {
            // Only the owner sends its state, and every peer, the owner included, applies it
            // through Aniim; speed is sent as the absolute horizontal velocity.
            GetComponent<NetworkView>().RPC("Aniim", RPCMode.All, ground, att, sk1, sk3, hurt, die, chet, Mathf.Abs(mybody.velocity.x), stone);
        }


        // Ground is updated after the animation RPC, so the flags sent this frame carry the
        // previous frame's ground value.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las);
        if (!hurt && !dinh && !die) {
            // If both flags are set, R wins because it is applied second; with neither set,
            // velocity is left unchanged.
            if (L) {
                mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            }
            if (R) {
                mybody.velocity = new Vector2(speed, mybody.velocity.y);
            }
        }
        if (ground) {
            doubleJump = false;
        }

        #region att

        // The attack clears on the first frame the total passes MaxAttTimer, so it lasts slightly
        // longer than that value.
        if (att) {
            attTimer += Time.deltaTime;

            if (attTimer > MaxAttTimer) {
                attTimer = 0;
                att = false;
            }
        }

        #endregion
        #region sk1
        if (sk1 == true) {
            demSkil1 += Time.deltaTime;
            // Skill 1 lasts a fixed 2 seconds; the else branch keeps the counter at 0 so the next
            // cast starts fresh.
            if (demSkil1 > 2) {
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else {
            demSkil1 = 0;
        }
        #endregion
        #region sk3
        if (sk3 == true) {
            demSkil3 += Time.deltaTime;
            // 1.6 seconds matches SKK3's eight spawns at 0.2 s intervals (8 × 0.2).
            if (demSkil3 > 1.6f) {
                demSkil3 = 0;
                sk3 = false;
            }
        }
        else {
            demSkil3 = 0;
        }


        #endregion

        #region hurtt
        // With hu1 = 2 this costs about 3 health. If hurt1 and hurt2 overlap, the first to expire
        // clears hurt and die while the other drain keeps running.
        if (hurt1 == true) {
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
        if (hurt2 == true) {
            stone = false;
            // With hu2 = 2 this costs about 5 health.
            mau -= 2.5f * Time.deltaTime;
            ht2 += Time.deltaTime;
            if (ht2 > hu2) {
                die = false;
                ht2 = 0;
                hurt = false;
                hurt2 = false;
            }
        }
        #endregion
    }

    [RPC]
    void Mauu() {
        if (mau > 0) {
            // Negative health would give a negative x scale and mirror the bar, so the else branch
            // pins it to 0.
            MMa.transform.localScale = new Vector3(mau / MauMax, 1, 1);
        } else {
            MMa.transform.localScale = new Vector3(0, 1, 1);
        }
    }

    #region ani
    [RPC]
    void Aniim(bool gr, bool at, bool s1s,bool s3s,bool hurtt,bool diee,bool chett,float sp,bool st) {
        myanim.SetBool("ground", gr);
        myanim.SetBool("att", at);
        myanim.SetBool("skil1", s1s);
        myanim.SetBool("skil3", s3s);
        myanim.SetBool("hurt", hurtt);
        myanim.SetBool("die", diee);
        myanim.SetBool("chet", chett);
        myanim.SetFloat("speed", sp);
        myanim.SetBool("stone", st);
    }
    #endregion

    public void Left() {
        // The sign of the x scale records facing; ATTACKK and the skill coroutines read it.
        transform.localScale = new Vector3(-3, 3, 1);
        L = true;
    }
    public void Right() {
        transform.localScale = new Vector3(3, 3, 1);
        R = true;
    }
    public void Thooi() {
        R = false;
        L = false;
        // Stops horizontal motion only, so a jump or fall continues.
        mybody.velocity = new Vector2(0, mybody.velocity.y);
    }
    public void JuMp() {
        // ground comes from the last Update. When it is true the second branch is skipped, and in
        // the air one extra jump is allowed until landing resets doubleJump.
        if (ground) {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
        }
        if (!ground && !doubleJump) {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }
    /// <summary>
    /// Lunges at a quarter of speed in the facing direction, so speed 8 gives 2.
    /// </summary>
    public void ATTACKK() {
        att = true;
        if (transform.localScale.x > 0) {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        }
        else {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }
    }
    #region skil

    public void Skill1() {
        // Nothing is sent by RPC here; other peers see skill 1 only through the sk1 flag in Aniim.
        if (ground && !hurt && !sk3) {
            t1 = 0;
            sk1 = true;

        }
    }
    public void Skill2() {
        // No flag is kept for skill 2, so each qualifying call casts it again.
        if (ground && !hurt && !sk3 && !sk1) {
            t2 = 0;
            GetComponent<NetworkView>().RPC("SK2K", RPCMode.All);
        }
    }
    [RPC]
    void SK2K() {
        myanim.SetTrigger("skil2");
        StartCoroutine(SKK2());
    }
    /// <summary>
    /// Facing is read when the projectile spawns 0.2 s later, not when the skill is cast.
    /// </summary>
    IEnumerator SKK2() {
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone = Instantiate(skil2, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }
    public void Skill3() {
        // Skill 3's sound plays on ce's AudioSource, and the volley runs on every peer through
        // SK3K.
        if (ground && !hurt && !sk1) {
            GetComponent<NetworkView>().RPC("AudiSk1", RPCMode.All);
            t3 = 0;
            sk3 = true;
            GetComponent<NetworkView>().RPC("SK3K", RPCMode.All);
        }
    }
    [RPC]
    void SK3K() {
        StartCoroutine(SKK3());
    }
    /// <summary>
    /// Spawns eight projectiles from 0.2 s to 1.6 s; each one takes the facing at its own spawn
    /// time.
    /// </summary>
    IEnumerator SKK3() {
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone.transform.localScale.x;
            scale = -scale;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone1 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone1.transform.localScale.x;
            scale = -scale;
            BanClone1.transform.localScale = new Vector3(scale, BanClone1.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone2 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone2.transform.localScale.x;
            scale = -scale;
            BanClone2.transform.localScale = new Vector3(scale, BanClone2.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone3 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone3.transform.localScale.x;
            scale = -scale;
            BanClone3.transform.localScale = new Vector3(scale, BanClone3.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone4 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone4.transform.localScale.x;
            scale = -scale;
            BanClone4.transform.localScale = new Vector3(scale, BanClone4.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone5 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone5.transform.localScale.x;
            scale = -scale;
            BanClone5.transform.localScale = new Vector3(scale, BanClone5.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone6 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone6.transform.localScale.x;
            scale = -scale;
            BanClone6.transform.localScale = new Vector3(scale, BanClone6.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        GameObject BanClone7 = Instantiate(skil3, ban.transform.position, Quaternion.identity);
        if (transform.localScale.x < 0) {
            float scale = BanClone7.transform.localScale.x;
            scale = -scale;
            BanClone7.transform.localScale = new Vector3(scale, BanClone7.transform.localScale.y, 1);
        }
    }
    [RPC]
    void AudiSk1() {
        ce.gameObject.GetComponent<AudioSource>().Play();
    }
    #endregion
    [RPC]
    void AudiDau() {
       GetComponent<AudioSource>().Play();
    }
    void OnTriggerEnter2D(Collider2D col) {
       
        if (col.tag == "danh") {
            // Only the owner broadcasts the hit sound, so each peer plays it once, while every
            // peer sets the hurt flags itself.
            if (GetComponent<NetworkView>().isMine) GetComponent<NetworkView>().RPC("AudiDau", RPCMode.All);
            hurt = true;
            hurt1 = true;
            // Integer Range excludes the upper bound, so roll is 1 to 8 and a knockdown with a full
            // launch comes once in eight hits. Other hits push at half speed away from the hitter
            // and zero vertical velocity.
            int roll = Random.Range(1, 9);
            if (roll == 1) {
                die = true;
                if (transform.position.x > col.transform.position.x) {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            }else if (transform.position.x > col.transform.position.x) {
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
        }
        // Same as "danh" but uses the faster hurt2 drain and plays no sound; it is also handled in
        // OnTriggerStay2D.
        if (col.tag == "cau") {
            hurt = true;
            hurt2 = true;
            int roll = Random.Range(1, 9);
            if (roll == 1) {
                die = true;
                if (transform.position.x > col.transform.position.x) {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                }
                else {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            }
            else if (transform.position.x > col.transform.position.x) {
                mybody.velocity = new Vector2(speed / 2, 0);
            } else {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }
        }
        // A knockdown with no change to velocity.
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
                // These hits launch with a fixed horizontal speed of 10 instead of speed.
                mybody.velocity = new Vector2(10, jumpHigh);
            }
            else {
                mybody.velocity = new Vector2(-10, jumpHigh);
            }
        }
        if (col.tag == "kik") {
            hurt = true;
            hurt2 = true;
            die = true;
            if (transform.position.x > col.transform.position.x) {
                mybody.velocity = new Vector2(10, jumpHigh);
            } else {
                mybody.velocity = new Vector2(-10, jumpHigh);
            }
        }
        // Runs for every trigger; one without a SpriteRenderer leaves stone as it is.
        if (col.gameObject.GetComponent<SpriteRenderer>() != null && col.gameObject.GetComponent<SpriteRenderer>().sortingLayerName == "stone") {
            stone = true;
        }
    }
    /// <summary>
    /// Runs on each physics step while overlapping, so flags cleared by the hurt timers are set
    /// again at once and the drain continues for as long as the overlap lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D col) {
        if (col.tag == "box") {
            hurt = true;
            hurt2 = true;
            die = true;
        }

        if (col.tag == "giu") {
            hurt = true;
            hurt2 = true;
        }
        if (col.tag == "len") {
            hurt = true;
            hurt1 = true;
            die = true;
            // Holds the character at an upward velocity of 3 for as long as it overlaps.
            mybody.velocity = new Vector2(0, 3);

        }
        if (col.tag == "cau") {
            hurt = true;
            hurt2 = true;
            // The roll repeats every step while overlapping, so a knockdown becomes likely within
            // a few steps.
            int roll = Random.Range(1, 9);
            if (roll == 1) {
                die = true;
                if (transform.position.x > col.transform.position.x) {
                    mybody.velocity = new Vector2(speed, jumpHigh);
                } else {
                    mybody.velocity = new Vector2(-speed, jumpHigh);
                }
            } else if (transform.position.x > col.transform.position.x) {
                mybody.velocity = new Vector2(speed / 2, 0);
            } else {
                mybody.velocity = new Vector2(-speed / 2, 0);
            }
        }

    }
    void OnCollisionStay2D(Collision2D col) {
        // Runs once for each touching collider, and any contact that is not an airborne wall
        // clears dinh, so the last callback decides.
        if (col.gameObject.tag == "wall" && !ground) {
            dinh = true;
        }
        else {
            dinh = false;
        }
    }
    void OnCollisionExit2D(Collision2D col) {
        if (col.gameObject.tag == "wall") {
            dinh = false;
        }
    }
}
