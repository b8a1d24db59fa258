using UnityEngine;

public class HuyDk : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Removed as soon as either side's health reaches zero or below.
        if (HealthPla.Mau <= 0 || HealthEne.Mau <=0 ) {
            Destroy(gameObject);
        }
        
    }
}
