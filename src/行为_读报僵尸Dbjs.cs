/*
 * Drives a melee unit that walks to the nearest enemy and strikes it, and that enrages once after
 * losing 40% of its health. Like the plant unit, it registers in Game游戏属性.总单位, runs a staggered
 * half-second 索敌, and has an Update that syncs Data.状态机 to DragonBones animations before the
 * cooldown, state choice, attack trigger and movement. Enraging sets the FN state, which blocks
 * walking and attacks until the rage animation's FN frame event returns the unit to STAND. After
 * that, the unit uses the _fn animation variants with higher speed, more damage and no cooldown.
 * Damage is dealt directly by the ATTACK frame event, together with a spawned knockback object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_读报僵尸Dbjs : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject[] 愤怒音效 = new GameObject[0];
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public float 视野 = 20;
    public float 攻击力 = 10;
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 1.0f;
    public float 攻击间隔上限 = 1.0f;
    public float 攻击距离 = 2;
    public string 攻击属性 = "物理";
    public GameObject 击退;
    /// <summary>
    /// Set when health first drops below 60% and never reset, so the enrage bonuses apply only
    /// once.
    /// </summary>
    public bool 愤怒 = false;

    public string 当前动画 = "";
    public float 移动速度上限 = 2;
    public float 加速度 = 1;
    public float 移动速度;

    private void Awake()
    {
        Game游戏属性.总单位.Add(gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The delay grows with the list size, which staggers the units' searches.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }
    private void Start()
    {
        // Range scales with the unit size, for example 2 × 尺寸 1.5 = 3; Start runs after Awake.
        攻击距离 *= Data.尺寸;
    }
    private void Update()
    {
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
    {
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }
    void 待机时移动()
    {

        // A target that has died is dropped at once instead of waiting for the next 索敌, except
        // during FN.
        if (Data.目标  && Data.状态机 != "FN" && Data.目标.GetComponent<Zsx主属性>().生命值 <= 0)
        {
            Data.状态机 = "STAND";
            Data.目标 = null;
        }
        // Outside WALK, ATTACK and FN, the unit walks, or stands once the target is within 攻击距离
        // plus the target's 碰撞体积; there is no backing-off state.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "FN" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
                {
                    Data.状态机 = "STAND";
                }
            }
        }
    }
    void 死亡判断()
    {
        // With 生命值上限 100, the switch happens once health falls below 60.
        if (Data.生命值 < Data.生命值上限 * 0.6f && 愤怒 == false)
        {
            愤怒 = true;
            // A cap of 0 makes the cooldown always ready; top speed and acceleration rise to 8,
            // and the default damage of 10 becomes 25.
            攻击间隔上限 = 0;
            移动速度上限 = 8;
            加速度 = 8;
            攻击力 *= 2.5f;
            // FN plays the rage animation and holds until its FN frame event.
            Data.状态机 = "FN";
            if (愤怒音效.Length != 0)
            {
                int 音效 = UnityEngine.Random.Range(0, 愤怒音效.Length);
                GameObject go = Instantiate(愤怒音效[音效], transform.position, Quaternion.identity);
                Destroy(go, 2);
            }
        }
        // Checked after the enrage step, so a hit that takes health straight to zero still enrages
        // first, and DEATH then overrides FN in the same frame.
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
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                // Once enraged, states that have an enraged look play their _fn
                                // variant, starting from the next state change.
                                if (愤怒)
                                {
                                    Arm.animation.Play("stand_fn", -1);
                                }
                                else
                                {
                                    Arm.animation.Play("stand", -1);
                                }
                                break;
                        }
                    }
                    break;
                case "WALK":
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                if (愤怒)
                                {
                                    Arm.animation.Play("walk_fn", -1);
                                }
                                else
                                {
                                    Arm.animation.Play("walk", -1);
                                }
                                break;
                        }
                    }
                    break;
                case "FN":
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                Arm.animation.Play("fn", -1);
                                break;
                        }
                    }
                    break;
                case "ATTACK":
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                if (愤怒)
                                {
                                    Arm.animation.Play("attack_fn", -1);
                                }
                                else
                                {
                                    Arm.animation.Play("attack", -1);
                                }
                                break;
                        }
                    }
                    break;
                case "DEATH":
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                Arm.animation.Play("death", -1);
                                break;
                        }
                    }
                    break;
            }
        }
    }
    void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            if (愤怒)
            {
                Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
            }
            else
            {
                Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }
        // FN uses the same rate as standing.
        if (当前动画 == "STAND" || 当前动画 == "DEATH" || 当前动画 == "FN")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            if (愤怒)
            {
                // Enraged walking plays 25% faster.
                Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 1.25f;
            }
            else
            {
                Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
            }
        }
    }
    void 移动()
    {
        // Any state other than WALK decays the speed at twice the acceleration; when enraged (8
        // per second), reaching full speed 8 takes 1 s and stopping takes 0.5 s.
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
            if (Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // Steps along the line to the target, since 方向 × Sign(方向) is 1 for ±1.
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
            transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime);
        }
    }
    void 索敌()
    {
        // Keeps the current target during an attack; otherwise the target is cleared and searched
        // again.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        // Ends on the nearest valid enemy, because each accepted candidate must be closer than the
        // current target.
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(data, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }
    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // With a cap of 1 and speeds at 1, the unit attacks once per second before enraging.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        // No attack starts during FN. After enraging the cap is 0, so while the target stays in
        // range a new attack starts right after each ATTACK_END.
        if (Data.目标 && Data.状态机 != "FN")
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
            {
                Data.状态机 = "ATTACK";
                攻击间隔 = 0;
            }
        }
    }
    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                if (Data.目标)
                {
                    // A unit that died before the frame event deals no damage.
                    if (Data.生命值 > 0)
                    {
                        // Passing false skips the nearer-than test, so the current target
                        // qualifies as long as it is alive, hostile, targetable and in view.
                        Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                        // The bite reaches 2.5 × attack range plus the target's size. Range 2
                        // gives 5 plus that size, which covers targets that drift during the swing.
                        if (敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积)
                        {
                            // Damage is scaled by the unit's 攻击力比率; the spawned JT击退属性 object then
                            // pushes the target away from this unit.
                            data.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);
                            GameObject 克隆 = Instantiate(击退, transform.position, Quaternion.identity);
                            JT击退属性 属性 = 克隆.GetComponent<JT击退属性>();
                            属性.击退目标 = data.gameObject;
                            属性.击退值 = 击退值;
                            属性.击退衰减 = 击退衰减;
                            属性.击退方向 = (data.transform.position - transform.position).normalized;
                            if (打击音效.Length != 0)
                            {
                                int i = UnityEngine.Random.Range(0, 打击音效.Length);
                                GameObject go = Instantiate(打击音效[i], transform.position, Quaternion.identity);
                                Destroy(go, 2);
                            }
                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            // The end of the rage animation returns the unit to STAND, so normal state selection
            // resumes.
            case "FN":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 结果 = true;
        if (!(data.生命值 > 0))
        {
            结果 = false;
        }
        if (data.阵营 == Data.阵营 || !结果)
        {
            结果 = false;
        }
        // Unlike the plant unit, targets with 碰撞属性 脑子 are accepted and 空中 targets are not.
        if (!(data.碰撞属性 == "地面" || data.碰撞属性 == "浮空" || data.碰撞属性 == "脑子") || !结果)
        {
            结果 = false;
        }
        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) || !结果)
        {
            结果 = false;
        }
        // When 判断距离 is set, a candidate must be strictly closer than the current target.
        if (Data.目标 && 判断距离)
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position)) || !结果)
            {
                结果 = false;
            }
        }
        return 结果;
    }
}
