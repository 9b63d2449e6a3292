/*
 * Flies an arcing ice projectile and resolves its splash. Update spins it, applies gravity to
 * Data.高度 when 抛物线 is set and moves Data's transform. Flight ends, with 生命值 set to 0, when the
 * projectile hits the ground, rises past 1.2 × 最大高度 or touches an enemy at a similar height in
 * OnTriggerEnter2D. The following Update then applies knockback, slow, a chance of freeze and
 * distance-tiered damage to qualifying units once. It also lets the xg animation complete so that
 * 动画结束 destroys the object.
 */
using DragonBones;
using UnityEngine;

public class 行为_冰西瓜子弹Bxgzd : MonoBehaviour
{

    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject[] 冻结音效 = new GameObject[0];
    public GameObject 击退;
    public bool 抛物线 = true;
    public float 高度加速度 = 40f;
    public Zd子弹属性 Data;
    public UnityArmatureComponent Arm;
    /// <summary>
    /// Makes the splash run only once, even though 生命值 stays at 0 on later frames.
    /// </summary>
    private bool 击中 = false;

    private void Start()
    {
        Arm.animation.Play("xg");
        Arm.AddDBEventListener(EventObject.COMPLETE, new ListenerDelegate<EventObject>(动画结束));
    }

    private void OnDestroy()
    {
        // Destroying this object takes its parent with it.
        Destroy(transform.parent.gameObject);
    }

    private void Update()
    {
        if(Arm.animation.timeScale == 0)
        {
            // While the animation is paused, 生命周期 counts down.
            Data.生命周期 -= Time.deltaTime;
        }

        if (Data.生命值 > 0)
        {
            transform.Rotate(Vector3.back * Time.deltaTime * 400);
            if (抛物线)
            {
                // Gravity of 40 per second² bends the path; without 抛物线 the height changes
                // linearly.
                Data.高度速度 -= 高度加速度 * Time.deltaTime;
            }
            Data.高度 += Data.高度速度 * Time.deltaTime;
            if (Data.高度 < 0 || Data.高度 > Data.最大高度 * 1.2f)
            {
                Data.生命值 = 0;
            }
            Data.transform.Translate(Data.方向 * Data.速度 * Time.deltaTime);
        }
        else
        {
            // Forcing timeScale to 1 lets the animation reach COMPLETE, which calls 动画结束.
            Arm.animation.timeScale = 1f;
        }


        if (!击中)
        {
            if(Data.生命值 <= 0)
            {
                击中 = true;

                if (打击音效.Length != 0)
                {
                    int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);

                    Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
                }

                for (int i = 0; i < Game游戏属性.总单位.Count; i++)
                {
                    Zsx主属性 objectData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

                    // The splash covers units within 3 plus their 碰撞体积 of the parent, on top of
                    // 敌人判断's own distance and 2.2 height limits.
                    if (敌人判断(objectData) && Vector2.Distance(objectData.transform.position, transform.parent.position) < 3f + objectData.碰撞体积)
                    {
                        JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();

                        击退属性.击退目标 = objectData.gameObject;
                        击退属性.击退值 = Data.击退值;
                        击退属性.击退衰减 = Data.击退衰减;
                        击退属性.击退方向 = (objectData.transform.position - Data.transform.position).normalized;

                        // Range(1, 4) yields 1 to 3, so the freeze has a one-in-three chance; the
                        // slow of 4 always applies.
                        int 启动冻结 = UnityEngine.Random.Range(1, 4);
                        objectData.Buff_冰冻减速 = 4;

                        if(冻结音效.Length != 0)
                        {
                            int 音效 = UnityEngine.Random.Range(0, 冻结音效.Length);

                            Destroy(Instantiate(冻结音效[音效], transform.position, Quaternion.identity), 3);
                        }

                        if (启动冻结 == 2)
                        {
                            objectData.Buff_冻结 = 1;
                        }
                        
                        // Damage tiers by distance: under 0.75 plus 碰撞体积 deals full damage, under
                        // 2.5 half, otherwise 20%. E.g. attack 20, 碰撞体积 0.5, distance 2 gives 10.
                        if(敌人判断(objectData) && Vector2.Distance(objectData.transform.position, transform.parent.position) < 2.5f + objectData.碰撞体积)
                        {
                            if (敌人判断(objectData) && Vector2.Distance(objectData.transform.position, transform.parent.position) < 0.75f + objectData.碰撞体积)
                            {
                                objectData.伤害(Data.攻击力, Data.攻击属性, gameObject);
                            }
                            else
                            {
                                objectData.伤害(Data.攻击力 * 0.5f, Data.攻击属性, gameObject);
                            }
                        }
                        else
                        {
                            objectData.伤害(Data.攻击力 * 0.2f, Data.攻击属性, gameObject);
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            Zsx主属性 objectData = collision.transform.parent.GetComponent<Zsx主属性>();

            // Contact needs under 0.5 height difference and under 0.5 plus 碰撞体积 distance; it hands
            // off to the splash in the next Update.
            if (敌人判断(objectData) && Mathf.Abs(Data.高度 - objectData.高度) < 0.5f && Vector2.Distance(objectData.transform.position, transform.parent.position) < 0.5f + objectData.碰撞体积)
            {
                Data.生命值 = 0;
            }
        }
    }

    private bool 敌人判断(Zsx主属性 data)
    {
        bool 真假 = true;

        if (!(data.生命值 > 0) || !真假)
        {
            真假 = false;
        }

        if (data.阵营 == Data.阵营 || !真假)
        {
            真假 = false;
        }

        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" &&
            data.碰撞属性 != "空中" && data.碰撞属性 != "脑子" || !真假)
        {
            真假 = false;
        }

        if (!(Mathf.Abs(Data.高度 - data.高度) < 2.2f) || !真假)
        {
            真假 = false;
        }

        if (!(Vector2.Distance(data.transform.position, transform.parent.position) < 4 + data.碰撞体积) || !真假)
        {
            真假 = false;
        }

        return 真假;
    }

    private void 动画结束(string type, EventObject eventObject)
    {
        Destroy(gameObject);
    }
}
