using UnityEngine;

public class Csspeed初始游戏速度 : MonoBehaviour
{
    public float 游戏速度;
    // Start is called before the first frame update
    void Start()
    {
        // Applied once at start. Scenes that later set Time.timeScale (win, battle start, menus)
        // override it.
        Time.timeScale = 游戏速度;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
