/*
 * Runs enemy waves on a timer. 间隔 counts seconds, and when it reaches 间隔上限 it resets, the wave
 * number rises up to 10, sunlight is granted and that wave's fixed set of prefabs is spawned
 * through 出兵. After the first wave, an empty field (no unit with 阵营 2 in Game游戏属性.总单位) brings the
 * next wave at once instead of waiting.
 */
using UnityEngine;

public class DR敌人出兵点 : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last wave; it grows only in frames where no wave fires.
    /// </summary>
    public float 间隔;
    /// <summary>
    /// Grows by 3 after each wave up to 10: the first wave comes after 6 s, the second 9 s later,
    /// the third 12 s later, and from wave 10 on the gap stays 36 s.
    /// </summary>
    public float 间隔上限 = 6;
    public Transform[] 出兵点 = new Transform[0];
    public GameObject[] 单位 = new GameObject[0];
    /// <summary>
    /// Starts at whatever the inspector sets; at 0 the first wave waits the full interval.
    /// </summary>
    public int 波数;

    // Start is called before the first frame update
    void Start()
    {
        
    }





    // Update is called once per frame
    void Update()
    {
        // The empty-field check is skipped before wave 1, so the first wave is not forced at the
        // start.
        if (波数 > 0)
        {
            int 敌人数量 = 0;
            for (int i = 0; i < Game游戏属性.总单位.Count; i++)
            {
                if (Game游戏属性.总单位[i].GetComponent<Zsx主属性>().阵营 == 2)
                {
                    敌人数量++;
                }
            }

            if (敌人数量 <= 0)
            {
                // Setting 间隔 to the limit makes the check below pass in this same frame.
                间隔 = 间隔上限;
            }
        }

        if (间隔 >= 间隔上限)
        {
            间隔 = 0;

            // From the tenth wave on, 波数 stays 10, so case 10 repeats each time and the interval
            // stops growing.
            if (波数 < 10)
            {
                波数++;

                间隔上限 += 3;
            }

            // Uses the wave number after the increment: wave 1 gives 15, wave 10 and each repeat
            // give 150.
            UI属性.阳光 += 波数 * 15;

            // Index 3 is first used in wave 5, index 2 in wave 7 and index 4 in wave 9, so 单位
            // needs five prefabs by wave 9 or the indexing throws.
            switch (波数)
            {
                case 1:
                    {
                        int 数量 = 1;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }
                    }
                    break;
                case 2:
                    {
                        int 数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }
                    }
                    break;
                case 3:
                    {
                        int 数量 = 4;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }
                    }
                    break;
                case 4:
                    {
                        int 数量 = 5;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }

                        数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[1]);
                        }
                    }
                    break;
                case 5:
                    {
                        int 数量 = 4;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }

                        数量 = 4;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[1]);
                        }

                        数量 = 1;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[3]);
                        }
                    }
                    break;
                case 6:
                    {
                        int 数量 = 7;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[1]);
                        }

                        数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[3]);
                        }
                    }
                    break;
                case 7:
                    {
                        int 数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[2]);
                        }

                        数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[3]);
                        }
                    }
                    break;
                case 8:
                    {
                        int 数量 = 7;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[2]);
                        }
                    }
                    break;
                case 9:
                    {
                        int 数量 = 19;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }
                        数量 = 2;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[4]);
                        }
                    }
                    break;
                case 10:
                    {
                        int 数量 = 18;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[0]);
                        }

                        数量 = 5;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[1]);
                        }

                        数量 = 7;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[2]);
                        }

                        数量 = 3;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[3]);
                        }

                        数量 = 3;
                        for (int i = 0; i < 数量; i++)
                        {
                            出兵(单位[4]);
                        }

                        
                    }
                    break;
            }
        }
        else
        {
            // Scaled time, so Time.timeScale changes the wave pace.
            间隔 += Time.deltaTime;
        }
    }


    /// <summary>
    /// 出兵点 must not be empty: Random.Range(0, 0) returns 0 and indexing an empty array throws. The
    /// spawned unit keeps its prefab's 阵营, and the wave logic counts it only if that is 2.
    /// </summary>
    private void 出兵(GameObject 出兵)
    {
        // Picks a random spawn point. Integer Random.Range(-1, 2) excludes 2, so the offset is -1,
        // 0 or +1 on each axis.
        GameObject 敌人 = Instantiate(出兵, 出兵点[Random.Range(0, 出兵点.Length)].position + new Vector3(Random.Range(-1, 2), Random.Range(-1, 2),0), Quaternion.identity);
        // Every spawned enemy gets this move speed, whatever its prefab sets.
        敌人.GetComponent<Zsx主属性>().移动速度=0.7f;
    }




}
