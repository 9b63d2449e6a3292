/*
 * A knockback effect that deletes itself. Start reduces the force by the target's 击退抗性, or sets it
 * to 0 if the target can't move or be knocked back. Each frame it moves the target along 击退方向,
 * decays the force by 击退衰减 per second, and destroys itself once the force is gone or the target is
 * missing.
 */
using UnityEngine;

public class JT击退属性 : MonoBehaviour
{
    public GameObject 击退目标;
    public Vector2 击退方向;
    public float 击退值;
    public float 击退衰减;

    // Start is called before the first frame update
    void Start()
    {
        if(击退目标)
        {
            击退值 -= 击退目标.GetComponent<Zsx主属性>().击退抗性;

            if(击退目标.GetComponent<Zsx主属性>().允许移动==false || 击退目标.GetComponent<Zsx主属性>().允许击退==false)
            {
                击退值 = 0;
            }
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // The cap is applied each frame, before the movement.
        if (击退值 > 15)
        {
            击退值 = 15;
        }


        if (击退目标 && 击退值 > 0)
        {
            击退目标.transform.Translate(击退方向 * 击退值 * Time.deltaTime);
            击退值 -= 击退衰减 * Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
