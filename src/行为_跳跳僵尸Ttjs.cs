/*
 * Drives one melee jumping unit that walks toward the nearest suitable enemy and starts an attack
 * whenever its cooldown is ready. It rises and falls under frame-event control, and its ATTACK
 * event damages and knocks back every enemy in a radius. Update first integrates jump height, then
 * runs the same sequence of death check, clip sync, playback speed and alive-only steps. Height
 * decides whether the unit counts as ground or air in Data.碰撞属性, which enemy checks read. Awake
 * and OnDestroy keep the shared list Game游戏属性.总单位 current, and it is scanned both for targets and
 * for splash victims.
 */
using DragonBones;//使用骨骼动画脚本
using UnityEngine;
using UnityEngine.UI;//需要UI界面的时候，就加上这一句话
public class 行为_跳跳僵尸Ttjs : MonoBehaviour
{
    private void Awake()
    {
        Game游戏属性.总单位.Add(gameObject);//把此物体加入到总物体数里
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件); //骨骼动画事件监听
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()//销毁此物体时
    {
        Game游戏属性.总单位.Remove(gameObject);//把此物体从总物体数里移除
    }

    private void Start()
    {
        // Attack reach grows with body size, so 3 at 尺寸 1.5 becomes 4.5; this runs once, so later
        // size changes do not apply.
        攻击距离 *= Data.尺寸;
    }

