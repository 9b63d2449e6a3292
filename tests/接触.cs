/*
 * Contact tests run in a 场景 fixture. Each test builds units and bullets from prefabs, places them
 * at coordinates, and steps the scene by frames until the asserted conditions hold. The first test
 * follows one pea from a shooter to a zombie and checks the damage, the push-back and the removal
 * of the pea together with its child. The second test puts units against 边界 colliders and checks
 * scene changes, destruction and scale growth that stops at a cap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>2D contacts: bullets hit through OnTriggerEnter2D, borders act through OnCollisionEnter2D.</summary>
public class 接触 : 场景
{
    [Fact]
    public void 豌豆射手Wdss_射出豌豆Wdzd_击中击退_用完后连根消失()
    {
        var 豌豆 = 子弹<行为_豌豆子弹Wdzd>(片段("wd", 0.3f, 1));
        var 射手 = 单位<行为_豌豆射手Wdss>(1, 基本片段());
        射手.GetComponent<行为_豌豆射手Wdss>().子弹 = 豌豆;
        var 脚本 = 放置(射手, 0, 0).GetComponent<行为_豌豆射手Wdss>();
        Assert.True(直到(() => 脚本.移动速度 > 0.5f, 2));
        var 僵尸 = 放置(单位<行为_普通僵尸Ptjs>(2, 基本片段()), 8, 0).GetComponent<Zsx主属性>();
        Assert.True(直到(() => 脚本.当前动画 != "WALK", 1));
        Assert.True(脚本.移动速度 > 0.4f);

        Zd子弹属性 飞行中 = null;
        // Polls the hosted objects until one carries Zd子弹属性, and keeps it in 飞行中 so its removal
        // can be checked later.
        Assert.True(直到(() => (飞行中 = Host.Objects.Select(o => o.GetComponent<Zd子弹属性>()).FirstOrDefault(z => z != null)) != null));
        GameObject 子 = 飞行中.transform.GetChild(0).gameObject;
        Assert.True(直到(() => 僵尸.生命值 < 40, 2));
        // The first hit takes the zombie from 40 to 32.
        Assert.Equal(32, 僵尸.生命值, 3);
        float x = 僵尸.transform.position.x;
        帧(5);
        Assert.True(僵尸.transform.position.x > x);
        Assert.True(直到(() => 飞行中 == null, 1));
        // The child is held separately to show that the whole pea, body included, is destroyed,
        // not just its root.
        Assert.True(子 == null);
    }

    /// <summary>
    /// Builds a bare border object named after T, with a CircleCollider2D and a T component.
    /// </summary>
    static GameObject 边界<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void 边界_SB敌方触碰回主菜单_XM销毁触碰者_BJ增长至上限()
    {
        放置(边界<SB边界>(), 0, 0);
        放置(单位<Zsx主属性>(1), 0.5f, 0);
        帧(1);
        // A camp 1 unit touching SB leaves the active scene unchanged; the camp 2 unit placed next
        // loads Sc_ksjm.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        放置(单位<Zsx主属性>(2), -0.5f, 0);
        帧(1);
        Assert.Equal("Sc_ksjm", SceneManager.GetActiveScene().name);

        放置(边界<XM边界>(), 10, 0);
        var 单位 = 放置(单位<行为_普通僵尸Ptjs>(1, 基本片段()), 10.5f, 0);
        帧(1);
        // The XM border destroys the zombie that touches it, which also empties the unit list.
        Assert.True(单位 == null);
        Assert.Empty(Game游戏属性.总单位);

        var bj = 放置(节点("BJ边界增长"), 0, 0);
        var 增长 = bj.AddComponent<BJ边界增长>();
        增长.每秒增长值 = 1;
        增长.增长上限自增长 = 1;
        增长.增长上限 = 2;
        帧(10, 0.05f);
        // 0.05 × (1 + 1.05 + … + 1.45): the rate rises every frame.
        Assert.Equal(1.6125f, bj.transform.localScale.y, 3);
        帧(40, 0.05f);
        float y = bj.transform.localScale.y;
        // After 50 frames the scale must have stopped at the cap of 2, at most 0.05 × 3.5 = 0.175
        // past it, and the next five frames must leave it unchanged.
        Assert.InRange(y, 2, 2 + 0.05f * 3.5f);
        帧(5, 0.05f);
        Assert.Equal(y, bj.transform.localScale.y);
    }
}
