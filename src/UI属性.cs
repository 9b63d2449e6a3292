/*
 * Owns the shared sunlight, selected unit and price as statics, which Start resets from 初始阳光.
 * Update drops the selection once it can't be paid for and shows the sunlight. The public methods
 * are button handlers: starting the battle, switching scenes, sandbox sunlight changes, saving,
 * and deleting the last placed unit. Several of them also send messages to the Android activity.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class UI属性 : MonoBehaviour
{
    public int 初始阳光;
    public Text 阳光框;
    /// <summary>
    /// Static fields survive scene loads, so Start must reset them for each scene.
    /// </summary>
    public static int 阳光;
    public static GameObject 当前单位;
    public static int 当前价格;

    // Start is called before the first frame update
    void Start()
    {
        阳光 = 初始阳光;

        当前单位 = null;

        当前价格 = 0;

        // Find returns null if no child has this name, and .gameObject then throws.
        transform.Find("我是加拉塔").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // For example, with 100 sunlight and a price of 150 the selection is cleared.
        if (阳光 < 当前价格)
        {
            当前单位 = null;
        }

        if (阳光框)
        {
            阳光框.text = 阳光.ToString();
        }


    }
    /// <summary>
    /// Hides the placement UI if it is present, and clears the selection so 出兵 no longer spawns.
    /// </summary>
    public void 开战()
    {
        Time.timeScale = 1;

        if (transform.Find("开战"))
        {
            transform.Find("开战").gameObject.SetActive(false);
        }

        if(transform.Find("单位按钮"))
        {
            transform.Find("单位按钮").gameObject.SetActive(false);
        }

        if (transform.Find("删除上一个单位"))
        {
            transform.Find("删除上一个单位").gameObject.SetActive(false);
        }

        当前单位 = null;

    }

    /// <summary>
    /// The message is sent before the reload, from this instance.
    /// </summary>
    public void 重新开始()
    {
        callAndroidPlayAd("ShowFullScreen");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void 退出游戏()
    {
        Application.Quit();
    }

    public void 沙盒模式()
    {
        SceneManager.LoadScene("sh");
        callAndroidPlayAd("HideBanner");
    }

    public void 加拉塔()
    {
        SceneManager.LoadScene("sj");
        callAndroidPlayAd("HideBanner");
    }

    public void 主界面()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Sc_ksjm");
        callAndroidPlayAd("ShowBanner");
        callAndroidPlayAd("ShowFullScreen");
    }

    public void 布阵关卡选择()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Sc_BzGkxz");
        callAndroidPlayAd("HideBanner");
    }

    public void 加一百阳光()
    {
        阳光 += 100;
    }
    public void 加一千阳光()
    {
        阳光 += 1000;
    }
    public void 清零阳光()
    {
        阳光 = 0;
    }

    public void 保存()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only the last entry's object is destroyed; the list itself is not changed here. An entry
    /// that is already destroyed fails the Unity null test and is skipped.
    /// </summary>
    public void 删除上一个单位()
    {
        if(Game游戏属性.总单位.Count>0)
        {
            if(Game游戏属性.总单位[Game游戏属性.总单位.Count - 1])
            {
                Destroy(Game游戏属性.总单位[Game游戏属性.总单位.Count - 1].gameObject);
            }
        }
    }




    private AndroidJavaClass _androidJavaClass;
    public void callAndroidPlayAd(string msg)
    {
        try
        {
            if (_androidJavaClass == null)
            {
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", msg);
        }
        catch (System.Exception e)
        {
            // Off Android, or where the activity lacks callJava, no ad shows and the caller goes on.
            Debug.Log(e.Message);
        }
    }





}
