/*
 * Spawns the unit chosen in the shop at the mouse position when 出兵 is called, paying its price
 * from the shared 阳光 pool in UI属性. It then applies overrides from the optional toggles and text
 * fields to the new unit's Zsx主属性. Every frame the image eases toward faint white while a unit is
 * selected and toward clear otherwise.
 */
using UnityEngine;

public class CB出兵点 : MonoBehaviour
{
    public int 阵营=1;

    UnityEngine.UI.Image Image;
    public UnityEngine.UI.Toggle 单位无法移动;
    public UnityEngine.UI.Toggle 单位无敌;

    public UnityEngine.UI.Text 生命值;
    public UnityEngine.UI.Text 攻击速度;
    public UnityEngine.UI.Text 移动速度;
    public UnityEngine.UI.Text 尺寸;
    public UnityEngine.UI.Text 伤害;


    // Start is called before the first frame update
    void Start()
    {
        Image = transform.GetComponent<UnityEngine.UI.Image>();
        Image.color = new Color(0, 0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {

        if (UI属性.当前单位 == null)
        {
            // Each frame moves 10% of the way to the target color, so the fade speed depends on
            // frame rate.
            Image.color = Color.Lerp(Image.color, new Color(1, 1, 1, 0), 0.1f);
        }
        else
        {
            Image.color = Color.Lerp(Image.color, new Color(1, 1, 1, 0.2f), 0.1f);
        }


    }


    public void 出兵()
    {
        if (UI属性.阳光 >= UI属性.当前价格 && UI属性.当前单位 != null)
        {
            UI属性.阳光 -= UI属性.当前价格;

            // The z of 10 sets how far in front of the camera the screen point is projected into
            // the world.
            GameObject 单位 = Instantiate(UI属性.当前单位, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10)), Quaternion.identity);
            单位.GetComponent<Zsx主属性>().阵营 = 阵营;
            

            // An unassigned toggle or text field is null in Unity's bool test, so that override is
            // skipped.
            if (单位无法移动 && 单位无法移动.isOn)
            {
                单位.GetComponent<Zsx主属性>().允许移动 = false;
            }

            if (单位无敌 && 单位无敌.isOn)
            {
                单位.GetComponent<Zsx主属性>().无敌 = true;
            }

            // float.Parse throws on text that is not a number; by then the price is paid and the
            // unit already exists.
            if (生命值 && 生命值.text.Length>0)
            {
                // Both values are set so the unit starts at full health.
                单位.GetComponent<Zsx主属性>().生命值 = float.Parse(生命值.text);
                单位.GetComponent<Zsx主属性>().生命值上限 = float.Parse(生命值.text);
            }

            if (攻击速度 && 攻击速度.text.Length > 0)
            {
                单位.GetComponent<Zsx主属性>().攻击速度 = float.Parse(攻击速度.text);
            }

            if (移动速度 && 移动速度.text.Length > 0)
            {
                单位.GetComponent<Zsx主属性>().移动速度 = float.Parse(移动速度.text);
            } 

            if (伤害 && 伤害.text.Length > 0)
            {
                单位.GetComponent<Zsx主属性>().攻击力比率 = float.Parse(伤害.text);
            }

            if (尺寸 && 尺寸.text.Length > 0)
            {
                单位.GetComponent<Zsx主属性>().尺寸 = float.Parse(尺寸.text);
            }
        }
    }



}
