/*
 * Shop button for one unit: 购买 selects it as the shared UI属性.当前单位 if affordable, or clears the
 * selection if it is already chosen. Each frame it shows the price and darkens its mask only while
 * this unit is selected and affordable.
 */
using UnityEngine;

public class DW单位按钮属性 : MonoBehaviour
{
    public int 价格;
    public int 阵营;
    public GameObject 单位;
    public UnityEngine.UI.Image 遮罩;
    public UnityEngine.UI.Text 价格框;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (价格框)
        {
            价格框.text = 价格.ToString();
        }

        if(UI属性.当前单位==单位 && UI属性.阳光 >= 价格)
        {
            遮罩.color = new Color(0, 0, 0, 0.4f);
        }
        else
        {
            遮罩.color = new Color(0, 0, 0, 0);
        }

    }

    public void 购买()
    {
        if(UI属性.当前单位==单位)
        {
            UI属性.当前单位 = null;
        }
        else 
        { 
            if (UI属性.阳光 >= 价格)
            {
                // The price is stored with the selection so CB出兵点.出兵 charges it.
                UI属性.当前单位 = 单位;
                UI属性.当前价格 = 价格;
            }
        }


}

}
