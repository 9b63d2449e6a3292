using UnityEngine;

public class XS消失 : MonoBehaviour
{
    UnityEngine.UI.Image Image;

    // Start is called before the first frame update
    void Start()
    {
        Image = transform.GetComponent<UnityEngine.UI.Image>();
        // Makes the image fully transparent once at start.
        Image.color = new Color(0, 0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
