using UnityEngine;

public class Zd子弹属性 : MonoBehaviour
{
    public float 生命值上限 = 1;
    public float 生命值 = 1;
    public float 生命周期=2;
    public float 攻击力 = 6;
    public string 攻击属性 = "物理";
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public int 阵营 = 1;
    public float 速度 = 6;
    public Transform 身体;
    public float 高度;
    public Vector2 方向;
    public float 高度速度;
    public float 最大高度;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(身体)
        {
            // Draws the visual body raised by 高度 above the logical position.
            身体.transform.position= new Vector2(transform.position.x, transform.position.y + 高度);
        }
    }


}
