/*
 * Runs a walking ground unit that fires a ring of projectiles. Update mirrors speed into the
 * shared Zsx主属性 Data, handles death and animation, and while alive steers toward Data.目标 or along
 * its camp's direction. 索敌 rescans the shared Game游戏属性.总单位 list every half second for the nearest
 * live 地面 enemy more than 2 units away. The armature's ATTACK frame event spawns nine bullets, and
 * DEATH destroys the unit.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_加拉塔仙人掌Jltxrz : MonoBehaviour
{
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    public GameObject 击退;
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 子弹;
    public float 视野 = 20f;
    public float 攻击力 = 10f;
    public float 击退值 = 7f;
    public float 击退衰减 = 15f;
    public string 攻击属性 = "物理";
    /// <summary>
    /// Values copied onto each spawned bullet; the bullets take their decay from 击退衰减.
    /// </summary>
    public float 子弹生命值 = 3f;
    public float 子弹攻击力 = 8f;
    public float 子弹击退值 = 4f;
    public float 子弹生命周期 = 0.5f;
    public string 当前动画 = "";
    public Vector2 移动方向;
    public float 移动速度 = 0f;
    public float 移动速度上限 = 8f;
    public float 加速度 = 1f;

    private void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_加拉塔仙人掌Jltxrz");
        Data.callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, new ListenerDelegate<EventObject>(事件));
        // The first scan waits longer as more units register (0.2 s for the twentieth), then
        // repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        // Pairs with the Add in Awake, so later scans no longer see this unit.
        Game游戏属性.总单位.Remove(gameObject);
    }

    private void Start()
    {

    }

    private void Update()
    {
        Data.当前移动速度 = 移动速度;
        // Death is checked before the animation switch so DEATH plays the same frame; movement
        // runs only while alive.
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

    private void 层次()
    {
        // Units lower on screen draw in front, e.g. y 1 gives -1000 against -2000 at y 2 when x is
        // 0.
        Arm.sortingOrder = (int)(transform.position.y * -1000f + transform.position.x * -100f);
    }

    private void 待机时移动()
    {
        // ATTACK and ATTACK_RUN are left alone; any other state becomes WALK while movement is
        // allowed.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_RUN" && Data.允许移动)
        {
            Data.状态机 = "WALK";
        }
    }

    private void 死亡判断()
    {
        if (Data.生命值 <= 0f)
        {
            // Reapplied every frame, so DEATH overrides any state set elsewhere.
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
                    // Int Random.Range(1, 2) always returns 1; states without a case only update
                    // 当前动画.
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
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if(当前动画 == "WALK")
        {
            // Walk playback follows current speed against the cap, doubled, e.g. 4 of 8 gives 1×
            // before jitter.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f) * 2;
        }
    }

    private void 移动()
    {
        if (Data.Buff_冻结 > 0f)
        {
            移动速度 = 0f;
        }

        // Speed climbs at 1 per second to the cap of 8 (8 s from rest) and drops eight times
        // faster otherwise, about 1 s from full.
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
            移动速度 -= 加速度 * Time.deltaTime * 8f;

            if (移动速度 < 0)
            {
                移动速度 = 0f;
            }
        }

        if (!Data.死亡)
        {
            if (Data.目标)
            {
                // Heading eases toward the raw target offset; normalizing at Translate means only
                // its direction counts.
                移动方向 = Vector2.Lerp(移动方向, Data.目标.transform.position - transform.position, Time.deltaTime);
            }
            else
            {
                // Without a target, camp 1 heads toward +x and any other camp toward -x.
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

            // Facing comes from the x component, with 0 counting as -1.
            if (移动方向.x > 0f)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }

        // 方向 × Sign(方向) is 1 once 方向 is ±1, leaving speed × global speed × Data.移动速度 × deltaTime
        // along the heading.
        transform.Translate(移动方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
    }

    private void 索敌()
    {
        if (Data.状态机 != "ATTACK")
        {
            // A target held during ATTACK is kept; otherwise the scan starts from none.
            Data.目标 = null;
        }

        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 objectData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

            // Later matches must be nearer than the current target, so the result is the nearest
            // qualifying unit.
            if (敌人判断(objectData, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    private void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                if (打击音效.Length != 0)
                {
                    int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);

                    Destroy(Instantiate(打击音效[音效], transform.position, Quaternion.identity), 2);
                }

                float 子弹角度 = 0;
                // Nine steps of -40° (0, -40 … -320) cover the full 360°, each turning the
                // bullet's first child away from this unit's up direction.
                for (int i = 0; i < 9; i++)
                {
                    Zd子弹属性 子弹属性 = Instantiate(子弹, new Vector2(transform.position.x, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
                    子弹属性.transform.GetChild(0).up = transform.up;
                    子弹属性.transform.GetChild(0).Rotate(Vector3.back * 子弹角度);
                    子弹角度 -= 40;
                    子弹属性.阵营 = Data.阵营;
                    子弹属性.攻击力 = 子弹攻击力 * Data.攻击力比率;
                    子弹属性.击退值 = 子弹击退值;
                    子弹属性.击退衰减 = 击退衰减;
                    子弹属性.生命值 = 子弹生命值;
                    子弹属性.生命周期 = 子弹生命周期;
                    子弹属性.速度 = 20;
                    // Launch height is 0.25 × 尺寸 above this unit's own height, and the body is
                    // placed that far above the spawn point.
                    子弹属性.高度 = 0.25f * Data.尺寸 + Data.高度;
                    if(子弹属性.身体)
                    {
                        子弹属性.身体.transform.position = new Vector2(transform.position.x, transform.position.y + 子弹属性.高度);
                    }
                }
                break;
            case "DEATH":
                // Destroying here runs OnDestroy, which removes the unit from the shared list.
                Destroy(gameObject);

                break;
        }
    }

    private bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 真假 = true;

        if (!(data.生命值 > 0) || !真假)
        {
            真假 = false;
        }

        if (data.阵营 == Data.阵营 || !真假)
        {
            真假 = false;
        }

        // Only 碰撞属性 地面 qualifies, so 浮空 and 空中 units are never chosen.
        if (data.碰撞属性 != "地面" || !真假)
        {
            真假 = false;
        }

        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) || !真假)
        {
            真假 = false;
        }

        // Units within 2 plus own 碰撞体积 are always rejected, so every target sits beyond that
        // minimum distance.
        if (!(Vector2.Distance(data.transform.position, transform.position) > 2 + Data.碰撞体积) || !真假)
        {
            真假 = false;
        }

        if (Data.目标 && 判断距离)
        {
            if (!(Vector2.Distance(data.transform.position, transform.position) < Vector2.Distance(Data.目标.transform.position, transform.position)) || !真假)
            {
                真假 = false;
            }
        }

        return 真假;
    }
}
