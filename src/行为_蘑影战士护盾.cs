/*
 * Keeps a regenerating shield tied to 主人 that fades with its remaining health and, while up,
 * clears freeze, slow and stink buffs on both stat components and heals 3 per second. Once broken
 * it stays down until 重生 refills it 3 seconds later, and it destroys itself when 主人 is gone.
 */
using DragonBones;
using UnityEngine;

public class 行为_蘑影战士护盾 : MonoBehaviour {
    public Zsx主属性 Data;
    public Zsx主属性 data;
    public GameObject 主人;

    void Start() {
        Data.透明度 = 3;
    }
    void Update() {
        if (主人) {
            // 40 of 100 health gives 0.5 opacity; 20 of 100 gives 0.25, raised to the 0.4 floor.
            Data.透明度 = Data.生命值 / Data.生命值上限 * 1.25f;
            if (Data.透明度 < 0.4f) {
                Data.透明度 = 0.4f;
            }
            if (Data.生命值 <= 0) {
                Data.透明度 = 0;
                data.击退抗性 = 0;
                if (!Data.死亡) {
                    Data.死亡 = true;
                    Invoke("重生", 3);
                }
            } else {
                data.Buff_冻结 = 0;
                data.Buff_冰冻减速 = 0;
                data.Buff_臭气 = 0;
                Data.Buff_冻结 = 0;
                Data.Buff_冰冻减速 = 0;
                Data.Buff_臭气 = 0;

                Data.生命值 += 3 * Time.deltaTime;
                if (Data.生命值 > Data.生命值上限) {
                    Data.生命值 = Data.生命值上限;
                }
            }
        } else {
            Destroy(this.gameObject);
        }
    }
    void 重生() {
        Data.生命值 = Data.生命值上限;
        Data.死亡 = false;
    }
}
