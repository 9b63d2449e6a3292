/*
 * Drives a ranged plant unit that fires projectiles at the nearest enemy. Awake adds the object to
 * the shared Game游戏属性.总单位 list, hooks DragonBones frame events and starts a half-second target
 * search; OnDestroy removes the object from that list. Each frame, Update copies the speed into
 * Data, checks for death and syncs the animation to Data.状态机. While the unit is alive, Update then
 * runs sorting, cooldown, state choice, the attack trigger and movement, in that order. Data.状态机
 * is the shared state string: these methods write it, 动画切换 turns each change into an animation,
 * and the animation's ATTACK, ATTACK_END and DEATH frame events fire the shot, end the attack and
 * destroy the unit.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_西瓜投手Xgts : MonoBehaviour
{
    /// <summary>
    /// Sound prefabs; one is picked at random per shot and destroyed 2 seconds after it spawns.
    /// </summary>
    public GameObject[] 打击音效 = new GameObject[0];
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    /// <summary>
    /// Search radius; 敌人判断 adds this unit's own 碰撞体积 to it.
    /// </summary>
    public float 视野 = 20;
    public float 攻击力 = 20;
    public float 子弹生命值 = 10;
    public float 击退值 = 9;
    public float 击退衰减 = 15;
    /// <summary>
    /// 攻击间隔 is the running cooldown and 攻击间隔上限 the value it must reach; both start at 4, so the
    /// first attack can begin as soon as a target is in range.
    /// </summary>
    public float 攻击间隔 = 4.0f;
    public float 攻击间隔上限 = 4.0f;
    public float 攻击距离 = 14;
    public string 攻击属性 = "物理";
    public GameObject 击退;
    public GameObject 子弹;

    public string 当前动画 = "";
    public float 移动速度上限 = 1;
    public float 加速度 = 1;
    /// <summary>
    /// Signed speed: positive while walking, negative while backing off, clamped to ±移动速度上限 in 移动.
    /// </summary>
    public float 移动速度;

    private void Awake()
    {
		Debug.Log("mibeza -> 种植植物:行为_西瓜投手Xgts");
		Data.callAndroidPlayAd("ShowFullScreen2");

		// Registering here puts the unit into the list that every unit's 索敌 scans.
		Game游戏属性.总单位.Add(gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The start delay grows with the list size, which staggers the searches: with 30 units
        // registered, the first search comes after 0.3 s and then repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }
    private void Start()
    {
        
    }
    private void Update()
    {
        // Published every frame; the 速度 calculation in 事件 reads this value from the target.
        Data.当前移动速度 = 移动速度;
        // Death check and animation sync run even when the unit is dead, so the DEATH animation
        // still plays; the remaining steps run only while alive.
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
        // Units lower on screen get a higher order and draw in front: y=2, x=3 gives -2300, while
        // y=1, x=3 gives -1300.
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }
    void 待机时移动()
    {
        // Runs only when the current animation isn't WALK, so once walking the unit keeps walking
        // until 攻击判定 or death changes the state; an attack in progress is never interrupted here.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
                // With 攻击距离 14 and a target 碰撞体积 of 1: at distance 15 or more it walks on, from 13
                // up to 15 it stands, and below 13 it backs away.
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
        // Health at or below zero marks the unit dead each frame; Update then skips movement and
        // attacks.
        if (Data.生命值 <= 0)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
            
        }
     
    }
    void 动画切换()
    {
        // Only a change of Data.状态机 restarts an animation, so writing the same state every frame
        // leaves the playing animation alone.
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    {
                        // Integer Random.Range excludes its upper bound, so dice is always 1 here.
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                Arm.animation.Play("stand", -1);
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
                                Arm.animation.Play("walk", -1);
                                break;
                        }
                    }
                    break;
                case "WALK_BACK":
                    {
                        int dice = UnityEngine.Random.Range(1, 2);
                        switch (dice)
                        {
                            case 1:
                                Arm.animation.Play("walk_back", -1);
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
                                Arm.animation.Play("attack", -1);
                                break;
                        }  
                    }
                    break;
                case "DEATH":
                    {
                        // Range(1, 3) yields 1 or 2, choosing death or death2 with equal odds.
                        int dice = UnityEngine.Random.Range(1, 3);
                        switch (dice)
                        {
                            case 1:
                                Arm.animation.Play("death", -1);
                                break;
                            case 2:
                                Arm.animation.Play("death2", -1);
                                break;
                        }
                    }
                    break;
            }
        }
    }
    void 动画速度()
    {
        // Each state's playback rate follows the global and unit speed factors with jitter that is
        // re-rolled every frame.
        if (当前动画 == "ATTACK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度*UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
        if (当前动画 == "WALK")
        {
            // Walk rate tracks the current speed: at half the top speed it plays at half rate,
            // times a 0.5–0.7 factor.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度*(移动速度 / 移动速度上限) * UnityEngine.Random.Range(0.5f, 0.7f);
        }
        if (当前动画 == "WALK_BACK")
        {
            // While backing off, 移动速度 is negative, so the extra -1 makes the rate positive; right
            // after the switch, while the speed is still positive, the rate is negative.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限)*UnityEngine.Random.Range(0.5f, 0.7f)* -1;
        }
    }
    void 移动()
    {
        if (当前动画 == "WALK")
        {
            // Accelerates at 加速度 per second up to the cap; with 加速度 1 and a cap of 1, full speed
            // takes 1 s.
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限)
            {
                移动速度 = 移动速度上限;
            }
        }
        else if (当前动画 != "WALK_BACK" && 移动速度 > 0)
        {
            // Outside WALK and WALK_BACK, a positive speed decays twice as fast as it builds, for
            // example from 1 to 0 in 0.5 s.
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }
        if (当前动画 == "WALK_BACK")
        {
            // Backing off drives the speed negative at double rate, down to -移动速度上限.
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 移动速度上限 * -1)
            {
                移动速度 = 移动速度上限 * -1;
            }
        }
        else if (当前动画 != "WALK" && 移动速度 < 0)
        {
            // Leaving WALK_BACK brings a negative speed back up to zero, again at double rate.
            移动速度 += 加速度 * Time.deltaTime * 2;
            if (移动速度 > 0)
            {
                移动速度 = 0;
            }
        }
        if (Data.目标)
        {
            // Facing follows the target's side and also sets the muzzle offset and the
            // projectile's mirroring in 事件.
            if (Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // For 方向 ±1, 方向 × Sign(方向) is 1, so the step runs along the line to the target; a
            // negative 移动速度 moves the unit away from it.
            transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向));
        }
        else
        {
            // Without a target, the unit heads along x: right for 阵营 1, left for any other camp.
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
        // During an attack the target is kept so the coming shot still has one; otherwise the
        // search starts over and may end with none.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        // With the distance check on, 敌人判断 accepts only candidates closer than the current target,
        // so the loop ends on the nearest valid enemy.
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
            // Scaled by global and attack speed: with both at 1 and a cap of 4, an attack is ready
            // 4 s after the last one.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        if (Data.目标)
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            // Starting the attack resets the cooldown; the shot itself is fired later by the
            // animation's ATTACK frame event.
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
                    // Spawns 0.5 units ahead on the facing side at ground level; height is carried
                    // separately in proj.高度.
                    GameObject 克隆 = Instantiate(子弹, new Vector2(transform.position.x + 0.5f * Data.方向, transform.position.y), Quaternion.identity);
                    Zd子弹属性 proj = 克隆.GetComponent<Zd子弹属性>();
                    proj.阵营 = Data.阵营;
                    proj.攻击力 = 攻击力 * Data.攻击力比率;
                    proj.击退值 = 击退值;
                    proj.击退衰减 = 击退衰减;
                    proj.方向 = (Data.目标.transform.position - transform.position).normalized;
                    proj.生命值 = 子弹生命值;
                    proj.高度 = 1.5f * Data.尺寸;
                    // Base speed is the distance minus the target's current speed, reduced by up
                    // to 10%: distance 10 and target speed 2 give 8, then 7.2–8.
                    proj.速度 = (Vector2.Distance(transform.position, Data.目标.transform.position) - Data.目标.GetComponent<Zsx主属性>().当前移动速度) * UnityEngine.Random.Range(0.9f, 1.0f);
                    float 高度 = Data.目标.GetComponent<Zsx主属性>().高度;
                    // Targets at height 0.2 or more get a straight shot at speed 20 instead of a
                    // lob.
                    if (高度 >= 0.2f)
                    {
                        proj.速度 = 20;
                        // The bullet behaviour sits on the prefab's first child; whichever of the
                        // two types is present has its arc turned off.
                        if (克隆.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>())
                        {
                            克隆.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>().抛物线 = false;
                        }
                        if (克隆.transform.GetChild(0).GetComponent<行为_冰西瓜子弹Bxgzd>())
                        {
                            克隆.transform.GetChild(0).GetComponent<行为_冰西瓜子弹Bxgzd>().抛物线 = false;
                        }
                        // Vertical speed closes the height gap over the flight time: with 尺寸 1 the
                        // launch height is 1.5, so a target at height 3.5 and distance 10 gives a
                        // 0.5 s flight and 2 / 0.5 = 4, then up to 10% less.
                        proj.高度速度 = (高度 - 1.5f * Data.尺寸)/(Vector2.Distance(Data.目标.transform.position,transform.position)/proj.速度) * UnityEngine.Random.Range(0.9f, 1.0f);
                        // The higher of the launch height and the target height becomes the
                        // ceiling.
                        if (1.5f * Data.尺寸 > 高度)
                        {
                            proj.最大高度 = 1.5f * Data.尺寸;
                        }
                        else
                        {
                            proj.最大高度 = 高度;
                        }
                    }
                    else
                    {
                        // For a lob, the child's height acceleration is 40 × 尺寸, and the
                        // projectile climbs at 19 × 尺寸 under a 20 × 尺寸 ceiling; with 尺寸 1 these
                        // are 40, 19 and 20.
                        if (克隆.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>())
                        {
                            克隆.transform.GetChild(0).GetComponent<行为_西瓜子弹Xgzd>().高度加速度 = 40 * Data.尺寸;
                        }
                        if (克隆.transform.GetChild(0).GetComponent<行为_冰西瓜子弹Bxgzd>())
                        {
                            克隆.transform.GetChild(0).GetComponent<行为_冰西瓜子弹Bxgzd>().高度加速度 = 40 * Data.尺寸;
                        }
                        proj.最大高度 = 20 * Data.尺寸;
                        proj.高度速度 = 20 * Data.尺寸 - Data.尺寸;
                    }
                    // A negative x scale mirrors the projectile when the unit faces left.
                    proj.transform.localScale = new Vector3(Data.尺寸 * Data.方向, Data.尺寸, Data.尺寸);
                    if (proj.身体)
                    {
                        // Places the visible body at the launch height above the ground point.
                        proj.身体.transform.position = new Vector2(transform.position.x, transform.position.y + proj.高度);
                    }
                    if (打击音效.Length != 0)
                    {
                        // Integer Range excludes the upper bound, so the index is always valid for
                        // the array.
                        int i = UnityEngine.Random.Range(0, 打击音效.Length);
                        GameObject go = Instantiate(打击音效[i], transform.position, Quaternion.identity);
                        Destroy(go, 2);
                    }
                }
                break;
            case "ATTACK_END":
                // Returning to STAND lets 待机时移动 choose the next state on the following frame.
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                // Fired by the death animation; destroying the object triggers OnDestroy, which
                // drops the unit from the list.
                Destroy(gameObject);
                break;
        }
    }
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        // Each check can only clear 结果, and the || !结果 parts keep a false result false.
        bool 结果 = true;
        if (!(data.生命值 > 0))
        {
            结果 = false;
        }
        if (data.阵营 == Data.阵营 || !结果)
        {
            结果 = false;
        }
        // Only units whose 碰撞属性 is 地面, 浮空 or 空中 can be targeted.
        if (!(data.碰撞属性 == "地面" || data.碰撞属性 == "浮空" || data.碰撞属性 == "空中") || !结果)
        {
            结果 = false;
        }
        // The range check uses this unit's own 碰撞体积, not the candidate's.
        if (!(Vector2.Distance(data.transform.position, transform.position) < 视野 + Data.碰撞体积) || !结果)
        {
            结果 = false;
        }
        // When 判断距离 is set and a target exists, a candidate must be strictly closer; on a tie the
        // current target stays.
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
