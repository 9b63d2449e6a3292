/*
 * Holds one unit's stats and runs its per-frame upkeep. Update sets scale from 尺寸 and 方向, keeps 身体
 * at 高度 above the root, counts down the buff timers, and then rebuilds the speed factor and tint
 * from them. 伤害 applies a hit: armor, then a 0.5 minimum, then the lightning ratio. It can
 * redirect the hit to a living 伤害承受者, and it heals the attacker on a kill.
 */
using UnityEngine;

public class Zsx主属性 : MonoBehaviour
{
    public float 生命值 = 40;
    public float 生命值上限 = 40;
    public float 护甲;
    public float 攻击力比率 = 1;
    /// <summary>
    /// When set and not 死亡, hits go to this unit using its own armor and lightning ratio.
    /// </summary>
    public Zsx主属性 伤害承受者;

    public string 状态机 = "";
    /// <summary>
    /// Reset to 1 in 改变颜色 each frame, so other writes last only until the next Update.
    /// </summary>
    public float 全局速度 = 1;
    public float 攻击速度= 1;
    public float 移动速度 = 1;

    public float 高度;
    public float 尺寸 = 1;
    public float 透明度 = 1;
    public bool 允许击退 = true;
    public bool 允许移动 = true;
    public Transform 身体;

    /// <summary>
    /// Applied after armor and the minimum: 10 damage, armor 3 and ratio 2 give (10 − 3) × 2 = 14.
    /// </summary>
    public float 修正比_闪电 = 1;

    public float 当前移动速度;
    public float 杀死单位吸血量;

    /// <summary>
    /// Scaled by 尺寸 once in Start. CB出兵点 sets 尺寸 right after Instantiate, before Start runs, so
    /// that value is included.
    /// </summary>
    public float 碰撞体积 = 0.5f;
    public int 方向 = 1;
    public int 阵营 = 1;
    public int 体型 = 1;
    public bool 无敌;
    public string 生物属性 = "生物";
    public string 碰撞属性 = "地面";
    public bool 对空单位;
    public bool 远程单位;
    public GameObject 目标;
    public float 击退抗性;

    public Color 颜色1 = new Color(1, 1, 1, 1);
    public Color 颜色2 = new Color(1, 1, 1, 1);
    public Color 颜色3 = new Color(1, 1, 1, 1);
    public Color 颜色4 = new Color(1, 1, 1, 1);
    public Color 主颜色 = new Color(1, 1, 1, 1);

    /// <summary>
    /// Seconds left on each effect, counted down by 状态计时器.
    /// </summary>
    public float Buff_受伤;
    public float Buff_冰冻减速;
    public float Buff_冻结;
    public float Buff_臭气;

    public bool 死亡;

    // Start is called before the first frame update
    void Start()
    {
        碰撞体积 *= 尺寸;
    }

    // Update is called once per frame
    void Update()
    {

        // A 方向 of −1 mirrors the unit on x.
        transform.localScale = new Vector3(尺寸 * 方向, 尺寸, 尺寸);

        if(身体)
        {
            身体.transform.position = new Vector2(transform.position.x, transform.position.y + 高度);
        }

        // Timers tick before the tint is built, so an effect that runs out this frame is no longer
        // shown.
        状态计时器();

        改变颜色();
    }

