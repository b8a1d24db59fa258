using UnityEngine;

public class ResMulti : MonoBehaviour
{
    public GameObject Hwin;
    public GameObject Jwin;
	public GameObject thoat;
    // Start is called before the first frame update
    public int h;
    public GameObject plaa, open;
    // Update is called once per frame
    void Update()
    {
        // Looked up by tag every frame, and nothing is shown until both fighters exist. chet comes
        // from the animator, which Aniim sets on every copy.
        plaa = GameObject.FindGameObjectWithTag("pla");
        open = GameObject.FindGameObjectWithTag("ene");
        if (open != null && plaa != null && (open.GetComponent<Animator>().GetBool("chet") == true || plaa.GetComponent<Animator>().GetBool("chet") == true))
        {
            KetThuc();
        }
    }

    /// <summary>
    /// Both panels show if both fighters have chet set. This reruns every frame once either does.
    /// </summary>
    public void KetThuc()
    {
        if (open.GetComponent<Animator>().GetBool("chet") == true)
        {
            Hwin.SetActive(true);
			thoat.SetActive(true);
        }
        if (plaa.GetComponent<Animator>().GetBool("chet") == true)
        {
            Jwin.SetActive(true);
			thoat.SetActive(true);
        }

    }
}
