/*
 * Drives a flying melee unit on a DragonBones armature. Each frame, Update copies speed into the
 * shared Zsx主属性 Data, handles death and syncs the animation to Data.状态机; while alive it also runs
 * the cooldown, walking, attack checks and steering. 索敌 scans the shared Game游戏属性.总单位 list every
 * half second to pick Data.目标. The armature's frame events "ATTACK", "ATTACK_END" and "DEATH" deal
 * the hit, return to STAND and destroy the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_僵尸乌鸦Jswy : MonoBehaviour
{
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public GameObject 击退;
    public GameObject[] 打击音效 = new GameObject[0];
    public float 视野 = 10f;
    public float 攻击力 = 8f;
    public float 击退值 = 4f;
    public float 击退衰减 = 15f;
    public float 攻击间隔 = 1f;
    /// <summary>
    /// 攻击间隔 is a timer counting up to 攻击间隔上限; starting them equal lets the first strike fire as
    /// soon as a target is in range.
    /// </summary>
    public float 攻击间隔上限 = 1f;
    public float 攻击距离 = 2f;
    public string 攻击属性 = "物理";
    public string 当前动画 = "";
    public Vector2 移动方向;
    public float 移动速度 = 0f;
    public float 移动速度上限 = 5f;
    public float 加速度 = 2f;
    /// <summary>
    /// Cruise height that Data.高度 eases back to when the unit is not diving at a target.
    /// </summary>
    public float 高度 = 3f;
    public float 高度速度 = 0f;

    private void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_僵尸乌鸦Jswy");
        Data.callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, new ListenerDelegate<EventObject>(事件));
        // The first 索敌 call is staggered by list size (the tenth registered unit waits 0.1 s),
        // then it repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }

    private void Start()
    {
        // Scales reach by size once, e.g. 2 at 尺寸 1.5 becomes 3.
        攻击距离 = 攻击距离 * Data.尺寸;
    }

    private void Update()
    {
        Data.当前移动速度 = 移动速度;
        // 死亡判断 runs before 动画切换 so DEATH plays on the same frame health hits zero; 移动 sits outside
        // the alive check, so a dead unit slides while its speed decays.
        死亡判断();
        动画切换();
        动画速度();
        if (!Data.死亡)
        {
            层次();
            攻击冷却();
            待机时移动();
            攻击判定();
        }
        移动();
    }

    private void 层次()
    {
        // Units lower on screen get a higher order and draw in front, e.g. y 1, x 1 gives -1100
        // against -2100 at y 2.
        Arm.sortingOrder = (int)(transform.position.y * -1000f + transform.position.x * -100f);
    }

    private void 待机时移动()
    {
        // Any state but ATTACK becomes WALK while movement is allowed, so STAND from ATTACK_END is
        // replaced on the next Update.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";
        }
    }

    private void 死亡判断()
    {
        if (Data.生命值 <= 0f)
        {
            // A dead unit sinks 6 per second, clamped at 0, and DEATH is reapplied every frame.
            Data.高度 -= 6f * Time.deltaTime;

            if (Data.高度 < 0)
            {
                Data.高度 = 0f;
            }

            Data.死亡 = true;

            Data.状态机 = "DEATH";
        }
    }

    private void 动画切换()
    {
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    // Int Random.Range excludes its upper bound, so (1, 2) always yields 1 and
                    // each state has one animation.
                    switch (UnityEngine.Random.Range(1, 2))
                    {
                        case 1:
                            Arm.animation.Play("stand");
                            break;
                    }
                    break;
                case "WALK":
                    switch (UnityEngine.Random.Range(1, 2))
                    {
                        case 1:
                            Arm.animation.Play("walk");
                            break;
                    }
                    break;
                case "ATTACK":
                    switch (UnityEngine.Random.Range(1, 2))
                    {
                        case 1:
                            Arm.animation.Play("attack");
                            break;
                    }
                    break;
                case "DEATH":
                    switch (UnityEngine.Random.Range(1, 2))
                    {
                        case 1:
                            Arm.animation.Play("death");
                            break;
                    }
                    break;
            }
        }
    }

    private void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f) * 1.25f;
        }

        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "WALK")
        {
            // Walk playback follows current speed against the cap, e.g. 2.5 of 5 halves it.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }

    private void 移动()
    {
        // Speed ramps at 加速度 while walking or attacking (0 to 5 in 2.5 s at the defaults) and
        // brakes twice as fast otherwise.
        if (当前动画 == "WALK" || 当前动画 == "ATTACK")
        {
            移动速度 += 加速度 * Time.deltaTime;

            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 2f;

            if (移动速度 < 0)
            {
                移动速度 = 0f;
            }
        }

        if (!Data.死亡)
        {
            // While frozen, height falls under a pull of 15 per second² starting from the last
            // 高度速度 of 6, so the unit rises briefly, then drops.
            if (Data.Buff_冻结 > 0f)
            {
                移动速度 = 0f;

                if (Data.高度 < 0)
                {
                    Data.高度 = 0f;
                    // Going below ground clamps to 0 and deals 10 physical damage once; at exactly
                    // 0 neither branch runs.
                    Data.伤害(10f, "物理", gameObject);
                }
                else if (Data.高度 > 0f)
                {
                    高度速度 -= 15f * Time.deltaTime;

                    Data.高度 += 高度速度 * Time.deltaTime;
                }
            }
            else
            {
                高度速度 = 6f;

                if (Data.目标)
                {
                    Zsx主属性 objectData = Data.目标.GetComponent<Zsx主属性>();

                    // Dives to the target's height only when ready or attacking and within 3
                    // units. The 0.08 lerp is per frame: from 3 toward 0, the first step gives
                    // 2.76.
                    if ((攻击间隔 >= 攻击间隔上限 || Data.状态机 == "ATTACK") && Vector2.Distance(objectData.transform.position, transform.position) < 3f)
                    {
                        Data.高度 = Mathf.Lerp(Data.高度, objectData.高度, 0.08f);
                    }
                    else
                    {
                        Data.高度 = Mathf.Lerp(Data.高度, 高度, 0.08f);
                    }
                }
                else
                {
                    Data.高度 = Mathf.Lerp(Data.高度, 高度, 0.08f);
                }
            }

            if (Data.高度 > 1)
            {
                Data.碰撞属性 = "空中";
            }
            else
            {
                Data.碰撞属性 = "浮空";
            }

            if (Data.目标)
            {
                // Heading eases toward the raw offset; Translate normalizes it, so only its
                // direction matters.
                移动方向 = Vector2.Lerp(移动方向, Data.目标.transform.position - transform.position, Time.deltaTime);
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

                移动方向 = Vector2.Lerp(移动方向, new Vector2(Data.方向, 0f), Time.deltaTime);
            }

            if (移动方向.x > 0f)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }

        // 方向 times its own sign is 1 once 方向 is ±1, so facing never flips the motion.
        transform.Translate(移动方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
    }

    private void 索敌()
    {
        if (Data.状态机 != "ATTACK")
        {
            // A target is kept through an attack so the ATTACK frame event still has it.
            Data.目标 = null;
        }

        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 objectData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

            // Each accepted unit overwrites the target and must be nearer than it, so the scan
            // settles on the nearest qualifying unit. The exception: an anti-air (对空单位) target
            // yields only to another anti-air unit.
            if (敌人判断(objectData, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    private void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // The cooldown fills at global × attack speed per second, so about 1 s at the
            // defaults.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    private void 攻击判定()
    {
        if (Data.目标)
        {
            Zsx主属性 objectData = Data.目标.GetComponent<Zsx主属性>();

            // Reach is the scaled 攻击距离 plus the target's 碰撞体积; entering ATTACK resets the
            // cooldown.
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(objectData.transform.position, transform.position) < 攻击距离 + objectData.碰撞体积)
            {
                Data.状态机 = "ATTACK";

                攻击间隔 = 0;
            }
        }
    }

    private void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                // Damage lands on the animation's ATTACK frame after re-checking the target
                // without the nearest-target rules.
                if(Data.目标 && Data.生命值 > 0)
                {
                    Zsx主属性 objectData = Data.目标.GetComponent<Zsx主属性>();

                    if (敌人判断(objectData, false))
                    {
                        objectData.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject);

                        // A knockback object is spawned and given the target, strength, decay and
                        // a push pointing from this unit to the target.
                        JT击退属性 击退属性 = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                        
                        击退属性.击退目标 = objectData.gameObject;
                        击退属性.击退值 = 击退值;
                        击退属性.击退衰减 = 击退衰减;
                        击退属性.击退方向 = (objectData.transform.position - transform.position).normalized;

                        if(打击音效.Length != 0)
                        {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);

                            Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";

                break;
            case "DEATH":
                // Destroying here runs OnDestroy, which removes the unit from the shared list.
                Destroy(gameObject);

                break;
        }
    }

    private bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        // Each check can only clear the flag: the unit must be alive, in another camp, have one of
        // four collision types and lie within 视野 plus own 碰撞体积.
        bool 真假 = true;

        if (!(data.生命值 > 0) || !真假)
        {
            真假 = false;
        }

        if (data.阵营 == Data.阵营 || !真假)
        {
            真假 = false;
        }

        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" &&
            data.碰撞属性 != "空中" && data.碰撞属性 != "脑子" || !真假)
        {
            真假 = false;
        }

        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) || !真假)
        {
            真假 = false;
        }

        // During cooldown outside an attack, units within 2 plus own 碰撞体积 are rejected.
        if(攻击间隔 < 攻击间隔上限 && Data.状态机 != "ATTACK")
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) > 2 + Data.碰撞体积) || !真假)
            {
                真假 = false;
            }
        }

        if (Data.目标 && 判断距离)
        {
            // The nearer-than-target test is skipped only when the candidate is not anti-air and
            // the target is, a case the next check rejects.
            if (data.对空单位 || !Data.目标.GetComponent<Zsx主属性>().对空单位 || !真假)
            {
                if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position)) || !真假)
                {
                    真假 = false;
                }
            }

            if(Data.目标.GetComponent<Zsx主属性>().对空单位)
            {
                if(!data.对空单位 || !真假)
                {
                    真假 = false;
                }
            }
        }

        return 真假;
    }
}
