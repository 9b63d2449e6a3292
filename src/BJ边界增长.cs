/*
 * Stretches this object's y scale each frame while it is under 增长上限, and the growth rate itself
 * keeps rising by 增长上限自增长 per second, even once the cap is reached.
 */
using UnityEngine;

public class BJ边界增长 : MonoBehaviour
{
    public float 每秒增长值;
    public float 增长上限;
    public float 增长上限自增长;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.localScale.y < 增长上限)
        {
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y + 每秒增长值 * Time.deltaTime, transform.localScale.z);
        }

        每秒增长值 += 增长上限自增长 * Time.deltaTime;

    }
}
