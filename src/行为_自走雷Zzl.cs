/*
 * Drives a walking mine that joins the shared unit list Game游戏属性.总单位, runs at the nearest enemy
 * and blows up on contact. Update runs its steps in a fixed order: death check, animation switch
 * and animation speed, then, while alive, target search, draw order, walk/stand choice, contact
 * test and movement. The state string Data.状态机 links the steps: methods write it, 动画切换 plays the
 * matching DragonBones animation once per change, and DragonBones events write it back or destroy
 * the object. The mine starts in REDY with its collider off, and reaching DEATH deals splash
 * damage and knockback to nearby enemies.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;  // 引入DragonBones命名空间

public class 行为_自走雷Zzl : MonoBehaviour
{
    /// <summary>
    /// Sound prefabs; one is picked at random and spawned for 2 seconds when the mine dies, and an
    /// empty array skips the sound.
    /// </summary>
    public GameObject[] 打击音效 = new GameObject[0];
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;  // 引用骨骼动画
    public float 视野 = 20f;  // 视野范围
    public float 攻击力 = 15f;  // 每次攻击的伤害
    public float 击退值 = 10f;  // 击退值
    public float 击退衰减 = 15;  // 击退衰减
    public GameObject 击退;  // 存储击退预制件的引用
    public float 攻击距离 = 1f;  // 攻击范围
    public float 溅射范围 = 4f;  // 溅射范围
    public string 攻击属性 = "爆炸";  // 攻击属性
    public string 当前动画 = "";  // 当前动画状态
    /// <summary>
    /// Cleared by the REDY frame event; until then the REDY animation pushes the mine forward along
    /// Data.方向 at 5 units per second.
    /// </summary>
    public bool redy = true;  // 是否可以移动
    /// <summary>
    /// Starts at the cap, so the mine leaves at full speed; 移动() raises it by 加速度 per second while
    /// walking and lowers it twice as fast otherwise, clamped to 0..移动速度上限.
    /// </summary>
    public float 移动速度 = 10;  // 移动速度
    public float 移动速度上限 = 10;  // 移动速度上限
    public float 加速度 = 1f;  // 加速度

    // 当行为脚本实例被加载时调用
    private void Awake()
    {
        // Joins the unit list that every unit scans for targets, and OnDestroy removes it again.
        // The first timed search waits list count × 0.01 s (the 30th unit waits 0.3 s), then
        // repeats every 0.5 s, on top of the call in Update.
        Game游戏属性.总单位.Add(this.gameObject);
        // 添加事件监听器
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        Arm.AddDBEventListener(EventObject.COMPLETE, 结束事件);
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }

    // 游戏启动时调用
    private void Start()
    {
        Data.状态机 = "REDY";
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }

    // 每帧调用
    private void Update()
    {
        // The death check comes before the animation switch, so DEATH starts in the same frame
        // that health reaches zero.
        Data.当前移动速度 = 移动速度;

        死亡判断();
        动画切换();
        动画速度();

        if (Data.死亡 == false)
        {
            索敌();
            层次();
            待机时移动();
            攻击判定();
            移动();
        }
        
        // Nothing in this class sets ATTACK, so the target is dropped at the end of the frame
        // unless another component set that state, and 索敌 finds the nearest one again at the start
        // of the next.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
    }
    private void 层次()
    {
        // Lower units draw in front: y = 2, x = 3 gives -2000 - 300 = -2300, while y = 1, x = 3
        // gives -1300 and sorts above it.
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }
    /// <summary>
    /// Skipped while WALK or REDY plays, so the opening REDY phase is never cut short. It picks
    /// WALK, or STAND when the target is within 攻击距离 plus the target's 碰撞体积, and from STAND it
    /// checks again every frame.
    /// </summary>
    private void 待机时移动()
    {
        if (当前动画 != "WALK" && 当前动画 != "REDY" && Data.允许移动)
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
    /// <summary>
    /// Once 死亡 is set, Update skips targeting, movement and the contact test, and nothing in this
    /// class clears it again.
    /// </summary>
    private void 死亡判断()
    {
        // 生命值小于等于0时判断为死亡，进入死亡状态
        if (Data.生命值 <= 0)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }

    /// <summary>
    /// Acts only when the state changes, so each animation starts once rather than restarting every
    /// frame. Integer Random.Range(1, 2) returns 1, so each branch plays its single animation.
    /// </summary>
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
                case "REDY": // 准备
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("redy", -1);
                                break;
                        }
                    }
                    break;
                case "DEATH": // 死亡动画
                    {
                        switch (UnityEngine.Random.Range(1, 2))
                        {
                            case 1:
                                Arm.animation.Play("death", -1);
                                break;
                        }
                        if (打击音效.Length != 0)
                        {
                            int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                            GameObject hit = Instantiate(打击音效[音效], this.transform.position, Quaternion.identity);
                            Destroy(hit, 2f);
                        }
                        
                        // The explosion runs once, on the switch into DEATH. A unit is hit if 敌人判断
                        // accepts it without the nearest test and it lies within 溅射范围 plus its
                        // 碰撞体积; the inner 40% of that radius takes full damage, the rest 40%.
                        // Example: 溅射范围 4, 碰撞体积 1, 攻击力 15 and ratio 1 give radius 5, so a unit at
                        // 1.5 takes 15 and one at 3 takes 6.
                        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
                        {
                            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
                            if (敌人判断(data,false))
                            {
                                if (Vector2.Distance(data.transform.position, transform.position) < 溅射范围 + data.碰撞体积)
                                {
                                    if (Vector2.Distance(data.transform.position, transform.position) < (溅射范围 + data.碰撞体积)*0.4f)
                                    {
                                        data.伤害(this.攻击力 * Data.攻击力比率, this.攻击属性, this.gameObject, false);
                                    }
                                    else
                                    {
                                        data.伤害(this.攻击力 * Data.攻击力比率 * 0.4f, this.攻击属性, this.gameObject, false);
                                    }

                                    // 创建击退效果
                                    JT击退属性 击退属性 = Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                                    // Each unit hit gets its own knockback object, aimed along the
                                    // line from the mine to that unit.
                                    击退属性.击退目标 = data.gameObject;
                                    击退属性.击退值 = this.击退值;
                                    击退属性.击退衰减 = this.击退衰减;
                                    击退属性.击退方向 = (data.transform.position - this.transform.position).normalized;

                                }
                            }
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
            // Each playback rate is multiplied by a fresh random factor between 0.9 and 1.1 every
            // frame.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH" || 当前动画 == "REDY")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // The walk rate follows the actual speed: at half the cap, with 全局速度 and Data.移动速度 of
            // 1, it is about 0.5 × 3 = 1.5.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 3f;
        }
    }

    private void 移动()
    {
        // While REDY plays and its frame event has not fired, this push is added to the
        // speed-based move below.
        if (当前动画 == "REDY" && redy)
        {
            this.transform.Translate(new Vector2(Data.方向 * 5 * Time.deltaTime, 0f), Space.World);
        }

        if (当前动画 == "WALK")
        {
            // With 加速度 1, speed rises 1 per second while walking and falls 2 per second otherwise.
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
            // Data.方向 × Mathf.Sign(Data.方向) is 1 for either +1 or -1, so each step heads straight
            // at the target; Data.方向 only records the facing.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            // Without a target, faction 1 moves toward +x and every other faction toward -x.
            if (Data.阵营 == 1)
            {
                Data.方向 = +1;
            }
            else
            {
                Data.方向 = -1;
            }

            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0f) * Time.deltaTime, Space.World);
        }
    }

    private void 索敌()
    {
        // Keeps the last unit that passes 敌人判断 with the distance test. Because each one must be
        // strictly closer than the current target, the loop ends on the nearest valid enemy, or
        // keeps the current target if none is closer.
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(data,true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    private void 攻击判定()
    {
        // Contact means self-destruction: coming within 攻击距离 plus the target's 碰撞体积 sets its own
        // health to zero, and the next frame's death check starts DEATH and the splash.
        if (Data.目标)
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
            {
                Data.生命值 = 0;
            }
        }
    }

    // 动画事件处理方法
    private void 事件(string type, EventObject eventObject)
    {
        // 检查事件名称并执行相应的动画  
        switch (eventObject.name)
        {
            // These names are frame events inside the animations: DEATH destroys the object when
            // the death animation reaches it, and REDY stops the forward push.
            case "DEATH": // 死亡
                Destroy(this.gameObject);
                break;
            case "REDY": // 准备
                redy = false;
                break;
        }
    }
    // 动画结束处理方法
    private void 结束事件(string type, EventObject eventObject)
    {
        // Runs when any animation completes. Only the end of REDY acts: it switches to STAND and
        // turns on the collider that Start disabled.
        switch (Data.状态机)
        {
            case "REDY": // 准备
                Data.状态机 = "STAND";
                this.gameObject.GetComponent<CircleCollider2D>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Starts true and lets each failed test make it false, so a unit must be alive, of another
    /// faction, of collision type 地面 or 浮空, and closer than 視野 plus this unit's own 碰撞体积. With 判断距离
    /// set and a current target, it must also be strictly closer than that target.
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
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空")
        {
            判断 = false;
        }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积)
        {
            判断 = false;
        }
        // The single & evaluates both sides, and Unity's bool conversion of the target is false
        // when it is null or destroyed.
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
