using System.Reflection;
using DragonBones;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Composes prefabs in code as the scenes would hold them (units.md) and steps frames.
/// Each test starts from an empty scene and an empty unit list, and fails if a script's message threw.
/// </summary>
public abstract class 场景 : System.IDisposable
{
    protected 场景()
    {
        Host.Reset();
        // The project's layer matrix: bullets (layer 9) touch neither each other nor hitboxes (layer 10).
        Physics2D.IgnoreLayerCollision(9, 9);
        Physics2D.IgnoreLayerCollision(9, 10);
        Game游戏属性.总单位.Clear();
        UnityEngine.Random.InitState(7);
        PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".prefs");
        UI属性.阳光 = 0;
        UI属性.当前单位 = null;
        UI属性.当前价格 = 0;
    }

    public void Dispose()
    {
        System.IO.File.Delete(PlayerPrefs.FilePath);
        Assert.Empty(Host.Errors);
    }

    protected static void 帧(int 次数, float 帧时间 = 0.02f)
    {
        for (int i = 0; i < 次数; i++) Host.Step(帧时间);
    }

    /// <summary>Steps 0.02 s frames until the condition holds or the seconds run out; says whether it held.</summary>
    protected static bool 直到(System.Func<bool> 条件, float 秒 = 10)
    {
        for (float t = 0; t < 秒; t += 0.02f)
        {
            if (条件()) return true;
            Host.Step(0.02f);
        }
        return 条件();
    }

    protected static GameObject 节点(string 名字, GameObject 父 = null)
    {
        var go = new GameObject(名字);
        if (父 != null) go.transform.SetParent(父.transform);
        return go;
    }

    protected static T 放置<T>(T 预制, float x, float y) where T : Object
        => Object.Instantiate(预制, new Vector3(x, y, 0), Quaternion.identity);

    /// <summary>A clip: its length, its play count (0 = loops) and its frame events as time, name, time, name, …</summary>
    protected static AnimationData 片段(string 名字, float 长度, int 次数, params object[] 事件)
    {
        var data = new AnimationData { name = 名字, duration = 长度, playTimes = 次数 };
        for (int i = 0; i < 事件.Length; i += 2)
            data.events.Add(new FrameEvent { time = System.Convert.ToSingle(事件[i]), name = (string)事件[i + 1] });
        return data;
    }

    /// <summary>The common placeholder clips (units.md), after the given ones, which take their place by name.</summary>
    protected static AnimationData[] 基本片段(params AnimationData[] 另外)
    {
        var list = new System.Collections.Generic.List<AnimationData>(另外);
        list.AddRange(new[]
        {
            片段("stand", 1, 0), 片段("walk", 1, 0), 片段("walk_back", 1, 0), 片段("run", 1, 0),
            片段("attack", 0.6f, 1, 0.3f, "ATTACK", 0.6f, "ATTACK_END"),
            片段("attack2", 0.6f, 1, 0.3f, "ATTACK", 0.6f, "ATTACK_END"),
            片段("death", 0.5f, 1, 0.5f, "DEATH"), 片段("death2", 0.5f, 1, 0.5f, "DEATH"),
        });
        return list.ToArray();
    }

    /// <summary>A unit with no behaviour script that the scene lists as a unit: a target.</summary>
    protected static Zsx主属性 靶子(int 阵营, float x, float y, float 生命值 = 40)
    {
        var data = 放置(单位<Zsx主属性>(阵营), x, y).GetComponent<Zsx主属性>();
        data.生命值 = 生命值;
        Game游戏属性.总单位.Add(data.gameObject);
        return data;
    }

    /// <summary>The scene's MainCamera: orthographic, 10 in front of the field.</summary>
    protected static Camera 摄像机()
    {
        GameObject go = 节点("Main Camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return Object.Instantiate(go, new Vector3(0, 0, -10), Quaternion.identity).GetComponent<Camera>();
    }

    protected static GameObject 击退预制()
    {
        var go = new GameObject("击退");
        go.AddComponent<JT击退属性>();
        return go;
    }

    /// <summary>
    /// A unit prefab: root with Rigidbody2D, Zsx主属性 and the script T; child 身体 with the armature and a
    /// MeshRenderer child; a child with the unit's collider. Data, Arm and 击退 are wired as in the scene.
    /// </summary>
    protected static GameObject 单位<T>(int 阵营, params AnimationData[] 片段们) where T : Component
    {
        GameObject root = 节点(typeof(T).Name);
        root.AddComponent<Rigidbody2D>();
        var data = root.AddComponent<Zsx主属性>();
        data.阵营 = 阵营;
        GameObject 身体 = 节点("身体", root);
        data.身体 = 身体.transform;
        var arm = 身体.AddComponent<UnityArmatureComponent>();
        arm.animations.AddRange(片段们);
        节点("网格", 身体).AddComponent<MeshRenderer>();
        节点("碰撞", root).AddComponent<CircleCollider2D>();
        if (typeof(T) != typeof(Zsx主属性))
        {
            T script = root.AddComponent<T>();
            连(script, "Data", data);
            连(script, "Arm", arm);
            连(script, "击退", 击退预制());
        }
        return root;
    }

    /// <summary>
    /// A bullet prefab: root with Zd子弹属性; child 0 with the script T, its armature (paused: starting
    /// timeScale 0) and a trigger collider. Data, Arm and 击退 are wired as in the scene.
    /// </summary>
    protected static GameObject 子弹<T>(params AnimationData[] 片段们) where T : Component
    {
        GameObject root = 节点(typeof(T).Name);
        var data = root.AddComponent<Zd子弹属性>();
        GameObject child = 节点("子弹", root);
        child.layer = 9;
        var arm = child.AddComponent<UnityArmatureComponent>();
        arm.animations.AddRange(片段们);
        arm.animation.timeScale = 0;
        child.AddComponent<CircleCollider2D>().isTrigger = true;
        T script = child.AddComponent<T>();
        连(script, "Data", data);
        连(script, "Arm", arm);
        连(script, "击退", 击退预制());
        return root;
    }

    /// <summary>A bullet in the scene whose root is within 5 of the given row (y), or null.</summary>
    protected static Zd子弹属性 子弹在(float y)
    {
        foreach (GameObject go in Host.Objects)
            if (go.GetComponent<Zd子弹属性>() is Zd子弹属性 zd && System.Math.Abs(go.transform.position.y - y) < 5) return zd;
        return null;
    }

    /// <summary>Each unit's health loss since the given values, by unit.</summary>
    protected static float[] 损失(Zsx主属性[] 单位们, float 起始)
        => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(单位们, u => 起始 - u.生命值));

    /// <summary>Sets a public field as the inspector would, where the script has it.</summary>
    protected static void 连(object 脚本, string 字段, object 值)
        => 脚本.GetType().GetField(字段, BindingFlags.Public | BindingFlags.Instance)?.SetValue(脚本, 值);
}
