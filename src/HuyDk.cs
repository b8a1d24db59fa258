using UnityEngine;

public class HuyDk : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Removed as soon as either side's health reaches zero or below.
        if (HelPla.Mau <= 0 || HelEne.Mau <=0 ) {
            Destroy(gameObject);
        }
        
    }
}
