/*
 * Keeps a static Mau, which starts at mauMax and sets the x scale of the object. The static
 * methods send RPCs so every peer lowers Mau by a per-second rate times its own frame time.
 */
using UnityEngine;

public class HealthPla : MonoBehaviour
{
    public float mauMax;
    public float ma;
    public static float Mau;
    static NetworkView Net;
    
    // Start is called before the first frame update
    void Start()
    {
        Mau = mauMax;
        Net = GetComponent<NetworkView>();
    }

    // Update is called once per frame
    void Update()
    {
        ma = Mau; 
        if(Mau>=0) {
            // For example, with mauMax 10 and Mau 5, the x scale is 0.5.
            transform.localScale = new Vector3(Mau/mauMax,1,1);
        } else {
            transform.localScale = new Vector3(0,1,1);
        }
        
    }


    public static void TruMau() {
        Net.RPC("TruMau1", RPCMode.All);
    }

    public static void TruNhiuMau() {
        Net.RPC("TruNhiuMau1", RPCMode.All);
    }
    [RPC]
    private void TruMau1() {
        // Calling this every frame drains Mau by about 1.5 per second.
        Mau -= 1.5f* Time.deltaTime;
    }
    [RPC]
    private void TruNhiuMau1() {
        Mau -= 2.5f * Time.deltaTime;
    }
}
