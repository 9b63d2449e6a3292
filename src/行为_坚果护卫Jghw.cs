/*
 * Controls a melee unit that walks toward the nearest enemy in sight, or straight ahead for its
 * faction when it has none, and strikes once the target is within reach. A repeating 索敌 scan picks
 * the target. Update then runs cooldown, state choice, attack check and movement in that order.
 * The armature's frame events apply the hit, end the attack and destroy the unit after its death
 * animation. The unit stays in the shared Game游戏属性.总单位 list from Awake until OnDestroy.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_坚果护卫Jghw : MonoBehaviour
{
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;

    public GameObject[] 打击音效 = new GameObject[] { };
    public GameObject 击退;
    public float 视野 = 20;
    public float 攻击力 = 5;
    public float 击退值 = 4;
    public float 击退衰减 = 15;
    public float 攻击间隔 = 1;
    public float 攻击间隔上限 = 1;
    public float 攻击距离 = 2;
    public string 攻击属性 = "物理";

    public string 当前动画 = "";

    public float 移动速度;
    public float 移动速度上限 = 2;
    public float 加速度 = 1;

    void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_坚果护卫Jghw");
        Data.callAndroidPlayAd("ShowFullScreen2");

        Game游戏属性.总单位.Add(gameObject);

        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);

        // Scans every 0.5 s. The first scan is delayed by 0.01 s per unit already registered (0.4
        // s with 40 units), so units created together don't all scan in the same frame.
        InvokeRepeating("索敌", 0 + Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    void OnDestroy()
    {
        Game游戏属性.总单位.Remove(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Reach grows with size: size 1.5 turns 2 into 3.
        攻击距离 *= Data.尺寸;
    }

    // Update is called once per frame
    void Update()
    {
        Data.当前移动速度 = 移动速度;

        // 待机时移动 runs before 攻击判定, so an attack chosen in the same frame overrides WALK or STAND.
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
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }

    void 待机时移动()
    {
        // Any state except WALK and ATTACK is left only when movement is allowed; an ongoing
        // attack waits for its ATTACK_END event.
        if(当前动画 != "WALK" && Data.状态机 != "ATTACK" && Data.允许移动)
        {
            Data.状态机 = "WALK";

            if (Data.目标)
            {
                var data = Data.目标.GetComponent<Zsx主属性>();

                // The unit stands instead of walking into a target that is within reach plus the
                // target's collision size.
                if (Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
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
                    if(UnityEngine.Random.Range(1, 2) == 1)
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
                case "ATTACK":
                    // Int Range(1, 3) returns 1 or 2, choosing one of two animations at random.
                    switch(UnityEngine.Random.Range(1,3))
                    {
                        case 1:
                            Arm.animation.Play("attack", -1);
                            break;
                        case 2:
                            Arm.animation.Play("attack2", -1);
                            break;
                    }
                    break;
                case "DEATH":
                    switch (UnityEngine.Random.Range(1, 3))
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
            // Attack playback follows attack speed, so the ATTACK frame event arrives sooner at
            // higher speed.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "WALK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * (移动速度/移动速度上限) * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }

    void 移动()
    {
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
            // Slowing down is twice as fast as speeding up.
            移动速度 -= 加速度 * Time.deltaTime * 2;
            if (移动速度 < 0)
            {
                移动速度 = 0;
            }
        }

        if (Data.目标)
        {
            if(Data.目标.transform.position.x > transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            // Data.方向 × Sign(Data.方向) equals 1, so the unit moves straight along the normalized
            // line toward the target.
            transform.Translate((Data.目标.transform.position - transform.position).normalized * 移动速度 * Data.全局速度 * Data.移动速度 * Data.方向 * Time.deltaTime
            * Mathf.Sign(Data.方向), Space.World);
        }
        else
        {
            // Without a target, faction 1 walks right (+x) and every other faction walks left.
            if(Data.阵营 == 1)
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
        // A target under attack is kept so the pending hit event can still reach it; otherwise the
        // target is cleared and searched again.
        if(Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            var data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // With 判断距离 true, each candidate must be nearer than the current target, so after the
            // loop Data.目标 holds the nearest enemy in sight.
            if (敌人判断(data, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }

        }
    }

    void 攻击冷却()
    {
        if(攻击间隔 < 攻击间隔上限)
        {
            // The timer fills at a rate set by global and attack speed: with cap 1 and 攻击速度 2, the
            // next attack is ready after 0.5 s.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        if (Data.目标)
        {
            var data = Data.目标.GetComponent<Zsx主属性>();

            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 + data.碰撞体积)
            {
                Data.状态机 = "ATTACK";
                // Resetting here starts the cooldown at the wind-up, not at the hit.
                攻击间隔 = 0;
            }
        }
    }

    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                if (Data.目标 && Data.生命值 > 0)
                {
                    var data = Data.目标.GetComponent<Zsx主属性>();

                    // The hit range (2.5× reach plus the target's size) is looser than the trigger
                    // range, so a target that stepped back during the wind-up still gets hit. It
                    // must still be a living enemy.
                    if (敌人判断(data, false) && Vector2.Distance(data.transform.position, transform.position) < 攻击距离 * 2.5f + data.碰撞体积)
                    {
                        data.伤害(攻击力 * Data.攻击力比率, 攻击属性, gameObject, false);

                        //击退
                        var JT = Instantiate(击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                        JT.击退目标 = data.gameObject;
                        JT.击退值 = 击退值;
                        JT.击退衰减 = 击退衰减;
                        JT.击退方向 = (data.transform.position - transform.position).normalized;

                        if (打击音效.Length > 0)
                        {
                            var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                            var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);

                            Destroy(打击音效对象, 2);
                        }
                    }
                }
                break;
            case "ATTACK_END":
                // Returning to STAND lets 待机时移动 choose WALK or STAND again on the next frame.
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Accepts a living enemy whose collision type is ground or 浮空 and that lies inside 视野 plus
    /// this unit's collision size. With 判断距离 and a current target, it must also be nearer than that
    /// target. Once 成立 is false, it stays false.
    /// </summary>
    bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool 成立 = true;
        if (data.生命值 <= 0 || !成立) { 成立 = false; }
        if (data.阵营 == Data.阵营 || !成立) { 成立 = false; }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") || !成立) { 成立 = false; }
        if (Vector2.Distance(data.transform.position, transform.position) >= 视野 + Data.碰撞体积 || !成立) { 成立 = false; }

        if (Data.目标 && 判断距离)
        {
            if (Vector2.Distance(data.transform.position, transform.position) >= Vector2.Distance(Data.目标.transform.position, transform.position) || !成立) { 成立 = false; }
        }

        return 成立;
    }
}
