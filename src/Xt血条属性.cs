/*
 * Draws a unit's health from two scrollbars. Scr drops at once on damage, and Scr2 trails behind
 * as a fading bar. Each frame it tints Scr by faction or white, mirrors its x scale when the
 * unit's 方向 changes, and sets both sizes from the health ratio. It destroys itself once the unit
 * is dead and the trailing bar has drained.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xt血条属性 : MonoBehaviour
{
    /// <summary>
    /// Health ratio; it can drop below 0 when 生命值 goes negative.
    /// </summary>
    public float Hp=1;
    /// <summary>
    /// Last seen Data.方向; the default 1 matches Zsx主属性's default.
    /// </summary>
    public int 方向=1;
    public bool 自动血条颜色=true;
    public Zsx主属性 Data;
    public UnityEngine.UI.Scrollbar Scr;
    public UnityEngine.UI.Scrollbar Scr2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (自动血条颜色)
        {
            // A new ColorBlock is zero-filled, so colorMultiplier has to be set to 1, or every
            // state would be multiplied to black.
            ColorBlock c = new ColorBlock();
            if (Data.阵营 == 1)
            {
                c.normalColor = new Color(0.09f, 0.44f, 0.77f);
            }
            else
            {
                c.normalColor = new Color(0.77f, 0.35f, 0.17f);
            }
            c.pressedColor = c.normalColor;
            c.highlightedColor = c.normalColor;
            c.disabledColor = c.normalColor;
            c.colorMultiplier = 1;

            // Negates x only when the direction changes, not every frame.
            if (Data.方向 != 方向)
            {
                方向 = Data.方向;
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
            Scr.colors = c;
        }
        else
        {
            ColorBlock c = new ColorBlock();
            c.normalColor = new Color(1f, 1f, 1f);
            c.pressedColor = c.normalColor;
            c.highlightedColor = c.normalColor;
            c.disabledColor = c.normalColor;
            c.colorMultiplier = 1;

            if (Data.方向 != 方向)
            {
                方向 = Data.方向;
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
            Scr.colors = c;
        }

        // For example, 30 of 40 health gives 0.75.
        Hp = Data.生命值 / Data.生命值上限;

        // Value 0 anchors both bars at the start, so size alone sets the fill.
        Scr.value = 0;
        Scr2.value = 0;

        // On damage the front bar jumps to Hp, and the back bar closes 10% of the gap each frame:
        // 1 to 0.975, then 0.9525, toward 0.75.
        if (Scr2.size > Hp)
        {
            Scr.size = Hp;
            Scr2.size = (Mathf.Lerp(Scr2.size, Hp, 0.1f));
        }

        // On healing the front bar eases up toward the value, and the back bar follows it.
        if (Scr2.size < Hp)
        {
            Scr.size = (Mathf.Lerp(Scr.size, Hp, 0.1f));
            Scr2.size = Scr.size;
        }

        // A 生化僵尸 bar also waits for its 尸体生命值 to reach 0, and a 蘑影战士护盾 bar is never removed here.
        if (Data.gameObject.tag == "生化僵尸")
        {
            if (Data.GetComponent<行为_生化僵尸Shjs>().尸体生命值 <= 0 &&
                Scr2.size <= 0.1f &&
                Hp <= 0)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (Scr2.size <= 0.1f &&
                Hp <= 0 &&
                Data.gameObject.tag != "蘑影战士护盾")
            {
                Destroy(gameObject);
            }
        }

    }



}
