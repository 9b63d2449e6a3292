/*
 * Flies a melon projectile on the bullet data in Data. While its health is above 0, it spins,
 * falls under 高度加速度 when 抛物线 is set, and moves along 方向. On the first frame its health is 0 or
 * less, from touching an enemy or leaving its height band, it plays a sound and deals splash
 * damage with knockback. It then lets its clip run and is destroyed when the clip completes,
 * taking its parent object with it.
 */
using DragonBones;
using UnityEngine;

public class 行为_西瓜子弹Xgzd : MonoBehaviour {
    public GameObject[] 打击音效 = new GameObject[0];
    public GameObject 击退;
    public Zd子弹属性 Data;
    public UnityArmatureComponent Arm;
    public bool 抛物线 = true;
    public float 高度加速度 = 40;
    public float 溅射范围 = 3;
    private bool 击中 = false;
    void Start() {
        Arm.animation.Play("xg", -1);
        Arm.AddDBEventListener(EventObject.COMPLETE, 动画结束);
    }
    void OnDestroy() {
        Destroy(this.transform.parent.gameObject);
    }
    void Update() {
        // 生命周期 counts down only while the clip is held at timeScale 0; once health is gone,
        // timeScale is set to 1 and the clip plays out.
        if (Arm.animation.timeScale == 0) {
            Data.生命周期 -= Time.deltaTime;
        }
        if (Data.生命值 > 0) {
            this.transform.Rotate(Vector3.back * Time.deltaTime * 400, Space.World);
            if (抛物线) {
                Data.高度速度 -= 高度加速度 * Time.deltaTime;
            }
            Data.高度 += Data.高度速度 * Time.deltaTime;
            // Dropping below 0 or rising above 1.2 × 最大高度 ends the flight the same way a hit does.
            if (Data.高度 < 0 || Data.高度 > Data.最大高度 * 1.2f) {
                Data.生命值 = 0;
            }
            Data.transform.Translate(Data.方向 * Data.速度 * Time.deltaTime, Space.World);
        } else {
            Arm.animation.timeScale = 1;
        }
        // 击中 latches, so the splash runs once even though this point is reached every frame until
        // the clip completes.
        if (击中 == false && Data.生命值 <= 0) {
            击中 = true;
            if (打击音效.Length > 0) {
                int 音效 = UnityEngine.Random.Range(0, 打击音效.Length);
                GameObject.Destroy(GameObject.Instantiate(打击音效[音效], this.transform.position, Quaternion.identity), 2);
            }
            for (int i = 0; i < Game游戏属性.总单位.Count; i++) {
                Zsx主属性 data = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
                if (敌人判断(data) && Vector2.Distance(data.transform.position, this.transform.parent.position) < 溅射范围 + data.碰撞体积) {

                    JT击退属性 jt击退属性 = GameObject.Instantiate(击退, this.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                    jt击退属性.击退目标 = data.gameObject;
                    jt击退属性.击退值 = Data.击退值;
                    jt击退属性.击退衰减 = Data.击退衰减;
                    jt击退属性.击退方向 = (data.transform.position - this.Data.transform.position).normalized;
                    // Damage falls off in rings measured from the parent. With 溅射范围 3 and a target
                    // of 碰撞体积 0.5, distance 1.2 takes full 攻击力, 2.5 takes half and 3.2 takes a
                    // fifth. Every unit inside the outer ring gets knockback.
                    if (敌人判断(data) && Vector2.Distance(data.transform.position, this.transform.parent.position) < 溅射范围 * 0.75f + data.碰撞体积) {
                        if (敌人判断(data) && Vector2.Distance(data.transform.position, this.transform.parent.position) < 溅射范围 * 0.3f + data.碰撞体积) {
                            data.伤害(Data.攻击力, Data.攻击属性, this.gameObject, false);
                        } else {
                            data.伤害(Data.攻击力 * 0.5f, Data.攻击属性, this.gameObject, false);
                        }
                    } else {
                        data.伤害(Data.攻击力 * 0.2f, Data.攻击属性, this.gameObject, false);
                    }
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision) {
        if (Data.生命值 > 0) {
            Zsx主属性 data = collision.transform.parent.GetComponent<Zsx主属性>();
            // A contact counts only when heights are within 0.5 and the parent is within 0.5 plus
            // the target's 碰撞体积; it zeroes health and leaves damage to the splash.
            if (敌人判断(data) && Mathf.Abs(Data.高度 - data.高度) < 0.5f && Vector2.Distance(data.transform.position, this.transform.parent.position) < 0.5f + data.碰撞体积) {
                Data.生命值 = 0;
            }
        }
    }
    /// <summary>
    /// Also accepts 脑子-tagged units, and requires a height gap under 2.2 and a distance under 4
    /// plus 碰撞体积, which caps the splash when 溅射范围 is larger.
    /// </summary>
    bool 敌人判断(Zsx主属性 data) {
        bool 输出 = true;
        if (data.生命值 <= 0 || !输出) {
            输出 = false;
        }
        if (data.阵营 == Data.阵营 || !输出) {
            输出 = false;
        }
        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空" && data.碰撞属性 != "空中" && data.碰撞属性 != "脑子") || !输出) {
            输出 = false;
        }
        if (Mathf.Abs(Data.高度 - data.高度) >= 2.2f || !输出) {
            输出 = false;
        }
        if (Vector2.Distance(data.transform.position, this.transform.parent.position) >= 4 + data.碰撞体积 || !输出) {
            输出 = false;
        }
        return 输出;
    }
    void 动画结束(string type, EventObject eventObject) {
        Destroy(this.gameObject);
    }
}
