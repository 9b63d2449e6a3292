/*
 * Drives one melee unit through a string state machine kept in Data.状态机. Each frame, Update checks
 * for death, plays the clip for a changed state and scales animation speed. While the unit is
 * alive, Update also ticks cooldowns, picks walk or stand, starts attacks and moves. A repeating
 * 索敌 call every half second refreshes Data.目标 from the shared Game游戏属性.总单位 list, which Awake and
 * OnDestroy keep in step. Damage lands only on DragonBones frame events handled by 事件, not when an
 * attack state is set, and between attacks the unit can turn invisible to close in and open with a
 * double-damage strike.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_蘑影战士Myzs : MonoBehaviour {
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 击退;
    public float 视野 = 20;
    public float 攻击力 = 38;
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 1;
    public float 攻击间隔上限 = 1;
    public float 攻击距离 = 3;
    public string 攻击属性 = "物理";
    public float 隐身间隔 = 3;
    public float 隐身间隔上限 = 4;
    public bool 隐身 = false;
    public string 当前动画 = "";
    public float 移动速度 = 0;
    public float 移动速度上限 = 3;
    public float 加速度 = 1;

    void Awake() {
        Debug.Log("mibeza -> 种植植物:" + GetType());
        Data.callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The first delay grows with the number of units already registered, so searches of units
        // added together are offset by 0.01 s each.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    void OnDestroy() {
        Game游戏属性.总单位.Remove(this.gameObject);
    }
    void Start() {
        // Scaled once here, after Awake: a unit of 尺寸 2 with the default 3 reaches 6, and the
        // frame-event hit check later uses three times this scaled value.
        攻击距离 *= Data.尺寸;
    }
    void Update() {
        Data.当前移动速度 = 移动速度;
        死亡判断();
        动画切换();
        动画速度();
        if (Data.死亡 == false) {
            层次();
            攻击冷却();
            待机时移动();
            攻击判定();
            移动();
        }
    }
    void 层次() {
        // Lower units draw in front: at (2, 1) the order is -1000 - 200 = -1200, at (2, 0) it is
        // -200. Within a row, units further right get a lower order and draw behind.
        Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    void 待机时移动() {
        // Any state other than walking, running or attacking falls back to WALK, then to STAND
        // when the target already sits within 攻击距离 plus its 碰撞体积, so a unit in reach waits for its
        // cooldown instead of walking on.
        if (当前动画 != "WALK" && 当前动画 != "RUN" && Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_RUN" && Data.允许移动 == true) {
            Data.状态机 = "WALK";
            if (Data.目标) {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(data.transform.position, this.transform.position) < 攻击距离 + data.碰撞体积) {
                    Data.状态机 = "STAND";
                }
            }
        }
    }
    void 死亡判断() {
        if (Data.生命值 <= 0) {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }
    void 动画切换() {
        // 当前动画 trails Data.状态机, so a clip restarts only when the state string changes, not every
        // frame.
        if (当前动画 != Data.状态机) {
            当前动画 = Data.状态机;
            switch (当前动画) {
                case "STAND":
                    // Integer Random.Range excludes its upper bound, so Range(1, 2) returns 1 and
                    // the clip always plays; Range(1, 3) in the attack case yields 1 or 2 and
                    // picks either attack clip.
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("stand", -1);
                    }
                    break;
                case "WALK":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("walk", -1);
                    }
                    break;
                case "RUN":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("run", -1);
                    }
                    break;
                case "ATTACK":
                    int dice = UnityEngine.Random.Range(1, 3);
                    if (dice == 1) {
                        Arm.animation.Play("attack", -1);
                    } else if (dice == 2) {
                        Arm.animation.Play("attack2", -1);
                    }
                    break;
                case "ATTACK_RUN":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("attack_run", -1);
                    }
                    break;
                case "DEATH":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("death", -1);
                    }
                    break;
            }
        }
    }
    void 动画速度() {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_RUN") {
            // A fresh 0.9–1.1 factor each frame jitters the playback rate on top of the global and
            // attack or move speed.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH" || 当前动画 == "RUN") {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK") {
            // The walk clip follows the ramp of 移动速度: at 1.5 of a 3 cap it plays at half rate, and
            // at 0 it freezes.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }
    void 移动() {
        if (当前动画 == "WALK" || 当前动画 == "RUN") {
            // Speed climbs by 加速度 per second up to the cap; outside WALK and RUN it falls six
            // times as fast, floored at 0.
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限) {
                移动速度 = 移动速度上限;
            }
        } else {
            移动速度 -= 加速度 * Time.deltaTime * 6;
            if (移动速度 < 0) {
                移动速度 = 0;
            }
        }
        if (当前动画 == "RUN") {
            // The clamp above runs first, so in RUN each frame resets speed to the cap and then
            // quadruples it: with a cap of 3 the unit runs at 12.
            移动速度 *= 4;
        }

        if (Data.目标) {
            // Invisibility needs a full 隐身间隔 and a target at least 4 units away; filling 攻击间隔 here
            // makes the opening strike ready as soon as the target is in reach.
            if (隐身间隔 >= 隐身间隔上限 && Vector2.Distance(Data.目标.transform.position, this.transform.position) >= 4) {
                隐身间隔 = 0;
                攻击间隔 = 攻击间隔上限;
                隐身 = true;
            }
            if (Data.目标.transform.position.x > this.transform.position.x) {
                Data.方向 = 1;
            } else {
                Data.方向 = -1;
            }
            // 方向 is ±1, so 方向 times its own sign is 1 and the step always heads straight at the
            // target from either side.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        } else {
            if (隐身 == true) {
                隐身 = false;
            }
            if (Data.阵营 == 1) {
                Data.方向 = 1;
            } else {
                Data.方向 = -1;
            }
            // With no target the unit walks along x only, rightward for 阵营 1 and leftward
            // otherwise.
            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
        }
        // Runs every frame, so the flag alone sets state and look. While it is set, the unit is
        // forced into RUN, faded to 0.1, tagged 隐身 and moved to layer 13, a tag that the 敌人判断
        // checks in this document reject; when it is cleared, a leftover RUN becomes STAND.
        if (隐身 == true) {
            Data.状态机 = "RUN";
            Data.透明度 = 0.1f;
            Data.碰撞属性 = "隐身";
            this.gameObject.layer = 13;
        } else {
            if (Data.状态机 == "RUN") {
                Data.状态机 = "STAND";
            }
            Data.透明度 = 1;
            Data.碰撞属性 = "地面";
            this.gameObject.layer = 8;
        }
    }
    void 索敌() {
        // Only ATTACK keeps the old target through a search; any other state, ATTACK_RUN included,
        // starts the search empty.
        if (Data.状态机 != "ATTACK") {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // With the distance flag, each candidate is weighed against the current Data.目标, which
            // this loop rewrites, so every accepted unit becomes the bar the later ones must beat.
            if (敌人判断(data, true)) {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }
    void 攻击冷却() {
        if (攻击间隔 < 攻击间隔上限) {
            // Both timers scale with global and attack speed and can overshoot their cap by one
            // frame's step; reaching the cap is what the attack and invisibility checks test.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
        if (隐身间隔 < 隐身间隔上限) {
            隐身间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定() {
        if (Data.目标 && Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_RUN") {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            // An invisible unit opens with ATTACK_RUN and leaves 攻击间隔 full, while a plain ATTACK
            // spends it; either way, setting the state only starts the clip.
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(data.transform.position, this.transform.position) < 攻击距离 + data.碰撞体积) {
                if (隐身 == true) {
                    隐身 = false;
                    隐身间隔 = 0;
                    Data.状态机 = "ATTACK_RUN";
                } else {
                    Data.状态机 = "ATTACK";
                    攻击间隔 = 0;
                }
            }
        }
    }
    void 事件(string type, EventObject eventObject) {
        switch (eventObject.name) {
            case "ATTACK":
                if (Data.目标 && Data.生命值 > 0) {
                    Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                    // Reach on the hit frame is 攻击距离 × 3 plus the target's 碰撞体积, wider than the
                    // reach that started the swing; the false flag skips target preference.
                    if (敌人判断(data, false) && Vector2.Distance(data.transform.position, this.transform.position) < 攻击距离 * 3 + data.碰撞体积) {
                        data.伤害(攻击力 * Data.攻击力比率, 攻击属性, this.gameObject, false);
                        // The spawned 击退 object gets the target, strength, decay and the
                        // unit-length direction from this unit to the target.
                        JT击退属性 jt击退属性 = GameObject.Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                        jt击退属性.击退目标 = data.gameObject;
                        jt击退属性.击退值 = 击退值;
                        jt击退属性.击退衰减 = 击退衰减;
                        jt击退属性.击退方向 = (data.transform.position - this.transform.position).normalized;
                        if (打击音效.Length > 0) {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                            GameObject.Destroy(GameObject.Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                        }
                    }
                }
                break;
            case "ATTACK_RUN":
                if (Data.目标 && Data.生命值 > 0) {
                    Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                    if (敌人判断(data, false) && Vector2.Distance(data.transform.position, this.transform.position) < 攻击距离 * 3 + data.碰撞体积) {
                        // Same as the ATTACK event but at double 攻击力.
                        data.伤害(攻击力 * Data.攻击力比率 * 2, 攻击属性, this.gameObject, false);
                        JT击退属性 jt击退属性 = GameObject.Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                        jt击退属性.击退目标 = data.gameObject;
                        jt击退属性.击退值 = 击退值;
                        jt击退属性.击退衰减 = 击退衰减;
                        jt击退属性.击退方向 = (data.transform.position - this.transform.position).normalized;
                        if (打击音效.Length > 0) {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                            GameObject.Destroy(GameObject.Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // The clip's end event hands ATTACK or ATTACK_RUN back to STAND, after which
                // walking and new attacks resume.
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                // The death clip's own event removes the object, and OnDestroy then drops it from
                // 总单位.
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Clears a running flag for dead units, allies, any tag other than 地面 or 浮空, and units outside
    /// 视野 plus this unit's own 碰撞体积.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离) {
        bool 输出 = true;
        if (data.生命值 <= 0 || !输出) {
            输出 = false;
        }
        if (data.阵营 == Data.阵营 || !输出) {
            输出 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") || !输出) {
            输出 = false;
        }
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积 || !输出) {
            输出 = false;
        }
        // With the flag and a held target, ranged units win. Against a ranged target, only a
        // closer ranged unit passes. Against a melee target, a closer melee unit passes, and any
        // ranged unit passes and is written into Data.目标 at once. For example, with a melee target
        // at 5, a ranged unit at 15 takes over.
        if (Data.目标 & 判断距离) {
            if (Data.目标.GetComponent<Zsx主属性>().远程单位 && 输出) {
                if (data.远程单位 && 输出) {
                    if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position) || !输出) {
                        输出 = false;
                    }
                }
                if (!data.远程单位 && 输出) {
                    输出 = false;
                }
            }
            if (!Data.目标.GetComponent<Zsx主属性>().远程单位 && 输出) {
                if (!data.远程单位 && 输出) {
                    if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position) || !输出) {
                        输出 = false;
                    }
                }
                if (data.远程单位 && 输出) {
                    Data.目标 = data.gameObject;
                }
            }
        }
        return 输出;
    }
}
