/*
 * Drives a ranged unit that holds its target at a distance and fires pairs of walking mines at it.
 * Update runs death check, animation switch and animation speed, then, while alive, draw order,
 * cooldown, walk/stand/back-off choice, attack trigger and movement. Target search runs only on
 * the repeating timer set up in Awake. Data.状态机 carries each decision to 动画切换, and DragonBones
 * frame events complete the cycle: ATTACK spawns the mines, ATTACK_END returns to STAND, and DEATH
 * destroys the object. Speed is signed, and a negative value moves the unit away from its target.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;  // 引入DragonBones命名空间


public class 行为_自走雷机甲Zzljj : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[0];
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;  // 引用骨骼动画
    public float 视野 = 20f;  // 视野范围

    /// <summary>
    /// Stats handed to each spawned mine; 子弹攻击力 is multiplied by this unit's 攻击力比率 before it is
    /// written into the mine's 行为_自走雷Zzl.
    /// </summary>
    public float 子弹攻击力 = 15f;  // 子弹攻击力
    public float 子弹生命值 = 8f;  // 子弹生命值
    public float 子弹击退值 = 6f;  // 子弹击退值
    public float 子弹击退衰减 = 15f;  // 子弹击退衰减
    public GameObject 子弹;

    /// <summary>
    /// Cooldown timer that counts up to 攻击间隔上限. Starting at 0, the first shot waits the full
    /// interval, which is 5 s when both speed factors are 1.
    /// </summary>
    public float 攻击间隔 =0f;  // 攻击间隔
    public float 攻击间隔上限 = 5f;  // 攻击间隔上限
    public float 攻击距离 = 10f;  // 攻击范围
    public string 当前动画 = "";  // 当前动画状态
    public GameObject 击退;  // 存储击退预制件的引用
    /// <summary>
    /// Signed speed: positive moves toward the target and negative backs away, bounded by ±移动速度上限.
    /// </summary>
    public float 移动速度 = 0f;  // 移动速度
    public float 移动速度上限 = 1f;  // 移动速度上限
    public float 加速度 = 0.5f;  // 加速度

    // 当行为脚本实例被加载时调用
    private void Awake()
    {

        // Joins the shared unit list; the first search waits list count × 0.01 s and then repeats
        // every 0.5 s. No COMPLETE listener is added, so state changes come only from frame events
        // and this class's own checks.
        Game游戏属性.总单位.Add(this.gameObject);
        // 添加事件监听器
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }

    // 游戏启动时调用
    private void Start()
    {
    
    }

    // 每帧调用
    private void Update()
    {
        // Unlike the mine, this unit neither searches every frame nor drops its target in Update;
        // both happen in the timed 索敌.
        Data.当前移动速度 = 移动速度;

        死亡判断();
        动画切换();
        动画速度();

        if (Data.死亡 == false)
        {
            层次();
            攻击冷却();
            待机时移动();
            攻击判定();
            移动();
        }
    }
    private void 层次()
    {
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }
    /// <summary>
    /// Skipped while attacking, so the attack animation runs to its events. Otherwise it chooses by
    /// distance d: with 攻击距离 10 and target 碰撞体积 0.5, d = 12 walks, d = 9.5 stands and d = 8 backs
    /// off. The back-off test ignores the target's size.
    /// </summary>
    private void 待机时移动()
    {
        if (Data.状态机 != "ATTACK")
        {
            if (Data.允许移动)
            {
                Data.状态机 = "WALK";

                if (Data.目标 != null)
                {
                    Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                    if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
                    {
                        if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 - 1f)
                        {
                            Data.状态机 = "WALK_BACK";
                        }
                        else
                        {
                            Data.状态机 = "STAND";
                        }
                    }
                }
            }
        }
    }
    private void 死亡判断()
    {
        // 生命值小于等于0时判断为死亡，进入死亡状态
        if (Data.生命值 <= 0)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }

    /// <summary>
    /// Starts an animation only when the state changes. WALK_BACK reuses the walk animation, and
    /// integer Random.Range(1, 2) returns 1.
    /// </summary>
    private void 动画切换()
    {
        // 切换动画
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;

            switch (当前动画)
            {
                case "STAND": // 待机动画
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("stand", -1);
                                break;
                        }
                    }
                    break;
                case "WALK": // 走路
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("walk", -1);
                                break;
                        }
                    }
                    break;
                case "WALK_BACK": // 后退
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("walk", -1);
                                break;
                        }
                    }
                    break;
                case "ATTACK": // 攻击
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("attack", -1);
                                break;
                        }
                    }
                    break;
                case "DEATH": // 死亡动画
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("death", -1);
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK" || 当前动画 == "WALK_BACK")
        {
            // The factor 移动速度 / 移动速度上限 is negative while backing off, which makes timeScale
            // negative.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }

    /// <summary>
    /// Two passes update the signed speed. The first speeds up while walking and, outside
    /// WALK_BACK, decays a positive speed at twice 加速度. The second drives speed toward -移动速度上限
    /// during WALK_BACK and, outside WALK, decays a negative speed. With 加速度 0.5 and cap 1, walking
    /// from 0 to full takes 2 s, and backing off from 1 to -1 also takes 2 s.
    /// </summary>
    private void 移动()
    {
        if (当前动画 == "WALK")
        {
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else if (当前动画 != "WALK_BACK" && 移动速度 > 0)
        {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }

        if (当前动画 == "WALK_BACK")
        {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 移动速度上限 * -1)
            {
                移动速度 = 移动速度上限 * -1;
            }
        }
        else if (当前动画 != "WALK" && 移动速度 < 0)
        {
            移动速度 += 加速度 * Time.deltaTime * 2;
            if (移动速度 > 0)
            {
                移动速度 = 0;
            }
        }

        if (Data.目标)
        {
            if (Data.目标.transform.position.x > this.transform.position.x)
            {
                Data.方向 = +1;
            }
            else
            {
                Data.方向 = -1;
            }
            // Data.方向 × Mathf.Sign(Data.方向) is 1, so the sign of 移动速度 alone decides whether the
            // step goes toward or away from the target.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            if (Data.阵营 == 1) // 根据阵营设置方向
            {
                Data.方向 = +1;
            }
            else
            {
                Data.方向 = -1;
            }

            // Without a target, faction 1 moves toward +x and other factions toward -x.
            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0f) * Time.deltaTime, Space.World);
        }
    }

    /// <summary>
    /// The target is kept during an attack so the running shot still has one, though a closer valid
    /// unit can still replace it. Each accepted unit must be strictly closer than the current
    /// target, so the loop ends on the nearest.
    /// </summary>
    private void 索敌()
    {
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }

        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(data,true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    /// <summary>
    /// Fills at 全局速度 × 攻击速度 per second and stops once it reaches the cap; 攻击判定 resets it.
    /// </summary>
    private void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    /// <summary>
    /// Fires whenever the cooldown is full and any target exists. There is no range test beyond the
    /// 视野 check in 敌人判断, and the reset to 0 limits it to one attack per cooldown.
    /// </summary>
    private void 攻击判定()
    {
        if (攻击间隔 >= 攻击间隔上限)
        {
            if (Data.目标)
            {
                Data.状态机 = "ATTACK";
                攻击间隔 = 0f;
            }
        }
       
    }

    // 动画事件处理方法
    private void 事件(string type, EventObject eventObject)
    {
        // 检查事件名称并执行相应的动画  
        switch (eventObject.name)
        {
            // Raised by the attack animation. It spawns two mines 0.75 behind the facing side, one
            // 0.5 above and one 0.5 below centre (y + 0.5 - i for i = 0, 1). Each copies faction,
            // size and damage ratio and gets 子弹生命值 as its health.
            case "ATTACK": 
                for (int i = 0; i < 2; i++)
                {
                    GameObject 克隆 = Instantiate(子弹, new Vector2(this.transform.position.x - 0.75f * Data.方向, this.transform.position.y + 0.5f - i), Quaternion.identity);
                    Zsx主属性 data = 克隆.GetComponent<Zsx主属性>();
                    data.阵营 = Data.阵营;
                    data.生命值 = this.子弹生命值;
                    data.尺寸 = Data.尺寸;

                    // 获取子弹的行为组件并设置属性
                    行为_自走雷Zzl bulletBehavior = 克隆.GetComponent<行为_自走雷Zzl>();
                    data.攻击力比率 = Data.攻击力比率;
                    // A spawned prefab without 行为_自走雷Zzl keeps its own attack and knockback
                    // values.
                    if (bulletBehavior != null)
                    {
                        bulletBehavior.攻击力 = this.子弹攻击力 * Data.攻击力比率;
                        bulletBehavior.击退值 = this.子弹击退值;
                        bulletBehavior.击退衰减 = this.子弹击退衰减;
                    }
                    // The sound is chosen inside the loop, so one is spawned for each mine.
                    if (打击音效.Length != 0)
                    {
                        int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                        GameObject hit = Instantiate(打击音效[音效], this.transform.position, Quaternion.identity);
                        Destroy(hit, 2f);
                    }
                    
                }
                break;
            // Returns to STAND so that 待机时移动, which skips ATTACK, can run again.
            case "ATTACK_END": // 攻击结束
                Data.状态机 = "STAND";
                break;
            case "DEATH": // 死亡
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Uses the same test as the mine: alive, other faction, collision type 地面 or 浮空, within 视野
    /// plus own 碰撞体积, and, with 判断距离 set, strictly closer than the current target.
    /// </summary>
    private bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 判断 = true;

        if (data.生命值 <= 0)
        {
            判断 = false;
        }
        if (data.阵营 == Data.阵营)
        {
            判断 = false;
        }
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空")
        {
            判断 = false;
        }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积)
        {
            判断 = false;
        }
        if (Data.目标 & 判断距离)
        {
            if (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position))
            {
                判断 = false;
            }
        }

        return 判断;
    }
}
