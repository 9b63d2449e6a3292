/*
 * Drives a melee unit that walks to the nearest enemy, strikes it on a cooldown and builds stench
 * on living targets until it kills them. Update runs death check, animation switch and animation
 * speed, then, while alive, draw order, cooldown, walk/stand choice, attack trigger and movement.
 * The timed 索敌 started in Awake sets the target, and Data.状态机 carries the chosen state to 动画切换.
 * Damage, knockback and stench apply only when the attack animation raises its ATTACK frame event,
 * and ATTACK_END returns the unit to STAND.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;  // 引入DragonBones命名空间
public class 行为_臭臭僵尸Ccjs : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[0];
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;  // 引用骨骼动画
    public float 视野 = 20f;  // 视野范围
    public float 攻击力 = 10f;  // 每次攻击的伤害
    public float 击退值 = 4f;  // 击退值
    public float 击退衰减 = 15;  // 击退衰减
    /// <summary>
    /// Starts full at 1.25, so the first strike can begin as soon as a target is in reach;
    /// afterwards it refills at 全局速度 × 攻击速度 per second.
    /// </summary>
    public float 攻击间隔 = 1.25f;  // 攻击间隔
    public float 攻击间隔上限 = 1.25f;  // 攻击间隔上限
    public float 攻击距离 = 2f;  // 攻击范围
    public string 攻击属性 = "物理";  // 攻击属性
    public string 当前动画 = "";  // 当前动画状态
    public GameObject 击退;  // 存储击退预制件的引用
    /// <summary>
    /// Spawned on the target for 4 s at each stench hit; 毒死效果 is spawned for 3 s when the stench
    /// kills.
    /// </summary>
    public GameObject 臭气效果;  // 存储臭气效果预制件的引用
    public GameObject 毒死效果;  // 存储毒死效果预制件的引用
    /// <summary>
    /// Starts at rest; with 加速度 1 and cap 4, walking takes 4 s to reach full speed.
    /// </summary>
    public float 移动速度 = 0;  // 移动速度
    public float 移动速度上限 = 4;  // 移动速度上限
    public float 加速度 = 1f;  // 加速度

    // 当行为脚本实例被加载时调用
    private void Awake()
    {

        // Joins the shared unit list; the first target search waits list count × 0.01 s, then
        // repeats every 0.5 s.
        Game游戏属性.总单位.Add(this.gameObject);
        // 添加事件监听器
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        InvokeRepeating("索敌",Game游戏属性.总单位.Count *0.01f,0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }

    // 游戏启动时调用
    private void Start()
    {
        // Reach scales with unit size once, at start: 攻击距离 2 and 尺寸 1.5 give 3. Later size changes
        // do not rescale it.
        攻击距离 = 攻击距离 * Data.尺寸;
    }

    // 每帧调用
    private void Update()
    {
        // The death check comes before the animation switch, so DEATH starts in the frame health
        // reaches zero and the alive-only steps stop.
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
    /// Runs while neither walking nor attacking and picks WALK, or STAND when the target is within
    /// 攻击距离 plus its 碰撞体积. Once in WALK the unit keeps walking, even within reach, until 攻击判定 or
    /// death changes the state.
    /// </summary>
    private void 待机时移动()
    {
        
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";

            if (Data.目标 != null)
            {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
                {
                    Data.状态机 = "STAND";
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
                        // Integer Random.Range(1, 3) returns 1 or 2, choosing one of the two death
                        // animations with equal odds.
                        int jt = UnityEngine.Random.Range(1, 3);
                        switch (jt)
                        {
                            case 1:
                                Arm.animation.Play("death", -1);
                                break;
                            case 2:
                                Arm.animation.Play("death2", -1);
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
        if (当前动画 == "WALK")
        {
            // The walk rate scales with speed over the cap, so at a speed of 2 out of 4 it plays
            // at about half rate.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }
    
    /// <summary>
    /// Speeds up by 加速度 per second while walking and slows at twice that otherwise, clamped to
    /// 0..移动速度上限. The unit keeps drifting while standing or attacking until speed reaches 0.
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
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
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
            // Data.方向 × Mathf.Sign(Data.方向) equals 1, so each step heads straight at the target.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 *Data.全局速度* Data.移动速度 * Data.方向 * Time.deltaTime*Mathf.Sign(Data.方向), Space.World);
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

            this.transform.Translate(new Vector2(移动速度*Data.全局速度 * Data.移动速度 * Data.方向, 0f) * Time.deltaTime, Space.World);
        }
       
    }

    /// <summary>
    /// Drops the target unless attacking, then keeps the nearest valid unit, since each accepted
    /// one must be strictly closer than the current target. During an attack the old target stays
    /// unless a closer one appears.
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

    private void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    /// <summary>
    /// Starts a strike only when a target exists, the cooldown is full and the target lies within
    /// 攻击距离 plus its 碰撞体积; the timer then restarts from 0.
    /// </summary>
    private void 攻击判定()
    {
        
        if (Data.目标)
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            if (攻击间隔 >= 攻击间隔上限 )
            {
                if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
                {
                    Data.状态机 = "ATTACK";
                    攻击间隔 = 0f;
                }
            }
        }
    }

    // 动画事件处理方法
    private void 事件(string type, EventObject eventObject)
    {
        // 检查事件名称并执行相应的动画  
        switch (eventObject.name)
        {
            // Raised by the attack animation. Nothing happens if the target is gone or this unit
            // has died during the swing.
            case "ATTACK": // 攻击
                if (Data.目标)
                {
                    if (Data.生命值 > 0)
                    {
                        Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                        // Rechecks the target without the nearest test, so it must still be alive,
                        // hostile, of an accepted collision type and within 视野.
                        if (敌人判断(data,false))
                        {
                            // A hit lands out to 2.5 times the reach plus the target's size,
                            // so a target that backs off during the swing is still struck.
                            if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积)
                            {
                                data.伤害(this.攻击力 * Data.攻击力比率, this.攻击属性, this.gameObject, false);

                                // 创建击退效果
                                JT击退属性 击退属性 = Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                                击退属性.击退目标 = data.gameObject;
                                击退属性.击退值 = this.击退值;
                                击退属性.击退衰减 = this.击退衰减;
                                击退属性.击退方向 = (data.transform.position - this.transform.position).normalized;
                                // The sound plays only when a hit lands.
                                if (打击音效.Length != 0)
                                {
                                    int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                                    GameObject hit = Instantiate(打击音效[音效], this.transform.position, Quaternion.identity);
                                    Destroy(hit, 2f);
                                }
                                
                            }
                        }

                        // 生命值大于0且为生物类型的情况下，创建臭气效果，并增加目标的Buff_臭气值
                        if (Data.目标.GetComponent<Zsx主属性>().生命值 > 0 && Data.目标.GetComponent<Zsx主属性>().生物属性 == "生物")
                        {
                            // The stench step runs separately from the hit test, so a living 生物
                            // target gains stench even when it is out of striking distance. Health
                            // is read again here, so a hit that already killed the target skips
                            // this step.
                            GameObject ccxg = Instantiate(臭气效果, Data.目标.transform.position, Quaternion.identity);
                            Destroy(ccxg, 4f);
                            // Each strike adds 3 stench, and at 体型 × 8 the target dies outright.
                            // With 体型 1 the limit is 8, so the third strike (9) kills; with 体型 2
                            // the limit is 16, which takes six strikes (18).
                            Data.目标.GetComponent<Zsx主属性>().Buff_臭气 += 3f;

                            if (Data.目标.GetComponent<Zsx主属性>().Buff_臭气 >= Data.目标.GetComponent<Zsx主属性>().体型 * 8)
                            {
                                GameObject dhxg = Instantiate(毒死效果, Data.目标.transform.position, Quaternion.identity);
                                Destroy(dhxg, 3f);
                                Data.目标.GetComponent<Zsx主属性>().生命值 = 0;
                            }
                        }

                    }
                }
                break;

            // Returns to STAND so that 待机时移动 can choose again.
            case "ATTACK_END": // 攻击结束
                Data.状态机 = "STAND";
                break;
            // Frame event in the death animation; destroying the object runs OnDestroy, which
            // removes it from the unit list.
            case "DEATH": // 死亡
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Starts true and lets each failed test make it false: the unit must be alive, of another
    /// faction, within 视野 plus own 碰撞体积, and, with 判断距离 set, strictly closer than the current
    /// target.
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
        // Besides 地面 and 浮空, this check also accepts the 脑子 collision type.
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空"&& data.碰撞属性 != "脑子")
        {
            判断 = false;
        }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积)
        {
            判断 = false;
        }
        // The non-short-circuit & evaluates both sides, and the target's Unity bool conversion is
        // false when it is null or destroyed.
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
