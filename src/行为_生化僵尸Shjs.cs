/*
 * Drives one melee zombie unit: each frame it settles health and fall state, plays the animation
 * that matches the state string in Data.状态机, and, while alive, steps and sorts the unit, cools the
 * attack down, picks walk or stand, starts attacks and moves toward its target. A timed search
 * every half second picks the nearest valid enemy from the shared unit list in Game游戏属性.总单位. Hits,
 * recovery from a fall and final removal are driven by DragonBones frame events, so damage lands
 * on the animation frame, not when the attack state is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
public class 行为_生化僵尸Shjs : MonoBehaviour
{
    private void Awake()
    {
        Game游戏属性.总单位.Add(gameObject);
        // Frame events from the armature are the only path that deals damage, ends an attack,
        // revives after a fall and destroys the unit.
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The start delay grows with the unit count to spread searches across frames, for example
        // the 30th unit starts after 0.3 s and then searches every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }
    private void Start()
    {
        gameObject.tag = "生化僵尸";
        // Reach is scaled by unit size once, so later size changes do not affect it.
        攻击距离 *= Data.尺寸;
    }
    void Update()
    {
        Data.当前移动速度 = 移动速度;
        // Health is settled before the animation switch so a fall or death plays in the same frame
        // it happens.
        死亡判断();

        动画切换();

        动画速度();
        if (Data.死亡 == false)
        {
            层次();
            攻击冷却();
            待机时移动();
            // The attack check runs after the walk or stand choice so an ATTACK state set here
            // wins for this frame.
            攻击判定();
            移动();
        }
    }

    void 层次()
    {
        // Lower and further-left units get a higher order and draw in front, for example y=1.5,
        // x=2 gives -(1500+200) = -1700.
        Arm.sortingOrder = -1 * (int)(transform.position.y * 1000f + transform.position.x * 100f);
    }

    void 待机时移动()
    {
        // A fall sets 允许移动 to false in 动画速度, which keeps the unit from walking out of the fall
        // animation.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "DEATH" && Data.允许移动 == true)
        {
            Data.状态机 = "WALK";
            if (Data.目标 != null)
            {
                Zsx主属性 目标状态 = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(目标状态.transform.position, transform.position) < 攻击距离 + 目标状态.碰撞体积)
                {
                    Data.状态机 = "STAND";
                }
            }
        }
    }

    /// <summary>
    /// 尸体生命值 is the revive pool. Each lethal hit spends 1 and sets health to exactly 1, which marks
    /// the fall state. With the default of 4, the unit can fall four times before health stays at 0
    /// and it dies for good; a lethal hit with less than 1 left in the pool kills it.
    /// </summary>
    void 死亡判断()
    {
        if (Data.死亡)
        {
            尸体生命值 = 0f;
        }
        if (Data.生命值 <= 0f && 尸体生命值 >= 1f)
        {
            Data.生命值 = 1f;
            尸体生命值 -= 1f;
        }
        // Health of exactly 1 is the fall marker; the DEATH animation event later restores full
        // health.
        if (Data.生命值 == 1f)
        {
            Data.状态机 = "DEATH";
        }
        if (Data.生命值 <= 0f)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATHS";
        }
        // While standing with health above 1, the pool refills at 0.1 per second, so one spent
        // fall returns in about 10 seconds.
        if (尸体生命值 > 0f && Data.生命值 > 1f && 尸体生命值 < 4f)
        {
            尸体生命值 += 0.1f * Time.deltaTime;
        }
    }

    void 动画切换()
    {
        if (当前动画 != Data.状态机) //判断当前动画名称与状态机是否一致
        {
            当前动画 = Data.状态机; //把当前动画名称切换为状态机
            switch (当前动画)
            {
                case "STAND":
                    {
                        // The int overload of Random.Range excludes the upper bound, so dice is 1
                        // every time and the clip always plays.
                        int dice = Random.Range(1, 2); //动画类型变化
                        if (dice == 1)
                        {
                            Arm.animation.Play("stand");
                        }
                        break;
                    }
                case "WALK":
                    {
                        int dice = Random.Range(1, 2); //动画类型变化
                        if (dice == 1)
                        {
                            Arm.animation.Play("walk");
                        }
                        break;
                    }
                case "ATTACK":
                    {
                        int dice = Random.Range(1, 2); //动画类型变化
                        if (dice == 1)
                        {
                            Arm.animation.Play("attack");
                        }
                        break;
                    }
                case "DEATH":
                    {
                        int dice = Random.Range(1, 2); //动画类型变化
                        if (dice == 1)
                        {
                            Arm.animation.Play("death");
                        }
                        break;
                    }
                case "DEATHS":
                    {
                        int dice = Random.Range(1, 2); //动画类型变化
                        if (dice == 1)
                        {
                            Arm.animation.Play("deaths");
                        }
                        break;
                    }
            }
        }
    }

    void 动画速度()//动画速度
    {
        if (当前动画 == "ATTACK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATHS")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "DEATH")
        {
            Arm.animation.timeScale = 1f * Random.Range(0.9f, 1.1f);
            // Movement stays blocked for the whole fall and is released on the first frame with
            // any other animation.
            Data.允许移动 = false;
        }
        else
        {
            Data.允许移动 = true;
        }
        if (当前动画 == "WALK")
        {
            // Walk playback follows the current speed fraction, so at 1.5 of a 3 cap the walk
            // plays at half rate.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.9f, 1.1f);
        }
    }

    void 移动()
    {
        if (当前动画 == "WALK")
        {
            // Speed rises at 加速度 per second in WALK and falls twice as fast otherwise, so with
            // defaults reaching 3 takes 3 s and stopping takes 1.5 s.
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 2f;
            if (移动速度 < 0f)
            {
                移动速度 = 0f;
            }
        }
        if (Data.目标)
        {
            if (Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // 方向 is multiplied by its own sign, so the factor is positive and the step always
            // points toward the target whichever side it is on.
            transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            if (Data.阵营 == 1)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // Without a target the unit walks straight along x, right for 阵营 1 and left for every
            // other 阵营.
            transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0f) * Time.deltaTime, Space.World);
        }
    }

    void 索敌()
    {
        if (Data.状态机 != "ATTACK")
        {
            // The target is kept during an attack so the swing in progress keeps its victim.
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 单位 = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // With the target cleared, the first valid unit becomes the target and later ones
            // replace it only if closer, so the nearest enemy in sight wins.
            if (敌人判断(单位, true) == true)
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // Global and attack speed both scale the cooldown; at a combined factor of 2 the 1 s
            // default recharges in 0.5 s.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    void 攻击判定()
    {
        if (Data.目标 != null && Data.状态机 != "DEATH")
        {
            Zsx主属性 目标状态 = Data.目标.GetComponent<Zsx主属性>();
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(目标状态.transform.position, transform.position) < 攻击距离 + 目标状态.碰撞体积)
            {
                Data.状态机 = "ATTACK";
                // Resetting to 0 starts the next cooldown when the swing begins, not when it
                // lands.
                攻击间隔 = 0f;
            }
        }
    }
    void 事件(string type, EventObject eventObject)//动画事件
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                {
                    if (Data.目标 != null && Data.生命值 > 0f)
                    {
                        Zsx主属性 目标状态 = Data.目标.GetComponent<Zsx主属性>();
                        // The hit lands within 2.5 times the start range plus the target's
                        // size, so a target that steps back slightly during the swing is still
                        // hit.
                        if (敌人判断(目标状态, false) == true && Vector2.Distance(目标状态.transform.position, transform.position) < 攻击距离 * 2.5f + 目标状态.碰撞体积)
                        {
                            目标状态.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);
                            // A separate knockback object is spawned per hit and pushes the target
                            // along the line from this unit to it.
                            JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                            击退属性.击退目标 = 目标状态.gameObject;
                            击退属性.击退值 = 击退值;
                            击退属性.击退衰减 = 击退衰减;
                            击退属性.击退方向 = (目标状态.transform.position - transform.position).normalized;
                            if (打击音效.Length > 0)
                            {
                                int 音效 = Random.Range(0, 打击音效.Length);
                                // Each sound object is removed after 2 seconds.
                                Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2f);
                            }
                        }
                    }
                    break;
                }
            case "ATTACK_END":
                {
                    Data.状态机 = "STAND";
                    break;
                }
            case "DEATH":
                {
                    Data.状态机 = "STAND";
                    // The end of the fall animation brings the unit back at full health.
                    Data.生命值 = Data.生命值上限;
                    break;
                }
            case "DEATHS":
                {
                    Destroy(gameObject);
                    break;
                }
        }
    }

    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        // The chained checks act as a logical AND: once 可行 is false, every later branch keeps it
        // false.
        bool 可行 = true;
        if (data.生命值 <= 0 && 可行 == true)
        {
            可行 = false;
        }
        if (data.阵营 == Data.阵营 && 可行 == true)
        {
            可行 = false;
        }
        if ((data.碰撞属性 == "地面" || data.碰撞属性 == "浮空" || data.碰撞属性 == "脑子") && 可行 == true)
        {
            可行 = true;
        }
        else
        {
            可行 = false;
        }
        // Sight range is widened by this unit's own 碰撞体积, not the target's.
        if (Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积 && 可行 == true)
        {
            可行 = true;
        }
        else
        {
            可行 = false;
        }
        // The closer-than-current rule only applies during the search; the hit check passes false
        // so distance to the current target is not compared.
        if (Data.目标 && 判断距离 == true)
        {
            if (Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position) && 可行 == true)
            {
                可行 = true;
            }
            else
            {
                可行 = false;
            }
        }
        return 可行;
    }

    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public GameObject 击退;
    public GameObject[] 打击音效 = new GameObject[0];
    /// <summary>
    /// 攻击间隔 starts equal to its cap, so the first attack needs no wait, and 尸体生命值 of 4 is the full
    /// revive pool.
    /// </summary>
    public float 视野 = 20f, 攻击力 = 12f, 击退值 = 4f, 击退衰减 = 15f, 攻击间隔 = 1, 攻击间隔上限 = 1f, 攻击距离 = 2f, 尸体生命值 = 4, 移动速度 = 0;
    public string 攻击属性 = "物理";
    public string 当前动画 = "";
    public float 移动速度上限 = 3, 加速度 = 1;
}
