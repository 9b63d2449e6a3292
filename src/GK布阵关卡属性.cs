/*
 * Level-select entry and level flow: the highest cleared level lives in PlayerPrefs under "布阵关卡S".
 * Each frame the button is disabled unless the previous level is cleared. 过关 records progress and
 * returns to the selection scene, and 开启关卡 loads scene "BzGk_" plus the level number and sends a
 * message to the Android activity.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GK布阵关卡属性 : MonoBehaviour
{
    public int 关卡;
    public Button 按钮;
    public Text 文字;
    public Text 关卡名称;
    public string 关卡名字;
    // Start is called before the first frame update
    void Start()
    {
        // This clears a different key from the progress key "布阵关卡S", which is kept.
        PlayerPrefs.DeleteKey("布阵关卡");
    }

    // Update is called once per frame
    void Update()
    {
        if (按钮)
        {
            // GetInt returns 0 for a missing key, so level 1 is always open and level 3 opens once
            // the stored value is at least 2.
            if(PlayerPrefs.GetInt("布阵关卡S")<关卡-1)
            {
                按钮.interactable = false; 
            }
            
        }
        if (文字)
        {
            文字.text = 关卡.ToString();
        }

        if (关卡名称)
        {
            关卡名称.text = 关卡名字;
        }
    }

    public void 过关()
    {
        // Progress only rises, so replaying an earlier level keeps the higher record.
        if (PlayerPrefs.GetInt("布阵关卡S") < 关卡 )
        {
            PlayerPrefs.SetInt("布阵关卡S", 关卡);
        }

        // Restores normal time, since the victory screen sets timeScale to 0.
        Time.timeScale = 1;
        SceneManager.LoadScene("Sc_BzGkxz");
    }

    public void 开启关卡()
    {
        SceneManager.LoadScene("BzGk_" + 关卡.ToString());
        callAndroidPlayAd();
    }



    private AndroidJavaClass _androidJavaClass;
    public void callAndroidPlayAd()
    {
        if (_androidJavaClass == null)
        {
            _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowMistakeRewardAd");
    }
}
