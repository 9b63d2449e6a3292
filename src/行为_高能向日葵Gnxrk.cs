/*
 * Drives one plant-style unit: each frame it copies its speed into Data, checks for death, plays a
 * new animation when Data.状态机 changes and scales its playback, and while alive updates draw order,
 * attack cooldown, the WALK/STAND choice, the attack trigger and movement. Every 0.5 s 索敌 scans
 * the shared list Game游戏属性.总单位 for the nearest valid enemy and stores it in Data.目标. When the
 * cooldown is full and the target is in range, the state becomes ATTACK. The armature's frame
 * events then spawn the 子弹, return the unit to STAND, or destroy it after DEATH.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;//引用骨骼动画

public class 行为_高能向日葵Gnxrk : MonoBehaviour
{
    /// <summary>
    /// Shared unit state (状态机, 目标, 阵营, speeds, health) that every method here reads or writes; the
    /// 状态机 string is what selects the animation.
    /// </summary>
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm; //骨骼节点
    public GameObject 击退;
    public GameObject 子弹;
    public GameObject[] 打击音效 = new GameObject[0];
    public float 视野 = 20;
    public float 攻击力 = 90;
    public float 击退值 = 10;
    public float 击退衰减 = 15;
    /// <summary>
    /// Counts up toward 攻击间隔上限 and is reset to 0 on each attack; because it starts at the cap, the
    /// first attack is available at once.
    /// </summary>
    public float 攻击间隔 = 2.75f;
    public float 攻击间隔上限 = 2.75f;
    public float 攻击距离 = 19;
    public string 攻击属性 = "激光";
    /// <summary>
    /// Last state whose animation was played; 动画切换 compares it with Data.状态机 so an animation starts
    /// only on a change.
    /// </summary>
    public string 当前动画 = "";
    public Vector2 攻击方向;
    public float 移动速度 = 0;
    public float 移动速度上限 = 1.5f;
    public float 加速度 = 2;


    private void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_高能向日葵Gnxrk");
        Data.callAndroidPlayAd("ShowFullScreen2");

        // Registering here lets other units' scans find this one; OnDestroy removes it again.
        Game游戏属性.总单位.Add(gameObject);
        //监听事件
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The first scan is delayed by the unit count, e.g. 30 units gives 0.3 s, which staggers
        // scans across units; after that it repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()//自我销毁
    {
        Game游戏属性.总单位.Remove(gameObject);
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
        //控制层级深度
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }

    void 待机时移动()
    {
        // Runs only when not walking or attacking and movement is allowed; it chooses WALK, or
        // STAND if the target is already inside 攻击距离.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标 && Vector2.Distance(Data.目标.transform.position, transform.position) < 攻击距离)
            {
                Data.状态机 = "STAND";
            }
        }
    }



    void 死亡判断()
    {
        // Called before the alive-only steps, so the DEATH state is set in the same frame; the
        // DEATH frame event later destroys the object.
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
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("death", -1);
                    }
                    break;
            }
        }
    }

    void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            // The random 0.9–1.1 factor is drawn again every frame.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // Walk playback follows the speed ramp; at 移动速度 0.75 with a cap of 1.5 it plays at
            // half rate.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.9f, 1.1f);
        }
    }






    void 移动()
    {
        if (当前动画 == "WALK")
        {
            // Accelerates at 加速度 up to the cap and brakes twice as fast down to 0; with 加速度 2 it
            // reaches 1.5 in 0.75 s and stops within 0.375 s.
            移动速度 = 移动速度 + 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else
        {
            移动速度 = 移动速度 - 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }
        if (Data.目标)
        {
            // Kept for 事件, which aims the spawned bullet along it.
            攻击方向 = Data.目标.transform.position - transform.position;
            if (Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // Data.方向 is ±1, so 方向 times its sign is 1 and the heading comes only from the
            // normalized vector toward the target.
            transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            // With no target the unit drifts horizontally: right for 阵营 1 and left otherwise.
            if (Data.阵营 == 1)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
        }
    }

    void 索敌()
    {
        // The target is kept during an attack so the shot is not retargeted mid-animation;
        // otherwise it is cleared and chosen again.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // With 判断距离 true, a unit is accepted only if it is strictly closer than the current
            // target, so after the loop Data.目标 is the nearest valid enemy.
            if (敌人判断(data, true))//判断
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }


    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // Fill rate scales with 全局速度 and 攻击速度; with both at 1 there are 2.75 s between
            // attacks.
            攻击间隔 = 攻击间隔 + Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    void 攻击判定()
    {
        if (Data.目标)
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            // The reach includes the target's 碰撞体积, so larger units can be hit from further away.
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
                // The bullet spawns at this unit's position, and its child 0 is turned to face
                // 攻击方向.
                Zd子弹属性 proj = Instantiate(子弹, new Vector2(transform.position.x, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
                proj.transform.GetChild(0).up = 攻击方向.normalized;
                proj.阵营 = Data.阵营;
                proj.攻击力 = 攻击力 * Data.攻击力比率;
                proj.击退值 = 击退值;
                proj.击退衰减 = 击退衰减;
                // Spawn height scales with size; e.g. 尺寸 1 and 高度 0 give 1.4.
                proj.高度 = 1.4f * Data.尺寸 + Data.高度;
                if (proj.身体)
                {
                    proj.身体.transform.position = new Vector2(transform.position.x, transform.position.y + proj.高度);
                }
                proj.transform.localScale = new Vector3(Data.尺寸, Data.尺寸 * 1.25f, Data.尺寸);
                if (打击音效.Length > 0)
                {
                    int 随机数 = Random.Range(0, 打击音效.Length);
                    Destroy(Instantiate(打击音效[随机数], transform.position, Quaternion.identity), 3);
                }
                break;
            case "ATTACK_SOUND":

                break;
            case "ATTACK_END":
                // Leaving ATTACK lets 待机时移动 pick WALK or STAND again on the next frames.
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Rejects dead units, the own 阵营, collision types other than 地面 or 浮空, and anything at or
    /// beyond 视野 plus this unit's 碰撞体积; with 判断距离 it also rejects units not closer than the current
    /// target.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 可行 = true;
        if ((data.生命值 <= 0) || 可行 == false)
        {
            可行 = false;
        }
        if (data.阵营 == Data.阵营 || 可行 == false)
        {
            可行 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") || 可行 == false)
        {
            可行 = false;
        }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 || 可行 == false)
        {
            可行 = false;
        }
        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) || 可行 == false)
            {
                可行 = false;
            }
        }
        return 可行;
    }
}
