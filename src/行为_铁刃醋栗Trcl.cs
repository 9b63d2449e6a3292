/*
 * Drives one melee plant unit each frame through a string state machine kept in Data.状态机. Update
 * checks for death, matches the DragonBones clip to the state and sets playback speed; while the
 * unit is alive it then updates sorting, cooldown, idle walking, attack checks and movement. A
 * repeating 索敌 scan picks the nearest valid enemy from the shared Game游戏属性.总单位 list, which Awake
 * and OnDestroy keep current. A charging strike deals doubled damage at once in 攻击判定, while a
 * normal strike waits for the animation's ATTACK frame event; both spawn a knockback object and a
 * random hit sound.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
public class 行为_铁刃醋栗Trcl : MonoBehaviour
{

    private void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_铁刃醋栗Trcl");
        Data.callAndroidPlayAd("ShowFullScreen2");
        // Registering here lets every other unit's scan find this one; OnDestroy removes it again.
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The first scan waits 0.01 s per registered unit, so with 30 units it starts at 0.3 s,
        // which staggers units created together; after that it repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }
    void Start()
    {
        // Reach is scaled once by size, e.g. 2 × 1.5 = 3, and the 2.5× reach in 事件 builds on this
        // scaled value.
        攻击距离 = 攻击距离 * Data.尺寸;
    }
    void Update()
    {
        Data.当前移动速度 = 移动速度;
        // 死亡判断 runs before 动画切换 so the DEATH clip starts in the same frame that health reaches
        // zero.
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
    void 层次()
    {
        // Lower and further-left units get a higher order and draw in front: at (3, 2) the order
        // is -2000 - 300 = -2300, and at (3, 1) it is -1300.
        Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    void 待机时移动()
    {
        // Returns the unit to WALK from STAND, for example after ATTACK_END, as soon as it may
        // move; attack states are left alone so their clips can finish.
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
        // The clip restarts only when the state string changes, so setting the same state every
        // frame does not replay it.
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    // Integer Random.Range excludes its upper bound, so Range(1, 2) always returns
                    // 1 and the clip always plays.
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand");
                    }
                    break;
                case "WALK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("walk");
                    }
                    break;
                case "ATTACK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack");
                    }
                    break;
                case "ATTACK_RUN":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack_run");
                    }
                    break;
                case "DEATH":
                    // Range(1, 3) returns 1 or 2, choosing evenly between the two death clips.
                    int 死亡动画类型 = UnityEngine.Random.Range(1, 3);
                    if (死亡动画类型 == 1)
                    {
                        Arm.animation.Play("death");
                    }
                    else if (死亡动画类型 == 2)
                    {
                        Arm.animation.Play("death2");
                    }
                    break;
            }

        }
    }
    void 动画速度()
    {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_RUN")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // At half speed (3.5 of 7), walk playback is 全局速度 × 移动速度 × 0.5 × about 2.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 2;
        }

    }
    void 移动()
    {
        if (当前动画 == "WALK" || 当前动画 == "ATTACK" || 当前动画 == "ATTACK_RUN")
        {
            if (Data.允许移动)
            {
                // Speed grows by 加速度 per second up to the cap, so from rest it takes 7 s to reach
                // 7; attacking states keep accelerating too.
                移动速度 += 加速度 * Time.deltaTime;
                if (移动速度 > 移动速度上限)
                {
                    移动速度 = 移动速度上限;
                }
            }
        }
        else
        {
            // Braking is eight times faster than accelerating, so from 7 the unit stops in 7/8 s.
            移动速度 -= 加速度 * Time.deltaTime * 8;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }



        if (Data.死亡 == false)
        {
            if (Data.目标)
            {
                // A Lerp by deltaTime turns the heading gradually instead of snapping it; the
                // Translate below normalises it.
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
                移动方向 = Vector2.Lerp(移动方向, new Vector2(Data.方向, 0), Time.deltaTime);
            }

            if (移动方向.x > 0)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }


        // Data.方向 times its own sign is 1 for ±1, so facing cancels out and movement follows 移动方向
        // alone; a zero heading normalises to zero and the unit stays put.
        this.transform.Translate(移动方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
    }


    void 索敌()
    {
        // During ATTACK the current target is kept and can only be replaced by a strictly closer
        // one; otherwise the scan starts empty.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        for (int a = 0; a < Game游戏属性.总单位.Count; a = a + 1)
        {
            Zsx主属性 单位 = Game游戏属性.总单位[a].GetComponent<Zsx主属性>();
            // With 判断距离 true, each accepted unit must be closer than the current Data.目标, so after
            // the loop the target is the nearest unit that passes.
            if (敌人判断(单位, true) == true)
            {
                Data.目标 = Game游戏属性.总单位[a];
            }
        }
    }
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
            Zsx主属性 目标 = Data.目标.GetComponent<Zsx主属性>();
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(目标.transform.position, this.transform.position) < 攻击距离 + 目标.碰撞体积)
            {

                // Above 60% of top speed (4.2 of 7) the unit charges and deals twice 攻击力 right
                // here; slower units enter ATTACK and strike on the frame event instead.
                if (移动速度 > 移动速度上限 * 0.6f)
                {
                    Data.状态机 = "ATTACK_RUN";

                    if (Data.目标)
                    {
                        if (Data.生命值 > 0 && 敌人判断(目标, false))
                        {

                            目标.伤害(攻击力 * Data.攻击力比率 * 2, 攻击属性, this.gameObject, false);
                            JT击退属性 击退属性 = Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                            击退属性.击退目标 = 目标.gameObject;
                            击退属性.击退值 = 击退值;
                            击退属性.击退衰减 = 击退衰减;
                            击退属性.击退方向 = (目标.transform.position - this.transform.position).normalized;
                            if (打击音效.Length > 0)
                            {
                                int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                                // A random hit sound is spawned and destroyed after 2 s; an empty
                                // 打击音效 array skips this.
                                Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                            }

                        }
                    }
                }
                else
                {
                    Data.状态机 = "ATTACK";
                }
                攻击间隔 = 0;
            }
        }
    }
    void 事件(string type, EventObject eventObject)
    {
        // Frame events are matched by name; DEATH destroys the object, and OnDestroy then takes it
        // out of the shared list.
        switch (eventObject.name)
        {
            case "ATTACK":
                if (Data.目标)
                {
                    if (Data.生命值 > 0)
                    {
                        Zsx主属性 目标 = Data.目标.GetComponent<Zsx主属性>();
                        // The frame event allows 2.5 times the base reach plus the target's
                        // size, so a target that backs off during the swing is still hit.
                        if (敌人判断(目标, false) && Vector2.Distance(目标.transform.position, this.transform.position) < 攻击距离 * 2.5f + 目标.碰撞体积)
                        {

                            目标.伤害(攻击力 * Data.攻击力比率, 攻击属性, this.gameObject, false);
                            JT击退属性 击退属性 = Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                            击退属性.击退目标 = 目标.gameObject;
                            击退属性.击退值 = 击退值;
                            击退属性.击退衰减 = 击退衰减;
                            击退属性.击退方向 = (目标.transform.position - this.transform.position).normalized;
                            if (打击音效.Length > 0)
                            {
                                int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                                Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                            }

                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// Every check runs and can only clear the flag, so a unit qualifies only if it is alive, in
    /// another 阵营, 地面 or 浮空, and closer than 视野 plus this unit's 碰撞体积.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 是 = true;
        if (data.生命值 <= 0)
        {
            是 = false;
        }
        if (data.阵营 == Data.阵营)
        {
            是 = false;
        }
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" )
        {
            是 = false;
        }
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积)
        {
            是 = false;
        }
        // While cooling down and not attacking, enemies within 2 plus this unit's 碰撞体积 are
        // rejected.
        if (攻击间隔 < 攻击间隔上限 && Data.状态机 != "ATTACK")
        {
            if (Vector2.Distance(data.transform.position, this.transform.position) <= 2f + Data.碰撞体积)
            {
                是 = false;
            }
        }
        // Only the scan passes true; hit checks pass false and accept any valid enemy.
        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position))
            {
                是 = false;
            }
        }

        return 是;
    }
    public Zsx主属性 Data;
    public UnityEngine.GameObject[] 打击音效 = new GameObject[] { };
    public UnityEngine.GameObject 击退;
    public float 视野 = 20;
    public float 攻击力 = 5;
    public float 击退值 = 3;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 0.75f;
    public float 攻击间隔上限 = 0.75f;
    public float 攻击距离 = 2;
    public string 攻击属性 = "物理";
    public string 当前动画 = "";
    public DragonBones.UnityArmatureComponent Arm;
    public UnityEngine.Vector2 移动方向;
    public float 移动速度;
    public float 移动速度上限 = 7;
    public float 加速度 = 1f;
}