    // Update is called once per frame
    void Update()
    {
        // Any freeze value set on this unit is cleared at the start of every frame.
        Data.Buff_冻结 = 0;
        if (Data.死亡)
        {
            跳起 = false;
        }
        if (跳起)
        {
            // While 跳起 holds, vertical speed grows by 12 per second; otherwise gravity removes 25
            // per second. Half a second of thrust from rest reaches 6, lifting the unit about 1.5
            // at unit speed factors.
            高度加速度 += 12 * Time.deltaTime;
        }
        else
        {
            高度加速度 -= 25 * Time.deltaTime;
        }
        Data.高度 += 高度加速度 * Data.攻击速度*Data.全局速度 * Time.deltaTime ;
        // Height is clamped at the ground, but 高度加速度 keeps sinking while grounded, which is why
        // ATTACK_UP zeroes it before a jump.
        if (Data.高度 < 0)
        {
            Data.高度 = 0;
        }
        // Publishes the current speed so other code can read it from Data.
        Data.当前移动速度 = 移动速度;
        死亡判断();
        动画切换();
        动画速度();
        if (!Data.死亡)
        {
            层次();
            攻击冷却();
            待机时移动();
            攻击判定();
            移动();
        }
    }
    void 层次()
    {//按y轴坐标从高到低，显示父物体的前后顺序
        this.Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    public bool 跳起;
    public string 当前动画 = "";
    public float 移动速度上限 = 4;
    public float 加速度 = 2;
    void 待机时移动()
    {
        // Any state other than the two attack states becomes WALK when moving is allowed; this
        // unit has no stand-off or back-off logic.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_RUN" && Data.允许移动)
        {
            Data.状态机 = "WALK";
        }
    }
    void 死亡判断()
    {
        if (Data.生命值 <= 0)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }

    void 动画切换()
    {
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand", -1);
                    }
                    break;
                case "WALK":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("walk", -1);
                    }
                    break;
                case "ATTACK":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack", -1);
                    }
                    break;
                case "DEATH":
                    switch (Random.Range(1, 3))
                    {
                        case 1:
                            Arm.animation.Play("death", -1);
                            break;
                        case 2:
                            Arm.animation.Play("death2", -1);
                            break;
                    }
                    break;
            }
        }
    }
    void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            // Attack playback runs at 0.8 of the attack-speed rate, jittered by 0.9–1.1 each
            // frame.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f) * 0.8f;
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }

    public Vector2 移动方向;
    public float 移动速度;
    void 移动()
    {
        // Speed builds during both WALK and ATTACK, so the unit keeps advancing through its jump.
        // With 加速度 2 it reaches the cap of 4 after two seconds, and other states brake at eight
        // times that rate, stopping from 4 in 0.25 s.
        if (当前动画 == "WALK" || 当前动画 == "ATTACK")
        {
            if (Data.允许移动)
            {
                移动速度 += 加速度 * Time.deltaTime;
                if (移动速度 > 移动速度上限)
                {
                    移动速度 = 移动速度上限;
                }
            }
        }
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 8;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }
        // Above height 0.2 the unit counts as airborne and moves to layer 11; enemy checks that
        // accept only ground or floating units skip it while it is up.
        if (Data.高度 >=0.2f)
        {
            Data.碰撞属性 = "空中";
            this.gameObject.layer = 11;
        }
        else
        {
            Data.碰撞属性 = "地面";
            this.gameObject.layer = 8;
        }
        if (!Data.死亡)
        {
            if (Data.目标)
            {
                // Lerping with deltaTime turns the heading gradually, about 2% of the way per
                // frame at 50 frames per second, so the unit curves toward a moving target rather
                // than snapping to it.
                移动方向 = Vector2.Lerp(移动方向, Data.目标.transform.position - this.transform.position, Time.deltaTime);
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
                移动方向 = Vector2.Lerp(移动方向, new Vector2(Data.方向, 0),Time.deltaTime);
            }
            // Facing follows the smoothed heading, not the target's position.
            if (移动方向.x > 0)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }
        
        // 方向 is ±1, so 方向 times its sign is 1; a zero heading normalizes to zero and the unit does
        // not move.
        this.transform.Translate((移动方向).normalized * 移动速度 *Data.全局速度 *Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
    }
    void 索敌()//索敌，待机时
    {
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(data, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    public GameObject 击退;

    #region 攻击部分
    public GameObject[] 打击音效 = new GameObject[0];
    public float 视野 = 20;
    public float 攻击力 = 15;

    public float 击退值 = 7;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 2;
    public float 攻击间隔上限 = 2;
    public float 攻击距离 = 3;
    public string 攻击属性 = "物理";
    public float 最大高度 = 2.5f;
    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        if (Data.目标)
        {

            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            
            
            // The attack starts as soon as the cooldown is full, at any distance.
            if (攻击间隔 >= 攻击间隔上限)
            {
                Data.状态机 = "ATTACK";
                攻击间隔 = 0;
            }
           
        }
    }
    public float 高度加速度;
    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                // One hit sound plays when the event fires, and another plays for each enemy
                // struck.
                if (打击音效.Length > 0)
                {
                    int i = Random.Range(0, 打击音效.Length);
                    Destroy(Instantiate(打击音效[i], transform.position, Quaternion.identity), 2);
                }
                for (int j = 0; j < Game游戏属性.总单位.Count; j++)
                {
                    Zsx主属性 data = Game游戏属性.总单位[j].GetComponent<Zsx主属性>();
                    // Passing false skips the nearer-than-target test, so every eligible enemy in
                    // the outer radius is hit. Example: 攻击距离 3 and a victim 碰撞体积 of 0.5 give full
                    // damage below 3.2 and 40% below 5.3, so 15 becomes 6 before 攻击力比率.
                    if (敌人判断(data, false) &&Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 1.6f + data.碰撞体积)
                    {
                        if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 0.9f + data.碰撞体积)
                        {
                            data.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);
                        }
                        else
                        {
                            data.伤害(攻击力 * Data.攻击力比率 *0.4f, 攻击属性, gameObject, false);
                        }
                        // Each victim gets its own knockback object, pushing it along the line
                        // from this unit to it.
                        JT击退属性 击退属性 = Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                        击退属性.击退目标  = data.gameObject;
                        击退属性.击退值 = 击退值;
                        击退属性.击退衰减 = 击退衰减;
                        击退属性.击退方向 = (data.transform.position - transform.position).normalized;
                        if (打击音效.Length > 0)
                        {
                            int i = Random.Range(0, 打击音效.Length);
                            Destroy(Instantiate(打击音效[i], transform.position, Quaternion.identity), 2);
                        }
                    }
                }
                break;
            case "ATTACK_UP":
                // Zeroing vertical speed first makes each jump start from rest instead of from the
                // fall speed built up on the ground.
                高度加速度 = 0;
                跳起 = true;
                break;
            case "ATTACK_DOWN":
                // Thrust stops, and gravity brings the unit down over the following frames.
                跳起 = false;
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    /// <summary>
    /// Besides the dead, same-faction and range tests, this check accepts only ground or floating
    /// units, so airborne ones are never chosen or splashed.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 可行 = true;
        if (!(data.生命值 > 0)  && 可行)
        {
            可行 = false;
        }
        if (data.阵营 == Data.阵营 && 可行)
        {
            可行 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") && 可行)
        {
            可行 = false;
        }
        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) && 可行)
        {
            可行 = false;
        }
        // While cooling down and not attacking, it refuses enemies within 2 plus this unit's 碰撞体积,
        // so it favors targets at jumping distance; with 碰撞体积 0.5, anything at 2.5 or closer is
        // skipped.
        if (攻击间隔 < 攻击间隔上限 && Data.状态机 != "ATTACK")
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) > 2 + Data.碰撞体积) && 可行)
            {
                可行 = false;
            }
        }
        if (Data.目标 && 判断距离)
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position)) && 可行)
            {
                可行 = false;
            }
        }
        return 可行;
    }
    #endregion

    /// <summary>
    /// Shared unit state; this script writes 高度, 碰撞属性, 方向 and 当前移动速度 into it every frame.
    /// </summary>
    public Zsx主属性 Data;
    /// <summary>
    /// Armature whose ATTACK_UP, ATTACK_DOWN and ATTACK frame events time the jump and the hit.
    /// </summary>
    public DragonBones.UnityArmatureComponent Arm;
}
