/*
 * Controls one ranged unit that also strikes in melee at close range. Awake adds it to the shared
 * Game游戏属性.总单位 list and schedules 索敌 to pick the nearest enemy in sight every half second. Update
 * then runs death, animation, draw order, cooldown, idle, attack and movement steps in that order.
 * The steps talk through the string Data.状态机, and 动画切换 plays the matching clip. That clip's
 * DragonBones frame events call 事件, which fires a bullet, lands a melee hit, returns to STAND or
 * destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class 行为_暴徒豌豆Btwd : MonoBehaviour
{
    //数据类
    public Zsx主属性 Data;

    //组件
    public DragonBones.UnityArmatureComponent Arm;
    public GameObject 击退;

    //特殊
    public GameObject[] 射击音效 = new GameObject[0];
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 子弹;

    //数值
    public float 视野 = 10f;
    public float 攻击力 = 40f;
    public float 子弹生命值 = 1;
    public float 子弹生命周期 = 1;
    public float 击退值 = 12f;//击退距离参数
    public float 击退衰减 = 15f;//衰减参数（越高衰减越快）
    /// <summary>
    /// Counts up toward 攻击间隔上限 in 攻击冷却; starting at the cap lets the first shot fire as soon as a
    /// target is in reach.
    /// </summary>
    public float 攻击间隔 = 1.5f;
    public float 攻击间隔上限 = 1.5f;
    public float 攻击距离 = 20;
    public string 攻击属性 = "物理";

    //动画参数
    public string 当前动画 = "";

    //待机移动
    public float 移动速度;
    public float 移动速度上限 = 1f;
    public float 加速度 = 1f;

    private void Awake()
    {
        // 总单位 is static and shared with the other behaviour classes, so every unit's search and
        // area hits scan this object until OnDestroy removes it.
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件);
        // The first search waits 0.01 s per registered unit, e.g. 0.3 s for the 30th, which
        // spreads searches across frames; it then repeats every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        //死亡判断
        死亡判断();

        //动画切换
        动画切换();

        //动画速度
        动画速度();

        if (!Data.死亡)
        {
            //层次
            层次();

            //攻击冷却
            攻击冷却();

            //待机时移动
            待机时移动();

            //攻击判定
            攻击判定();

            //移动
            移动();
        }
    }

    void 层次()
    {
        // Lower and further-left units get higher orders and draw in front; e.g. position (2, 3)
        // gives -3000 - 200 = -3200.
        Arm.sortingOrder = (int)(this.transform.position.y * -1000f + this.transform.position.x * -100f);
    }

    void 待机时移动()
    {
        // Runs only while no walk clip plays and no attack is under way: it asks for WALK, then
        // reconsiders when the target is within reach. 攻击判定, later in this frame, can still
        // replace the choice with an attack.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_JZ" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 + targetData.碰撞体积)
                {
                    // Inside reach the unit keeps walking only between 1 and 8 units; e.g. with
                    // 攻击距离 20, a target at 5 gives WALK, and one at 12 or 0.5 gives STAND.
                    if (Vector2.Distance(targetData.transform.position, this.transform.position) < 8f && Vector2.Distance(targetData.transform.position, this.transform.position) > 1f)
                    {
                        Data.状态机 = "WALK";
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
        // A clip starts only when the state string changes; a state set later in Update is played
        // at the next frame's call.
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    // Integer Random.Range excludes its upper bound, so Range(1, 1 + 1) always
                    // returns 1 and the clip always plays.
                    int dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("stand", -1);
                    break;
                case "WALK":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("walk", -1);
                    break;
                case "ATTACK":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("attack", -1);
                    break;
                case "ATTACK_JZ":
                    switch (Random.Range(1, 2 + 1))
                    {
                        case 1: Arm.animation.Play("attack_jz", -1); break;
                        case 2: Arm.animation.Play("attack_jz2", -1); break;
                    }
                    break;
                case "DEATH":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("death", -1);
                    break;
            }
        }
    }

    void 动画速度()
    {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_JZ") Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        if (当前动画 == "STAND" || 当前动画 == "DEATH") Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        // Walk playback also follows how far 移动速度 has ramped; e.g. at half the cap the rate is 0.5
        // × 0.6–0.8 of the base.
        if (当前动画 == "WALK") Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.6f, 0.8f);
    }

    void 移动()
    {
        if (当前动画 == "WALK")
        {
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限) 移动速度 = 移动速度上限;
        }
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0) 移动速度 = 0;
        }

        if (Data.目标)
        {
            if (Data.目标.transform.position.x > this.transform.position.x) Data.方向 = 1;
            else Data.方向 = -1;
            // 方向 is ±1 from the line above, so 方向 × Sign(方向) is always 1 and the unit moves
            // straight at the target; 方向 is still used by 事件 for bullet offset and scale.
            this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            if (Data.阵营 == 1) Data.方向 = 1;
            else Data.方向 = -1;
            this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
        }
    }

    void 索敌()
    {
        // During ATTACK the old target stays unless a closer enemy is found, so the ATTACK frame
        // event still has something to fire at.
        if (Data.状态机 != "ATTACK") Data.目标 = null;
        // Each accepted candidate must be strictly closer than the current pick, so the loop ends
        // on the nearest enemy in sight. Ties keep the earlier entry, and this unit itself fails
        // the faction test.
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 objData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            if (敌人判断(objData, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限) 攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
    }

    void 攻击判定()
    {
        if (Data.目标)
        {
            Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
            // Melee needs only half the cooldown, e.g. 0.75 s of 1.5, and a ground or floating
            // target within 2 units plus its 碰撞体积.
            if (攻击间隔 >= 攻击间隔上限 * 0.5f && Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 + targetData.碰撞体积 && Vector2.Distance(targetData.transform.position, this.transform.position) < 2 + targetData.碰撞体积)
            {
                if (targetData.碰撞属性 == "地面" || targetData.碰撞属性 == "浮空")
                {
                    Data.状态机 = "ATTACK_JZ";
                    攻击间隔 = 0f;
                }
            }

            // A melee choice above has already reset the timer to 0, so this shot cannot replace
            // it in the same frame.
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 + targetData.碰撞体积)
            {
                Data.状态机 = "ATTACK";
                攻击间隔 = 0f;
            }
        }
    }

    void 事件(string type, DragonBones.EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                if (Data.目标)
                {
                    GameObject obj = Instantiate(子弹, new Vector2(this.transform.position.x + 1.5f * Data.方向, this.transform.position.y), Quaternion.identity);
                    Zd子弹属性 objData = obj.GetComponent<Zd子弹属性>();
                    objData.阵营 = Data.阵营;
                    objData.攻击力 = 攻击力 * Data.攻击力比率;
                    objData.击退值 = 击退值;
                    objData.击退衰减 = 击退衰减;
                    objData.方向 = (Data.目标.transform.position - objData.transform.position).normalized;
                    objData.生命值 = 子弹生命值;
                    objData.生命周期 = 子弹生命周期;
                    objData.速度 = 22f;
                    objData.高度 = 1.5f * Data.尺寸 + Data.高度;
                    objData.最大高度 = 2f * Data.尺寸 + Data.高度;

                    float targetHight = Data.目标.GetComponent<Zsx主属性>().高度;
                    if (targetHight != objData.高度)
                    {
                        // Vertical speed spreads the height gap over the flight time; e.g. a gap
                        // of -1.5 over 11 units at speed 22 (0.5 s) gives -3 per second before
                        // ±20% jitter. The ceiling becomes 1.25 × the higher of the two heights.
                        objData.高度速度 = ((targetHight - objData.高度)) / (Vector2.Distance(Data.目标.transform.position, this.transform.position) / objData.速度) * Random.Range(0.8f, 1.2f);
                        if (objData.高度 > targetHight) objData.最大高度 = objData.高度 * 1.25f;
                        else objData.最大高度 = targetHight * 1.25f;
                    }

                    objData.transform.localScale = new Vector3(Data.尺寸 * 2f * Data.方向, Data.尺寸 * 2f, Data.尺寸 * 2f);
                    if (objData.身体) objData.身体.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + objData.高度);
                    if (射击音效.Length != 0)
                    {
                        int 音效 = Random.Range(0, 射击音效.Length);
                        Destroy(Instantiate(射击音效[音效], this.transform.position, Quaternion.identity), 2f);
                    }
                }
                break;
            case "ATTACK_JZ":
                if (Data.目标 && Data.生命值 > 0)
                {
                    Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
                    // The hit range, 2 × 2.5 = 5 plus 碰撞体积, is wider than the 2 used to start the
                    // swing, so a target that stepped back is still struck.
                    if (敌人判断(targetData, false) && Vector2.Distance(targetData.transform.position, this.transform.position) < 2 * 2.5f + targetData.碰撞体积)
                    {
                        // 60% of scaled 攻击力: the default 40 at ratio 1 deals 24.
                        targetData.伤害(攻击力 * Data.攻击力比率 * 0.6f, 攻击属性, this.gameObject);

                        GameObject obj = Instantiate(击退, this.transform.position, Quaternion.identity);
                        JT击退属性 objData = obj.GetComponent<JT击退属性>();
                        objData.击退目标 = targetData.gameObject;
                        objData.击退值 = 击退值;
                        objData.击退衰减 = 击退衰减;
                        objData.击退方向 = (targetData.transform.position - this.transform.position).normalized;

                        if (打击音效.Length != 0)
                        {
                            int 音效 = Random.Range(0, 打击音效.Length);
                            Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2f);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// Accepts a unit that is alive, of another faction, of a targetable collision type, and within
    /// 视野 plus this unit's own 碰撞体积. With 判断距离 set, it must also be strictly closer than the
    /// current target.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool isTrue = true;
        if (data.生命值 <= 0 && isTrue) isTrue = false;
        if (data.阵营 == Data.阵营 && isTrue) isTrue = false;
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中" && isTrue) isTrue = false;
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积 && isTrue) isTrue = false;
        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position) && isTrue) isTrue = false;
        }
        return isTrue;
    }
}
