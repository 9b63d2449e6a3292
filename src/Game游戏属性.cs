/*
 * Holds the static 总单位 list that other scripts scan to count enemies and to remove the last unit.
 * Being static, it outlives scene loads. It also passes a message string to the Android activity's
 * callJava.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game游戏属性 : MonoBehaviour
{
    public static List<GameObject> 总单位=new List<GameObject>();
    
    void Start()
    {
    }

    void Update()
    {

    }



    private AndroidJavaClass _androidJavaClass;
    public void callAndroidPlayAd(string msg)
    {
        if (_androidJavaClass == null)
        {
            _androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call("callJava", msg);
    }


}
