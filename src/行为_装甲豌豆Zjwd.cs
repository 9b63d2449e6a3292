/*
 * Drives a ranged unit that walks along its lane and fires projectiles at enemies ahead of it,
 * using the same state string, 总单位 registration and DragonBones hookup as the melee unit. 索敌 runs
 * every 0.1 s and only looks forward along the facing set by 阵营. In Update, the cooldown ticks,
 * idle states become WALK, and 攻击判定 switches between ATTACK and STAND. Each time 攻击间隔 fills, 攻击判定
 * spawns a 子弹, aimed with spread and given a height arc toward the target. The unit keeps moving
 * while it fires.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_装甲豌豆Zjwd : MonoBehaviour {
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 击退;
    public GameObject 子弹;
    public float 视野 = 10;
    public float 攻击力 = 3;
    public float 子弹生命值 = 1;
    public float 子弹生命周期 = 1.5f;
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 0;
    public float 攻击间隔上限 = 0.4f;
    public float 攻击距离 = 25;
    public string 攻击属性 = "物理";
    public Vector2 攻击方向;
    public string 当前动画 = "";
    public float 移动速度 = 0;
    public float 移动速度上限 = 1;
    public float 加速度 = 1;

    void Awake() {
        Debug.Log("mibeza -> 种植植物:" + GetType());
        Data.callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.1f);
    }
    void OnDestroy() {
        Game游戏属性.总单位.Remove(this.gameObject);
    }
    void Start() {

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
        Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    void 待机时移动() {
        // There is no stop near the target, so any non-walk, non-attack state returns to WALK when
        // movement is allowed.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动 == true) {
            Data.状态机 = "WALK";
        }
    }
    void 死亡判断() {
        if (Data.生命值 <= 0) {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }
    void 动画切换() {
        if (当前动画 != Data.状态机) {
            当前动画 = Data.状态机;
            switch (当前动画) {
                case "STAND":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("stand", -1);
                    }
                    break;
                case "WALK":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("walk", -1);
                    }
                    break;
                case "WALK_BACK":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("walk_back", -1);
                    }
                    break;
                case "ATTACK":
                    if (UnityEngine.Random.Range(1, 2) == 1) {
                        Arm.animation.Play("attack", -1);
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
        if (当前动画 == "ATTACK") {
            // The attack clip plays three times faster than the raw attack speed, with the same
            // 0.9–1.1 jitter.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f) * 3;
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH") {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK") {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 1.5f;
        }
    }
    void 移动() {
        // ATTACK also accelerates, so the unit advances while shooting. Speed only drops, at twice
        // 加速度, in other states while a target is held, and otherwise it keeps its value.
        if (当前动画 == "WALK" || 当前动画 == "ATTACK") {
            if (Data.允许移动) {
                移动速度 += 加速度 * Time.deltaTime;
                if (移动速度 > 移动速度上限) {
                    移动速度 = 移动速度上限;
                }
            }
        } else if (Data.目标) {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0) {
                移动速度 = 0;
            }
        }
        // Facing comes only from 阵营, so this unit never turns; 攻击判定 and 敌人判断 use it to decide what
        // lies ahead.
        if (Data.阵营 == 1) {
            Data.方向 = 1;
        } else {
            Data.方向 = -1;
        }
        this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
    }
    void 索敌() {
        // && binds tighter than ||, so the target is dropped when not attacking, or when the held
        // target's health has reached 0.
        if (Data.状态机 != "ATTACK" || Data.目标 && Data.目标.GetComponent<Zsx主属性>().生命值 <= 0) {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(data, true)) {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }
    void 攻击冷却() {
        if (攻击间隔 < 攻击间隔上限) {
            // Each frame's step is scaled by 0.9–1.1, so the gaps between shots vary around
            // 攻击间隔上限.
            攻击间隔 += UnityEngine.Random.Range(0.9f, 1.1f) * Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定() {
        if (Data.目标) {
            if (Data.方向 > 0) {
                if (Data.目标.transform.position.x > this.transform.position.x) {
                    // The aim runs from a muzzle point 1.5 units ahead in the facing direction to
                    // the target, the same point where the bullet spawns.
                    攻击方向 = Data.目标.transform.position - new Vector3(this.transform.position.x + 1.5f * Data.方向, this.transform.position.y, this.transform.position.z);
                    Data.状态机 = "ATTACK";
                } else if (Data.状态机 == "ATTACK") {
                    Data.状态机 = "STAND";
                }
            } else {
                if (Data.目标.transform.position.x < this.transform.position.x) {
                    攻击方向 = Data.目标.transform.position - new Vector3(this.transform.position.x + 1.5f * Data.方向, this.transform.position.y, this.transform.position.z);
                    Data.状态机 = "ATTACK";
                } else if (Data.状态机 == "ATTACK") {
                    Data.状态机 = "STAND";
                }
            }
        } else if (Data.状态机 == "ATTACK") {
            Data.状态机 = "STAND";
        }
        if (Data.状态机 == "ATTACK" && 攻击间隔 >= 攻击间隔上限) {
            攻击间隔 = 0;
            // Resetting 攻击间隔 before spawning allows one shot per filled interval.
            Zd子弹属性 data = GameObject.Instantiate(子弹, new Vector2(this.transform.position.x + 1.5f * Data.方向, this.transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
            data.transform.GetChild(0).up = 攻击方向;
            // Child 0's up axis is the flight direction; a random ±10° turn about the view axis
            // spreads shots before 方向 is copied from it.
            data.transform.GetChild(0).Rotate(Vector3.back * UnityEngine.Random.Range(-10f, 10f));
            data.阵营 = Data.阵营;
            data.攻击力 = 攻击力 * Data.攻击力比率;
            data.击退值 = 击退值;
            data.击退衰减 = 击退衰减;
            data.方向 = data.transform.GetChild(0).up;
            data.生命值 = 子弹生命值;
            data.生命周期 = 子弹生命周期;
            data.速度 = 22;
            // The bullet starts 1.75 × 尺寸 above the unit's own 高度, and 最大高度 defaults to the same
            // value.
            data.高度 = 1.75f * Data.尺寸 + Data.高度;
            data.最大高度 = 1.75f * Data.尺寸 + Data.高度;
            if (Data.目标) {
                float target = Data.目标.GetComponent<Zsx主属性>().高度;
                if (Mathf.Abs(data.高度 - target) > 2 && target != data.高度) {
                    // Vertical speed covers the height gap over a flight time of distance ÷ 22. A
                    // bullet at 1.75 aimed at a target at height 6, 11 units away, gets (6 - 1.75)
                    // / 0.5 = 8.5 per second times 0.8–1.2, and 最大高度 becomes 6 × 1.25 = 7.5. Gaps
                    // of 2 or less leave 高度速度 unset here.
                    data.高度速度 = (target - data.高度) / (Vector2.Distance(Data.目标.transform.position, this.transform.position) / data.速度) * UnityEngine.Random.Range(0.8f, 1.2f);
                    if (data.高度 > target) {
                        data.最大高度 = data.高度 * 1.25f;
                    } else {
                        data.最大高度 = target * 1.25f;
                    }
                }
            }
            data.transform.localScale = new Vector3(Data.尺寸, Data.尺寸, Data.尺寸);
            if (data.身体) {
                // The visible body is placed 高度 above the bullet's ground position.
                data.身体.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + data.高度);
            }
            if (打击音效.Length > 0) {
                int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                GameObject.Destroy(GameObject.Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
            }
        }
    }
    void 事件(string type, EventObject eventObject) {
        switch (eventObject.name) {
            case "DEATH":
                Destroy(this.gameObject);
                break;
        }
    }
    /// <summary>
    /// Rejects dead units, allies, tags other than 地面, 浮空 and 空中, units not strictly ahead on x in
    /// the facing direction, and units outside 视野 plus this unit's own 碰撞体积.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离) {
        bool 输出 = true;
        if (data.生命值 <= 0 || !输出) {
            输出 = false;
        }
        if (data.阵营 == Data.阵营 || !输出) {
            输出 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中") || !输出) {
            输出 = false;
        }
        if (Data.方向 > 0) {
            if (data.transform.position.x <= this.transform.position.x || !输出) {
                输出 = false;
            }
        } else {
            if (data.transform.position.x >= this.transform.position.x || !输出) {
                输出 = false;
            }
        }
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积 || !输出) {
            输出 = false;
        }
        // With the flag and a held target, only a strictly closer unit passes, so a search settles
        // on the closest qualifying unit or keeps the held one.
        if (Data.目标 & 判断距离) {
            if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position) || !输出) {
                输出 = false;
            }
        }
        return 输出;
    }
}
