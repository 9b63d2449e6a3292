/*
 * Builds each zombie prefab with 单位, putting test clips ahead of the 基本片段 placeholders, places it
 * at 阵营 2 beside 阵营 1 靶子, and steps frames with 帧 and 直到 until its behaviour shows in 生命值, 状态机,
 * 高度, 碰撞属性 or position.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

/// <summary>Zombie units spawned from their prefabs into a scene with enemies, frames stepped.</summary>
public class 僵尸单位 : 场景
{
    [Fact]
    public void 读报僵尸Dbjs_生命低于六成播放一次fn_之后2点5倍伤害并加速()
    {
        var 片段们 = new[]
        {
            片段("fn", 0.8f, 1, 0.8f, "FN"), 片段("stand_fn", 1, 0), 片段("walk_fn", 1, 0),
            片段("attack_fn", 0.6f, 1, 0.3f, "ATTACK", 0.6f, "ATTACK_END"),
        };
        var 僵尸 = 放置(单位<行为_读报僵尸Dbjs>(2, 基本片段(片段们)), 0, 0);
        var data = 僵尸.GetComponent<Zsx主属性>();
        int fn次数 = 0;
        // Counts the armature's FN frame events, so the end of the test can prove fn played once.
        僵尸.GetComponent<行为_读报僵尸Dbjs>().Arm.AddDBEventListener(EventObject.FRAME_EVENT, (t, e) => fn次数 += e.name == "FN" ? 1 : 0);
        var 目标 = 靶子(1, -3, 0, 1000);

        Assert.True(直到(() => 目标.生命值 < 1000, 3));
        Assert.Equal(990, 目标.生命值, 3);
        data.生命值 = 20;
        Assert.True(直到(() => fn次数 == 1, 2));
        float 之前 = 目标.生命值;
        Assert.True(直到(() => 目标.生命值 < 之前, 3));
        // After fn, one hit takes 25, which is 2.5 times the first hit's 10.
        Assert.Equal(25, 之前 - 目标.生命值, 3);

        // Moving the target out to -15 makes the zombie walk, and its 移动速度 must then be above 2.
        目标.transform.position = new Vector3(-15, 0, 0);
        Assert.True(直到(() => 僵尸.GetComponent<行为_读报僵尸Dbjs>().移动速度 > 2, 3));
        帧(200);
        Assert.Equal(1, fn次数);
    }

    [Fact]
    public void 生化僵尸Shjs_致命一击倒地剩1_死亡动画后满血复活_尸体生命值用完后死去()
    {
        var 片段们 = 片段("deaths", 0.5f, 1, 0.5f, "DEATHS");
        var 僵尸 = 放置(单位<行为_生化僵尸Shjs>(2, 基本片段(片段们)), 0, 0);
        var data = 僵尸.GetComponent<Zsx主属性>();
        var 脚本 = 僵尸.GetComponent<行为_生化僵尸Shjs>();
        帧(5);

        data.伤害(100, "物理", 僵尸);
        帧(1);
        // A 100 hit on 40 leaves 1 and sets 状态机 to DEATH rather than destroying the object.
        Assert.Equal(1, data.生命值);
        Assert.Equal("DEATH", data.状态机);
        Assert.True(直到(() => data.生命值 == 40, 2));
        Assert.InRange(脚本.尸体生命值, 3, 3.1f);

        // With 尸体生命值 below the hit, the next lethal blow gives DEATHS, the object is gone within 2
        // s and 总单位 must end empty.
        脚本.尸体生命值 = 0.5f;
        data.伤害(100, "物理", 僵尸);
        帧(1);
        Assert.Equal("DEATHS", data.状态机);
        Assert.True(直到(() => 僵尸 == null, 2));
        Assert.Empty(Game游戏属性.总单位);
    }

    [Fact]
    public void 跳跳僵尸Ttjs_跃向目标_落地击中附近敌人()
    {
        var 片段们 = 片段("attack", 1.3f, 1, 0.1f, "ATTACK_UP", 0.5f, "ATTACK_DOWN", 1.2f, "ATTACK", 1.3f, "ATTACK_END");
        var 僵尸 = 放置(单位<行为_跳跳僵尸Ttjs>(2, 基本片段(片段们)), 0, 0).GetComponent<Zsx主属性>();
        var 近 = 靶子(1, -4, 0, 100);
        var 远 = 靶子(1, -4, 3, 100);

        float 最高 = 0;
        bool 空中 = false;
        // On every frame until 近 is hit, records the highest 高度 and whether 碰撞属性 was ever 空中.
        Assert.True(直到(() =>
        {
            最高 = System.Math.Max(最高, 僵尸.高度);
            空中 |= 僵尸.碰撞属性 == "空中";
            return 近.生命值 < 100;
        }, 3));
        Assert.True(最高 > 1);
        Assert.True(空中);
        Assert.Equal(0, 僵尸.高度);
        Assert.True(僵尸.transform.position.x < -1);
        // 近 loses 15, while 远, 3 further off in y, loses 6.
        Assert.Equal(85, 近.生命值, 3);
        Assert.Equal(94, 远.生命值, 3);
    }

    [Fact]
    public void 橄榄球僵尸Glqjs_冲向2到15远的目标_撞击框撞地面敌人_砸地结束冲锋()
    {
        var 片段们 = 片段("attack_run", 0.6f, 1, 0.3f, "ATTACK_RUN", 0.6f, "ATTACK_END");
        GameObject 预制 = 单位<行为_橄榄球僵尸Glqjs>(2, 基本片段(片段们));
        // A trigger hitbox child on layer 10, which the 场景 layer matrix keeps bullets off, wired
        // by hand as 连 wires the root script.
        GameObject 撞击框 = 节点("撞击", 预制);
        撞击框.layer = 10;
        var 圈 = 撞击框.AddComponent<CircleCollider2D>();
        圈.isTrigger = true;
        圈.radius = 0.6f;
        var 撞击 = 撞击框.AddComponent<行为_橄榄球僵尸撞击Glqjszj>();
        撞击.Data = 预制.GetComponent<Zsx主属性>();
        撞击.Data2 = 预制.GetComponent<行为_橄榄球僵尸Glqjs>();
        var 僵尸 = 放置(预制, 0, 0).GetComponent<Zsx主属性>();
        // The nearest enemy is dropped as a target within 3.5 of a charge, so the charge goes on to
        // the farther one and rams the nearer one on its way.
        var 路上 = 靶子(1, -6, 0, 100);
        var 远处 = 靶子(1, -12, 0.5f, 100);
        // A target marked 空中 right in the path; the last assert requires the charge to leave it
        // untouched.
        var 飞行 = 靶子(1, -3, 0.2f, 100);
        飞行.碰撞属性 = "空中";

        Assert.True(直到(() => 僵尸.状态机 == "RUN", 3));
        // Kept to show, five frames after the ram, that 路上 was pushed toward negative x.
        float x = 路上.transform.position.x;
        Assert.True(直到(() => 路上.生命值 < 100, 2));
        Assert.Equal("RUN", 僵尸.状态机);
        Assert.Equal(80, 路上.生命值, 3);
        帧(5);
        Assert.True(路上.transform.position.x < x);
        Assert.True(直到(() => 僵尸.状态机 == "ATTACK_RUN", 2));
        Assert.True(直到(() => 僵尸.状态机 == "STAND", 1));
        Assert.True(远处.生命值 < 100 || 路上.生命值 < 80);
        Assert.Equal(100, 飞行.生命值);
    }

    [Fact]
    public void 僵尸乌鸦Jswy_在3高飞向目标_俯冲啄击_冻结后坠地受10伤害()
    {
        var 乌鸦 = 放置(单位<行为_僵尸乌鸦Jswy>(2, 基本片段()), 0, 0).GetComponent<Zsx主属性>();
        var 冻鸦 = 放置(单位<行为_僵尸乌鸦Jswy>(2, 基本片段()), 0, 100).GetComponent<Zsx主属性>();
        var 目标 = 靶子(1, -9, 0);

        Assert.True(直到(() => 乌鸦.transform.position.x < -3, 5));
        Assert.Equal(3, 乌鸦.高度, 1);
        Assert.Equal("空中", 乌鸦.碰撞属性);
        // Starts at 9, above 1, so the assert below passes only on the 高度 read in the frame the
        // target is first seen hurt.
        float 啄时高度 = 9;
        Assert.True(直到(() => { 啄时高度 = 乌鸦.高度; return 目标.生命值 < 40; }, 5));
        Assert.Equal(32, 目标.生命值, 3);
        Assert.True(啄时高度 < 1);

        Assert.Equal(3, 冻鸦.高度, 1);
        冻鸦.Buff_冻结 = 2;
        // Buff_冻结 brings it to the ground within 2 s at a cost of 10, and ten more frames cost
        // nothing further.
        Assert.True(直到(() => 冻鸦.高度 == 0, 2));
        Assert.Equal(30, 冻鸦.生命值, 3);
        帧(10);
        Assert.Equal(30, 冻鸦.生命值, 3);
    }

    [Fact]
    public void 臭臭僵尸Ccjs_每次咬击给活的生物加臭气_达到体型乘8时目标死亡()
    {
        GameObject 预制 = 单位<行为_臭臭僵尸Ccjs>(2, 基本片段());
        var 脚本 = 预制.GetComponent<行为_臭臭僵尸Ccjs>();
        脚本.臭气效果 = new GameObject("臭气效果");
        脚本.毒死效果 = new GameObject("毒死效果");
        放置(预制, 0, 0);
        放置(预制, 0, 50);
        // Each zombie gets a target 2 ahead on its own row; the 机械 one takes bites but gets no 臭气.
        var 生物 = 靶子(1, -2, 0, 1000);
        var 机械 = 靶子(1, -2, 50, 1000);
        机械.生物属性 = "机械";

        Assert.True(直到(() => 生物.生命值 < 1000, 3));
        Assert.Equal(3, 生物.Buff_臭气, 1);
        float 最多 = 0;
        Assert.True(直到(() => { 最多 = System.Math.Max(最多, 生物.Buff_臭气); return 生物.生命值 <= 0; }, 10));
        Assert.Equal(0, 生物.生命值);
        Assert.True(最多 >= 8);
        Assert.True(机械.生命值 < 1000);
        Assert.Equal(0, 机械.Buff_臭气);
    }

    [Fact]
    public void 墓碑Mb_每5秒在前方召唤本方单位_生命周期用完后死去并留下亡语数量个()
    {
        GameObject 预制 = 单位<行为_墓碑Mb>(2, 基本片段());
        var 墓碑 = 预制.GetComponent<行为_墓碑Mb>();
        墓碑.子弹 = 单位<行为_普通僵尸Ptjs>(1, 基本片段());
        墓碑.生命周期 = 2;
        var 碑 = 放置(预制, 0, 0);
        // Every scene object carrying 行为_普通僵尸Ptjs, which marks a summoned 子弹 copy.
        行为_普通僵尸Ptjs[] 召唤() => Host.Objects.Select(o => o.GetComponent<行为_普通僵尸Ptjs>()).Where(p => p != null).ToArray();

        帧(240);
        Assert.Empty(召唤());
        // None in 4.8 s and one within the next 2 s, so the first summon comes about 5 s in.
        Assert.True(直到(() => 召唤().Length == 1, 2));
        var 第一 = 召唤()[0].Data;
        // The copy takes 阵营 2, though its prefab was built with 阵营 1.
        Assert.Equal(2, 第一.阵营);
        Assert.InRange(第一.transform.position.x, -1.5f, -1);
        Assert.True(直到(() => 召唤().Length == 2, 6));
        Assert.True(直到(() => 碑 == null, 2));
        Assert.Equal(5, 召唤().Length);
        Assert.All(召唤(), p => Assert.Equal(2, p.Data.阵营));
    }
}
