/*
 * These tests cover melee units. A zombie walks to a 靶子 target, bites it, ends its attack on the
 * ATTACK_END frame event, and is removed after death. A nut guard strikes an enemy in range until
 * the enemy dies. Both tests check the health after a hit, the knock-back, and what remains in
 * Game游戏属性.总单位 afterwards.
 */
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary>Units that attack, end their attack and die through their clips' frame events.</summary>
public class 近战单位 : 场景
{
    [Fact]
    public void 普通僵尸Ptjs_走近咬击_攻击结束站立_死亡后移除()
    {
        var 目标 = 靶子(1, 0, 0);
        目标.护甲 = 2;
        var 僵尸 = 放置(单位<行为_普通僵尸Ptjs>(2, 基本片段()), 3, 0);
        var data = 僵尸.GetComponent<Zsx主属性>();
        string 攻击结束后 = null;
        僵尸.GetComponent<行为_普通僵尸Ptjs>().Arm.AddDBEventListener(EventObject.FRAME_EVENT, (type, e) =>
        {
            // Records the state at the ATTACK_END event, which must be STAND.
            if (e.name == "ATTACK_END") 攻击结束后 = data.状态机;
        });

        Assert.True(直到(() => 目标.生命值 < 40));
        // With armor 2 the bite takes 40 to 34.
        Assert.Equal(34, 目标.生命值, 3);
        Assert.True(僵尸.transform.position.x < 2.5f);
        帧(30);
        Assert.True(目标.transform.position.x < 0);
        Assert.True(直到(() => 攻击结束后 != null));
        Assert.Equal("STAND", 攻击结束后);

        data.生命值 = 0;
        Assert.True(直到(() => 僵尸 == null, 2));
        Assert.DoesNotContain(Game游戏属性.总单位, u => u == null);
        // Only the target remains, and no destroyed entries are left in the list.
        Assert.Single(Game游戏属性.总单位);
    }

    [Fact]
    public void 坚果护卫Jghw_击打范围内的敌人直到其死亡()
    {
        var 护卫 = 放置(单位<行为_坚果护卫Jghw>(1, 基本片段()), 0, 0);
        var 敌人 = 放置(单位<行为_普通僵尸Ptjs>(2, 基本片段()), 1.5f, 0).GetComponent<Zsx主属性>();
        敌人.生命值 = 12;

        Assert.True(直到(() => 敌人.生命值 < 12));
        // Each strike costs 5 (12 to 7); the next strike kills the enemy, leaving only the guard.
        Assert.Equal(7, 敌人.生命值, 3);
        float x = 敌人.transform.position.x;
        帧(5);
        Assert.True(敌人.transform.position.x > x);
        Assert.True(直到(() => 敌人 == null));
        Assert.Equal(new[] { 护卫 }, Game游戏属性.总单位);
    }
}
