/*
 * Controls a networked 2D fighter. The input methods and the trigger and collision callbacks only
 * set flags, and Update turns those flags into movement, a double-tap dash, skill lockouts,
 * cooldown counters and damage over time. Every copy sends Mauu to all clients each frame to scale
 * the health bar MMa. Only the owner sends its animation state through Aniim. Skills reset t1–t3,
 * set sk1–sk3 and broadcast an RPC whose coroutine spawns prefabs after a delay. Hits set hurt
 * plus hurt1 or hurt2, which drain mau until hu1 or hu2 seconds pass, and die marks a knockback
 * that those timers clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LawOn : MonoBehaviour
{
    Rigidbody2D mybody;
    Animator myanim;

    public float speed, jumpHigh;
    /// <summary>
    /// These hold the values from Start; skills set speed and jumpHigh to zero and restore these
    /// afterwards.
    /// </summary>
    float startSpeed, startJumpHigh;
    /// <summary>
    /// R and L are held-direction flags: Left or Right sets them and only Thooi clears them. If
    /// both are true, R is applied last and wins.
    /// </summary>
    bool R, L;
    public bool ground, doubleJump;
    public Transform ce;
    public LayerMask las;

    public bool att;
    /// <summary>
    /// attTimer counts up while att is true, and att clears once it passes MaxAttTimer.
    /// </summary>
    public float attTimer, MaxAttTimer;

    //Skil
    public Transform da; //vi tri dap
    public GameObject vong , vongKo , dap;
    public bool sk1, sk2, sk3;
    public float demSkil1,demSkil2,demSkil3;
    /// <summary>
    /// t1–t3 grow with time while an "ene" object exists, and using the skill sets its counter back
    /// to 0. Ctr6_6 compares them with max1–max3 to show its buttons.
    /// </summary>
    public float t1, t2,t3,max1,max2,max3;
    //hurt
    public bool hurt,hurt1,hurt2;
    public float hu1,hu2;
    /// <summary>
    /// ht1 and ht2 count elapsed time against hu1 and hu2.
    /// </summary>
    float ht1,ht2;

    /// <summary>
    /// chet is set once mau is zero or less, and nothing here clears it.
    /// </summary>
    public bool die, chet;
    //MAu
    public float MauMax, mau;
    /// <summary>
    /// Hits clear hoi. dinh is true while the body touches a wall in the air, and it blocks
    /// movement.
    /// </summary>
    public bool hoi, dinh;
    GameObject enemy;
    public GameObject MMa;
    int tapCount;
    float tapTimer;
    float tapWindow = 0.5f;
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
        // The x scale of this tagged object serves as the health bar.
        MMa = GameObject.FindGameObjectWithTag("Mau");
    }
    void Update()
    {
        // The counters do not advance until an "ene" object has been found.
        if(enemy == null)
        {
            enemy = GameObject.FindGameObjectWithTag("ene");
        }
       else
        {
            t1 += Time.deltaTime;
            t2 += Time.deltaTime;
            t3 += Time.deltaTime;
        }
        // This adds to the normal rate, so with hoi the counters gain three times deltaTime; one
        // second adds 3.
        if (hoi && enemy != null)
        {
            t1 += 2 * Time.deltaTime;
            t2 += 2 * Time.deltaTime;
            t3 += 2 * Time.deltaTime;
        }
        if(mau <= 0)
        {
            chet = true;
        }
        GetComponent<PhotonView>().RPC("Mauu", PhotonTargets.All);
        if (GetComponent<PhotonView>().isMine)
        {
            // The parameter order must match Aniim. Other clients drive their Animator from these
            // values rather than from their own flags.
            GetComponent<PhotonView>().RPC("Aniim", PhotonTargets.All, ground, att, sk1, sk2, sk3, hurt, die, hoi, chet, Mathf.Abs(mybody.velocity.x));
        }
        // ground is checked after the Aniim send, so the flag sent this frame is last frame's
        // check.
        ground = Physics2D.OverlapCircle(ce.transform.position, 0.1f, las );
        //Di Chuyen
        if (hurt == false && dinh == false && die == false ) 
        {
            if (L)
            {
                mybody.velocity = new Vector2(-speed, mybody.velocity.y);
            }
            if (R)
            {
                mybody.velocity = new Vector2(speed, mybody.velocity.y);
            }
        }
        if (ground == true)
        {
            doubleJump = false;
        }
        if (att == true) 
        {
            attTimer += Time.deltaTime;
            if (attTimer > MaxAttTimer)
            {
                attTimer = 0;
                att = false;
            }
        }
        // tapCount counts Left/Right presses. A second press within tapWindow seconds (0.5) of the first makes tapCount
        // 2, which sets a one-frame dash at 15 times speed, e.g. 150 when speed is 10. It runs
        // after the normal move, so it overrides it for that frame.
        if (tapCount == 1)
        {
            tapTimer += Time.deltaTime;
            if(tapTimer > tapWindow)
            {
                tapCount = 0;
                tapTimer = 0;
            }
        }
        else if (tapCount >= 2)
        {
            if (L)
            {
                mybody.velocity = new Vector2 (-15* speed, mybody.velocity.y);
            }
            if (R)
            {
                mybody.velocity = new Vector2(15 * speed, mybody.velocity.y);
            }
            tapTimer = 0;tapCount = 0;
        }
        //skill 1
        if (sk1 == true)
        {
            // A max step of 1000 snaps y straight to -3.8 and keeps x and z.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3 (transform.position.x , -3.8f , transform.position.z) , 1000);
            // Speed and jump are zeroed every frame the skill runs, so moves and jumps during it
            // set zero velocity.
            speed = 0;
            jumpHigh = 0;
            demSkil1 += Time.deltaTime;
            if(demSkil1 > 2)
            {
                // Every skill ends with speed and jumpHigh back at the values they held at Start.
                speed = startSpeed;
                jumpHigh = startJumpHigh;
                demSkil1 = 0;
                sk1 = false;
            }
        }
        else
        {
            demSkil1 = 0;
        }
        //skill 2
        if (sk2 == true)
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
        //skill 3
        if (sk3 == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x , -3.8f, transform.position.z), 1000);
        
            speed = 0;
            jumpHigh = 0;
            demSkil3 += Time.deltaTime;
            if (demSkil3 > 2)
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
        // hurt1 drains 1.5 mau per second; for example, with hu1 at 2 it drains about 3. When it
        // ends it clears hurt even if hurt2 is still running.
        if (hurt1 == true)
        {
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
        // hurt2 drains 2.5 mau per second and ends the same way after hu2 seconds.
        if(hurt2 == true)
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
        // For example, mau 30 with MauMax 100 gives an x scale of 0.3; values at or below zero
        // show an empty bar.
        if(mau > 0)
        {
       MMa.transform.localScale = new Vector3(mau/MauMax, 1, 1);
        }
        else
        {
            MMa.transform.localScale = new Vector3(0, 1, 1);
        }
    }
    [PunRPC]
    void Aniim(bool gr, bool at , bool s1s , bool s2s , bool s3s , bool hurtt , bool diee , bool hhoh, bool chett ,float sp)
    {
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
    /// <summary>
    /// Left is ignored while any skill runs. A negative x scale marks facing left, and taps count
    /// toward the dash only when not hurt, die or chet.
    /// </summary>
    public void Left()
    {
        if(sk1 == false && sk2 == false && sk3 == false)
        {
            transform.localScale = new Vector3(-3.5f, 3.5f, 1);
            L = true;
            if (hurt == false && die == false && chet == false)
            {
                tapCount += 1;
            }
        }
    }
    public void Right()
    {
        if (sk1 == false && sk2 == false && sk3 == false)
        {
            transform.localScale = new Vector3(3.5f, 3.5f, 1);
            R = true;
            if (hurt == false && die == false && chet == false)
            {
                tapCount += 1;
            }
        }
    }
    /// <summary>
    /// This clears both direction flags and stops horizontal motion but keeps vertical velocity.
    /// </summary>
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
    /// <summary>
    /// ground is not recomputed inside this method. A call made while grounded does only the first
    /// jump, and one extra jump is allowed in the air until landing resets doubleJump.
    /// </summary>
    public void JuMp()
    {
        if (ground == true)
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);

        }
        if (ground == false && doubleJump == false )
        {
            mybody.velocity = new Vector2(mybody.velocity.x, jumpHigh);
            doubleJump = true;
        }
    }
    /// <summary>
    /// The lunge is a quarter of speed in the facing direction given by the x scale sign; speed 8
    /// gives 2.
    /// </summary>
    public void ATTACKK()
    {
         att = true;
        if (transform.localScale.x > 0)
        {
            mybody.velocity = new Vector2(speed / 4, mybody.velocity.y);
        } else
        {
            mybody.velocity = new Vector2(-speed / 4, mybody.velocity.y);
        }
    }
    /// <summary>
    /// A skill starts only when grounded, not hurt, not in hoi and with no other skill running.
    /// </summary>
    public void Skill1()
    {
        if(hurt == false && sk3 == false && sk2 == false  && hoi == false)
        {
            if(ground == true)
            {
                t1 = 0;
            sk1 = true;
            // Sent to all, so every client runs its own copy of the effect coroutine.
            GetComponent<PhotonView>().RPC("SKK1", PhotonTargets.All);
            }
        }
    }
    /// <summary>
    /// Each client that receives this runs its own copy of the coroutine.
    /// </summary>
    [PunRPC]
    void SKK1()
    {
        StartCoroutine(SK1K());
    }
    /// <summary>
    /// After 0.4 seconds this spawns vong at ce's x on y -3.8, using the prefab's own z.
    /// </summary>
    IEnumerator SK1K()
    {

        yield return new WaitForSeconds(0.4f);
        GameObject BanClone = Instantiate(vong, new Vector3(ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
        // When facing left, the spawned x scale is negated; a prefab scale of 2 becomes -2.
        float scale = BanClone.transform.localScale.x;
        if (transform.localScale.x < 0)
        {
            scale *= -1;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }
    public void Skill2()
    {
        if (hurt == false && sk3 == false && sk1 == false && hoi == false)
        {
            if( ground == true)
            {
                t2 = 0;
            sk2 = true;
            GetComponent<PhotonView>().RPC("SKK2", PhotonTargets.All);
            }
        }
    }
    [PunRPC]
    void SKK2()
    {
        StartCoroutine(SK2K());
    }
    /// <summary>
    /// vongKo uses the same placement as SK1K. After another 0.2 seconds, dap is spawned at da's x,
    /// also with vong's z.
    /// </summary>
    IEnumerator SK2K()
    {
        yield return new WaitForSeconds(0.4f);
        GameObject BanClone = Instantiate(vongKo, new Vector3(ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
        float scale = BanClone.transform.localScale.x;
        if (transform.localScale.x < 0)
        {
            scale *= -1;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
        yield return new WaitForSeconds(0.2f);
        Instantiate(dap, new Vector3(da.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
    }
    public void Skill3()
    {
        if (hurt == false && sk1 == false && sk2 == false && hoi == false)
        {
            if( ground == true)
            {
                t3 = 0;
            sk3 = true;
            GetComponent<PhotonView>().RPC("SKK3", PhotonTargets.All);
            }
        }
    }
    [PunRPC]
    void SKK3()
    {
        StartCoroutine(SK3K());
    }
    /// <summary>
    /// This has the same timing and placement as SK1K.
    /// </summary>
    IEnumerator SK3K()
    {

        yield return new WaitForSeconds(0.4f);
        GameObject BanClone = Instantiate(vong, new Vector3(ce.transform.position.x, -3.8f, vong.transform.position.z), Quaternion.identity);
        float scale = BanClone.transform.localScale.x;
        if (transform.localScale.x < 0)
        {
            scale *= -1;
            BanClone.transform.localScale = new Vector3(scale, BanClone.transform.localScale.y, 1);
        }
    }
    /// <summary>
    /// Sent only by the owner, so the hit sound plays once on every client.
    /// </summary>
    [PunRPC]
    void AudiDau()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Hits are handled on every copy, not only the owner's. The x comparison pushes the body away
    /// from the collider.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "danh" )
        {
            if (GetComponent<PhotonView>().isMine)
            {
                GetComponent<PhotonView>().RPC("AudiDau", PhotonTargets.All);
            }
            hurt = true;
            hurt1 = true;
            // Random.Range with ints excludes the upper bound, so roll is 1 to 8. One hit in eight
            // launches the character away from the hitter; the rest push it back at half speed.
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
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
            }
        }
        // "da" acts like "danh" but plays no sound.
        if (col.tag == "da")
        {
            hurt = true;
            hurt1 = true;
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
                    mybody.velocity = new Vector2(speed / 2, 0);
                }
                else
                {
                    mybody.velocity = new Vector2(-speed / 2, 0);
                }
            }
        }
        // "cau" always pushes back without a roll and starts the faster hurt2 drain.
        if (col.tag == "cau")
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
        // "box" sets hurt2 and die but leaves velocity unchanged.
        if(col.tag == "box")
        {
            hurt = true;
            hurt2 = true;
            die = true;
        }
        // "bay" and "kik" always launch; they differ in which drain they start.
        if (col.tag == "bay")
        {
            hurt = true;
            hurt1 = true;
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
        if (col.tag == "kik")
        {
            hurt = true;
            hurt2 = true;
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
    }
    /// <summary>
    /// These run on every physics step during overlap. They set the hurt flags again right after
    /// the timers clear, so damage continues while the overlap lasts.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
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
        // "len" sets upward velocity to twice jumpHigh on each step of contact.
        if (col.tag == "len")
        {
            hurt = true;
            hurt1 = true;
            die = true;
            mybody.velocity = new Vector2(0, jumpHigh*2);
        }
        if (col.tag == "cau")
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
    }
    /// <summary>
    /// Stay callbacks from other colliders set dinh false, so the last contact processed in a step
    /// decides its value.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
    {
        if(col.gameObject.tag == "wall" && ground == false)
        {
            dinh = true;
        }
        else
        {
            dinh = false;
        }
    }
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "wall")
        {
            dinh = false;
        }
    }
}
