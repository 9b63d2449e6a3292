// The start: plays formation level 1 as the engine would. It does the engine's part only: it composes
// the prefabs and the scenes Sc_BzGkxz and BzGk_1 (the scene files and the art are missing), presses
// what a player would press, steps frames and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that the scene-load callbacks build, so that Main can press their buttons and
/// read their state after each load.
/// </summary>
static class Program
{
    /// <summary>
    /// Seconds handed to Host.Step for each frame; at 0.02 the fight loop below runs at most 6000
    /// frames before its 120 s limit.
    /// </summary>
    const float 帧时间 = 0.02f;
    /// <summary>
    /// Cleared and filled again each time Sc_BzGkxz loads, so it holds the placed copies of that
    /// load; index 0 is level 1.
    /// </summary>
    static readonly List<GK布阵关卡属性> 关卡按钮 = new List<GK布阵关卡属性>();
    static UI属性 界面;
    static DW单位按钮属性 单位按钮;
    static CB出兵点 出兵点;
    static Transform 过关面板;
    /// <summary>
    /// The level component of level 1 on the placed 过关 panel; it is pressed once the win shows.
    /// </summary>
    static GK布阵关卡属性 本关;

    static void Main()
    {
        // These templates are built once, before any scene loads, and handed to the scene
        // callbacks, which copy them into each scene with Instantiate.
        GameObject 击退 = new GameObject("击退");
        击退.AddComponent<JT击退属性>();
        GameObject 豌豆 = 豌豆预制(击退);
        GameObject 豌豆射手 = 单位预制<行为_豌豆射手Wdss>("豌豆射手", 击退, (s, d, a) => { s.Data = d; s.Arm = a; s.击退 = 击退; s.子弹 = 豌豆; });
        GameObject 普通僵尸 = 单位预制<行为_普通僵尸Ptjs>("普通僵尸", 击退, (s, d, a) => { s.Data = d; s.Arm = a; s.击退 = 击退; });

        // Subscribed before the first LoadScene, so the level-select scene is filled as well; the
        // callback picks a builder by the loaded scene's name.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Sc_BzGkxz") 关卡选择场景();
            if (scene.name == "BzGk_1") 第一关场景(豌豆射手, 普通僵尸);
        };
        SceneManager.LoadScene("Sc_BzGkxz");
        // The host applies a pending load at the end of a step, which runs the callback; the
        // second step then sends Start to the new objects.
        Host.Step(帧时间);
        Host.Step(帧时间);
        打印关卡按钮();

