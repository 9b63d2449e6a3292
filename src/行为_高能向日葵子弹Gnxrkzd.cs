/*
 * Handles hits for a spawned 子弹 body: each trigger contact with a unit that passes 敌人判断 deals
 * damage, weakens later hits, spawns a knockback object and may play a sound. The body is
 * destroyed when its armature animation completes, and its OnDestroy also removes the parent
 * object.
 */
using UnityEngine;
using DragonBones;

public class 行为_高能向日葵子弹Gnxrkzd : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 击退;
    public Zd子弹属性 Data;
    public UnityArmatureComponent Arm;

    void Start()
    {
        Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
    }

    private void OnDestroy()//自我销毁
    {
        Destroy(transform.parent.gameObject);
    }

    void Update()
    {

    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Expects the collider to sit on a child of the unit that holds Zsx主属性.
        Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
        if (敌人判断(data))
        {
            data.伤害(Data.攻击力, Data.攻击属性, gameObject, false);
            // Each hit weakens the next, e.g. 90, then 72, then 57.6.
            Data.攻击力 = Data.攻击力 * 0.8f;//衰减
            JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
            击退属性.击退目标 = data.gameObject;
            击退属性.击退值 = Data.击退值;
            击退属性.击退衰减 = Data.击退衰减;
            // Pushes away from the bullet's Data object toward the hit unit.
            击退属性.击退方向 = (data.transform.position - Data.transform.position).normalized;
            if (打击音效.Length > 0)
            {
                int 随机数 = Random.Range(0, 打击音效.Length);
                Destroy(Instantiate(打击音效[随机数], transform.position, Quaternion.identity), 2);
            }
        }
    }

    bool 敌人判断(Zsx主属性 data)
    {
        bool 可行 = true;
        if ((data.生命值 <= 0) || 可行 == false)
        {
            可行 = false;
        }
        if (data.阵营 == Data.阵营 || 可行 == false)
        {
            可行 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中" && data.碰撞属性 != "脑子") || 可行 == false)
        {
            可行 = false;
        }
        // Only units below height 1 are hit; this accepts more collision types than the plant's
        // own search, including 空中 and 脑子.
        if (data.高度 >= 1 || 可行 == false)
        {
            可行 = false;
        }
        return 可行;
    }



    /// <summary>
    /// Fires on COMPLETE, so the bullet lasts one animation run; destroying it also destroys its
    /// parent through OnDestroy.
    /// </summary>
    void 动画结束(string type, EventObject eventObject)
    {
        Destroy(gameObject);
    }
}
