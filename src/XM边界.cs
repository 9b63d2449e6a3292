using UnityEngine;

public class XM边界 : MonoBehaviour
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
        // Destroys any colliding object, whatever its side.
        Destroy(collision.gameObject);
    }
}
