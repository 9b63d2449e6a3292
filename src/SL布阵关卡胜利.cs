/*
 * Each frame counts units with 阵营 2 in Game游戏属性.总单位; when there are none, it pauses time, reveals
 * the "过关" button with its image and label, and asks the Android activity to show a full-screen
 * ad. The check and the call repeat every frame after the win, but the flag lets the message go
 * out only once.
 */
using UnityEngine;

public class SL布阵关卡胜利 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        


        int 敌人数量 = 0;
        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            if (Game游戏属性.总单位[i].GetComponent<Zsx主属性>().阵营 == 2)
            {
                敌人数量++;
            }
        }

        // Also true if no enemy is in the list yet, such as before any has been added.
        if (敌人数量 <= 0)
        {
            // Update still runs at timeScale 0, so this block keeps running each frame.
            Time.timeScale = 0;
            transform.Find("过关").GetComponent<UnityEngine.UI.Button>().enabled = true;
            transform.Find("过关").GetComponent<UnityEngine.UI.Image>().enabled = true;
            transform.Find("过关").GetChild(0).GetComponent<UnityEngine.UI.Text>().enabled = true;

            callAndroidPlayAd();
        }
    }





   private AndroidJavaClass _androidJavaClass;
   /// <summary>
   /// Set after the first send; it makes later calls on this instance return at once.
   /// </summary>
   bool bPlayFullReward = false;
   public void callAndroidPlayAd()
   {
        if (bPlayFullReward)
            return;
        Debug.Log("过关");
        if (_androidJavaClass == null)
            {
                _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", "ShowFullScreen");
            bPlayFullReward = true;
        
   }


}
