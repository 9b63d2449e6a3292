using UnityEngine;

public class SB控制 : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame moves 20% of the remaining distance toward the cursor point 10 units in front
        // of the camera, so the follow eases in at a frame-rate-dependent pace.
        transform.position=Vector3.Lerp(transform.position,Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10)), 0.2f);
    }
}
