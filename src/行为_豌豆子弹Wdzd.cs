/*
 * Moves a projectile and applies its hits, using the values held in Data (Zd子弹属性). Each frame it
 * moves Data's transform along 方向 × 速度, integrates 高度, and kills the projectile when its height
 * leaves 0 to 1.2 × 最大高度 or its lifetime runs out. A dead projectile's animation resumes at
 * timeScale 1, and completing it destroys this object, whose OnDestroy then destroys the parent as
 * well.
 */
using DragonBones;
using UnityEngine;

public class 行为_豌豆子弹Wdzd : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 击退;
    public Zd子弹属性 Data;
    public UnityArmatureComponent Arm;
    /// <summary>
    /// Ensures the impact sound plays only once.
    /// </summary>
    private bool 击中;

    void Start()
    {
        Arm.animation.Play("wd", -1);
        Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
    }
    private void OnDestroy()
    {
        // Destroying this object also takes down its parent, removing the whole projectile.
        Destroy(transform.parent.gameObject);
    }
    void Update()
    {
        // Lifetime counts down only while the animation is paused at timeScale 0.
        if (Arm.animation.timeScale == 0)
        {
            Data.生命周期 -= Time.deltaTime;
        }
        if (Data.生命周期 <= 0)
        {
            Data.生命值 = 0;
        }
        if (Data.生命值 > 0)
        {
            Data.高度 += Data.高度速度 * Time.deltaTime;
            // For example, 最大高度 20 allows heights up to 24.
            if (Data.高度 < 0 || Data.高度 > Data.最大高度*1.2f)
            {
                Data.生命值 = 0;
            }
            Data.transform.Translate(Data.方向 * Data.速度 * Time.deltaTime);
        }  
        else
        {
            // Resuming the animation lets it run to COMPLETE, which calls 动画结束.
            Arm.animation.timeScale = 1;
        }
        if (Data.生命值 <= 0 && !击中)
        {
            击中 = true;
            if (打击音效.Length != 0)
            {
                int i = UnityEngine.Random.Range(0, 打击音效.Length);
                GameObject go = Instantiate(打击音效[i], transform.position, Quaternion.identity);
                Destroy(go, 2);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            // The hit collider's parent is expected to carry Zsx主属性.
            Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
            bool 结果 = true;
            if (!(data.生命值 > 0))
            {
                结果 = false;
            }
            if (data.阵营 == Data.阵营 || !结果)
            {
                结果 = false;
            }
            // Height must be within 2 of the target's height.
            if (!(Mathf.Abs(Data.高度 - data.高度) < 2) || !结果)
            {
                结果 = false;
            }
            if (!(data.碰撞属性 == "地面" || data.碰撞属性 == "浮空" || data.碰撞属性 == "空中") || !结果)
            {
                结果 = false;
            }
            if (结果)
            {
                data.伤害(Data.攻击力, Data.攻击属性, gameObject, false);
                GameObject 克隆 = Instantiate(击退, transform.position, Quaternion.identity);
                JT击退属性 属性 = 克隆.GetComponent<JT击退属性>();
                属性.击退目标 = data.gameObject;
                属性.击退值 = Data.击退值;
                属性.击退衰减 = Data.击退衰减;
                属性.击退方向 = (data.transform.position - Data.transform.position).normalized;
                // Each hit costs one health and cuts damage by 40%: starting at 20 with 3 health,
                // the hits deal 20, 12 and 7.2, then the projectile stops.
                Data.生命值 -= 1;
                Data.攻击力 *= 0.6f;
            }
        }
    }
    private void 动画结束(string type, EventObject eventObject)
    {
        Destroy(gameObject);
    }
}
