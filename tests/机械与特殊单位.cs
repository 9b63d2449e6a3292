/*
 * These tests cover machine and special units. Each test builds a unit prefab with clips, bullets
 * or placeable units, places it beside 靶子 targets of the opposing camp, steps frames, and compares
 * health losses, positions and spawned objects. Within a test, scenarios that must not interfere
 * sit at different y coordinates, such as 0 and 100 or -50 and 0. 场上<T> gathers every hosted
 * object that carries T and is used to count bullets and spawned units.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary>Machine and special units spawned from their prefabs into a scene with enemies, frames stepped.</summary>
public class 机械与特殊单位 : 场景
{
    static T[] 场上<T>() => Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    [Fact]
    public void 终结者1000型Zjz1000x_三连发_震地_六发炮弹_放置单位()
    {
        // Four clips: the plain burst and three specials. Each special names its own frame event
        // (ATTACK_ZD, ATTACK_HP or ATTACK_FZ) followed by ATTACK_END.
        var 片段们 = new[]
        {
            片段("attack_jq", 1, 0),
            片段("attack_zd", 0.6f, 1, 0.3f, "ATTACK_ZD", 0.6f, "ATTACK_END"),
            片段("attack_hp", 0.6f, 1, 0.3f, "ATTACK_HP", 0.6f, "ATTACK_END"),
            片段("attack_fz", 0.6f, 1, 0.3f, "ATTACK_FZ", 0.6f, "ATTACK_END"),
        };
        GameObject 预制 = 单位<行为_终结者1000型Zjz1000x>(2, 基本片段(片段们));
        var 终结者 = 预制.GetComponent<行为_终结者1000型Zjz1000x>();
        终结者.子弹 = 子弹<行为_豌豆子弹Wdzd>(片段("wd", 0.3f, 1));
        终结者.炮弹 = 子弹<行为_西瓜子弹Xgzd>(片段("xg", 0.3f, 1));
        终结者.放置单位 = new[] { 单位<行为_普通僵尸Ptjs>(1, 基本片段()) };
        终结者.放置数量 = new[] { 2 };

        // One that only fires bursts, and one that is ready for its three specials at once.
        var 射手 = 放置(预制, 0, 0).GetComponent<行为_终结者1000型Zjz1000x>();
        var 靶 = 靶子(1, -8, 0, 10000);
        Assert.True(直到(() => 场上<Zd子弹属性>().Length > 0, 1));
        // A burst is three peas that appear together.
        Assert.Equal(3, 场上<Zd子弹属性>().Length);
        帧(50);
        float 损 = 10000 - 靶.生命值;
        Assert.True(损 >= 35);
        // Damage must be a positive whole multiple of 35, so only complete hits count; the 10000
        // health keeps the target alive throughout.
        Assert.Equal(0, 损 % 35, 3);
        Object.Destroy(射手.gameObject);
        帧(30);

        // These are set on the prefab after the first copy was destroyed, so only the copy placed
        // at y 100 uses these intervals.
        终结者.攻击间隔上限 = 1000;
        终结者.震地间隔 = 3;
        终结者.放置间隔 = 20;
        终结者.火炮间隔 = 8;
        var 特 = 放置(预制, 0, 100).GetComponent<行为_终结者1000型Zjz1000x>();
        var 目标 = 靶子(1, -4, 100, 10000);
        var 旁边 = 靶子(1, -4, 103, 10000);
        // Knock-back is off so the distances stay fixed while the slam and its splash are
        // measured.
        目标.允许击退 = 旁边.允许击退 = false;
        float[] 震地时 = null;
        特.Arm.AddDBEventListener(EventObject.FRAME_EVENT, (t, e) =>
        {
            // 损失 is read at the moment ATTACK_ZD fires, before any later attack can add damage.
            if (e.name == "ATTACK_ZD") 震地时 = 损失(new[] { 目标, 旁边 }, 10000);
        });
        Assert.True(直到(() => 震地时 != null, 2));
        // The target takes the full slam and, at 4 (beyond 3.5), the 30% splash; its neighbour at 5 the splash.
        Assert.Equal(new[] { 260f, 60f }, 震地时);

        Assert.True(直到(() => 特.Data.状态机 == "ATTACK_FZ", 2));
        Assert.True(直到(() => 场上<行为_普通僵尸Ptjs>().Length == 2, 1));
        Assert.All(场上<行为_普通僵尸Ptjs>(), p =>
        {
            Assert.Equal(2, p.Data.阵营);
            // Placed units take the unit's camp 2 and spread within 1.1 of the target's x of -4.
            Assert.InRange(p.transform.position.x, -5.1f, -2.9f);
        });
        Assert.True(直到(() => 特.Data.状态机 == "ATTACK_HP", 2));
        Assert.True(直到(() => 场上<行为_西瓜子弹Xgzd>().Length == 6, 1));
        // All six shells carry an attack of 80.
        Assert.All(场上<Zd子弹属性>(), z => Assert.Equal(80, z.攻击力));
    }

    /// <summary>
    /// Mine prefab with a clip that carries a REDY event and a CircleCollider2D; both mine tests
    /// use it.
    /// </summary>
    static GameObject 自走雷()
    {
        GameObject 雷 = 单位<行为_自走雷Zzl>(1, 基本片段(片段("redy", 0.5f, 1, 0.4f, "REDY")));
        雷.AddComponent<CircleCollider2D>();
        return 雷;
    }

    [Fact]
    public void 自走雷Zzl_发射后冲向最近敌人_到达爆炸_四成半径内全额外面四成_然后消失()
    {
        var 雷 = 放置(自走雷(), 0, 0);
        var data = 雷.GetComponent<Zsx主属性>();
        Zsx主属性[] 敌人 = { 靶子(2, 6, 0, 100), 靶子(2, 6, 2.5f, 100) };
        帧(5);
        // After five frames the collider is disabled and the mine has moved forward.
        Assert.False(雷.GetComponent<CircleCollider2D>().enabled);
        Assert.True(雷.transform.position.x > 0);

        Vector3 爆点 = default;
        // 爆点 keeps the last position sampled before health reaches zero, which is where the mine
        // burst.
        Assert.True(直到(() => { 爆点 = 雷.transform.position; return data.生命值 <= 0; }, 5));
        帧(1);
        foreach (Zsx主属性 e in 敌人)
        {
            float d = Vector2.Distance(e.transform.position, 爆点);
            // The full-damage radius is (4 + 0.5) × 0.4 = 1.8. An enemy inside it loses 15 and one
            // outside loses 6; the two enemies stand 2.5 apart.
            Assert.Equal(d < (4 + 0.5f) * 0.4f ? 15 : 6, 100 - e.生命值, 3);
        }
        Assert.Equal(new[] { 15f, 6f }, 损失(敌人, 100));
        帧(10);
        // The blast also pushes the near enemy past its starting x of 6.
        Assert.True(敌人[0].transform.position.x > 6);
        Assert.True(直到(() => 雷 == null, 2));
    }

    [Fact]
    public void 自走雷机甲Zzljj_保持距离_攻击时发射两颗本方自走雷并设定伤害()
    {
        GameObject 预制 = 单位<行为_自走雷机甲Zzljj>(2, 基本片段());
        预制.GetComponent<行为_自走雷机甲Zzljj>().子弹 = 自走雷();
        var 机甲 = 放置(预制, 0, 0);
        靶子(1, -5, 0, 1000);

        Assert.True(直到(() => 场上<行为_自走雷Zzl>().Length > 0, 7));
        var 雷们 = 场上<行为_自走雷Zzl>();
        Assert.Equal(2, 雷们.Length);
        // The mech keeps its distance: it has moved right, away from the target at -5.
        Assert.True(机甲.transform.position.x > 0.5f);
        Assert.All(雷们, z =>
        {
            Assert.Equal(2, z.Data.阵营);
            // Each mine takes the mech's camp 2, 8 health, attack 15 and knock-back 6.
            Assert.Equal(8, z.Data.生命值);
            Assert.Equal(15, z.攻击力);
            Assert.Equal(6, z.击退值);
        });
    }

    [Fact]
    public void 废墟践踏者Fxjtz_践踏目标全额_周围六成与三成溅射()
    {
        放置(单位<行为_废墟践踏者Fxjtz>(2, 基本片段()), 0, 0);
        var 目标 = 靶子(1, -2, 0, 100);
        var 外圈 = 靶子(1, -4, 1, 100);
        Assert.True(直到(() => 目标.生命值 < 100, 3));
        // The target two units away loses 48 and the outer one at (-4, 1) loses 9.
        Assert.Equal(new[] { 48f, 9f }, 损失(new[] { 目标, 外圈 }, 100));
    }

    [Fact]
    public void 寒霜狂战士Hskzs_击打_死亡爆发七成伤害冻结减速()
    {
        var 狂战士 = 放置(单位<行为_寒霜狂战士Hskzs>(2, 基本片段()), 0, 0).GetComponent<Zsx主属性>();
        var 目标 = 靶子(1, -2, 0, 1000);
        var 远处 = 靶子(1, -15, 0, 1000);
        Assert.True(直到(() => 目标.生命值 < 1000, 3));
        // One hit costs 24.
        Assert.Equal(976, 目标.生命值, 3);

        float 之前 = 目标.生命值;
        狂战士.生命值 = 0;
        帧(1);
        // Setting health to 0 triggers the death burst: 0.7 × 24 = 16.8 on the near target, plus a
        // freeze above 2.4 and a slow above 7.9.
        Assert.Equal(16.8f, 之前 - 目标.生命值, 3);
        Assert.True(目标.Buff_冻结 > 2.4f && 目标.Buff_冰冻减速 > 7.9f);
        帧(1);
        Assert.Equal(0, 目标.全局速度);
        // The target at -15 is out of the burst's reach.
        Assert.Equal(1000, 远处.生命值);
    }

    /// <summary>
    /// Builds a cactus prefab of type T with a walk clip carrying an ATTACK event, a spike bullet
    /// of radius 0.2, and a trigger child on layer 10 of radius 0.6 that carries T撞击. 连 is given
    /// each member's name and value to wire the bullet, its lifetime and the two data links.
    /// </summary>
    static GameObject 仙人掌<T, T撞击>(int 阵营, float 子弹生命周期) where T : Component where T撞击 : Component
    {
        GameObject 预制 = 单位<T>(阵营, 基本片段(片段("walk", 1, 0, 0.02f, "ATTACK")));
        GameObject 刺 = 子弹<行为_加拉塔仙人掌子弹Jltxrzzd>(片段("zd", 0.2f, 1));
        刺.transform.GetChild(0).GetComponent<CircleCollider2D>().radius = 0.2f;
        连(预制.GetComponent<T>(), "子弹", 刺);
        连(预制.GetComponent<T>(), "子弹生命周期", 子弹生命周期);
        GameObject 撞击框 = 节点("撞击", 预制);
        撞击框.layer = 10;
        var 圈 = 撞击框.AddComponent<CircleCollider2D>();
        圈.isTrigger = true;
        圈.radius = 0.6f;
        T撞击 撞击 = 撞击框.AddComponent<T撞击>();
        连(撞击, "Data", 预制.GetComponent<Zsx主属性>());
        连(撞击, "Data2", 预制.GetComponent<T>());
        return 预制;
    }

    [Fact]
    public void 加拉塔仙人掌Jltxrz_滚向敌人按速度撞伤并受反冲_行走片段的ATTACK放出九刺环_刺最多打三个()
    {
        var 滚 = 放置(仙人掌<行为_加拉塔仙人掌Jltxrz, 行为_加拉塔仙人掌撞击Jltxrzzj>(1, 0), 0, -50);
        var 脚本 = 滚.GetComponent<行为_加拉塔仙人掌Jltxrz>();
        var 被撞 = 靶子(2, 12, -50, 1000);
        Assert.True(直到(() => 被撞.生命值 < 1000, 8));
        // Damage scales with speed. At 移动速度 4 it is 10 × 4 / 8 = 5, and the cactus keeps 40 − 2.5
        // − 1 = 36.5.
        float 伤 = 10 * 脚本.移动速度 / 8;
        Assert.True(伤 > 4);
        Assert.Equal(伤, 1000 - 被撞.生命值, 3);
        Assert.Equal(40 - 伤 * 0.5f - 1, 滚.GetComponent<Zsx主属性>().生命值, 3);

        // A bullet lifetime of 0.5 lets the spikes fly; the four targets stand in a column 1.5
        // apart above the cactus.
        放置(仙人掌<行为_加拉塔仙人掌Jltxrz, 行为_加拉塔仙人掌撞击Jltxrzzj>(1, 0.5f), 50, 0);
        Zsx主属性[] 一列 = { 靶子(2, 50, 3, 100), 靶子(2, 50, 4.5f, 100), 靶子(2, 50, 6, 100), 靶子(2, 50, 7.5f, 100) };
        Assert.True(直到(() => 场上<行为_加拉塔仙人掌子弹Jltxrzzd>().Length == 9, 2));
        帧(30);
        // Only the first three targets in the column lose 8 each; the fourth stays at 100.
        Assert.Equal(new[] { 8f, 8f, 8f, 0f }, 损失(一列, 100));
    }

    [Fact]
    public void 加拉塔仙人掌Kz_朝光标点滚动_撞到的敌人受伤()
    {
        摄像机();
        // At 108 pixels per unit around the centre (960, 540), this puts the cursor 7 units above
        // the cactus.
        Input.mousePosition = new Vector3(960, 540 + 7 * 108, 0);
        var 滚 = 放置(仙人掌<行为_加拉塔仙人掌Kz, 行为_加拉塔仙人掌撞击Kz>(1, 0), 0, 0);
        var 脚本 = 滚.GetComponent<行为_加拉塔仙人掌Kz>();
        var 敌人 = 靶子(2, 0, 5, 1000);

        帧(100);
        // After 100 frames the cactus has rolled upward while staying on x = 0.
        Assert.True(滚.transform.position.y > 0.3f);
        Assert.InRange(滚.transform.position.x, -0.1f, 0.1f);
        Assert.True(直到(() => 敌人.生命值 < 1000, 8));
        float 伤 = 10 * 脚本.移动速度 / 8;
        Assert.Equal(伤, 1000 - 敌人.生命值, 3);
        Assert.Equal(40 - 伤 * 0.5f, 滚.GetComponent<Zsx主属性>().生命值, 3);
    }
}
