/*
 * Drives one ranged plant unit with the same per-frame order and shared unit list as the melee
 * unit, plus a WALK_BACK state. When its target is inside reach it stands, or backs away if it is
 * closer than reach minus 1. Its speed is signed: positive moves toward the target, negative moves
 * away. 攻击判定 only enters ATTACK. Damage comes from the ATTACK frame event, which chains up to 8
 * lightning hits, each half the previous one, and spawns a 行为_闪电芦苇子弹Sdlwzd bolt from the
 * previously hit unit to the next.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
public class 行为_闪电芦苇Sdlw : MonoBehaviour
{

    private void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_闪电芦苇Sdlw");
        Data.callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The first scan waits 0.01 s per registered unit to stagger units created together, then
        // repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }
    void Start()
    {

    }
    void Update()
    {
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
    void 层次()
    {
        Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    void 待机时移动()
    {
        // WALK is set first and may be overwritten within this call, so 动画切换 only sees the final
        // choice; while WALK is current this block is skipped, and a walking unit keeps walking
        // until it attacks.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 单位 = Data.目标.GetComponent<Zsx主属性>();
                // With reach 14 and a target of size 1, the unit walks beyond 15, stands between
                // 13 and 15, and backs off closer than 13.
                if (Vector2.Distance(单位.transform.position, this.transform.position) < 攻击距离 + 单位.碰撞体积)
                {
                    if (Vector2.Distance(单位.transform.position, this.transform.position) < 攻击距离 - 1)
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
                    // Integer Range(1, 2) always returns 1, so each clip always plays.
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
                case "WALK_BACK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("walk_back");
                    }
                    break;
                case "ATTACK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack");
                    }
                    break;
                case "DEATH":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("death");
                    }
                    break;
            }

        }
    }
    void 动画速度()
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
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.6f, 0.8f);
        }
        if (当前动画 == "WALK_BACK")
        {
            // Backing speed is negative, so the extra -1 keeps this timescale positive; at -1.5 of
            // 1.5 it is 全局速度 × 移动速度 × 0.6–0.8.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.6f, 0.8f) * -1;
        }

    }
    void 移动()
    {
        // Speed stays within ±移动速度上限. WALK raises it at 加速度 per second and WALK_BACK lowers it at
        // twice that, and any other state brings it back toward zero at twice 加速度 from whichever
        // side it is on.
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
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // 方向 × Sign(方向) is 1, so the step runs along the straight line to the target: positive
            // speed closes in and negative speed backs straight away.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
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
            // Without a target the unit moves only along x, and 方向 multiplies the speed directly
            // here.
            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
        }
    }
    void 索敌()
    {
        // Unlike the melee unit, the scan always clears the target and then keeps the nearest
        // qualifying unit.
        Data.目标 = null;
        for (int a = 0; a < Game游戏属性.总单位.Count; a = a + 1)
        {
            Zsx主属性 单位 = Game游戏属性.总单位[a].GetComponent<Zsx主属性>();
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
                // Only the state and timer change here; damage waits for the ATTACK frame event.
                Data.状态机 = "ATTACK";
                攻击间隔 = 0;
            }
        }
    }
    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":;

                // One ATTACK event allows up to 8 hits, starting at 攻击力 × Data.攻击力比率 and halving
                // after each, so with 6 and a ratio of 1 the hits deal 6, 3, 1.5, 0.75 and so on.
                int 打击次数 = 8;
                float 当前攻击力 = 攻击力 * Data.攻击力比率;
                // 发射点 is where the next bolt starts: it begins at this unit and moves to each unit
                // hit, which links the bolts into a chain.
                Transform 发射点 = this.transform;

                if (Data.目标)
                {

                    Zsx主属性 目标 = Data.目标.GetComponent<Zsx主属性>();
                    // The current target is struck first if it is within 1.25× reach plus its
                    // size, i.e. 17.5 plus size with reach 14.
                    if (敌人判断(目标, false) && 打击次数 > 0 && Vector2.Distance(目标.transform.position, this.transform.position) < 攻击距离 * 1.25f + 目标.碰撞体积)
                    {
                        if (打击音效.Length > 0)
                        {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                            Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                        }
                        打击次数 -= 1;
                        目标.伤害(当前攻击力, 攻击属性, this.gameObject, false);
                        当前攻击力 = 当前攻击力 * 0.5f;
                        GameObject 当前子弹 = Instantiate(子弹, this.transform.position, Quaternion.identity);
                        // The bolt component sits on the spawned prefab's first child, and the
                        // whole prefab is destroyed after 0.6 s.
                        行为_闪电芦苇子弹Sdlwzd 子弹数据 = 当前子弹.transform.GetChild(0).GetComponent<行为_闪电芦苇子弹Sdlwzd>();
                        子弹数据.开始点 = 发射点;
                        if (子弹数据.开始点 == this.transform)
                        {
                            // A bolt leaving this unit starts 2 above its 高度; later bolts start at
                            // the previous unit's 高度, taken from Zsx主属性, or from Zd子弹属性 when that
                            // is present.
                            子弹数据.开始高度 = Data.高度 + 2;
                        }
                        else
                        {
                            if (发射点.GetComponent<Zsx主属性>())
                            {
                                子弹数据.开始高度 = 发射点.GetComponent<Zsx主属性>().高度;
                            }
                            if (发射点.GetComponent<Zd子弹属性>())
                            {
                                子弹数据.开始高度 = 发射点.GetComponent<Zd子弹属性>().高度;
                            }
                        }
                        子弹数据.结束点 = 目标.transform;
                        发射点 = 子弹数据.结束点;
                        Destroy(当前子弹, 0.6f);
                    }
                }

                // The remaining hits go, in list order rather than by distance, to other valid
                // enemies within 2× reach plus their size, measured from this unit; Data.目标 is
                // skipped so this loop never strikes it.
                for (int a = 0; a < Game游戏属性.总单位.Count; a = a + 1)
                {
                    Zsx主属性 目标 = Game游戏属性.总单位[a].GetComponent<Zsx主属性>();
                    if (敌人判断(目标, false) && Game游戏属性.总单位[a] != Data.目标 && 打击次数 > 0 && Vector2.Distance(目标.transform.position, this.transform.position) < 攻击距离 * 2 + 目标.碰撞体积)
                    {
                        if (打击音效.Length > 0)
                        {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                            Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
                        }
                        打击次数 -= 1;
                        目标.伤害(当前攻击力, 攻击属性, this.gameObject, false);
                        当前攻击力 = 当前攻击力 * 0.5f;
                        GameObject 当前子弹 = Instantiate(子弹, this.transform.position, Quaternion.identity);
                        行为_闪电芦苇子弹Sdlwzd 子弹数据 = 当前子弹.transform.GetChild(0).GetComponent<行为_闪电芦苇子弹Sdlwzd>();
                        子弹数据.开始点 = 发射点;
                        if (子弹数据.开始点 == this.transform)
                        {

                            子弹数据.开始高度 = Data.高度 + 2;
                        }
                        else
                        {
                            if (发射点.GetComponent<Zsx主属性>())
                            {
                                子弹数据.开始高度 = 发射点.GetComponent<Zsx主属性>().高度;
                            }
                            if (发射点.GetComponent<Zd子弹属性>())
                            {
                                子弹数据.开始高度 = 发射点.GetComponent<Zd子弹属性>().高度;
                            }
                        }
                        子弹数据.结束点 = 目标.transform;
                        发射点 = 子弹数据.结束点;
                        Destroy(当前子弹, 0.6f);
                    }
                }

                break;
            case "ATTACK_END":
                // After STAND, 待机时移动 picks walking, standing or backing on the next frame.
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// Same rules as the melee check, except 空中 units are also accepted and there is no close-range
    /// rejection during cooldown.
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
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中")
        {
            是 = false;
        }
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积)
        {
            是 = false;
        }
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
    public float 视野 = 20;
    public float 攻击力 = 6;
    public UnityEngine.GameObject 击退;
    public UnityEngine.GameObject 子弹;
    public float 攻击间隔 = 2.5f;
    public float 攻击间隔上限 = 2.5f;
    public float 攻击距离 = 14;
    public string 攻击属性 = "闪电";
    public string 当前动画 = "";
    public DragonBones.UnityArmatureComponent Arm;
    public float 移动速度;
    public float 移动速度上限 = 1.5f;
    public float 加速度 = 1f;
}
