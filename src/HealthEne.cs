/*
 * Holds one static health value shared by every instance, draws it each frame by scaling this
 * object's x to the remaining fraction, and lets callers drain it on all peers through RPCs sent
 * over the NetworkView cached in Start.
 */
using UnityEngine;

public class HealthEne : MonoBehaviour
{
    public float mauMax, ma;
    public static float Mau;
    private static NetworkView Net;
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
        if (Mau >= 0)
        {
            transform.localScale = new Vector3(Mau / mauMax, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(0f, 1f, 1f);
        }

    }

    /// <summary>
    /// Net is set only in Start, so Start must have run before either static method is called.
    /// </summary>
    public static void TruMau()
    {
        Net.RPC("TruMau1", RPCMode.All, null);
    }
    public static void TruNhiuMau()
    {
        Net.RPC("TruNhiuMau1", RPCMode.All, null);
    }

    [RPC]
    void TruMau1()
    {
        Mau -= 1.5f * Time.deltaTime;
    }

    [RPC]
    void TruNhiuMau1()
    {
        Mau -= 2.5f * Time.deltaTime;
    }
}
