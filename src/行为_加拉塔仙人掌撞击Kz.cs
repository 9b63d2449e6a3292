/*
 * Deals contact damage when this trigger touches a living ground enemy within 2 units of height,
 * scaled by how fast the 行为_加拉塔仙人掌Kz unit in Data2 is moving. The owning unit takes half that
 * damage itself. Each hit also spawns a knockback object and a random hit sound.
 */
using DragonBones;
using UnityEngine;

public class 行为_加拉塔仙人掌撞击Kz : MonoBehaviour
{
    public GameObject[] 打击音效 = new GameObject[] { };
    public Zsx主属性 Data;
    public 行为_加拉塔仙人掌Kz Data2;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Data.生命值 > 0)
        {
            Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
            bool 成立 = true;
            if (data.生命值 <= 0 || !成立) { 成立 = false; }
            if (data.阵营 == Data.阵营 || !成立) { 成立 = false; }
            if (Mathf.Abs(Data.高度 - data.高度) >= 2 || !成立) { 成立 = false; }
            if (data.碰撞属性 != "地面" || !成立) { 成立 = false; }
            if (成立)
            {
                // At 攻击力 10 and speed 8 of cap 8, with all multipliers 1, the target takes 10 and
                // the owner 5. At speed 0, neither takes any damage.
                data.伤害(Data2.攻击力 * Data.攻击力比率 * (Data2.移动速度 / Data2.移动速度上限) * Data.移动速度 * Data.全局速度, Data2.攻击属性, gameObject, false);
                Data.伤害(Data2.攻击力 * Data.攻击力比率 * (Data2.移动速度 / Data2.移动速度上限) * Data.移动速度 * Data.全局速度 * 0.5f, Data2.攻击属性, gameObject, false);

                //击退
                var JT = Instantiate(Data2.击退, transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                JT.击退目标 = data.gameObject;
                // Knockback is scaled by the same speed ratio and pushes the target away from the
                // owner's position.
                JT.击退值 = Data2.击退值 * (Data2.移动速度 / Data2.移动速度上限);
                JT.击退衰减 = Data2.击退衰减;
                JT.击退方向 = (data.transform.position - Data.transform.position).normalized;

                if (打击音效.Length > 0)
                {
                    var 打击音效 = this.打击音效[UnityEngine.Random.Range(0, this.打击音效.Length)];
                    var 打击音效对象 = Instantiate(打击音效, transform.position, Quaternion.identity);
                    Destroy(打击音效对象, 2);
                }
            }
        }
    }
}
