/*
 * Controls a melee unit that can charge, using the same registration, search, state-string and
 * frame-event pattern as 行为_暴徒豌豆Btwd, but searching every frame. 移动 starts a charge (RUN) when the
 * charge cooldown is full and the target is 2 to 15 units away. The charge runs at five times the
 * walk cap along a slowly homing direction until its time budget 冲锋停止 runs out or no target
 * remains. It then switches to ATTACK_RUN, whose frame event hits every nearby enemy. Normal
 * attacks add a 30% splash with knockback.
 */
using System.Collections.Generic;
using UnityEngine;

public class 行为_橄榄球僵尸Glqjs : MonoBehaviour
{
    //数据类
    public Zsx主属性 Data;

    //组件
    public DragonBones.UnityArmatureComponent Arm;
    public GameObject 击退;

    //特殊
    public GameObject[] 打击音效 = new GameObject[0];

    //数值
    public float 视野 = 20f;
    public float 攻击力 = 20f;
    public float 撞击伤害 = 20f;
    public float 击退值 = 9f;//击退距离参数
    public float 击退衰减 = 15f;//衰减参数（越高衰减越快）
    public float 攻击间隔 = 2f;
    public float 攻击间隔上限 = 2f;
    /// <summary>
    /// 冲锋间隔 counts up to 冲锋间隔上限 like the attack timer; starting at 14 of 15 makes the first charge
    /// available after about one more second at unit speed factors.
    /// </summary>
    public float 冲锋间隔 = 14f;
    public float 冲锋间隔上限 = 15f;
    public float 攻击距离 = 2f;
    public string 攻击属性 = "物理";

    //动画参数
    public string 当前动画 = "";

    //待机移动
    public float 移动速度;
    public float 移动速度上限 = 2f;
    public float 加速度 = 1f;

    //冲锋
    public float 冲锋停止;
    public Vector3 冲锋方向;

