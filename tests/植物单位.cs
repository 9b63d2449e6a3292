/*
 * These tests cover plant units. Helpers build pea bullets and unit prefabs wired to their bullet
 * through 连. The unit is placed among enemy 靶子 targets, frames are stepped, and the tests assert
 * health losses, buffs, positions and leftover bullets. Tests that compare two variants place them
 * in lanes 50 units apart in y. 溅射符合 turns a melon's landing point into the expected damage band
 * for each enemy.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary>Plant units spawned from their prefabs into a scene with enemies, frames stepped.</summary>
public class 植物单位 : 场景
{
    static GameObject 豌豆() => 子弹<行为_豌豆子弹Wdzd>(片段("wd", 0.3f, 1));

    /// <summary>
    /// Unit prefab of type T with extra clips, its 子弹 member set by name through 连.
    /// </summary>
    static GameObject 带子弹<T>(int 阵营, GameObject 子弹, params AnimationData[] 另外) where T : Component
    {
        GameObject 预制 = 单位<T>(阵营, 基本片段(另外));
        连(预制.GetComponent<T>(), "子弹", 子弹);
        return 预制;
    }

    [Fact]
    public void 装甲豌豆Zjwd_边走边向前方最近的敌人每0点4秒射豌豆()
    {
        // The front enemy at x 6 is shot; the one behind at -4 must stay untouched while the pea
        // walks past x 1.
        var 装甲豌豆 = 放置(带子弹<行为_装甲豌豆Zjwd>(1, 豌豆(), 片段("attack", 0.5f, 0)), 0, 0);
        var 前方 = 靶子(2, 6, 0.5f, 100);
        var 后方 = 靶子(2, -4, 0, 100);
        帧(150);
        Assert.True(装甲豌豆.transform.position.x > 1);
        Assert.Equal(100, 后方.生命值);
        float 损 = 100 - 前方.生命值;
        // 3 a pea, about one pea every 0.4 s.
        Assert.InRange(损, 15, 27);
        // Whole peas only: a loss of 15 to 27 means five to nine hits.
        Assert.Equal(0, 损 % 3, 3);
    }

    [Fact]
    public void 暴徒豌豆Btwd_近敌挨六成攻击力的击打并被击退_远敌挨子弹()
    {
        var 片段们 = new[] { 片段("attack_jz", 0.6f, 1, 0.3f, "ATTACK_JZ", 0.6f, "ATTACK_END"), 片段("attack_jz2", 0.6f, 1, 0.3f, "ATTACK_JZ", 0.6f, "ATTACK_END") };
        放置(带子弹<行为_暴徒豌豆Btwd>(1, 豌豆(), 片段们), 0, 0);
        放置(带子弹<行为_暴徒豌豆Btwd>(1, 豌豆(), 片段们), 0, 50);
        var 近敌 = 靶子(2, 1.5f, 0, 100);
        // Gives the near enemy armor 4 before it is struck.
        近敌.护甲 = 4;
        var 远敌 = 靶子(2, 6, 50, 100);

        Assert.True(直到(() => 近敌.生命值 < 100 && 远敌.生命值 < 100, 3));
        // The near enemy loses 20 to the strike and the far one 40 to bullets; the strike then
        // pushes the near one past 1.6.
        Assert.Equal(80, 近敌.生命值, 3);
        Assert.Equal(60, 远敌.生命值, 3);
        帧(10);
        Assert.True(近敌.transform.position.x > 1.6f);
    }

    // The bands of a splash: the enemy's share of the damage by its distance from where the melon burst.
    static void 溅射符合(Zsx主属性[] 敌人们, Vector3 落点, float 攻击力, float 全额, float 半数)
    {
        foreach (Zsx主属性 敌人 in 敌人们)
        {
            // Distance is measured to the enemy's edge by subtracting its 碰撞体积.
            float d = Vector2.Distance(敌人.transform.position, 落点) - 敌人.碰撞体积;
            // With bands 0.9 and 2.25, an edge distance of 1.5 gives half, so 10 of an attack of
            // 20; a distance of 2.5 gives 0.2, so 4.
            float 比例 = d < 全额 ? 1 : d < 半数 ? 0.5f : 0.2f;
            Assert.Equal(攻击力 * 比例, 100 - 敌人.生命值, 3);
        }
    }

    [Fact]
    public void 西瓜投手Xgts_西瓜按距离溅射_冰西瓜还减速()
    {
        var 西瓜 = 子弹<行为_西瓜子弹Xgzd>(片段("xg", 0.3f, 1));
        var 冰西瓜 = 子弹<行为_冰西瓜子弹Bxgzd>(片段("xg", 0.3f, 1));
        var 投手 = 放置(带子弹<行为_西瓜投手Xgts>(1, 西瓜), 0, 0);
        var 冰投手 = 放置(带子弹<行为_西瓜投手Xgts>(1, 冰西瓜), 0, 50);
        Zsx主属性[] 敌人 = { 靶子(2, 10, 0, 100), 靶子(2, 10, 2.2f, 100), 靶子(2, 10, 3.2f, 100) };
        Zsx主属性[] 冰敌人 = { 靶子(2, 10, 50, 100), 靶子(2, 10, 52.2f, 100), 靶子(2, 10, 53.2f, 100) };

        Zd子弹属性 飞 = null, 冰飞 = null;
        // ??= keeps the first bullet found in each lane and stops searching that lane.
        Assert.True(直到(() => (飞 ??= 子弹在(0)) != null && (冰飞 ??= 子弹在(50)) != null, 6));
        Assert.True(直到(() => 敌人.All(e => e.生命值 < 100) && 冰敌人.All(e => e.生命值 < 100), 3));
        // Plain melon bands are 0.9 and 2.25, ice melon bands 0.75 and 2.5, both with attack 20.
        溅射符合(敌人, 飞.transform.position, 20, 0.9f, 2.25f);
        溅射符合(冰敌人, 冰飞.transform.position, 20, 0.75f, 2.5f);
        帧(1);
        // One frame later only the ice lane is slowed (buff above 3.5, speed at most 0.5); the
        // plain lane's speed stays 1.
        Assert.All(冰敌人, e => Assert.True(e.Buff_冰冻减速 > 3.5f && e.全局速度 <= 0.5f));
        Assert.All(敌人, e => Assert.Equal(1, e.全局速度));
    }

    [Fact]
    public void 高能向日葵Gnxrk_激光打中路径上的敌人90再72_播完后消失()
    {
        // The laser's beam child gets a Rigidbody2D, its own collider turned off, the jg clip at
        // time scale 1, and a child segment 5 up carrying a trigger of radius 4.
        GameObject 激光 = 子弹<行为_高能向日葵子弹Gnxrkzd>(片段("jg", 0.5f, 1));
        GameObject 光束 = 激光.transform.GetChild(0).gameObject;
        光束.AddComponent<Rigidbody2D>();
        光束.GetComponent<CircleCollider2D>().enabled = false;
        光束.GetComponent<UnityArmatureComponent>().animationName = "jg";
        光束.GetComponent<UnityArmatureComponent>().animation.timeScale = 1;
        GameObject 段 = 节点("光束段", 光束);
        段.transform.localPosition = new Vector3(0, 5, 0);
        var 圈 = 段.AddComponent<CircleCollider2D>();
        圈.isTrigger = true;
        圈.radius = 4;
        放置(带子弹<行为_高能向日葵Gnxrk>(1, 激光), 0, 0);
        Zsx主属性[] 敌人 = { 靶子(2, 6, 0, 200), 靶子(2, 8, 0, 200) };

        Assert.True(直到(() => 敌人.All(e => e.生命值 < 200), 3));
        // Sorted and rounded, so the check does not depend on which enemy took 90 and which took
        // 72.
        Assert.Equal(new[] { 72f, 90f }, 损失(敌人, 200).OrderBy(x => x).Select(x => (float)System.Math.Round(x, 3)));
        Zd子弹属性 光 = 子弹在(0);
        // The laser is gone within a second.
        Assert.True(直到(() => 光 == null, 1));
    }

    [Fact]
    public void 闪电芦苇Sdlw_闪电击中目标并连到其他敌人_伤害减半_电弧伸展后移除()
    {
        // The arc prefab is a bare parent with a child that holds the zd clip and the arc bullet
        // behaviour.
        GameObject 电弧 = 节点("电弧");
        GameObject 弧 = 节点("弧", 电弧);
        弧.AddComponent<UnityArmatureComponent>().animations.Add(片段("zd", 0.3f, 0));
        弧.AddComponent<行为_闪电芦苇子弹Sdlwzd>();
        放置(带子弹<行为_闪电芦苇Sdlw>(1, 电弧), 0, 0);
        var 目标 = 靶子(2, 5, 0, 100);
        Zsx主属性[] 其他 = { 靶子(2, 7, 2, 100), 靶子(2, 8, -2, 100) };

        Assert.True(直到(() => 目标.生命值 < 100, 3));
        Assert.Equal(6, 100 - 目标.生命值, 3);
        // Each jump halves the damage: 6 on the target, then 3 and 1.5 on the others.
        Assert.Equal(new[] { 3f, 1.5f }, 损失(其他, 100));
        var 弧们 = Host.Objects.Select(o => o.GetComponent<行为_闪电芦苇子弹Sdlwzd>()).Where(z => z != null).ToList();
        // Three arcs exist, one per enemy struck.
        Assert.Equal(3, 弧们.Count);
        帧(1);
        var 第一 = 弧们.Single(z => z.结束点 == 目标.transform);
        // The first arc runs from (0, 2) to the target at (5, 0), a length of √29 ≈ 5.39, so its y
        // scale is about 0.539.
        float 长 = Vector2.Distance(new Vector2(0, 2), new Vector2(5, 0));
        Assert.Equal(长 / 10, 第一.transform.localScale.y, 2);
        帧(30);
        // After 30 frames every arc is destroyed.
        Assert.All(弧们, z => Assert.True(z == null));
    }

    [Fact]
    public void 铁刃醋栗Trcl_高速冲到立即双倍击打_慢速到达正常挥砍()
    {
        var 片段们 = 片段("attack_run", 0.6f, 1, 0.6f, "ATTACK_END");
        放置(单位<行为_铁刃醋栗Trcl>(1, 基本片段(片段们)), 0, 0);
        放置(单位<行为_铁刃醋栗Trcl>(1, 基本片段(片段们)), 0, 50);
        // The far enemy at 15 gives the unit a long run to build speed; the near one at 3 is
        // reached slowly.
        var 远敌 = 靶子(2, 15, 0);
        var 近敌 = 靶子(2, 3, 50);
        Assert.True(直到(() => 近敌.生命值 < 40, 3));
        // A slow arrival takes 40 to 35.
        Assert.Equal(35, 近敌.生命值, 3);
        Assert.True(直到(() => 远敌.生命值 < 40, 10));
        // A fast arrival doubles the hit: 40 to 30.
        Assert.Equal(30, 远敌.生命值, 3);
    }

    [Fact]
    public void 山竹花Szh_五瓣扇形_花瓣无视护甲_第二次命中后停下()
    {
        GameObject 花瓣 = 子弹<行为_山竹花子弹Szhzd>(片段("zd", 0.2f, 1));
        放置(带子弹<行为_山竹花Szh>(1, 花瓣), 0, 0);
        var 第一 = 靶子(2, 2, 0, 100);
        // Armor 100 would cancel ordinary damage, so any loss above 5 × 0.5 × 2 = 5 shows that
        // petals ignore armor.
        第一.护甲 = 100;
        var 第二 = 靶子(2, 3, 0, 100);
        var 第三 = 靶子(2, 4, 0, 100);

        Assert.True(直到(() => 第一.生命值 < 100, 3));
        帧(30);
        Assert.True(100 - 第一.生命值 > 5 * 0.5f * 2);
        Assert.True(第二.生命值 < 100);
        // Petals stop after their second hit, so the enemy at 4 stays at 100.
        Assert.Equal(100, 第三.生命值);
    }

    [Fact]
    public void 伏地菇猎手Fdgls_无敌时钻地成为脑子并每5秒回复50_敌人进入范围时钻出三倍击打()
    {
        var 片段们 = new[]
        {
            片段("down", 0.5f, 1, 0.5f, "DOWN"), 片段("stand_down", 1, 0),
            片段("attack_down", 0.6f, 1, 0.3f, "ATTACK_DOWN", 0.6f, "ATTACK_END"),
        };
        GameObject 预制 = 单位<行为_伏地菇猎手Fdgls>(1, 基本片段(片段们));
        var data = 预制.GetComponent<Zsx主属性>();
        // Starts in STAND with 100 of 300 health, so the healing can be observed.
        data.状态机 = "STAND";
        data.生命值上限 = 300;
        data.生命值 = 100;
        data = 放置(预制, 0, 0).GetComponent<Zsx主属性>();

        帧(60);
        // After 60 frames it is burrowed, with collision type 脑子.
        Assert.Equal("STAND_DOWN", data.状态机);
        Assert.Equal("脑子", data.碰撞属性);
        帧(45);
        // Health rises in steps of 50: 150 after 105 frames and 200 after 355.
        Assert.Equal(150, data.生命值);
        帧(250);
        Assert.Equal(200, data.生命值);

        var 敌人 = 靶子(2, 2, 0, 200);
        Assert.True(直到(() => 敌人.生命值 < 200, 2));
        // An enemy at 2 draws it out: 200 falls to 134, a loss of 66, and the collision type
        // returns to 地面.
        Assert.Equal(134, 敌人.生命值, 3);
        Assert.Equal("地面", data.碰撞属性);
    }

    [Fact]
    public void 蘑影战士Myzs_护盾先承伤_回复_破后3秒重生_隐身突进双倍开场()
    {
        var 片段们 = 片段("attack_run", 0.6f, 1, 0.3f, "ATTACK_RUN", 0.6f, "ATTACK_END");
        GameObject 预制 = 单位<行为_蘑影战士Myzs>(1, 基本片段(片段们));
        // The shield is a child with its own Zsx主属性 of 50 health; the warrior's 伤害承受者 points to
        // it.
        GameObject 盾 = 节点("护盾", 预制);
        var 盾属性 = 盾.AddComponent<Zsx主属性>();
        盾属性.身体 = 节点("盾身", 盾).transform;
        盾属性.生命值 = 盾属性.生命值上限 = 50;
        盾.tag = "蘑影战士护盾";
        var 护盾 = 盾.AddComponent<行为_蘑影战士护盾>();
        护盾.Data = 盾属性;
        护盾.data = 预制.GetComponent<Zsx主属性>();
        护盾.主人 = 预制;
        预制.GetComponent<Zsx主属性>().伤害承受者 = 盾属性;

        var 战士 = 放置(预制, 0, 0).GetComponent<Zsx主属性>();
        // A second copy at y 100 stays away from the enemy so the shield can be tested alone.
        var 盾2 = 放置(预制, 0, 100).transform.Find("护盾").GetComponent<Zsx主属性>();
        var 战士2 = 盾2.transform.parent.GetComponent<Zsx主属性>();
        var 敌人 = 靶子(2, 8, 0, 200);

        战士2.伤害(20, "物理", 战士2.gameObject);
        Assert.Equal(30, 盾2.生命值, 3);
        // 20 damage takes the shield from 50 to 30 and leaves the warrior at 40.
        Assert.Equal(40, 战士2.生命值, 3);

        bool 隐身过 = false;
        // 隐身过 latches once the warrior turns invisible, because it may be visible again by the
        // time the enemy is hit.
        Assert.True(直到(() => (隐身过 |= 战士.碰撞属性 == "隐身") && 敌人.生命值 < 200, 4));
        // The opening strike takes 76 from 200.
        Assert.Equal(124, 敌人.生命值, 3);
        // Meanwhile the shield has regenerated above 33.
        Assert.InRange(盾2.生命值, 33, 50);

        战士2.伤害(100, "物理", 战士2.gameObject);
        帧(1);
        Assert.True(盾2.死亡);
        战士2.伤害(10, "物理", 战士2.gameObject);
        // With the shield broken, the 10 damage reaches the warrior: 40 to 30.
        Assert.Equal(30, 战士2.生命值, 3);
        帧(140);
        Assert.True(盾2.死亡);
        帧(15);
        // The shield is still broken after 141 frames and restored to its full 50 by 156.
        Assert.False(盾2.死亡);
        Assert.Equal(50, 盾2.生命值, 3);
    }
}
