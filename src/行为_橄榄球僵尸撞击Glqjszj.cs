/*
 * Ram hitbox for the charging unit: while Data is alive and in RUN, each entering ground unit of
 * another faction within 2 height takes 撞击伤害 scaled by 攻击力比率. It also receives a knockback built
 * from Data2's settings. The collider's parent must carry Zsx主属性.
 */
using UnityEngine;

public class 行为_橄榄球僵尸撞击Glqjszj : MonoBehaviour
{
    public Zsx主属性 Data;
    public 行为_橄榄球僵尸Glqjs Data2;
    public GameObject[] 打击音效 = new GameObject[0];

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(Data.生命值 > 0 && Data.状态机 == "RUN")
        {
            Zsx主属性 targetData = collision.transform.parent.GetComponent<Zsx主属性>();
            bool isTrue = true;
            if (targetData.生命值 <= 0 && isTrue) isTrue = false;
            if (targetData.阵营 == Data.阵营 && isTrue) isTrue = false;
            if (Mathf.Abs(Data.高度 - targetData.高度) >= 2 && isTrue) isTrue = false;
            if (targetData.碰撞属性 != "地面" && isTrue) isTrue = false;
            if (isTrue)
            {
                targetData.伤害(Data2.撞击伤害 * Data.攻击力比率, Data2.攻击属性, this.gameObject);
                GameObject obj = Instantiate(Data2.击退, this.transform.position, Quaternion.identity);
                JT击退属性 objData = obj.GetComponent<JT击退属性>();
                objData.击退目标 = targetData.gameObject;
                objData.击退值 = Data2.击退值;
                objData.击退衰减 = Data2.击退衰减;
                objData.击退方向 = (targetData.transform.position - Data.transform.position).normalized;

                if (打击音效.Length != 0)
                {
                    int 音效 = Random.Range(0, 打击音效.Length);
                    Destroy(Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2f);
                }

                // Ramming a unit with 体型 above 2 ends the charge by switching to ATTACK_RUN.
                if (targetData.体型 > 2) Data.状态机 = "ATTACK_RUN";

                // Each ram extends the charge by 0.05 s of budget, so a line of small units
                // lengthens it.
                Data2.冲锋停止 += 0.05f;
            }
        }
    }
}
