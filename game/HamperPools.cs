/*
 * Keeps its own pools of obstacles, with objNumbers instances per prefab keyed by prefab name, and
 * shows them in groups of up to four rows by three lanes. CreatePool instantiates one object per
 * fixed update, then fills five groups at z 20 to 100. UpdataProp drops the oldest groups until
 * fewer than five remain and adds one 80 units ahead of the given transform. An object counts as
 * free exactly when it is inactive, which is how Recycle and ShowObstacles share the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HamperPools : MonoBehaviour
{

    //预制
    public GameObject[] props;

    //对象池
    public Dictionary<string, Hamper[]> hamperPools = new Dictionary<string, Hamper[]>();

    //可视的对象池
    public List<List<Hamper>> visibleHamper = new List<List<Hamper>>();

    //对象池物体数量
    public int objNumbers = 36;

    public Probability probability;

    private void Awake()
    {
        // The delegate reports whether value lies between min and max, both ends included.
        probability = new Probability(
         delegate (int min, int max, int value)
         {
             return value >= min && value <= max;
         });
    }

    /// <summary>
    /// 对象池数组中相同索引对应2d数组的横坐标
    /// </summary>
    private readonly float[] posx = { -2.5f, 0, 2.5f };
    /// <summary>
    /// 对象池数组中相同索引对应2d数组的纵坐标
    /// </summary>
    private readonly float[] posz = { 0, 5, 10, 15 };
    //全局缓存概率对象
    private static Probability eh;
    public void Start()
    {
        StartCoroutine(CreatePool());
    }

    /// <summary>
    /// 通过数组获取长度 然后创建对应数量的对象
    /// 并存到字典里 对象池
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreatePool()
    {
        //创建障碍物对象池 对象池为字典类型 根据名字区分对象
        foreach (var item in props)
        {
            Hamper[] temp = new Hamper[objNumbers];
            for (int i = 0; i < temp.Length; i++)
            {
                // Yielding a fixed step before each instantiation spreads pool creation over many
                // frames. The first groups are shown only after every pool is built.
                yield return new WaitForFixedUpdate();
                GameObject obj = Instantiate(item);
                obj.name = item.name;
                obj.transform.SetParent(transform);
                obj.transform.localPosition = Vector3.zero;
                temp[i] = obj.GetComponent<Hamper>();
                temp[i].Column = (InTheColumn)i;
                obj.SetActive(false);
            }
            hamperPools.Add(item.name, temp);
        }

        //初始化可视集合
        for (int i = 0; i < 5; i++)
        {
            visibleHamper.Add(new List<Hamper>());
        }

      int[] rowZs= { 20, 40, 60, 80, 100 };
        for (int i = 0; i < rowZs.Length; i++)
        {
            ShowObstacles(new Vector3(0, 0,rowZs[i]));
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="tran"></param>
    public void Recycle(Transform tran)
    {
        tran.position = Vector3.zero;
        tran.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新障碍物
    /// </summary>
    /// <param name="tran"></param>
    public void UpdataProp(Transform tran)
    {
        // Removing groups until fewer than five remain keeps the visible window at five once
        // ShowObstacles adds the next group.
        while (visibleHamper.Count >= 5)
        {
            foreach (var item in visibleHamper[0])
            {
                item.gameObject.transform.position = Vector3.zero;
                item.gameObject.SetActive(false);
            }
            visibleHamper.RemoveAt(0);
        }

        ShowObstacles(tran.position + new Vector3(0, 0, 80));
    }

    /// <summary>
    /// 显示障碍物 随机数来选 障碍物生成 缓存ID的 声明一个新集合
    /// 1确认障碍物类型（ID）
    /// 2选择要显示的对象池
    /// 3显示
    /// </summary>
    public void ShowObstacles(Vector3 pos)
    {
        List<Hamper> hamper = new List<Hamper>();

        for (int i = 0; i < posz.Length; i++)
        {
            int max = 0;//统计一行最大障碍数
            int max_1 = 0;//统计第二种障碍最大数
            for (int j = 0; j < posx.Length; j++)
            {
                // Per row, max counts prefab-1 obstacles and max_1 counts the others. The two
                // kinds never share a row, and once two prefab-1 obstacles are placed the
                // remaining lanes are skipped.
                if (max > 1)
                {
                    continue;
                }

                // Each of the 12 slots is filled with a 30 percent chance.
                if (probability.Invoke(1, 30, UnityEngine.Random.Range(1, 101)))
                {
                    int randomIndex = UnityEngine.Random.Range(1, 101);
                    int index = 0;

                    // Both ends are inclusive and the first match wins. A second roll of 1–40
                    // picks prefab 1, 41–70 prefab 0 and 71–100 prefab 2, about 40, 30 and 30
                    // percent.
                    if (probability.Invoke(1, 40, randomIndex))
                    {
                        if (max_1 > 0)
                        {
                            continue;
                        }
                        index = 1;
                        max++;
                    }
                    else if (probability.Invoke(40, 70, randomIndex))
                    {
                        if (max > 0)
                        {
                            continue;
                        }

                        max_1++;
                        index = 0;
                    }
                    else if (probability.Invoke(70, 100, randomIndex))
                    {
                        if (max > 0)
                        {
                            continue;
                        }
                        index = 2;
                        max_1++;
                    }

                    // The first inactive instance of the chosen prefab is used; if all are active,
                    // the slot stays empty.
                    foreach (var item in hamperPools[props[index].name])
                    {
                        //获取未启用的对象
                        if (!item.gameObject.activeSelf)
                        {
                            // Slot positions are local to the pool. For pos (0, 0, 20), row 2 and
                            // lane 0, the obstacle lands at (-2.5, 0, 30).
                            item.gameObject.transform.localPosition = pos + new Vector3(posx[j], 0, posz[i]);
                            item.gameObject.SetActive(true);

                            //设置障碍物所在的列
                            item.Column = (InTheColumn)j;
                            //传输对象到新集合
                            hamper.Add(item);
                            break;
                        }
                    }
                }
            }
        }

        //添加到可视列表
        visibleHamper.Add(hamper);
    }
}
