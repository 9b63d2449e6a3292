using UnityEngine;

public class SB边界 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {

        // Any colliding unit not on side 1 ends the game by returning to the main menu. The
        // colliding object must carry Zsx主属性.
        if (collision.gameObject.GetComponent<Zsx主属性>().阵营!=1)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Sc_ksjm");
        }
    }
}