        Console.WriteLine("Press level 1");
        // The two steps that follow apply any load this press asks for and start the scripts of
        // the new scene.
        关卡按钮[0].开启关卡();
        Host.Step(帧时间);
        Host.Step(帧时间);
        Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}: sun {UI属性.阳光}");

        单位按钮.购买();
        // These are pixel positions. The stub camera sits at (0, 0, -10) with 1920×1080 pixels and
        // orthographic size 5, so one pixel is 10/1080 units. (312, 648) becomes (-6, 1) and (312,
        // 432) becomes (-6, -1), the rows of the zombies placed at y 1 and -1.
        foreach (Vector3 光标 in new[] { new Vector3(312, 648, 0), new Vector3(312, 432, 0) })
        {
            Input.mousePosition = 光标;
            出兵点.出兵();
            Host.Step(帧时间);
            // Takes the last entry of 总单位 as the unit just placed.
            GameObject 新 = Game游戏属性.总单位.Last();
            Console.WriteLine($"Placed {新.name} at {(Vector2)新.transform.position}: sun {UI属性.阳光}");
        }

        Console.WriteLine("Press 开战");
        界面.开战();
        // Maps each unit to its life before the step; a lower value after the step is printed as a
        // hit.
        var 生命 = new Dictionary<Zsx主属性, float>();
        float 时间 = 0;
        // Stops after 120 s of simulated time, when the 过关 button is enabled (the win), or when a
        // scene other than BzGk_1 becomes active.
        while (时间 < 120 && !过关面板.GetComponent<Button>().enabled && SceneManager.GetActiveScene().name == "BzGk_1")
        {
            foreach (GameObject u in Game游戏属性.总单位) 生命[u.GetComponent<Zsx主属性>()] = u.GetComponent<Zsx主属性>().生命值;
            Host.Step(帧时间);
            时间 += 帧时间;
            // ToList copies the pairs, so entries can be removed inside the loop.
            foreach (KeyValuePair<Zsx主属性, float> p in 生命.ToList())
            {
                if (p.Key == null) { Console.WriteLine($"{时间,6:F2}s {p.Key.name} (side {p.Key.阵营}) is gone"); 生命.Remove(p.Key); }
                else if (p.Key.生命值 < p.Value) Console.WriteLine($"{时间,6:F2}s {p.Key.name} (side {p.Key.阵营}) hit: {p.Value:0.#} -> {p.Key.生命值:0.#}");
            }
        }

        // The button is still disabled only if the loop ended on time or on a scene change, so
        // that counts as a loss.
        if (!过关面板.GetComponent<Button>().enabled)
        {
            Console.WriteLine($"Lost: scene {SceneManager.GetActiveScene().name} after {时间:F2}s");
            return;
        }
        Console.WriteLine($"Won level 1 after {时间:F2}s: the 过关 panel shows, time scale {Time.timeScale}");
        Console.WriteLine("Ad requests: " + string.Join(", ", AndroidJavaObject.Calls));
        Console.WriteLine("Press 过关");
        // Pressing 过关 may load another scene; the two steps apply it, and the buttons are printed
        // again from whatever the callback refilled.
        本关.过关();
        Host.Step(帧时间);
        Host.Step(帧时间);
        打印关卡按钮();
    }

    static void 打印关卡按钮()
        => Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}: " + string.Join(", ", 关卡按钮.Select(g => $"level {g.文字.text} {(g.按钮.interactable ? "open" : "locked")}")));

    static GameObject 节点(string 名字, GameObject 父 = null)
    {
        var go = new GameObject(名字);
        if (父 != null) go.transform.SetParent(父.transform);
        return go;
    }

    /// <summary>
    /// Builds one placeholder clip; each (time, name) pair becomes a frame event, and a play count
    /// of 0 loops in the DragonBones stub.
    /// </summary>
    static AnimationData 片段(string 名字, float 长度, int 次数, params (float, string)[] 事件) => new AnimationData
    {
        name = 名字, duration = 长度, playTimes = 次数,
        events = 事件.Select(e => new FrameEvent { time = e.Item1, name = e.Item2 }).ToList(),
    };

    // Placeholder clips: the art is missing, so each clip is its length, its play count and its frame events.
    static readonly AnimationData[] 单位片段 =
    {
        片段("stand", 1, 0), 片段("walk", 1, 0), 片段("walk_back", 1, 0),
        片段("attack", 0.6f, 1, (0.3f, "ATTACK"), (0.6f, "ATTACK_END")),
        片段("death", 0.5f, 1, (0.5f, "DEATH")), 片段("death2", 0.5f, 1, (0.5f, "DEATH")),
    };

    /// <summary>
    /// Puts Rigidbody2D and Zsx主属性 on the root, the armature with the shared clips on child 身体 with
    /// a mesh under it, and a collider on child 碰撞. 连接 then wires the behaviour T, since each unit
    /// type has its own fields.
    /// </summary>
    static GameObject 单位预制<T>(string 名字, GameObject 击退, Action<T, Zsx主属性, UnityArmatureComponent> 连接) where T : MonoBehaviour
    {
        GameObject root = 节点(名字);
        root.AddComponent<Rigidbody2D>();
        var data = root.AddComponent<Zsx主属性>();
        GameObject 身体 = 节点("身体", root);
        data.身体 = 身体.transform;
        var arm = 身体.AddComponent<UnityArmatureComponent>();
        arm.animations.AddRange(单位片段);
        节点("网格", 身体).AddComponent<MeshRenderer>();
        节点("碰撞", root).AddComponent<CircleCollider2D>();
        连接(root.AddComponent<T>(), data, arm);
        return root;
    }

    static GameObject 豌豆预制(GameObject 击退)
    {
        GameObject root = 节点("豌豆");
        var data = root.AddComponent<Zd子弹属性>();
        GameObject child = 节点("子弹", root);
        // The project's layer matrix: bullets (layer 9) do not touch each other.
        child.layer = 9;
        Physics2D.IgnoreLayerCollision(9, 9);
        var arm = child.AddComponent<UnityArmatureComponent>();
        arm.animations.Add(片段("wd", 0.3f, 1));
        // With timeScale 0 the playhead never moves, so the wd clip never reaches its end and
        // never sends complete.
        arm.animation.timeScale = 0;
        child.AddComponent<CircleCollider2D>().isTrigger = true;
        var wdzd = child.AddComponent<行为_豌豆子弹Wdzd>();
        wdzd.Data = data;
        wdzd.Arm = arm;
        wdzd.击退 = 击退;
        return root;
    }

    /// <summary>
    /// Instantiate copies the whole template tree into the scene and returns the T component found
    /// on the root of the copy.
    /// </summary>
    static T 放置<T>(GameObject 预制, Vector3 位置) => UnityEngine.Object.Instantiate(预制, 位置, Quaternion.identity).GetComponent<T>();

    static void 关卡选择场景()
    {
        关卡按钮.Clear();
        // Builds levels 1 to 3 and places them at x 2, 4 and 6; the list keeps the placed copies,
        // not the templates.
        for (int n = 1; n <= 3; n++)
        {
            GameObject go = 节点("关卡" + n);
            var gk = go.AddComponent<GK布阵关卡属性>();
            gk.关卡 = n;
            gk.按钮 = go.AddComponent<Button>();
            gk.文字 = 节点("文字", go).AddComponent<Text>();
            关卡按钮.Add(放置<GK布阵关卡属性>(go, new Vector3(n * 2, 0, 0)));
        }
    }

    static void 第一关场景(GameObject 豌豆射手, GameObject 普通僵尸)
    {
        GameObject 摄像机 = 节点("Main Camera");
        摄像机.tag = "MainCamera";
        摄像机.AddComponent<Camera>();
        // Only placed copies are in Host.Objects, so Camera.main finds this copy, tagged
        // MainCamera, and never the template.
        放置<Camera>(摄像机, new Vector3(0, 0, -10));

        GameObject ui = 节点("UI");
        var 属性 = ui.AddComponent<UI属性>();
        // 250 sun against the peashooter price of 100 leaves enough for two placements if each one
        // costs the price: 250 → 150 → 50.
        属性.初始阳光 = 250;
        属性.阳光框 = 节点("阳光", ui).AddComponent<Text>();
        foreach (string 名字 in new[] { "我是加拉塔", "开战", "删除上一个单位" }) 节点(名字, ui);
        GameObject 按钮 = 节点("豌豆射手按钮", 节点("单位按钮", ui));
        var dw = 按钮.AddComponent<DW单位按钮属性>();
        dw.单位 = 豌豆射手;
        dw.价格 = 100;
        dw.阵营 = 1;
        dw.遮罩 = 节点("遮罩", 按钮).AddComponent<Image>();
        dw.价格框 = 节点("价格", 按钮).AddComponent<Text>();
        界面 = 放置<UI属性>(ui, Vector3.back);
        // The button is found through the placed copy, because Clone remaps references inside the
        // copied tree to the copy's own objects.
        单位按钮 = 界面.transform.Find("单位按钮").GetChild(0).GetComponent<DW单位按钮属性>();

        GameObject 区域 = 节点("出兵点");
        区域.AddComponent<Image>();
        // Side 1 is the player's side here; both zombies below are set to side 2.
        区域.AddComponent<CB出兵点>().阵营 = 1;
        出兵点 = 放置<CB出兵点>(区域, Vector3.back);

        GameObject 速度 = 节点("初始游戏速度");
        速度.AddComponent<Csspeed初始游戏速度>();
        放置<Csspeed初始游戏速度>(速度, Vector3.back);

        放置<Zsx主属性>(普通僵尸, new Vector3(8, 1, 0)).阵营 = 2;
        放置<Zsx主属性>(普通僵尸, new Vector3(9, -1, 0)).阵营 = 2;

        GameObject 胜利 = 节点("胜利");
        胜利.AddComponent<SL布阵关卡胜利>();
        GameObject 过关 = 节点("过关", 胜利);
        // The 过关 button, image and text start disabled; the fight loop takes an enabled button as
        // the win.
        过关.AddComponent<Button>().enabled = false;
        过关.AddComponent<Image>().enabled = false;
        节点("文字", 过关).AddComponent<Text>().enabled = false;
        过关.AddComponent<GK布阵关卡属性>().关卡 = 1;
        过关面板 = 放置<SL布阵关卡胜利>(胜利, Vector3.back).transform.Find("过关");
        本关 = 过关面板.GetComponent<GK布阵关卡属性>();
    }
}
