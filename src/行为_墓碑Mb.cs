/*
 * Runs a stationary summoner. On a fixed cooldown it plays an attack whose ATTACK frame event
 * spawns 召唤数量 copies of the 子弹 prefab beside it, and it dies after 生命周期 summons. When its health
 * first reaches 0, it spawns 亡语数量 more before its death animation, whose DEATH frame event
 * destroys it. It stays in Game游戏属性.总单位 from Awake until OnDestroy.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class 行为_墓碑Mb : MonoBehaviour
{
    public Zsx主属性 Data;
    public UnityArmatureComponent Arm;

    public GameObject[] 打击音效 = new GameObject[] { };
    public GameObject 子弹;
    public float 视野 = 20;
    public float 攻击间隔 = 0;
    public float 攻击间隔上限 = 5;
    public float 生命周期 = 10;
    public float 召唤数量 = 1;
    public float 亡语数量 = 3;

    public string 当前动画 = "";

    void Awake()
    {
        Debug.Log("mibeza -> 种植植物:行为_墓碑Mb");
        Data.callAndroidPlayAd("ShowFullScreen2");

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
        死亡判断();
        动画切换();
        动画速度();

        if (!Data.死亡)
        {
            层次();

            移动();

            攻击冷却();
            攻击判定();
        }
    }

    void 层次()
    {
        Arm.sortingOrder = (int)(transform.position.y * -1000 + transform.position.x * -100);
    }

    void 移动()
    {
        // The unit never translates; facing only decides which side the spawns appear on.
        if (Data.阵营 == 1)
        {
            Data.方向 = 1;
        }
        else
        {
            Data.方向 = -1;
        }
    }

    void 死亡判断()
    {
        if (Data.生命值 <= 0)
        {
            // The 死亡 flag limits the death spawn to the first frame in which health is at or below
            // 0.
            if (!Data.死亡)
            {
                // The float count is compared with an int index, so 3 gives three spawns and 2.5
                // would also give three.
                for(int i = 0; i < 亡语数量; i++)
                {
                    // Spawns land 1.0 to 1.5 units ahead in the facing direction (1.25 × 0.8 to
                    // 1.2) and up to 1.2 units above or below.
                    var 子弹 = Instantiate(this.子弹, new Vector2(transform.position.x + 1.25f * UnityEngine.Random.Range(0.8f, 1.2f) * Data.方向, transform.position.y + UnityEngine.Random.Range(-1.2f, 1.2f)), Quaternion.identity).GetComponent<Zsx主属性>();
                    子弹.阵营 = Data.阵营;
                    // Size is copied only when it differs from 1; otherwise the spawned unit keeps
                    // its own size.
                    if(Data.尺寸 != 1) { 子弹.尺寸 = Data.尺寸; }
                    子弹.攻击力比率 = Data.攻击力比率;

                    if (打击音效.Length > 0)
                    {
                        var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                        var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);

                        Destroy(打击音效对象, 2);
                    }
                }
            }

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
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand", -1);
                    }
                    break;
                case "ATTACK":
                    if (UnityEngine.Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack", -1);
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
        if (当前动画 == "ATTACK")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }
    void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }
    void 攻击判定()
    {
        // With the default cap 5 and speed multipliers 1, an attack starts every 5 seconds.
        if (攻击间隔 >= 攻击间隔上限)
        {
            Data.状态机 = "ATTACK";
            攻击间隔 = 0;
        }
    }

    void 事件(string type, EventObject eventObject)
    {
        switch (eventObject.name)
        {
            case "ATTACK":
                for (int i = 0; i < 召唤数量; i++)
                {
                    var 子弹 = Instantiate(this.子弹, new Vector2(transform.position.x + 1.25f * UnityEngine.Random.Range(0.8f, 1.2f) * Data.方向, transform.position.y + UnityEngine.Random.Range(-1.2f, 1.2f)), Quaternion.identity).GetComponent<Zsx主属性>();
                    子弹.阵营 = Data.阵营;
                    if (Data.尺寸 != 1) { 子弹.尺寸 = Data.尺寸; }
                    子弹.攻击力比率 = Data.攻击力比率;
                    if (打击音效.Length > 0)
                    {
                        var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                        var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);

                        Destroy(打击音效对象, 2);
                    }
                }
                // Each summon wave uses up one point. With the default 10, the tombstone sets its
                // health to 0 after the tenth wave, and the next Update runs the death spawn.
                生命周期 -= 1;
                if (生命周期 <= 0)
                {
                    Data.生命值 = 0;
                }
                break;
            case "ATTACK_END":
                Data.状态机 = "STAND";
                break;
            case "DEATH":
                Destroy(gameObject);
                break;
        }
    }
}
