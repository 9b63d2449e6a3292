/*
 * These tests cover the interface components. Each test builds a GameObject by hand with the
 * children and UI widgets a component uses, places it, and drives it through public methods and
 * frames. Shared state lives in static members such as UI属性.阳光, 当前单位, 当前价格 and Game游戏属性.总单位, which
 * the tests set and read directly. Scene loads are checked through SceneManager, and ad requests
 * through AndroidJavaObject.Calls. Mouse positions map to world points at 108 pixels per unit
 * around (960, 540).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The screens: unit buttons, placing, sun, battle start, menus, levels, win, waves, health bars.</summary>
public class 界面 : 场景
{
    /// <summary>UI属性 with its named children and a sun display, as the level scenes hold it.</summary>
    static UI属性 界面属性(int 初始阳光 = 0)
    {
        GameObject root = 节点("UI");
        var ui = root.AddComponent<UI属性>();
        ui.初始阳光 = 初始阳光;
        // These named children are what 开战 later hides.
        foreach (string 名字 in new[] { "我是加拉塔", "开战", "单位按钮", "删除上一个单位" }) 节点(名字, root);
        ui.阳光框 = 节点("阳光", root).AddComponent<Text>();
        return 放置(root, 0, 0).GetComponent<UI属性>();
    }

    static DW单位按钮属性 单位按钮(GameObject 单位, int 价格)
    {
        GameObject go = 节点("按钮");
        var dw = go.AddComponent<DW单位按钮属性>();
        dw.单位 = 单位;
        dw.价格 = 价格;
        dw.遮罩 = 节点("遮罩", go).AddComponent<Image>();
        dw.价格框 = 节点("价格", go).AddComponent<Text>();
        return 放置(go, 0, 0).GetComponent<DW单位按钮属性>();
    }

    [Fact]
    public void 单位按钮购买_选中_再按取消_买不起不选()
    {
        var 豌豆射手 = 单位<行为_豌豆射手Wdss>(1, 基本片段());
        var 按钮 = 单位按钮(豌豆射手, 100);
        UI属性.阳光 = 150;
        帧(1);
        Assert.Equal("100", 按钮.价格框.text);
        // Affordable and unselected: the price text shows 100 and the mask is transparent.
        Assert.Equal(0f, 按钮.遮罩.color.a);

        按钮.购买();
        帧(1);
        // Buying selects the prefab and its price and dims the mask to 0.4; a second press clears
        // the selection.
        Assert.Same(豌豆射手, UI属性.当前单位);
        Assert.Equal(100, UI属性.当前价格);
        Assert.Equal(0.4f, 按钮.遮罩.color.a);

        按钮.购买();
        帧(1);
        Assert.Null(UI属性.当前单位);
        Assert.Equal(0f, 按钮.遮罩.color.a);

        UI属性.阳光 = 50;
        // With 50 sun the price of 100 cannot be paid, so nothing is selected.
        按钮.购买();
        Assert.Null(UI属性.当前单位);
    }

    [Fact]
    public void 出兵点出兵_在光标处为本方出兵并扣阳光_沙盒字段生效()
    {
        摄像机();
        GameObject 区域 = 节点("出兵点");
        区域.AddComponent<Image>();
        var cb = 区域.AddComponent<CB出兵点>();
        // The area spawns for camp 2, which overrides the prefab's camp 1.
        cb.阵营 = 2;
        cb.单位无法移动 = 节点("无法移动", 区域).AddComponent<Toggle>();
        cb.单位无敌 = 节点("无敌", 区域).AddComponent<Toggle>();
        cb.生命值 = 节点("生命值", 区域).AddComponent<Text>();
        cb.攻击速度 = 节点("攻击速度", 区域).AddComponent<Text>();
        cb.移动速度 = 节点("移动速度", 区域).AddComponent<Text>();
        cb.尺寸 = 节点("尺寸", 区域).AddComponent<Text>();
        cb.伤害 = 节点("伤害", 区域).AddComponent<Text>();
        cb = 放置(区域, 0, 0).GetComponent<CB出兵点>();
        var 僵尸 = 单位<行为_普通僵尸Ptjs>(1, 基本片段());

        UI属性.阳光 = 100;
        cb.出兵();
        // No unit is selected, so nothing spawns.
        Assert.Empty(Game游戏属性.总单位);

        UI属性.当前单位 = 僵尸;
        UI属性.当前价格 = 60;
        // A cursor 108 pixels right and 216 down from the centre lands at world (1, -2).
        Input.mousePosition = new Vector3(960 + 108, 540 - 216, 0);
        cb.出兵();
        // 60 of the 100 sun is paid, leaving 40.
        Assert.Equal(40, UI属性.阳光);
        Zsx主属性 出 = Game游戏属性.总单位.Single().GetComponent<Zsx主属性>();
        Assert.Equal(1, 出.transform.position.x, 3);
        Assert.Equal(-2, 出.transform.position.y, 3);
        Assert.Equal(2, 出.阵营);
        Assert.True(出.允许移动);
        Assert.Equal(40, 出.生命值上限);

        cb.出兵();
        // 40 sun cannot pay 60, so no second unit spawns.
        Assert.Single(Game游戏属性.总单位);

        UI属性.阳光 = 60;
        cb.单位无法移动.isOn = true;
        cb.单位无敌.isOn = true;
        cb.生命值.text = "100";
        cb.攻击速度.text = "2";
        cb.尺寸.text = "1.5";
        cb.伤害.text = "3";
        // With the fields filled in, the unit cannot move, is invulnerable, has 100 health and max
        // health, attack speed 2, size 1.5 and damage ratio 3; move speed, left empty, stays 1.
        cb.出兵();
        出 = Game游戏属性.总单位.Last().GetComponent<Zsx主属性>();
        Assert.False(出.允许移动);
        Assert.True(出.无敌);
        Assert.Equal(100, 出.生命值);
        Assert.Equal(100, 出.生命值上限);
        Assert.Equal(2, 出.攻击速度);
        Assert.Equal(1, 出.移动速度);
        Assert.Equal(1.5f, 出.尺寸);
        Assert.Equal(3, 出.攻击力比率);
    }

    [Fact]
    public void 阳光_初始与显示_不足时取消选择_加减按钮_阳光增长()
    {
        var ui = 界面属性(初始阳光: 300);
        帧(1);
        Assert.Equal(300, UI属性.阳光);
        // The initial 300 sun is applied and shown after one frame.
        Assert.Equal("300", ui.阳光框.text);

        ui.加一百阳光();
        ui.加一千阳光();
        帧(1);
        // 300 + 100 + 1000 = 1400.
        Assert.Equal("1400", ui.阳光框.text);

        UI属性.当前单位 = 单位<行为_普通僵尸Ptjs>(1);
        UI属性.当前价格 = 100;
        ui.清零阳光();
        帧(1);
        // Clearing to 0 also drops the selected unit priced 100.
        Assert.Null(UI属性.当前单位);
        Assert.Equal("0", ui.阳光框.text);

        var yg = 放置(节点("阳光增长"), 0, 0).AddComponent<YG阳光增长>();
        yg.增长值 = 25;
        yg.间隔上限 = 1;
        // At 25 per interval of 1, nothing is added in the first 50 frames, 25 arrives by frame 52
        // and 50 by frame 104.
        帧(50);
        Assert.Equal(0, UI属性.阳光);
        帧(2);
        Assert.Equal(25, UI属性.阳光);
        帧(52);
        Assert.Equal(50, UI属性.阳光);
    }

    [Fact]
    public void 开战_取消初始暂停并隐藏布阵控件_删除上一个单位()
    {
        var ui = 界面属性();
        放置(节点("初始游戏速度"), 0, 0).AddComponent<Csspeed初始游戏速度>().游戏速度 = 0;
        帧(1);
        // Csspeed with 游戏速度 0 pauses the game at start.
        Assert.Equal(0, Time.timeScale);

        var 先 = 放置(单位<行为_普通僵尸Ptjs>(1, 基本片段()), 0, 0);
        var 后 = 放置(单位<行为_普通僵尸Ptjs>(1, 基本片段()), 1, 0);
        // Deletion removes the latest unit first, then the earlier one.
        ui.删除上一个单位();
        帧(1);
        Assert.True(后 == null);
        Assert.Equal(new[] { 先 }, Game游戏属性.总单位);
        ui.删除上一个单位();
        帧(1);
        Assert.True(先 == null);
        Assert.Empty(Game游戏属性.总单位);

        ui.开战();
        // 开战 resumes time at 1 and hides the setup buttons and 我是加拉塔.
        Assert.Equal(1, Time.timeScale);
        foreach (string 名字 in new[] { "开战", "单位按钮", "删除上一个单位" })
            Assert.False(ui.transform.Find(名字).gameObject.activeSelf);
        Assert.False(ui.transform.Find("我是加拉塔").gameObject.activeSelf);
    }

    [Fact]
    public void 菜单_载入场景并请求广告_退出_保存写入文件()
    {
        var ui = 界面属性();
        var 载入 = new System.Collections.Generic.List<string>();
        SceneManager.sceneLoaded += (scene, mode) => 载入.Add(scene.name);
        SceneManager.LoadScene("BzGk_3");
        帧(1);
        // Loading BzGk_3 destroys the UI object, so ui compares equal to null; its methods are
        // still called below.
        Assert.True(ui == null);

        ui.重新开始();
        帧(1);
        ui.主界面();
        帧(1);
        ui.布阵关卡选择();
        帧(1);
        ui.沙盒模式();
        帧(1);
        ui.加拉塔();
        帧(1);
        // The explicit load is followed by a reload of BzGk_3 from 重新开始, then Sc_ksjm, Sc_BzGkxz,
        // sh and sj in turn.
        Assert.Equal(new[] { "BzGk_3", "BzGk_3", "Sc_ksjm", "Sc_BzGkxz", "sh", "sj" }, 载入);
        // Six ad requests are recorded, in exactly this order, across the loads and menu calls.
        Assert.Equal(new[] { "ShowFullScreen", "ShowBanner", "ShowFullScreen", "HideBanner", "HideBanner", "HideBanner" }.Select(m => "callJava(" + m + ")"), AndroidJavaObject.Calls);

        bool 退出 = false;
        System.Action 记下 = () => 退出 = true;
        Application.quitting += 记下;
        // 退出游戏 raises Application.quitting, which a handler catches and is then removed.
        ui.退出游戏();
        Application.quitting -= 记下;
        Assert.True(退出);

        PlayerPrefs.SetInt("布阵关卡S", 4);
        ui.保存();
        // 保存 writes PlayerPrefs as key=value lines to PlayerPrefs.FilePath.
        Assert.Contains("布阵关卡S=4", System.IO.File.ReadAllLines(PlayerPrefs.FilePath));
    }

    static GK布阵关卡属性 关卡按钮(int 关卡)
    {
        GameObject go = 节点("关卡" + 关卡);
        var gk = go.AddComponent<GK布阵关卡属性>();
        gk.关卡 = 关卡;
        gk.按钮 = go.AddComponent<Button>();
        gk.文字 = 节点("文字", go).AddComponent<Text>();
        return 放置(go, 0, 0).GetComponent<GK布阵关卡属性>();
    }

    [Fact]
    public void 布阵关卡_前一关未过则按钮不可用_开启关卡_过关只升不降()
    {
        PlayerPrefs.SetInt("布阵关卡S", 1);
        var 第二关 = 关卡按钮(2);
        var 第三关 = 关卡按钮(3);
        帧(1);
        // With progress 1, level 2 is open and level 3 is not; the label shows the level number.
        Assert.True(第二关.按钮.interactable);
        Assert.False(第三关.按钮.interactable);
        Assert.Equal("3", 第三关.文字.text);

        第二关.开启关卡();
        帧(1);
        Assert.Equal("BzGk_2", SceneManager.GetActiveScene().name);
        // Opening a level loads BzGk_ followed by its number and requests ShowMistakeRewardAd.
        Assert.Equal(new[] { "callJava(ShowMistakeRewardAd)" }, AndroidJavaObject.Calls);

        Time.timeScale = 0;
        第三关.过关();
        Assert.Equal(3, PlayerPrefs.GetInt("布阵关卡S"));
        // Passing level 3 raises progress to 3; passing level 2 afterwards leaves it at 3.
        第二关.过关();
        Assert.Equal(3, PlayerPrefs.GetInt("布阵关卡S"));
        // 过关 also restores the time scale from 0 and loads Sc_BzGkxz on the next frame.
        Assert.Equal(1, Time.timeScale);
        帧(1);
        Assert.Equal("Sc_BzGkxz", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void 布阵关卡胜利_没有敌方单位时暂停并显示过关_只请求一次广告()
    {
        GameObject go = 节点("胜利");
        go.AddComponent<SL布阵关卡胜利>();
        GameObject 过关 = 节点("过关", go);
        // The 过关 panel starts with its button, image and text all disabled.
        过关.AddComponent<Button>().enabled = false;
        过关.AddComponent<Image>().enabled = false;
        节点("文字", 过关).AddComponent<Text>().enabled = false;
        Transform 面板 = 放置(go, 0, 0).transform.Find("过关");
        var 敌人 = 放置(单位<行为_普通僵尸Ptjs>(2, 基本片段()), 0, 0).GetComponent<Zsx主属性>();
        帧(5);
        Assert.False(面板.GetComponent<Button>().enabled);
        // While an enemy lives, the panel stays hidden and time runs.
        Assert.Equal(1, Time.timeScale);

        敌人.生命值 = 0;
        Assert.True(直到(() => 面板.GetComponent<Button>().enabled, 2));
        // Once no enemy is left, the panel appears and time stops.
        Assert.Equal(0, Time.timeScale);
        Assert.True(面板.GetComponent<Image>().enabled);
        Assert.True(面板.GetChild(0).GetComponent<Text>().enabled);
        帧(20);
        // Twenty more frames still leave a single ShowFullScreen request.
        Assert.Single(AndroidJavaObject.Calls, "callJava(ShowFullScreen)");
    }

    [Fact]
    public void 敌人出兵点_各波数量与兵种_付阳光_等待增长_敌方清空立即下一波()
    {
        GameObject go = 节点("敌人出兵点");
        var dr = go.AddComponent<DR敌人出兵点>();
        dr.出兵点 = new[] { 节点("点1", go).transform, 节点("点2", go).transform };
        dr.出兵点[1].localPosition = new Vector3(0, 5, 0);
        // Five prefabs named A to E, so clones can be counted per type.
        dr.单位 = "ABCDE".Select(c =>
        {
            var 兵 = 单位<行为_普通僵尸Ptjs>(2, 基本片段());
            兵.name = c.ToString();
            return 兵;
        }).ToArray();
        dr = 放置(go, 20, 0).GetComponent<DR敌人出兵点>();

        // Counts clones per prefab by their "(Clone)" name.
        int[] 波() => "ABCDE".Select(c => Game游戏属性.总单位.Count(u => u.name == c + "(Clone)")).ToArray();
        void 清场()
        {
            foreach (GameObject u in Game游戏属性.总单位.ToArray()) Object.Destroy(u);
            // Two frames let the destroyed units go and the next wave appear.
            帧(2);
        }

        dr.间隔 = 6;
        帧(1);
        // Wave 1 is one A, with sun 15, 间隔上限 9, move speed 0.7 and x within 1 of the spawner at
        // 20.
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, 波());
        Assert.Equal(15, UI属性.阳光);
        Assert.Equal(9, dr.间隔上限);
        Zsx主属性 兵1 = Game游戏属性.总单位[0].GetComponent<Zsx主属性>();
        Assert.Equal(0.7f, 兵1.移动速度);
        Assert.InRange(兵1.transform.position.x, 19, 21);

        帧(445);
        // The second wave waits: there is still one unit after 446 frames, then three units with
        // sun 45 after 456.
        Assert.Single(Game游戏属性.总单位);
        帧(10);
        Assert.Equal(3, Game游戏属性.总单位.Count);
        Assert.Equal(45, UI属性.阳光);

        清场();
        // Clearing the field brings the next waves at once: 4 A, then 5 A and 2 B, with sun 150
        // and 间隔上限 18.
        Assert.Equal(new[] { 4, 0, 0, 0, 0 }, 波());
        清场();
        Assert.Equal(new[] { 5, 2, 0, 0, 0 }, 波());
        Assert.Equal(150, UI属性.阳光);
        Assert.Equal(18, dr.间隔上限);

        dr.波数 = 9;
        清场();
        // After jumping 波数 to 9, the next wave is 18, 5, 7, 3 and 3 of A to E, with sun 300.
        Assert.Equal(new[] { 18, 5, 7, 3, 3 }, 波());
        Assert.Equal(300, UI属性.阳光);
        foreach (GameObject u in Game游戏属性.总单位)
        {
            Vector3 p = u.transform.position;
            Assert.InRange(p.x, 19, 21);
            // Every unit lies within 1 of a spawn point (y near 0 or near 5, x from 19 to 21), and
            // at least one falls left of 20.
            Assert.True(p.y >= -1 && p.y <= 1 || p.y >= 4 && p.y <= 6);
            Assert.Equal(0.7f, u.GetComponent<Zsx主属性>().移动速度);
        }
        Assert.Contains(Game游戏属性.总单位, u => u.transform.position.x < 20);
    }

    /// <summary>A unit with its health bar as a child: two scrollbars, the front and the trailing back.</summary>
    static Xt血条属性 带血条单位<T>(int 阵营) where T : Component
    {
        GameObject 单位 = 单位<T>(阵营, 基本片段());
        GameObject 条 = 节点("血条", 单位);
        var xt = 条.AddComponent<Xt血条属性>();
        xt.Data = 单位.GetComponent<Zsx主属性>();
        xt.Scr = 节点("前", 条).AddComponent<Scrollbar>();
        xt.Scr2 = 节点("后", 条).AddComponent<Scrollbar>();
        // Both bars start full.
        xt.Scr.size = xt.Scr2.size = 1;
        return 放置(单位, 0, 0).transform.Find("血条").GetComponent<Xt血条属性>();
    }

    [Fact]
    public void 血条_阵营颜色_大小跟随生命_转向镜像_死亡后移除()
    {
        var 蓝 = 带血条单位<Zsx主属性>(1);
        var 橙 = 带血条单位<Zsx主属性>(2);
        帧(1);
        Assert.Equal(0.09f, 蓝.Scr.colors.normalColor.r);
        // Camp sets the colour: red channel 0.09 for camp 1 and 0.77 for camp 2.
        Assert.Equal(0.77f, 橙.Scr.colors.normalColor.r);

        蓝.Data.生命值 = 20;
        帧(1);
        // At health 20 of 40 the front bar drops to 0.5, while the back bar trails at 0.95 after
        // one frame.
        Assert.Equal(0.5f, 蓝.Scr.size, 3);
        Assert.Equal(0.95f, 蓝.Scr2.size, 3);

        float x = 蓝.transform.localScale.x;
        蓝.Data.方向 = -1;
        帧(1);
        // 方向 −1 mirrors the bar's x scale.
        Assert.Equal(-x, 蓝.transform.localScale.x);

        蓝.Data.生命值 = 0;
        帧(5);
        // A dead unit's bar survives 5 frames and is gone within 2 s.
        Assert.True(蓝 != null);
        Assert.True(直到(() => 蓝 == null, 2));

        var 生化 = 带血条单位<行为_生化僵尸Shjs>(2);
        生化.Data.GetComponent<行为_生化僵尸Shjs>().enabled = false;
        生化.Data.gameObject.tag = "生化僵尸";
        生化.Data.生命值 = 0;
        帧(100);
        // A dead 生化僵尸 keeps its bar through 100 frames until 尸体生命值 reaches 0, then loses it on the
        // next frame.
        Assert.True(生化 != null);
        生化.Data.GetComponent<行为_生化僵尸Shjs>().尸体生命值 = 0;
        帧(1);
        Assert.True(生化 == null);
    }

    [Fact]
    public void 跟随光标_透明图片_子弹身体保持高度()
    {
        摄像机();
        Input.mousePosition = new Vector3(960 + 216, 540, 0);
        var 光标 = 放置(节点("光标"), 0, 0).AddComponent<NewBehaviourScript>();
        var 控制 = 放置(节点("控制"), 0, 0).AddComponent<SB控制>();
        var 图片 = 放置(节点("消失"), 0, 0).AddComponent<Image>();
        图片.gameObject.AddComponent<XS消失>();
        帧(1);
        // A cursor 216 pixels right maps to world (2, 0), and the follower keeps z at −9.
        Assert.Equal(new Vector3(2, 0, -9).ToString(), 光标.transform.position.ToString());
        // SB控制 moves 0.4 in the first frame toward the cursor x of 2 and reaches it after 60 more
        // frames.
        Assert.Equal(0.4f, 控制.transform.position.x, 3);
        帧(60);
        Assert.Equal(2, 控制.transform.position.x, 3);
        // XS消失 leaves the image fully transparent.
        Assert.Equal(0f, 图片.color.a);

        GameObject 豌豆 = 子弹<行为_豌豆子弹Wdzd>(片段("wd", 0.3f, 1));
        豌豆.GetComponent<Zd子弹属性>().身体 = 豌豆.transform.GetChild(0);
        var 子弹 = 放置(豌豆, 3, 1).GetComponent<Zd子弹属性>();
        子弹.高度 = 0.75f;
        子弹.生命周期 = 10;
        帧(1);
        // The body rides at the bullet's y plus 高度 0.75.
        Assert.Equal(子弹.transform.position.y + 0.75f, 子弹.身体.position.y, 3);
    }
}
