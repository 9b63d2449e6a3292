/*
 * Stretches a bolt sprite between two transforms each frame. It sits at 开始点 raised by 开始高度, points
 * its up axis at 结束点 raised by the end unit's 高度, and scales its y so 体长 units span the gap: a
 * distance of 20 with 体长 10 gives a scale of 2.
 */
using DragonBones;
using UnityEngine;
public class 行为_闪电芦苇子弹Sdlwzd : MonoBehaviour
{
    void Start()
    {
        base.transform.GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("zd");
        // Calling Update here places the bolt before its first rendered frame.
        Update();
    }

    void Update()
    {
        if (开始点 && 结束点)
        {
            Zsx主属性 目标 = 结束点.GetComponent<Zsx主属性>();
            if (目标)
            {
                结束高度 = 目标.高度;
            }
            Zd子弹属性 子弹数据 = 结束点.GetComponent<Zd子弹属性>();
            if (子弹数据)
            {
                结束高度 = 子弹数据.高度;
            }
            this.transform.position = new Vector2(开始点.position.x, 开始点.position.y + 开始高度);
            this.transform.up = new Vector3(结束点.position.x, 结束点.position.y + 结束高度, 0) - this.transform.position;

            float 缩放比 = Vector2.Distance(new Vector2(开始点.position.x, 开始点.position.y + 开始高度), new Vector2(结束点.position.x, 结束点.position.y + 结束高度)) / 体长;
            this.transform.localScale = new Vector2(this.transform.localScale.x, 缩放比);
        }
    }
    public Transform 开始点;
    public Transform 结束点;
    public float 开始高度;
    public float 结束高度;
    public float 体长 = 10;
}