    public void 伤害(float 伤害值, string 伤害类型, GameObject 伤害来源, bool 穿甲 = false)
    {
        // An invincible unit takes nothing, so a hit on it can't trigger the kill heal.
        if (无敌 == false)
        {
            float 原生命值 = 生命值;
            if (伤害承受者)
            {
                if (伤害承受者.GetComponent<Zsx主属性>().死亡 == false)
                {
                    if (穿甲==false)
                    {
                        // The 0.5 minimum comes after armor: 2 damage against armor 5 gives −3,
                        // raised to 0.5. 穿甲 skips armor, but the minimum still holds.
                        伤害值 -= 伤害承受者.护甲;
                    }

                    if(伤害值<0.5f)
                    {
                        伤害值 = 0.5f;
                    }

                    if (伤害类型 == "闪电")
                    {
                        伤害值 = 伤害值 * 伤害承受者.修正比_闪电;
                    }

                    伤害承受者.生命值 -= 伤害值;

                    // Starts a 0.3 s red flash on whoever took the hit.
                    伤害承受者.Buff_受伤 = 0.3f;
                }
                else
                {
                    // The redirect target is dead, so this unit takes the hit itself.
                    if (穿甲 == false)
                    {
                        伤害值 -= 护甲;
                    }

                    if (伤害值 < 0.5f)
                    {
                        伤害值 = 0.5f;
                    }

                    if (伤害类型 == "闪电")
                    {
                        伤害值 = 伤害值 * 修正比_闪电;
                    }

                    生命值 -= 伤害值;

                    Buff_受伤 = 0.3f;
                }
            }
            else
            {
                if (穿甲 == false)
                {
                    伤害值 -= 护甲;
                }

                if (伤害值 < 0.5f)
                {
                    伤害值 = 0.5f;
                }

                if (伤害类型 == "闪电")
                {
                    伤害值 = 伤害值 * 修正比_闪电;
                }

                生命值 -= 伤害值;

                Buff_受伤 = 0.3f;
            }

            // Lifesteal is checked on this unit's health even when the damage was redirected. It
            // fires once, on the hit that takes health from above 0 to 0 or below, and 伤害来源 must
            // not be null.
            if (生命值 <= 0 && 原生命值 > 0)
            {
                Zsx主属性 伤害者属性=伤害来源.GetComponent<Zsx主属性>();
                if (伤害者属性)
                {
                    // The heal is capped at the attacker's 生命值上限.
                    伤害者属性.生命值 += 伤害者属性.杀死单位吸血量;

                    if(伤害者属性.生命值 > 伤害者属性.生命值上限)
                    {
                        伤害者属性.生命值 = 伤害者属性.生命值上限;
                    }
                }
            }
        }
    }

    void 状态计时器()
    {
        // Timers count down only while positive, so each stops at or just below 0.
        if (Buff_受伤 > 0)
        {
            Buff_受伤 -= Time.deltaTime;
        }
        if (Buff_冰冻减速 > 0)
        {
            Buff_冰冻减速 -= Time.deltaTime;
        }
        if (Buff_冻结 > 0)
        {
            Buff_冻结 -= Time.deltaTime;
        }
        if (Buff_臭气 > 0)
        {
            Buff_臭气 -= Time.deltaTime;
        }
    }

    void 改变颜色()
    {
        // Checked after the slow, freezing wins: with both effects the speed is 0. A unit at 0
        // health or below keeps speed 1.
        全局速度 = 1;

        颜色1 = new Color(1, 1, 1, 透明度);
        颜色2 = new Color(1, 1, 1, 透明度);
        颜色3 = new Color(1, 1, 1, 透明度);
        颜色4 = new Color(1, 1, 1, 透明度);


        if (Buff_受伤 > 0)
        {
            // Values above 1 push the red channel hard when the color is mixed and applied.
            颜色1 = new Color(5, 0, 0, 透明度);
            颜色2 = new Color(5, 0, 0, 透明度);
            颜色4 = new Color(5, 0, 0, 透明度);
        }
        if (Buff_冰冻减速 > 0)
        {
            颜色2 = new Color(0, 0, 2, 透明度);

            if (生命值 > 0)
            {
                全局速度 = 0.5f;
            }
        }
        if (Buff_冻结 > 0)
        {
            颜色2 = new Color(0, 0, 100, 透明度);

            if (生命值 > 0)
            {
                全局速度 = 0f;
            }
        }
        if (Buff_臭气 > 0)
        {
            // Green follows the time left on 臭气, so with under a second left the tint fades as the
            // timer runs down.
            颜色3 = new Color(0.25f, Buff_臭气, 0.25f, 透明度);
        }


        // Each of the four colors weighs a quarter: with the hurt flash, three (5,0,0) and one
        // white give (4, 0.25, 0.25).
        Color 目标颜色 = Color.Lerp(Color.Lerp(颜色1, 颜色2, 0.5f), Color.Lerp(颜色3, 颜色4, 0.5f), 0.5f);

        // Eases 10% toward the target each frame, so tints fade in and out.
        主颜色 = Color.Lerp(主颜色, 目标颜色, 0.1f);

        // 身体 is needed here; unlike the position step above, this loop has no null test.
        for (int i = 0; i < 身体.childCount; i++)
        {
            MeshRenderer 渲染器 = 身体.GetChild(i).GetComponent<MeshRenderer>();
            if (渲染器)
            {
                // Reading .material gives each renderer its own material instance, so units are
                // tinted on their own.
                渲染器.material.color = 主颜色;
            }
        }
    }



    private AndroidJavaClass _androidJavaClass;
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




}
