/*
 * Moves a bullet along its up direction and damages and knocks back enemies it touches. It ends
 * the bullet when its hit count or timed life runs out. Data.生命值 works as the remaining hit count
 * and 生命周期 as a timer. Once 生命值 reaches 0, the bullet stops moving and its animation runs at scale
 * 1; the COMPLETE event destroys this object, which in turn destroys its parent.
 */
using DragonBones;
using UnityEngine;

public class 行为_加拉塔仙人掌子弹Jltxrzzd : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[] { };
    public GameObject 击退;
    public Zd子弹属性 Data;
    public UnityArmatureComponent Arm;

    // Start is called before the first frame update
    void Start()
    {
        Arm.animation.Play("zd", -1);

        Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束); 
    }

    private void OnDestroy()
    {
        Destroy(transform.parent.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // The timer drains only while the animation is paused at timeScale 0.
        if(Arm.animation.timeScale == 0)
        {
            Data.生命周期 -= Time.deltaTime;
        }
        if (Data.生命周期 <= 0)
        {
            Data.生命值 = 0;
        }

        if (Data.生命值 > 0)
        {
            Data.transform.Translate(transform.up * Data.速度 * Time.deltaTime, Space.World);
        }
        else
        {
            Arm.animation.timeScale = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
            bool 成立 = true;
            if (data.生命值 <= 0 || !成立) { 成立 = false; }
            if (data.阵营 == Data.阵营 || !成立) { 成立 = false; }
            // Targets must be within 2 units of the bullet's height, and ground, 浮空 and 空中
            // collision types can all be hit.
            if (Mathf.Abs(Data.高度 - data.高度) >= 2 || !成立) { 成立 = false; }
            if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中") || !成立) { 成立 = false; }
            if (成立)
            {
                data.伤害(Data.攻击力, Data.攻击属性, gameObject, false);

                //击退
                var JT = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                JT.击退目标 = data.gameObject;
                JT.击退值 = Data.击退值;
                JT.击退衰减 = Data.击退衰减;
                JT.击退方向 = (data.transform.position - Data.transform.position).normalized;

                if (打击音效.Length > 0)
                {
                    var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                    var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);
                    Destroy(打击音效对象, 2);
                }

                // Each hit uses up one point, so a bullet spawned with 生命值 3 can hit three targets
                // before it stops.
                Data.生命值 -= 1;
            }
        }
    }

    void 动画结束(string type, EventObject eventObject)
    {
        Destroy(gameObject);
    }
}
