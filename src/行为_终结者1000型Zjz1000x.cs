/*
 * Runs one combat unit through a string state machine kept in Data.状态机. Each frame it checks for
 * death, maps the state to a DragonBones clip and its playback speed, and, while the unit is
 * alive, sets draw order, advances four cooldowns, picks an attack state and moves. A repeating
 * timer runs target search separately and keeps the nearest enemy in view in Data.目标. Shell
 * volleys, unit placement and the ground slam happen in the armature's frame-event handler, so the
 * clips decide when they land, and an ATTACK_END event returns the state to STAND. Units register
 * in the shared Game游戏属性.总单位 list, which both targeting and the slam's splash walk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DragonBones;

public class 行为_终结者1000型Zjz1000x : MonoBehaviour
{
    //数值
    public Zsx主属性 Data;

    public GameObject[] 死亡音效 = new GameObject[] { };
    public GameObject[] 射击音效 = new GameObject[] { };
    public GameObject[] 开炮音效 = new GameObject[] { };
    public GameObject[] 打击音效 = new GameObject[] { };
    public GameObject[] 放置单位 = new GameObject[] { };
    public int[] 放置数量 = new int[] { };
    public float 视野 = 10f;
    public float 攻击力 = 35f;
    public float 震地攻击力 = 200f;
    public float 火炮攻击力 = 80f;
    public float 子弹生命值 = 1f;
    public float 子弹生命周期 = 1.5f;
    public float 击退值 = 4f;
    public float 击退衰减 = 15f;
    public float 攻击间隔上限 = 0.1f;
    public float 震地间隔上限 = 3f;
    public float 攻击距离 = 25f;
    public float 震地距离 = 4f;
    public float 火炮溅射范围 = 4f;
    public float 放置间隔上限 = 20f;
    public float 火炮间隔上限 = 8f;
    public string 攻击属性 = "物理";
    public DragonBones.UnityArmatureComponent Arm;
    public GameObject 击退;
    public GameObject 子弹;
    public GameObject 炮弹;
    /// <summary>
    /// Cooldown counters start at 0, so every ability waits one full interval before its first use;
    /// for example, the slam is first ready after about 3 seconds of scaled time.
    /// </summary>
    public float 攻击间隔 = 0f;
    public float 震地间隔 = 0f;
    public float 放置间隔 = 0f;
    public float 火炮间隔 = 0f;
    public Vector2 攻击方向 = new Vector2(0, 0);
    public string 当前动画 = "";
    public float pyx = 0f;
    public float pyy = 0f;
    public float 移动速度上限 = 1.00f;
    public float 移动速度 = 0f;
    public float 加速度 = 1;

    void Awake()
    {
        // Registering here makes this unit visible to every other unit's target search and splash
        // loops; OnDestroy removes it again.
        Game游戏属性.总单位.Add(gameObject);

        // Frame events authored in the clips are routed to 事件, which is where most attacks take
        // effect.
        Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件);

        // The first search is delayed by the list size times 0.01 s, so the 30th unit waits 0.3 s;
        // this spreads searches of different units apart, and each then repeats every 0.05 s.
        InvokeRepeating(nameof(索敌), Game游戏属性.总单位.Count * 0.01f, 0.05f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var bone_ikTarget = Arm.armature.GetBone("bone_ikTarget");

        //2.  动态修改;
        Data.Buff_冰冻减速 = 0;
        Data.Buff_冻结 = 0;
        Data.Buff_臭气 = 0;
        Data.当前移动速度 = 移动速度;

        //3.  执行所有方法;
        死亡判断();
        // The death check runs before the animation switch, so the DEATH clip starts in the same
        // frame health reaches zero.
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
    {
        // Lower and further-left units get a higher order and draw in front; for example, position
        // (2, 3) gives -3000 - 200 = -3200.
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }

    void 待机时移动()
    {
        // This compares the playing animation rather than the state, and turns an idle STAND into
        // WALK whenever movement is allowed. Because it runs before 攻击判定, attack decisions in the
        // same frame see WALK.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK_JQ" && Data.状态机 != "ATTACK_ZD" && Data.状态机 != "ATTACK_HP" && Data.状态机 != "ATTACK_FZ" && Data.允许移动)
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
        // A clip is restarted only when the state string changes, so a state that stays the same
        // keeps its clip looping or finishing.
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;

            switch (当前动画)
            {
                case "STAND":
                    // The integer overload of Random.Range excludes its upper bound, so this
                    // yields 1 and the clip always plays; the same holds in every case below.
                    var stand = UnityEngine.Random.Range(1, 2);
                    if (stand == 1)
                    {
                        Arm.animation.Play("stand");
                    }
                    break;
                case "WALK":
                    var walk = UnityEngine.Random.Range(1, 2);
                    if (walk == 1)
                    {
                        Arm.animation.Play("walk");
                    }
                    break;
                case "ATTACK_JQ":
                    var attack = UnityEngine.Random.Range(1, 2);
                    if (attack == 1)
                    {
                        Arm.animation.Play("attack_jq");
                    }
                    break;
                case "ATTACK_ZD":
                    var attack2 = UnityEngine.Random.Range(1, 2);
                    if (attack2 == 1)
                    {
                        Arm.animation.Play("attack_zd");
                    }
                    break;
                case "ATTACK_FZ":
                    var attack3 = UnityEngine.Random.Range(1, 2);
                    if (attack3 == 1)
                    {
                        Arm.animation.Play("attack_fz");
                    }
                    break;
                case "ATTACK_HP":
                    var attack4 = UnityEngine.Random.Range(1, 2);
                    if (attack4 == 1)
                    {
                        Arm.animation.Play("attack_hp");
                    }
                    break;
                case "DEATH":
                    var death = UnityEngine.Random.Range(1, 2);
                    if (death == 1)
                    {
                        Arm.animation.Play("death");
                    }
                    break;
            }

        }
    }

    void 动画速度()
    {
        if (当前动画 == "ATTACK_JQ" || 当前动画 == "ATTACK_HP" || 当前动画 == "ATTACK_FZ" || 当前动画 == "ATTACK_ZD")
        {
            // Attack clips follow attack speed with a random ±10% jitter that is redrawn every
            // frame.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // Walk playback follows how fast the unit is currently moving. At half of the speed
            // cap, with both multipliers at 1, the scale is about 0.5 × 0.6 = 0.3.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 0.6f;
        }
    }

    void 移动()
    {
        if (当前动画 == "WALK")
        {
            if (Data.允许移动)
            {
                // With 加速度 1 and a cap of 1, the unit reaches full speed in one second. Outside
                // WALK it brakes twice as fast, taking 0.5 s, but only while it has a target;
                // without one, the speed is kept.
                移动速度 += 加速度 * Time.deltaTime;
                if (移动速度 > 移动速度上限)
                {
                    移动速度 = 移动速度上限;
                }
            }
        }
        else
        {
            if (Data.目标)
            {
                移动速度 -= 加速度 * Time.deltaTime * 2;
                if (移动速度 < 0f)
                {
                    移动速度 = 0;
                }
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
            // 方向 is ±1, so 方向 × Sign(方向) is 1, and the unit always moves along the unit vector
            // toward the target.
            transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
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
            // Without a target the unit drifts horizontally: faction 1 moves right and any other
            // faction moves left.
            transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime);
        }

    }

    void 索敌()
    {
        // Clearing the target first and passing true to 敌人判断 means each accepted candidate must be
        // closer than the previous one. The loop therefore ends holding the nearest valid enemy,
        // or null if none is in view.
        Data.目标 = null;

        for (var i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            var 目标 = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(目标, true))
            {
                Data.目标 = Game游戏属性.总单位[i]; ;
            }
        }
    }

    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // Each counter grows with random jitter until it reaches its cap. A counter can pass
            // its cap slightly on the last step, and only taking the ability resets it.
            攻击间隔 += UnityEngine.Random.Range(0.9f, 1.1f) * Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
        if (震地间隔 < 震地间隔上限)
        {
            震地间隔 += UnityEngine.Random.Range(0.9f, 1.1f) * Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
        if (放置间隔 < 放置间隔上限)
        {
            放置间隔 += UnityEngine.Random.Range(0.9f, 1.1f) * Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
        if (火炮间隔 < 火炮间隔上限)
        {
            火炮间隔 += UnityEngine.Random.Range(0.9f, 1.1f) * Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    void 攻击判定()
    {
        if (Data.目标)
        {
            // The slam is considered only within 5 units of the target.
            if (Vector2.Distance(Data.目标.transform.position, transform.position) <= 5)
            {
                if (震地间隔 >= 震地间隔上限)
                {
                    // The first ready ability wins: once the state leaves STAND, WALK or
                    // ATTACK_JQ, the later checks fail, so the order is slam, then placement, then
                    // cannon. A skipped ability keeps its full timer for a later frame.
                    if (Data.状态机 == "STAND" || Data.状态机 == "WALK" || Data.状态机 == "ATTACK_JQ")
                    {
                        震地间隔 = 0;
                        Data.状态机 = "ATTACK_ZD";
                    }
                }
            }
            if (放置间隔 >= 放置间隔上限)
            {
                if (Data.状态机 == "STAND" || Data.状态机 == "WALK" || Data.状态机 == "ATTACK_JQ")
                {
                    放置间隔 = 0;
                    Data.状态机 = "ATTACK_FZ";
                }
            }
            if (火炮间隔 >= 火炮间隔上限)
            {
                if (Data.状态机 == "STAND" || Data.状态机 == "WALK" || Data.状态机 == "ATTACK_JQ")
                {
                    火炮间隔 = 0;
                    Data.状态机 = "ATTACK_HP";
                }
            }


            if (Data.状态机 == "STAND" || Data.状态机 == "WALK")
            {
                Data.状态机 = "ATTACK_JQ";
            }


            // Aim is taken from a muzzle point 1.5 units ahead on the facing side, not from the
            // unit's centre.
            攻击方向 = (Vector2)Data.目标.transform.position - ((Vector2)transform.position + new Vector2(1.5f * Data.方向, 0));
        }
        else
        {
            if (Data.状态机 == "ATTACK_JQ")
            {
                Data.状态机 = "STAND";
            }
        }

        if (Data.状态机 == "ATTACK_JQ")
        {
            if (攻击间隔 >= 攻击间隔上限)
            {
                // One volley fires three bullets, each with up to ±4° spread, and the whole volley
                // resets the cooldown.
                for (var i = 0; i < 3; i++)
                {
                    攻击间隔 = 0;
                    var 子弹 = Instantiate(this.子弹, new Vector2(transform.position.x + UnityEngine.Random.Range(1f, 2f) * Data.方向, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
                    子弹.transform.GetChild(0).up = 攻击方向;
                    子弹.transform.GetChild(0).Rotate(Vector3.back * UnityEngine.Random.Range(-4f, 4f));
                    子弹.阵营 = Data.阵营;
                    子弹.攻击力 = 攻击力 * Data.攻击力比率;
                    子弹.击退值 = 击退值;
                    子弹.击退衰减 = 击退衰减;
                    子弹.方向 = 子弹.transform.GetChild(0).up;
                    子弹.生命值 = 子弹生命值;
                    子弹.生命周期 = 子弹生命周期;
                    子弹.速度 = 38;
                    子弹.高度 = UnityEngine.Random.Range(3f, 4f) * Data.尺寸 + Data.高度;
                    子弹.最大高度 = UnityEngine.Random.Range(3f, 4f) * Data.尺寸 + Data.高度;

                    if (Data.目标)
                    {
                        var 目标高度 = Data.目标.GetComponent<Zsx主属性>().高度;

                        if (Mathf.Abs(子弹.高度 - 目标高度) > 1 && 目标高度 != 子弹.高度)
                        {
                            // Distance divided by speed is the flight time. For example, bullet
                            // height 4, target height 0, distance 19 and speed 38 give 0.5 s, so
                            // the vertical speed is -8 per second times a 0.8 to 1.2 jitter.
                            子弹.高度速度 = (目标高度 - 子弹.高度) / (Vector2.Distance(Data.目标.transform.position, transform.position) / 子弹.速度) * UnityEngine.Random.Range(0.8f, 1.2f);
                            if (子弹.高度 > 目标高度)
                            {
                                // The arc ceiling is set 25% above whichever of the two heights is
                                // higher.
                                子弹.最大高度 = 子弹.高度 * 1.25f;
                            }
                            if (子弹.高度 < 目标高度)
                            {
                                子弹.最大高度 = 目标高度 * 1.25f;
                            }
                        }
                    }

                    // Bullets are drawn at 60% of the unit's size.
                    子弹.transform.localScale = new Vector3(Data.尺寸 * 0.6f, Data.尺寸 * 0.6f, Data.尺寸 * 0.6f);
                    if (子弹.身体)
                    {
                        // The visible body starts at the unit's position raised by the bullet's
                        // height.
                        子弹.身体.transform.position = new Vector2(transform.position.x, transform.position.y + 子弹.高度);
                    }
                    if (射击音效.Length > 0)
                    {
                        var 音效 = UnityEngine.Random.Range(0, 射击音效.Length);
                        Destroy(Instantiate(射击音效[音效], transform.position, Quaternion.identity), 2);
                    }
                }
            }
        }
    }

    void 事件(string type, DragonBones.EventObject eventObject)
    {
        var evt = eventObject.name;
        switch (evt)
        {
            case "DEATH":
                // The DEATH event marks the end of the death clip and removes the unit, which also
                // unregisters it through OnDestroy.
                Destroy(gameObject);
                break;
            case "DEATH_YX":
                if (死亡音效.Length > 0)
                {
                    var 音效 = UnityEngine.Random.Range(0, 死亡音效.Length);
                    Destroy(Instantiate(死亡音效[音效], transform.position, Quaternion.identity), 2);
                }
                break;
            case "ATTACK_END":
                // Every attack clip is expected to raise ATTACK_END to leave its attack state,
                // after which the next frame turns STAND into WALK or ATTACK_JQ.
                Data.状态机 = "STAND";
                break;
            case "ATTACK_HP":

                if (Data.目标)
                {
                    // The cannon fires six shells from 2 units behind the facing side, and each
                    // shell gets a different aim and speed.
                    for (int i = 0; i < 6; i++)
                    {
                        GameObject 炮弹 = Instantiate(this.炮弹, new Vector2(transform.position.x - 2 * Data.方向, transform.position.y), Quaternion.identity);
                        Zd子弹属性 子弹 = 炮弹.GetComponent<Zd子弹属性>();
                        子弹.阵营 = Data.阵营;
                        子弹.攻击力 = 火炮攻击力 * Data.攻击力比率;
                        子弹.击退值 = 击退值 * 2.5f;
                        子弹.击退衰减 = 击退衰减;
                        子弹.方向 = (Data.目标.transform.position - transform.position).normalized;
                        // The aim is tilted upward by 0.1 - 0.03i, so the offsets run from +0.1
                        // for the first shell to -0.05 for the sixth.
                        子弹.方向 = new Vector2(子弹.方向.x, 子弹.方向.y + 0.1f - i * 0.03f);
                        if (炮弹.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>())
                        {
                            炮弹.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>().溅射范围 = 火炮溅射范围;
                        }
                        子弹.生命值 = 子弹生命值;
                        子弹.高度 = 6 * Data.尺寸;
                        // Speeds spread the shells along the target line; at a distance of 15 they
                        // are 10, 14, 18, 22, 26 and 30.
                        子弹.速度 = Vector2.Distance(transform.position, Data.目标.transform.position) - 5 + i * 4;
                        var 目标高度 = Data.目标.GetComponent<Zsx主属性>().高度;
                        if (炮弹.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>())
                        {
                            炮弹.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>().高度加速度 = 40 * Data.尺寸;
                        }
                        子弹.最大高度 = 40 * Data.尺寸;
                        子弹.高度速度 = 20 * Data.尺寸 - Data.尺寸;
                        子弹.transform.localScale = new Vector3(Data.尺寸 * Data.方向, Data.尺寸, Data.尺寸);
                        if (子弹.身体)
                        {
                            子弹.身体.transform.position = new Vector2(transform.position.x, transform.position.y + 子弹.高度);
                        }

                        if (开炮音效.Length > 0)
                        {
                            var 音效 = UnityEngine.Random.Range(0, 开炮音效.Length);
                            Destroy(Instantiate(开炮音效[音效], transform.position, Quaternion.identity), 2);
                        }
                    }
                }
                break;
            case "ATTACK_FZ":

                if (放置单位.Length > 0)
                {
                    var 序列 = UnityEngine.Random.Range(0, 放置单位.Length);
                    // 放置数量 is read at the same random index as 放置单位, so it needs at least as many
                    // entries.
                    for (var i = 0; i < 放置数量[序列]; i++)
                    {
                        var 单位 = Instantiate(放置单位[序列], transform.position, Quaternion.identity);
                        // Each placed unit lands 3, 4 or 5 units ahead (the integer Range excludes
                        // 6), with a small vertical scatter.
                        单位.transform.Translate(new Vector2(Data.方向, UnityEngine.Random.Range(-0.25f, 0.25f)) * UnityEngine.Random.Range(3, 6));
                        单位.GetComponent<Zsx主属性>().阵营 = Data.阵营;
                    }
                }

                break;
            case "ATTACK_ZD":
                if (Data.目标)
                {
                    if (Data.生命值 > 0)
                    {
                        var 目标 = Data.目标.GetComponent<Zsx主属性>();
                        if (敌人判断(目标, false))
                        {
                            // The primary target takes full slam damage within 2.5 × 震地距离 plus
                            // this unit's own size; with the default 4 that is 10 units.
                            if (Vector2.Distance(目标.transform.position, transform.position) < 震地距离 * 2.5f + Data.碰撞体积)
                            {
                                目标.伤害(震地攻击力 * Data.攻击力比率, 攻击属性, gameObject);
                            }
                        }
                    }
                }

                if (打击音效.Length > 0)
                {
                    var 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                    Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
                }

                // The splash covers every enemy within 1.8 × 震地距离 (7.2 by default) plus that
                // enemy's size. Targets inside 0.75 × (3 units) take 60% and the rest take 30%. A
                // primary target inside this range is hit by both.
                for (var i = 0; i < Game游戏属性.总单位.Count; i++)
                {
                    var 目标 = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

                    if (敌人判断(目标, false))
                    {
                        if (Vector2.Distance(目标.transform.position, transform.position) < 震地距离 * 1.8f + 目标.碰撞体积)
                        {
                            if (Vector2.Distance(目标.transform.position, transform.position) < 震地距离 * 0.75f + 目标.碰撞体积)
                            {
                                目标.伤害(震地攻击力 * Data.攻击力比率 * 0.6f, 攻击属性, gameObject);
                            }
                            else
                            {
                                目标.伤害(震地攻击力 * Data.攻击力比率 * 0.3f, 攻击属性, gameObject);
                            }

                            var 击退 = Instantiate(this.击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                            击退.击退目标 = 目标.gameObject;
                            // Slam knockback is ten times the bullet knockback, and its direction
                            // points away from this unit.
                            击退.击退值 = 击退值 * 10;
                            击退.击退衰减 = 击退衰减;
                            击退.击退方向 = (目标.transform.position - transform.position).normalized;

                            if (打击音效.Length > 0)
                            {
                                var 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                                Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// A unit is an enemy only if it is alive, of another faction, has one of the three listed
    /// collision types, and is within view plus this unit's size. The optional distance check also
    /// requires it to be strictly closer than the current target.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        var 类型 = true;

        if (!(data.生命值 > 0))
        {
            类型 = false;
        }
        if (data.阵营 == Data.阵营)
        {
            类型 = false;
        }
        if (!(data.碰撞属性 == "地面" || data.碰撞属性 == "浮空" || data.碰撞属性 == "空中"))
        {
            类型 = false;
        }
        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积))
        {
            类型 = false;
        }
        // The non-short-circuit & still evaluates the flag when there is no target, but the result
        // is the same as with &&.
        if (Data.目标 & 判断距离)
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position)))
            {
                类型 = false;
            }
        }

        return 类型;
    }


}
