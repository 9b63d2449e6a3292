using UnityEngine;
using Xunit;

/// <summary>JT击退属性: a knockback pushes its target and decays until it removes itself.</summary>
public class 击退 : 场景
{
    static float 推动距离(float 击退抗性, bool 允许移动)
    {
        var 目标 = 放置(单位<Zsx主属性>(2), 0, 0).GetComponent<Zsx主属性>();
        目标.击退抗性 = 击退抗性;
        目标.允许移动 = 允许移动;
        var jt = 放置(击退预制(), 0, 0).GetComponent<JT击退属性>();
        jt.击退目标 = 目标.gameObject;
        jt.击退值 = 10;
        jt.击退衰减 = 15;
        jt.击退方向 = new Vector2(0, 1);
        帧(60);
        Assert.True(jt == null);
        return 目标.transform.position.y;
    }

    [Fact]
    public void 沿击退方向推动并衰减至自行移除()
    {
        // 10 per second, less 15 per second each 0.02 s frame: 0.02 × (10 + 9.7 + … + 0.1).
        Assert.Equal(3.434f, 推动距离(0, true), 3);
    }

    [Fact]
    public void 击退抗性降低推动_不能移动的单位不被推动()
    {
        Assert.Equal(1.26f, 推动距离(4, true), 3);
        Assert.Equal(0f, 推动距离(0, false), 3);
    }
}
