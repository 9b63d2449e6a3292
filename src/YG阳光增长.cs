using UnityEngine;

public class YG阳光增长 : MonoBehaviour
{
    public int 增长值;
    public float 间隔上限;
    public float 间隔;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Adds 增长值 every 间隔上限 seconds. Reset rather than subtraction drops leftover time, so the
        // real period is slightly longer.
        if(间隔>=间隔上限)
        {
            间隔 = 0;
            UI属性.阳光 += 增长值;
        }
        else
        {
            间隔 += Time.deltaTime;
        }

    }

}