    private void Awake()
    {
        Game游戏属性.总单位.Add(this.gameObject);
        Arm.AddDBEventListener(DragonBones.EventObject.FRAME_EVENT, 事件);
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Melee reaches scale with unit size; e.g. 尺寸 1.5 turns the default 2 into 3, and the
        // event ranges of 2.5×, 1.75× and 1.1× build on that.
        攻击距离 *= Data.尺寸;
    }
    // Update is called once per frame
    void Update()
    {
        Data.当前移动速度 = 移动速度;

        //死亡判断
        死亡判断();

        //动画切换
        动画切换();

        //动画速度
        动画速度();

        if (!Data.死亡)
        {

            //目标
            索敌();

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
        Arm.sortingOrder = (int)(this.transform.position.y * -1000f + this.transform.position.x * -100f);
    }

    void 待机时移动()
    {
        // RUN and ATTACK_RUN also block this step, so a charge is not turned back into walking;
        // inside attack reach the unit stands instead.
        if (当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.状态机 != "RUN" && Data.状态机 != "ATTACK_RUN" && Data.允许移动)
        {
            Data.状态机 = "WALK";
            if (Data.目标)
            {
                Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
                if (Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 + targetData.碰撞体积)
                {
                    Data.状态机 = "STAND";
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
                    int dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("stand", -1);
                    break;
                case "WALK":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("walk", -1);
                    break;
                case "RUN":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("run", -1);
                    break;
                case "ATTACK":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("attack", -1);
                    break;
                case "ATTACK_RUN":
                    dice = Random.Range(1, 1 + 1); if (dice == 1)
                        Arm.animation.Play("attack_run", -1);
                    break;
                case "DEATH":
                    switch (Random.Range(1, 2 + 1))
                    {
                        case 1: Arm.animation.Play("death", -1); break;
                        case 2: Arm.animation.Play("death2", -1); break;
                    }
                    break;
            }
        }
    }

    void 动画速度()
    {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_RUN") Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        if (当前动画 == "STAND" || 当前动画 == "DEATH") Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        if (当前动画 == "WALK") Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.9f, 1.1f);
        if (当前动画 == "RUN")
        {
            // Holding 攻击间隔 at its cap through the charge leaves a normal attack ready the moment
            // the charge ends.
            攻击间隔 = 攻击间隔上限;
            // 动画速度 runs before 移动, so during RUN it reads last frame's boosted speed; e.g. 10 / 2
            // = 5, and × 0.15 gives about 0.75 of the base rate.
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度 / 移动速度上限) * Random.Range(0.9f, 1.1f) * 0.15f;
        }
    }

    void 移动()
    {
        if (当前动画 == "WALK" || 当前动画 == "RUN")
        {
            移动速度 += 加速度 * Time.deltaTime;
            if (移动速度 > 移动速度上限) 移动速度 = 移动速度上限;
        }
        else
        {
            移动速度 -= 加速度 * Time.deltaTime * 4;
            if (移动速度 < 0) 移动速度 = 0;
        }

        if(Data.状态机 == "RUN")
        {
            // The boost is reapplied each frame after the clamp above cuts the stored value back
            // to the cap, so cap 2 gives a steady 10. Once RUN ends, the clamp while the run clip
            // is still current drops speed to the cap, and it then decays at four times 加速度.
            移动速度 *= 5;
            Data.当前移动速度 = 移动速度;
        }

        if (Data.目标)
        {
            // The time budget is distance / 7; e.g. a target at 10 units gives about 1.43 s,
            // drained at the 全局速度 × 移动速度 rate.
            if (冲锋间隔 >= 冲锋间隔上限 && Vector2.Distance(Data.目标.transform.position, this.transform.position) > 2 && Vector2.Distance(Data.目标.transform.position, this.transform.position) < 15)
            {
                Data.状态机 = "RUN";
                冲锋方向 = Data.目标.transform.position - this.transform.position;
                冲锋停止 = Vector2.Distance(Data.目标.transform.position, this.transform.position) / 7f;
                冲锋间隔 = 0f;
            }

            // Lerp with t = deltaTime bends the charge direction slightly toward the target each
            // frame, about 1.7% per frame at 60 frames per second, so the charge homes slowly.
            冲锋方向 = Vector2.Lerp(冲锋方向, Data.目标.transform.position - this.transform.position, Time.deltaTime);

            if (Data.状态机 == "RUN")
            {
                if (冲锋方向.x > 0) Data.方向 = 1;
                else Data.方向 = -1;
                // 方向 comes from the charge direction, and 方向 × Sign(方向) is always 1, so movement
                // follows 冲锋方向 itself.
                this.transform.Translate(冲锋方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
            }
            else
            {
                if (Data.状态机 != "ATTACK_RUN")
                {
                    if (Data.目标.transform.position.x > this.transform.position.x) Data.方向 = 1;
                    else Data.方向 = -1;
                }
                this.transform.Translate((Data.目标.transform.position - this.transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
            }

        }
        else
        {
            // In RUN, 敌人判断 rejects units within 3 plus 碰撞体积, so once no enemy in sight lies
            // outside that ring the search leaves no target and the charge ends here.
            if (Data.状态机 == "RUN")
            {
                Data.状态机 = "ATTACK_RUN";
                冲锋间隔 = 0f;
            }

            if (Data.状态机 == "RUN")
            {
                this.transform.Translate(冲锋方向.normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime * Mathf.Sign(Data.方向), Space.World);
            }
            else
            {
                if (Data.阵营 == 1) Data.方向 = 1;
                else Data.方向 = -1;
                this.transform.Translate(new Vector2(移动速度 * Data.全局速度 * Data.移动速度 * Data.方向, 0) * Time.deltaTime, Space.World);
            }
        }
    }

    void 索敌()
    {
        if (Data.状态机 != "ATTACK") Data.目标 = null;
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
        // Both timers scale with attack speed, but the charge budget drains with move speed; when
        // it reaches zero during RUN, the charge ends and its cooldown restarts.
        if (冲锋间隔 < 冲锋间隔上限) 冲锋间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        if (冲锋停止 > 0) 冲锋停止 -= Time.deltaTime * Data.全局速度 * Data.移动速度;
        if (冲锋停止 <= 0 && Data.状态机 == "RUN")
        {
            Data.状态机 = "ATTACK_RUN";
            冲锋间隔 = 0f;
        }
    }

    void 攻击判定()
    {
        if (Data.目标 && Time.timeScale > 0 && Data.状态机 != "RUN" && Data.状态机 != "ATTACK_RUN")
        {
            Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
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
                if (Data.目标 && Data.生命值 > 0)
                {
                    Zsx主属性 targetData = Data.目标.GetComponent<Zsx主属性>();
                    // The main target takes full damage if it is still within 2.5× reach; the hit
                    // sound below plays whether or not it was struck.
                    if (敌人判断(targetData, false) && Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 * 2.5f + targetData.碰撞体积)
                    {
                        targetData.伤害(攻击力 * Data.攻击力比率, 攻击属性, this.gameObject);
                    }
                }
                if (打击音效.Length != 0)
                {
                    int 音效 = Random.Range(0, 打击音效.Length);
                    Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2f);
                }

                // The splash includes the main target when it is within 1.75× reach, so that
                // target takes 130% in total; e.g. 攻击力 20 at ratio 1 deals 20 + 6 = 26.
                for (int i = 0; i < Game游戏属性.总单位.Count; i++)
                {
                    Zsx主属性 targetData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

                    if (敌人判断(targetData, false) && Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 * 1.75f + targetData.碰撞体积)
                    {
                        targetData.伤害(攻击力 * Data.攻击力比率 * 0.3f, 攻击属性, this.gameObject);

                        GameObject obj = Instantiate(击退, this.transform.position, Quaternion.identity);
                        JT击退属性 objData = obj.GetComponent<JT击退属性>();
                        objData.击退目标 = targetData.gameObject;
                        objData.击退值 = 击退值;
                        objData.击退衰减 = 击退衰减;
                        objData.击退方向 = (targetData.transform.position - this.transform.position).normalized;
                    }
                }
                break;
            case "ATTACK_RUN":
                for (int i = 0; i < Game游戏属性.总单位.Count; i++)
                {
                    Zsx主属性 targetData = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

                    // Each unit passing 敌人判断 here, anywhere in sight, spawns a hit sound before
                    // the range test.
                    if (敌人判断(targetData, false))
                    {
                        if (打击音效.Length != 0)
                        {
                            int 音效 = Random.Range(0, 打击音效.Length);
                            Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2f);
                        }

                        if (Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 * 2.5f + targetData.碰撞体积)
                        {
                            // Within 1.1× reach a unit takes full 撞击伤害, otherwise 40%; e.g. with
                            // reach 2 and ratio 1, it deals 20 up to 2.2 units plus 碰撞体积 and 8 up
                            // to 5.
                            if (Vector2.Distance(targetData.transform.position, this.transform.position) < 攻击距离 * 1.1f + targetData.碰撞体积)
                                targetData.伤害(撞击伤害 * Data.攻击力比率, 攻击属性, this.gameObject);
                            else
                                targetData.伤害(撞击伤害 * Data.攻击力比率 * 0.4f, 攻击属性, this.gameObject);

                            GameObject obj = Instantiate(击退, this.transform.position, Quaternion.identity);
                            JT击退属性 objData = obj.GetComponent<JT击退属性>();
                            objData.击退目标 = targetData.gameObject;
                            objData.击退值 = 击退值;
                            objData.击退衰减 = 击退衰减;
                            objData.击退方向 = (targetData.transform.position - this.transform.position).normalized;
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
    /// Same enemy test as the ranged unit, except that 脑子 replaces 空中 among targetable collision
    /// types and charging adds a close-range exclusion.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool isTrue = true;
        if (data.生命值 <= 0 && isTrue) isTrue = false;
        if (data.阵营 == Data.阵营 && isTrue) isTrue = false;
        if (data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "脑子" && isTrue) isTrue = false;
        if (Vector2.Distance(data.transform.position, this.transform.position) >= 视野 + Data.碰撞体积 && isTrue) isTrue = false;

        if(Data.状态机 == "RUN")
        {
            // A charging unit ignores enemies within 3 plus its own 碰撞体积, so the search picks a
            // farther target or none.
            if (Vector2.Distance(data.transform.position, this.transform.position) <= 3 + Data.碰撞体积 && isTrue) isTrue = false;
        }

        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, this.transform.position) >= Vector2.Distance(Data.目标.transform.position, this.transform.position) && isTrue) isTrue = false;
        }
        return isTrue;
    }
}
