/*
 * Drives a unit that keeps walking toward the mouse cursor and, on its armature's ATTACK frame
 * event, fires a ring of nine bullets around itself. Awake registers the unit in the shared
 * Game游戏属性.总单位 list and OnDestroy removes it. Each Update first checks for death, then syncs the
 * DragonBones animation and its speed to Data.状态机, and only while alive updates sorting, state and
 * movement. The armature's DEATH frame event destroys the object.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_加拉塔仙人掌Kz : MonoBehaviour
{
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;

    public GameObject[] 打击音效 = new GameObject[] { };
    public GameObject 击退;
    public GameObject 子弹;
    public float 视野 = 20;
    public float 攻击力 = 10;
    public float 击退值 = 7;
    public float 击退衰减 = 15;
    public string 攻击属性 = "物理";
    public float 子弹生命值 = 3;
    public float 子弹攻击力 = 8;
    public float 子弹击退值 = 4;
    public float 子弹生命周期 = 0.5f;

    /// <summary>
    /// Smoothed steering vector toward the cursor; only its direction is used when translating, and
    /// its length is ignored.
    /// </summary>
    public Vector2 移动方向;

    public string 当前动画 = "";

    /// <summary>
    /// Current speed, kept between 0 and 移动速度上限 by 移动() and copied into Data.当前移动速度 every frame.
    /// </summary>
    public float 移动速度;
    public float 移动速度上限 = 8;
    public float 加速度 = 1;

    void Awake()
    {
        Game游戏属性.总单位.Add(gameObject);

        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件); 
    }

    void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {        
        Data.当前移动速度 = 移动速度;

        // Death is checked before the animation switch, so a DEATH state set this frame plays at
        // once; after that the alive-only block no longer runs, so 待机时移动 cannot overwrite DEATH
        // with WALK.
        死亡判断();
        动画切换();
        动画速度();

        if (!Data.死亡)
        {
            层次();

            待机时移动();
            移动();
        }
    }

    void 层次()
    {
        // Units lower on screen get a higher order and draw in front: y=2, x=3 gives -2300, while
        // y=1, x=3 gives -1300. The x term orders units that share a row.
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }

    void 待机时移动()
    {
        // While alive, the state is forced to WALK every frame.
        Data.状态机 = "WALK";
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
                    // Random.Range with int arguments excludes the maximum, so Range(1, 2) is
                    // always 1 and the animation always plays. The switch runs only when the state
                    // changes, so a looping animation isn't restarted every frame.
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand", -1);
                    }
                    break;
                case "WALK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("walk", -1);
                    }
                    break;
                case "DEATH":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("death", -1);
                    }
                    break;
            }
        }
    }

    void 动画速度()
    {
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "WALK")
        {
            // Walk playback follows the speed ratio and is doubled: at speed 4 of cap 8, with both
            // multipliers 1, the scale is 0.5 × 2 = 1, jittered by ±10%.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度/移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 2;
        }
    }

    void 移动()
    {
        // Freezing zeroes the speed, but the WALK branch below still adds one step of acceleration
        // in the same frame.
        if(Data.Buff_冻结 > 0)
        {
            移动速度 = 0;
        }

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
            // Braking is eight times faster than accelerating: at 加速度 1, full speed 8 drops to 0
            // in one second but takes eight seconds to reach.
            移动速度 -= 加速度 * Time.deltaTime * 8;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }


        if (!Data.死亡)
        {
            // Lerps the steering vector toward the world-space offset from the unit to the cursor,
            // sampled at z 10 from the camera. The factor Time.deltaTime * 2 makes the unit turn
            // gradually.
            移动方向 = Vector2.Lerp(移动方向, Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, 10)) - transform.position, Time.deltaTime * 2);
            // Facing comes only from the sign of x, and zero counts as left.
            if (移动方向.x > 0)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }

        // Data.方向 × Sign(Data.方向) is 1 for either facing (-1 × -1 = 1), so the step runs along the
        // steering vector, scaled by speed, the global and per-unit speed multipliers and frame
        // time.
        transform.Translate(移动方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime
            * Mathf.Sign(Data.方向), Space.World);
    }

    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                if (打击音效.Length > 0)
                {
                    var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                    var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);

                    Destroy(打击音效对象, 2);
                }

                float 偏移角度 = 0;
                // The angle drops by 40° for each of the nine bullets, from 0° to -320°, so they
                // form a full 360° ring around the unit's up direction.
                for (int i = 0; i < 9; i++)
                {
                    var 子弹 = Instantiate(this.子弹, new Vector2(transform.position.x, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
                    子弹.transform.GetChild(0).up = transform.up;
                    子弹.transform.GetChild(0).Rotate(Vector3.back * 偏移角度);
                    偏移角度 -= 40;
                    子弹.阵营 = Data.阵营;
                    // Bullet damage scales with the unit's attack ratio; the knockback decay
                    // reuses this unit's 击退衰减.
                    子弹.攻击力 = 子弹攻击力 * Data.攻击力比率;
                    子弹.击退值 = 子弹击退值;
                    子弹.击退衰减 = 击退衰减;

                    子弹.生命值 = 子弹生命值;
                    子弹.生命周期 = 子弹生命周期;
                    子弹.速度 = 20;
                    // Bullet height grows with unit size: size 2 and height 0 give 0.5. The bullet
                    // body is then placed that far above the root.
                    子弹.高度 = 0.25f * Data.尺寸 + Data.高度;
                    子弹.transform.localScale = new Vector3(Data.尺寸, Data.尺寸, Data.尺寸);

                    if (子弹.身体)
                    {
                        子弹.身体.transform.position = new Vector2(transform.position.x, (transform.position.y + 子弹.高度));
                    }
                }
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Accepts a living ground enemy that is farther than 2 plus this unit's collision size but
    /// inside 视野 plus that size. With 判断距离 and an existing target, it must also be nearer than that
    /// target. Once 成立 is false, every later check keeps it false.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 成立 = true;
        if (data.生命值 <= 0 || !成立) { 成立 = false; }
        if (data.阵营 == Data.阵营 || !成立) { 成立 = false; }
        if (data.碰撞属性 != "地面" || !成立) { 成立 = false; }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 || !成立) { 成立 = false; }
        if (Vector2.Distance(data.transform.position, transform.position) <= 2 + Data.碰撞体积 || !成立) { 成立 = false; }

        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) || !成立) { 成立 = false; }
        }

        return 成立;
    }
}
