/*
 * Runs a melee unit that switches between a standing form and a burrowed form. Its state lives in
 * the shared 主属性 component Data as the string 状态机, and the DragonBones armature Arm plays the
 * animations. Each frame, Update turns state changes into animations, and 攻击冷却, 攻击判定 and 移动 choose
 * the next state from the target's distance and the cooldown. Armature frame events come back
 * through 事件, which applies hits, knockback and random instant kills, and advances DOWN to
 * STAND_DOWN, ATTACK_END to STAND and DEATH to destruction. 索敌 runs on a timer and picks the
 * nearest enemy from the global list Game游戏属性.总单位, which Awake and OnDestroy keep in step with
 * this object's lifetime, while 恢复 heals the unit while it is burrowed.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class 行为_伏地菇猎手Fdgls : MonoBehaviour
{
    /// <summary>
    /// Holds this unit's stats and state; the methods here read and write 状态机 on it, and they read
    /// the same component's 阵营, 碰撞属性 and 生命值 on other units when judging enemies.
    /// </summary>
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;
    /// <summary>
    /// Prefab created once per push; its JT击退属性 component receives the target, strength, decay and
    /// direction.
    /// </summary>
    public GameObject 击退;
    /// <summary>
    /// One prefab is picked at random per hit and destroyed after 2 seconds; an empty array means
    /// no sound.
    /// </summary>
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject[] 即死音效 = new GameObject[0];
    public GameObject 即死效果;
    public float 视野 = 20;
    public float 攻击力 = 22;
    public float 击退值 = 6;
    public float 击退衰减 = 15;
    /// <summary>
    /// Cooldown timer; it starts equal to 攻击间隔上限, so the first attack is ready at once, drops to 0
    /// when an attack begins and is refilled by 攻击冷却.
    /// </summary>
    public float 攻击间隔 = 2;
    public float 攻击间隔上限 = 2;
    /// <summary>
    /// Trigger reach, scaled by Data.尺寸 in Start; a hit then lands within 2.5 times this value plus
    /// the target's 碰撞体积.
    /// </summary>
    public float 攻击距离 = 3;
    public string 攻击属性 = "物理";
    /// <summary>
    /// The last state whose animation was played; comparing against it keeps 动画切换 from restarting
    /// an animation every frame.
    /// </summary>
    public string 当前动画 = "";

    void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_伏地菇猎手Fdgls");
        Data.callAndroidPlayAd("ShowFullScreen2");
        
        // Registering before any 索敌 call makes this unit visible to every scan that walks 总单位,
        // including its own.
        Game游戏属性.总单位.Add(gameObject);
        // Frame events from the armature's animations drive damage and state transitions through
        // 事件.
        Arm.AddDBEventListener( EventObject.FRAME_EVENT, 事件);
        // The first scan is delayed by 0.01 s per registered unit, so with 30 units it starts at
        // 0.3 s and units created together do not all scan on one frame; after that it repeats
        // every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }
    void OnDestroy()
    {
        // Removal keeps later scans from calling GetComponent on a destroyed object in 总单位.
        Game游戏属性.总单位.Remove(gameObject);
    }
    void Start()
    {
        // Start runs once, so the reach is scaled a single time; 尺寸 1.5 turns the default 3 into
        // 4.5.
        攻击距离 *= Data.尺寸;

        // After a 2 s delay, 恢复 runs every 5 s.
        InvokeRepeating("恢复", 2, 5);

        // With this flag false, 待机时移动 changes nothing unless the flag is later set back to true.
        Data.允许移动 = false;
    }

     void Update()
     {
         // Death is checked first, so a unit that has dropped to 0 health switches to the DEATH
         // animation in the same frame and skips the combat steps.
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
        // Lower units draw in front: at y 1, x 3 the order is -1300, above the -2300 of y 2, x 3.
        // The x term orders units on one row, and the int cast truncates.
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }
    void 待机时移动()
    {
        // Acts only outside the attack and burrowed states and only while movement is allowed; it
        // holds the unit in STAND once the target is within 攻击距离 plus the target's 碰撞体积.
        if (Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_DOWN"
            && Data.状态机 != "STAND_DOWN" && Data.状态机 != "DOWN" && Data.允许移动 == true)
        {
            // Comparing a GameObject with true uses Unity's bool conversion, so a destroyed target
            // counts as absent.
            if (Data.目标 == true)
            {
                Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();

                if (Vector2.Distance(data.transform.position, transform.position)
                    < 攻击距离 + data.碰撞体积)
                {
                    Data.状态机 = "STAND";
                }
            }
        }
    }
    void 死亡判断()
    {
        if(Data.生命值 <= 0)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }
    void 动画切换()
    {
        if(当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            // A state string with no case here leaves the current animation playing.
            switch (当前动画)
            {
                case "STAND":
                    {
                        // Random.Range with ints excludes the maximum, so dice is always 1 and Play
                        // always runs. The same holds in every case below.
                        int dice = Random.Range(1,2);
                        if(dice == 1){ Arm.animation.Play("stand"); }
                        break;
                    }
                case "ATTACK":
                    {
                        int dice = Random.Range(1, 2);
                        if (dice == 1) { Arm.animation.Play("attack"); }
                        break;
                    }
                case "ATTACK_DOWN":
                    {
                        int dice = Random.Range(1, 2);
                        if (dice == 1) { Arm.animation.Play("attack_down"); }
                        break;
                    }
                case "DOWN":
                    {
                        int dice = Random.Range(1, 2);
                        if (dice == 1) { Arm.animation.Play("down"); }
                        break;
                    }
                case "STAND_DOWN":
                    {
                        int dice = Random.Range(1, 2);
                        if (dice == 1) { Arm.animation.Play("stand_down"); }
                        break;
                    }
                case "DEATH":
                    {
                        int dice = Random.Range(1, 2);
                        if (dice == 1) { Arm.animation.Play("death"); }
                        break;
                    }
            }
        }
    }
    void 动画速度()
    {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_DOWN")
        {
            // A random factor from 0.9 to 1.1 is drawn every frame; with 全局速度 1 and 攻击速度 1.2 the
            // scale falls between 1.08 and 1.32, so units of one kind drift out of step.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        }
        if(当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        }
        // While burrowed the unit's 碰撞属性 becomes 脑子, which 敌人判断 rejects because it accepts only 地面
        // or 浮空; every other state resets it to 地面 each frame.
        if (当前动画 == "DOWN" || 当前动画 == "STAND_DOWN")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
            Data.碰撞属性 = "脑子";
        }
        else
        {
            Data.碰撞属性 = "地面";
        }
    }

    void 移动()
    {
        if(Data.目标 == true)
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();
            // A standing unit with a ready cooldown burrows when its target is out of reach; the
            // DOWN animation's frame event then turns DOWN into STAND_DOWN.
            if (Vector2.Distance(data.transform.position, transform.position) 
                > 攻击距离 + data.碰撞体积 && Data.状态机 == "STAND" && 攻击间隔 >= 攻击间隔上限)
            {
                Data.状态机 = "DOWN";
            }

            // The unit faces the target's x; an equal x faces -1.
            if(Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }
        else
        {
            // With no target the unit burrows as soon as its cooldown is full and faces by
            // faction: 阵营 1 faces +1 and every other faction faces -1.
            if (Data.状态机 == "STAND" && 攻击间隔 >= 攻击间隔上限)
            {
                Data.状态机 = "DOWN";
            }

            if(Data.阵营 == 1)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
        }
    }
    /// <summary>
    /// Heals 50 per call, only in STAND_DOWN, capped at 生命值上限; at one call per 5 s that is 10
    /// health per second.
    /// </summary>
    void 恢复()
    {
        if(Data.状态机 == "STAND_DOWN")
        {
            Data.生命值 += 50;
            if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
        }
    }

    void 索敌()
    {
        // A target held during an attack survives the reset, though a closer eligible enemy found
        // below still replaces it.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        // Each accepted candidate becomes the target, and 敌人判断 with 判断距离 true then rejects any
        // unit not strictly closer, so the loop ends on the nearest eligible unit, or with no
        // target if none qualify.
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

            if (敌人判断(data, true) == true)
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    void 攻击冷却()
    {
        // The timer fills at 全局速度 × 攻击速度 per second: with both at 1 a 2 s cap refills in 2 s, and
        // with 攻击速度 2 in 1 s. It may pass the cap by one frame's step, which the >= checks accept.
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        // DOWN is excluded so a burrowing unit cannot start an attack; STAND_DOWN is allowed and
        // leads to the burrowed attack.
        if (Data.目标 == true && Data.状态机 != "DOWN")
        {
            Zsx主属性 data = Data.目标.GetComponent<Zsx主属性>();

            if (攻击间隔 >= 攻击间隔上限)
            {
                if (Vector2.Distance(data.transform.position, transform.position)
                    < 攻击距离 + data.碰撞体积)
                {
                    if (Data.状态机 == "STAND_DOWN")
                    {
                        Data.状态机 = "ATTACK_DOWN";
                        // Resetting the timer here also stops 移动 from burrowing until the cooldown
                        // refills.
                        攻击间隔 = 0;
                    }
                    else
                    {
                        Data.状态机 = "ATTACK";
                        攻击间隔 = 0;
                    }
                }
            }
        }
    }

     /// <summary>
     /// Frame events are matched by name, so the animation's event timing decides when damage
     /// lands, not the frame on which 攻击判定 chose the attack.
     /// </summary>
     void 事件(string type, EventObject eventObject)
     {
         switch (eventObject.name)
         {
             case "ATTACK":
                {
                     // The health check keeps a unit that died during its swing from landing the
                     // hit.
                     if (Data.目标 == true && Data.生命值 > 0)
                     {
                         Zsx主属性 tdata = Data.目标.GetComponent<Zsx主属性>();

                         // The hit reach is 2.5 times the trigger reach: with 攻击距离 3 and a target
                         // 碰撞体积 of 0.5, the attack starts under 3.5 but lands anywhere under 8.
                         // Passing false skips the nearest-target test.
                         if (敌人判断(tdata, false) == true && Vector2.Distance(tdata.transform.position, transform.position)
                             < 攻击距离 * 2.5f + tdata.碰撞体积)
                         {
                             // Damage is 攻击力 × Data.攻击力比率, so 22 at a ratio of 1.5 deals 33.
                             tdata.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);

                             // The push runs along the unit-to-target direction, normalized so
                             // that 击退值 alone sets its strength.
                             JT击退属性 jt = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                             jt.击退目标 = tdata.gameObject;
                             jt.击退值 = 击退值;
                             jt.击退衰减 = 击退衰减;
                             jt.击退方向 = (tdata.transform.position - transform.position).normalized;

                             if (打击音效.Length != 0)
                             {
                                 int audio = Random.Range(0, 打击音效.Length);
                                 Destroy(Instantiate(打击音效[audio], transform.position, Quaternion.identity), 2);
                             }

                            //即死判断-----
                            if (tdata.体型 <= 2)
                             {
                                 int 即死判定 = Random.Range(1, 10);
                                 switch (即死判定)
                                 {
                                     // Roll 4 kills a target below 20% health, 5 kills any target
                                     // that is not invincible, 6 one below 70% and 7 one below
                                     // 50%; for a target at 40% health, rolls 5, 6 and 7 qualify,
                                     // a 3 in 9 chance.
                                     case 4:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.2f)
                                             {
                                                 // Health and 死亡 are set directly instead of through
                                                 // 伤害, and the killer gains 杀死单位吸血量, capped at its
                                                 // own 生命值上限.
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if(Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 5:
                                         {
                                             if (tdata.无敌 == false)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 6:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.7f)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 7:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.5f)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                 }
                             }
                         }
                     }
                    break;
                }
             case "ATTACK_DOWN":
                 {
                     if (Data.目标 == true && Data.生命值 > 0)
                     {
                         Zsx主属性 tdata = Data.目标.GetComponent<Zsx主属性>();

                         if (敌人判断(tdata, false) == true && Vector2.Distance(tdata.transform.position, transform.position)
                             < 攻击距离 * 2.5f + tdata.碰撞体积)
                         {
                             // The burrowed attack deals three times the normal damage: 22 × 1 × 3
                             // = 66 at a ratio of 1.
                             tdata.伤害(攻击力 * Data.攻击力比率 * 3, 攻击属性, gameObject, false);

                             JT击退属性 jt = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                             jt.击退目标 = tdata.gameObject;
                             jt.击退值 = 击退值;
                             jt.击退衰减 = 击退衰减;
                             jt.击退方向 = (tdata.transform.position - transform.position).normalized;

                             if (打击音效.Length != 0)
                             {
                                 int audio = Random.Range(0, 打击音效.Length);
                                 Destroy(Instantiate(打击音效[audio], transform.position, Quaternion.identity), 2);
                             }

                             //即死判断-----
                             if (tdata.体型 <= 2)
                             {
                                 // Uses the same instant-kill table as the standing attack.
                                 int 即死判定 = Random.Range(1, 10);
                                 switch (即死判定)
                                 {
                                     case 4:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.2f)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 5:
                                         {
                                             if (tdata.无敌 == false)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 6:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.7f)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                     case 7:
                                         {
                                             if (tdata.无敌 == false && tdata.生命值 < tdata.生命值上限 * 0.5f)
                                             {
                                                 tdata.生命值 = 0;
                                                 tdata.死亡 = true;

                                                 Destroy(Instantiate(即死效果, tdata.transform.position, Quaternion.identity), 2);
                                                 Data.生命值 += Data.杀死单位吸血量;
                                                 if (Data.生命值 > Data.生命值上限) { Data.生命值 = Data.生命值上限; }
                                                 if (即死音效.Length != 0)
                                                 {
                                                     int audio = Random.Range(0, 即死音效.Length);
                                                     Destroy(Instantiate(即死音效[audio], transform.position, Quaternion.identity), 2);
                                                 }
                                             }
                                             break;
                                         }
                                 }
                             }
                         }
                     }
                     //多重击退
                     for (int i = 0; i < Game游戏属性.总单位.Count; i++)
                     {
                         // This sweep runs whether or not the main hit landed and pushes every
                         // eligible enemy within the hit reach with double 击退值, 12 with the
                         // default 6; a main target in reach gets this push on top of the one
                         // above.
                         Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();

                         if (敌人判断(data, false) == true && Vector2.Distance(data.transform.position, transform.position)
                             < 攻击距离 * 2.5f + data.碰撞体积)
                         {
                             JT击退属性 jt = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                             jt.击退目标 = data.gameObject;
                             jt.击退值 = 击退值 * 2;
                             jt.击退衰减 = 击退衰减;
                             jt.击退方向 = (data.transform.position - transform.position).normalized;

                             if (打击音效.Length != 0)
                             {
                                 int audio = Random.Range(0, 打击音效.Length);
                                 Destroy(Instantiate(打击音效[audio], transform.position, Quaternion.identity), 2);
                             }
                         }
                     }
                     break;
                 }
             case "ATTACK_END":
                 {
                     // ATTACK_END returns the unit to STAND after either attack, so after a
                     // burrowed attack it must pass through DOWN again to reach STAND_DOWN.
                     Data.状态机 = "STAND";
                     break;
                 }
             case "DOWN":
                 {
                     Data.状态机 = "STAND_DOWN";
                     break;
                 }
             case "DEATH":
                 {
                     // Destruction waits for the death animation's event; OnDestroy then removes
                     // the unit from 总单位.
                     Destroy(gameObject);
                     break;
                 }
         }
     }

     /// <summary>
     /// Returns whether data is an attackable enemy: alive, of another 阵营, with 碰撞属性 地面 or 浮空, and
     /// closer than 视野 plus this unit's own 碰撞体积. Once a test fails, the result stays false.
     /// </summary>
     bool 敌人判断(Zsx主属性 data, bool 判断距离)
     {
         bool 判断值 = true;

         if (data.生命值 <= 0 && 判断值 == true) { 判断值 = false; }
         if (data.阵营 == Data.阵营 && 判断值 == true) { 判断值 = false; }
         if (!(data.碰撞属性 == "地面" || data.碰撞属性 == "浮空") && 判断值 == true) { 判断值 = false; }
         if (Vector2.Distance(data.transform.position, transform.position)
             >= 视野 + Data.碰撞体积 && 判断值 == true) { 判断值 = false; }
         // With 判断距离 true and a live target, a candidate must also be strictly closer than the
         // current target; this is what lets 索敌 settle on the nearest unit, and it rejects the
         // current target itself.
         if (Data.目标 == true && 判断距离 == true)
         {
             if (Vector2.Distance(data.transform.position, transform.position)
             >= Vector2.Distance(Data.目标.transform.position, transform.position) && 判断值 == true) { 判断值 = false; }
         }

         return 判断值;
     }
}
