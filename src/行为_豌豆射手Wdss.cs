/*
 * Drives one ranged unit that picks the nearest enemy, walks toward it, holds or backs off at
 * range, and fires a projectile when its attack animation reaches a frame event. Each frame,
 * Update checks for death and syncs the DragonBones clip to the state string in Data.状态机. It then
 * sets playback speed and, while alive, updates draw order, cooldown, movement state, the attack
 * trigger and position. Targeting runs on its own timer through InvokeRepeating, and projectiles
 * are spawned only from the armature's frame events, so Awake registers that listener up front.
 * Units share Game游戏属性.总单位, which the scan reads and Awake and OnDestroy keep current.
 */
using DragonBones;//使用骨骼动画脚本
using UnityEngine;
using UnityEngine.UI;//需要UI界面的时候，就加上这一句话

public class 行为_豌豆射手Wdss : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("appcore -> 种植植物:豌豆射手");
        // Sends a fixed message to the Android activity each time one of these units is created.
        callAndroidPlayAd("ShowFullScreen2");
        Game游戏属性.总单位.Add(gameObject);//把此物体加入到总物体数里
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件); //骨骼动画事件监听
        // The unit is already in the list here, so the first scan is staggered by list size: the
        // fifth unit added waits 0.05 s, and after that every unit rescans each 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()//销毁此物体时
    {
        Game游戏属性.总单位.Remove(gameObject);//把此物体从总物体数里移除
    }

    private void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {
        // Death is checked first, so a unit that dropped to zero health switches to the DEATH clip
        // this frame and skips the alive-only steps below.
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
    {//按y轴坐标从高到低，显示父物体的前后顺序
        // Lower units draw in front, and x breaks ties within a row. Example: y = 2, x = 3 gives
        // -2000 - 300 = -2300, while y = 1 at the same x gives -1300, which sorts above it.
        this.Arm.sortingOrder = (int)(this.transform.position.y * -1000 + this.transform.position.x * -100);
    }
    public string 当前动画 = "";
    public float 移动速度上限 = 1f;
    public float 加速度 = 1f;
    void 待机时移动()
    {
        // Runs only while the shown clip is not WALK, so once walking the unit keeps walking until
        // an attack takes over; the state defaults to WALK and is then narrowed by range.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                // With 攻击距离 10 and a target whose 碰撞体积 is 0.5, the unit keeps walking at 11,
                // stands at 9.5, and backs away below 9.
                if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
                {
                    if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 - 1)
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
        // A clip starts only when the state string changes, so holding one state does not restart
        // the animation every frame.
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    // Integer Random.Range excludes its upper bound, so this is always 1 and the
                    // clip always plays.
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
                case "WALK_BACK":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("walk_back", -1);
                    }
                    break;
                case "ATTACK":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack", -1);
                    }
                    break;
                case "DEATH":
                    // Yields 1 or 2, choosing one of the two death clips with equal odds.
                    switch (Random.Range(1, 3))
                    {
                        case 1:
                            Arm.animation.Play("death", -1);
                            break;
                        case 2:
                            Arm.animation.Play("death2", -1);
                            break;
                    }
                    break;
            }
        }
    }
    void 动画速度()
    {
        if (当前动画 == "ATTACK")
        {
            // Each branch multiplies by a fresh random factor every frame, so playback speed
            // jitters slightly around the nominal rate.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        }
        
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // Walk playback follows actual speed: at half the cap the clip runs at about half
            // rate, times 0.5–0.7.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.5f, 0.7f);
        }
        if (当前动画 == "WALK_BACK")
        {
            // During backing off, 移动速度 heads toward minus the cap, so the ratio is negative and
            // the extra -1 makes the scale positive; just after switching, while speed is still
            // positive, the scale is negative.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.5f, 0.7f) * -1;
        }
    }

    void 移动()
    {
        if (当前动画 == "WALK")
        {
            // With 加速度 1 the unit reaches a cap of 1 after one second of walking; other states
            // brake at twice that rate, so it stops in half a second.
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else if( 当前动画 != "WALK_BACK" && 移动速度 > 0)
        {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }

        // Backing off mirrors walking: speed goes negative at double acceleration down to minus
        // the cap, and it returns toward zero at the same rate once another state takes over.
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
            if (Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // 方向 is ±1 here, so 方向 times its own sign is 1 and the step runs along the line to the
            // target; a negative speed from backing off moves the unit away from it.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 *Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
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
            // With no target the unit drifts horizontally: toward +x for faction 1 and toward -x
            // for any other faction.
            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime);
        }
        
    }
    void 索敌()//索敌，待机时
    {
        // The current target survives a rescan only mid-attack; otherwise the scan starts from
        // scratch.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // The check with 判断距离 true accepts only units nearer than the current target, so the
            // loop ends on the nearest eligible enemy, or on no target if none qualify.
            if (敌人判断(data, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    public GameObject 击退;
    public GameObject 子弹;
    #region 攻击部分

    public GameObject[] 打击音效 = new GameObject[0];
    /// <summary>
    /// The AndroidJavaClass is created on first use and cached in _androidJavaClass; each call then
    /// invokes callJava on the current activity with msg.
    /// </summary>
    public void callAndroidPlayAd(string msg)
    {
        try
        {
            if (_androidJavaClass == null)
            {
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", msg);
        }
        catch (System.Exception e)
        {
            // Off Android, or where the activity lacks callJava, no ad shows and the caller goes on.
            Debug.Log(e.Message);
        }
    }
    private AndroidJavaClass _androidJavaClass;
    public float 视野 = 10;
    public float 攻击力 = 8;
    public float 子弹生命值 = 1;
    public float 子弹生命周期 = 1.5f;
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 1;
    public float 攻击间隔上限 = 1;
    public float 攻击距离 = 10;
    public string 攻击属性 = "物理";
    void 攻击冷却()
    {
        // The cooldown counts up toward 攻击间隔上限. With 攻击速度 2 and 全局速度 1, a one-second cap refills
        // in half a second, and the last step may pass the cap slightly.
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    public float 移动速度;
    void 攻击判定()
    {
        if (Data.目标)
        {

            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            // Only the attack state is set here; the projectile comes later from the animation's
            // ATTACK frame event.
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
                    // The projectile starts half a unit in front of the shooter, on the side it
                    // faces.
                    Zd子弹属性 proj = Instantiate(子弹, new Vector2(transform.position.x + 0.5f * Data.方向, transform.position.y), Quaternion.identity).GetComponent<Zd子弹属性>();
                    proj.阵营 = Data.阵营;
                    proj.攻击力 = 攻击力 * Data.攻击力比率;
                    proj.击退值 = 击退值;
                    proj.击退衰减 = 击退衰减;
                    proj.方向 = (Data.目标.transform.position - transform.position).normalized;
                    proj.生命值 = 子弹生命值;
                    proj.生命周期 = 子弹生命周期;
                    proj.速度 = 15;
                    proj.高度 = 0.75f * Data.尺寸 + Data.高度;
                    proj.最大高度 = 0.9f * Data.尺寸 + Data.高度;
                    float 高度 = Data.目标.GetComponent<Zsx主属性>().高度;
                    if (高度 != proj.高度)
                    {
                        // Vertical speed spreads the height gap over the flight time. Example:
                        // target height 0, launch height 0.75, distance 7.5 and speed 15 give 0.5
                        // s and -1.5 per second, then scaled by 0.8–1.2.
                        proj.高度速度 = (高度 - proj.高度) / (Vector2.Distance(Data.目标.transform.position, transform.position) / proj.速度) * Random.Range(0.8f, 1.2f);
                        if (proj.高度 > 高度)
                        {
                            // The arc ceiling is set a quarter above whichever end is higher.
                            proj.最大高度 = proj.高度 * 1.25f;
                        }
                        else
                        {
                            proj.最大高度 = 高度 * 1.25f;
                        }

                    }
                    // A negative x scale mirrors the projectile when the shooter faces left.
                    proj.transform.localScale = new Vector3(Data.尺寸 * Data.方向, Data.尺寸, Data.尺寸);
                    if (proj.身体)
                    {
                        proj.身体.transform.position = new Vector2(transform.position.x, transform.position.y + proj.高度);
                    }
                    
                    if (打击音效.Length > 0)
                    {
                        int i = Random.Range(0, 打击音效.Length);
                        // Picks one sound object at random and removes the spawned copy after two
                        // seconds.
                        Destroy(Instantiate(打击音效[i], transform.position, Quaternion.identity), 2);
                    }
                }
            break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                // The DEATH frame event removes the unit, and OnDestroy then takes it out of the
                // shared list.
                Destroy(gameObject);
                break;
        }
    }
    /// <summary>
    /// Rejects dead units, its own faction, units whose 碰撞属性 is none of the three listed values,
    /// and units at or beyond 视野 plus this unit's own 碰撞体积. When 判断距离 is set and a target exists,
    /// it also rejects units no nearer than that target. Once 可行 is false, later checks leave it
    /// false.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 可行 = true;
        if (data.生命值 <= 0 && 可行)
        {
            可行 = false;
        }
        if (data.阵营 == Data.阵营 && 可行)
        {
            可行 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中") && 可行)
        {
            可行 = false;
        }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 && 可行)
        {
            可行 = false;
        }
        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) && 可行)
            {
                可行 = false;
            }
        }
        return 可行;
    }
    #endregion
    
    /// <summary>
    /// Shared unit state that other units read through GetComponent: health, faction, state string,
    /// target and speed factors.
    /// </summary>
    public Zsx主属性 Data;
    public DragonBones.UnityArmatureComponent Arm;
}
