/*
 * Places bare Zsx主属性 units with chosen 护甲 and 生命值 and checks the 生命值 each 伤害 leaves, then the 全局速度
 * the slow and freeze buffs set.
 */
using UnityEngine;
using Xunit;

/// <summary>Zsx主属性: the damage rules and the slow and freeze buffs.</summary>
public class 主属性伤害 : 场景
{
    static Zsx主属性 放置单位(float 护甲 = 0, float 生命值 = 40)
    {
        var data = 放置(单位<Zsx主属性>(1), 0, 0).GetComponent<Zsx主属性>();
        data.护甲 = 护甲;
        data.生命值 = 生命值;
        return data;
    }

    [Fact]
    public void 护甲_下限与闪电修正()
    {
        var data = 放置单位(护甲: 4);
        data.伤害(6, "物理", data.gameObject);
        // 6 against 护甲 4 takes 2; 护甲 10 then lets 0.5 through, 闪电 at 修正比_闪电 0.5 only 0.25, and the
        // true flag the full 6.
        Assert.Equal(38, data.生命值, 3);

        data.护甲 = 10;
        data.伤害(6, "物理", data.gameObject);
        Assert.Equal(37.5f, data.生命值, 3);

        data.修正比_闪电 = 0.5f;
        data.伤害(6, "闪电", data.gameObject);
        Assert.Equal(37.25f, data.生命值, 3);

        data.伤害(6, "物理", data.gameObject, true);
        Assert.Equal(31.25f, data.生命值, 3);
    }

    [Fact]
    public void 伤害承受者_活着时承受_死后回到单位()
    {
        var 单位 = 放置单位(护甲: 1);
        var 护盾 = 放置单位(护甲: 3, 生命值: 10);
        单位.伤害承受者 = 护盾;

        单位.伤害(5, "物理", 单位.gameObject);
        // The living 护盾 takes 5 less its 护甲 3; once it is 死亡, the unit takes 5 less its own 护甲 1.
        Assert.Equal(8, 护盾.生命值, 3);
        Assert.Equal(40, 单位.生命值, 3);

        护盾.死亡 = true;
        单位.伤害(5, "物理", 单位.gameObject);
        Assert.Equal(8, 护盾.生命值, 3);
        Assert.Equal(36, 单位.生命值, 3);
    }

    [Fact]
    public void 无敌不受伤害()
    {
        var data = 放置单位();
        data.无敌 = true;
        data.伤害(100, "物理", data.gameObject);
        Assert.Equal(40, data.生命值, 3);
    }

    [Fact]
    public void 击杀按杀死单位吸血量回复_不超过上限()
    {
        var 攻击者 = 放置单位(生命值: 10);
        攻击者.杀死单位吸血量 = 25;
        var 目标 = 放置单位(生命值: 5);

        目标.伤害(10, "物理", 攻击者.gameObject);
        // The kill heals 25, from 10 to 35; a second hit on the same target heals nothing, and a
        // third kill stops at 40, not 60.
        Assert.Equal(35, 攻击者.生命值, 3);

        目标.伤害(10, "物理", 攻击者.gameObject);
        Assert.Equal(35, 攻击者.生命值, 3);

        放置单位(生命值: 5).伤害(10, "物理", 攻击者.gameObject);
        Assert.Equal(40, 攻击者.生命值, 3);
    }

    [Fact]
    public void 减速减半_冻结归零_计时结束后恢复()
    {
        var data = 放置单位();
        data.Buff_冰冻减速 = 0.1f;
        帧(1);
        // Each buff is a time in seconds: 0.1 outlasts one 0.02 s frame, and ten more frames end
        // both.
        Assert.Equal(0.5f, data.全局速度);

        data.Buff_冻结 = 0.1f;
        帧(1);
        Assert.Equal(0f, data.全局速度);

        帧(10);
        Assert.Equal(1f, data.全局速度);
    }
}
