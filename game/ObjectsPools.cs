/*
 * Pre-instantiates inactive copies of each prefab, keyed by prefab name. Free copies are activated
 * to place items one at a time in a column, or in random rows across fixed X positions weighted by
 * OddsInts. visibleObj tracks active copies so Recycle and RecycleAll can deactivate them.
 * UpdataProp ties the pools to MoveListener: it clears objects behind the hero and fills rows 80
 * units ahead. When no inactive copy is left, a request places nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public  class ObjectsPools
{


    //对对象池统一管理
    //1创建一个字典把生成的不同对象的缓存数组放入字典   
    //2命名不同对象池缓存数组的key值
    //3需要多大的数组
    /// <summary>
    /// 当前场景中展示的对象
    /// </summary>
    public List<Transform> visibleObj = new List<Transform>();

    /// <summary>
    /// Set in the constructor to a half-open test: true when min is at most value and value is
    /// below max.
    /// </summary>
    public Probability probability;

    /// <summary>
    /// 对象池集合
    /// </summary>
    public Dictionary<string, Transform[]> pools = new Dictionary<string, Transform[]>();


    /// <summary>
    /// 矩阵
    /// </summary>
    Matrix matrix;

    /// <summary>
    /// 水平位置
    /// </summary>
    float[] posx;

    /// <summary>
    /// 需要缓存的对象
    /// </summary>
    GameObject[] props;

    /// <summary>
    /// 障碍物概率集合
    /// </summary>
    public int[] OddsInts;


    /// <summary>
    /// 设定障碍物产生概率
    /// </summary>
    /// <param name="oddsInts">障碍物对应产生概率</param>
    public ObjectsPools(GameObject[] props, int[] oddsInts,float[] posx)
    {

        // props, oddsInts and posx are kept as passed; OddsInts[i] is the weight of props[i], so
        // the two arrays must align.
        OddsInts = oddsInts;
        this.props = props;
        this.posx = posx;
        probability = (min, max, value) =>
        {
            
            if (value >= min && value < max)
            {
                return true;
            }
            else
            {
                return false;
            }
        };

    }

    /// <summary>
    /// 创建对象池
    /// </summary>
    /// <param name="matrix">the matrixt for objects</param>
    /// <param name="parent">the parent transform of objects</param>
    /// <param name="objNumbers">the count of objects</param>
    public void CreatePool(Matrix matrix, Transform parent = null, int objNumbers = 12)
    {
        this.matrix = matrix;


        //为每种对象创建objNumbers个对象，并添加到数组中，把数组添加到字典中，并命名
        for (int i = 0; i < props.Length; i++)
        {

            // Copies are named after their prefab so the pools key, ProbabilityC's returned name
            // and lookups all match. A repeated prefab name makes Dictionary.Add throw.
            Transform[] objs = new Transform[objNumbers];
            for (int j = 0; j < objNumbers; j++)
            {
                objs[j] = GameObject.Instantiate(props[i]).transform;
                objs[j].parent = parent;
                objs[j].name = props[i].name;
                objs[j].transform.localPosition = Vector3.zero;
                objs[j].gameObject.SetActive(false);
            }
            pools.Add(props[i].name, objs);
        }
    }

    /// <summary>
    /// 障碍物出现
    /// </summary>
    /// <param name="rawX">粗略水平值</param>
    /// <param name="rawZ">粗略深度值</param>
    /// <param name="x">行</param>
    public void ShowObstacles(float rawX, float rawZ, InTheColumn x, HamperType type)
    {
        try
        {
            if (type == HamperType.NULL)
            {
                return;
            }
            // HamperType minus 1 indexes props, so the enum order must match the props order. Any
            // exception, such as a missing key, is swallowed and nothing is shown.
            foreach (var item in pools[props[(int)type - 1].name])
            {
                if (!item.gameObject.activeSelf)//寻找一个为失活的障碍物
                {
                    item.gameObject.SetActive(true);//失活，显示当前障碍物
                    if (item.gameObject.tag.Contains("hamper"))//拿到道具障碍物物体
                        item.GetComponent<Hamper>().Column = x;//设置道具所处的列
                    // Example: rawX -2.5, matrix.X 2.5 and column 2 gives X 2.5.
                    item.position = new Vector3(rawX + (matrix.X * (int)x), 0, rawZ);//设置障碍物位置
                    visibleObj.Add(item);
                    break;
                }
            }
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// 障碍物出现的方法
    /// </summary>
    /// <param name="pos">初始的位置</param>
    /// <param name="row">总行数</param>
    /// <param name="distance">两行视觉上的距离</param>
    public void ShowObstacles(Vector3  pos, int row = 4, float distance = 5)
    {
        string s = string.Empty;                                             //判断时出现的障碍物
        for (int i = 0; i < row; i++)
        {
            int roadbarrier = 0;
            int row2_5 = 0;
            for (int j = 0; j < posx.Length; j++)
            {
                // Random.Range(1, 101) yields 1 to 100, and the band 1 to 29 holds 29 of those
                // values, so each cell spawns with a 29% chance.
                if (probability(1, 30, UnityEngine.Random.Range(1, 101)))//实现随机
                {
                    int random = UnityEngine.Random.Range(1, 101);
                    s = ProbabilityC(random);
                    // The counters are per row. The first kind placed in a row decides:
                    // "hamper1" never mixes with other kinds and stops at two.
                    if (s == string.Empty || roadbarrier == 2) continue;

                    //判断　单行道路障碍物出现的限制，障碍物最大只能重复出现两次
                    if (row2_5 > 0 && s == "hamper1") continue;
                    if (roadbarrier > 0 && s != "hamper1") continue;

                    if (s != "hamper1" && roadbarrier < 1)  row2_5++;
                    if (s == "hamper1") roadbarrier++;

                    for (int k = 0; k < pools[s].Length; k++)
                    {
                        if (!pools[s][k].gameObject.activeSelf)
                        {
                            // Rows are spaced by distance along Z; with the defaults, 4 rows sit
                            // at +0, +5, +10 and +15 from pos.
                            pools[s][k].localPosition = pos + new Vector3(posx[j], 0, i * distance);
                            pools[s][k].gameObject.SetActive(true);
                            visibleObj.Add(pools[s][k]);
                            break;
                        }
                    }

                }
            }
        }

    }

    /// <summary>
    /// 概率
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
	string ProbabilityC(int value)
    {
        // Weights form consecutive half-open bands. Example: OddsInts {30, 50, 20} maps 1 to 29 to
        // props[0], 30 to 79 to props[1] and 80 to 99 to props[2]. A value of 100, or any value
        // past the total, returns empty.
        int max = 0, min = 0;
        for (int i = 0; i < props.Length; i++)
        {
            max += OddsInts[i];
            min = max - OddsInts[i];
            if (probability(min,max,value))
            {
                return props[i].name;
            }
        }
        return string.Empty;
    }

    //回收对象
    public void Recycle(Transform tran)
    {
        tran.position = Vector3.zero;
        tran.gameObject.SetActive(false);
        visibleObj.Remove(tran);
    }

    //回收所有对象
    public void RecycleAll()
    {
        if (visibleObj.Count > 0)
        {
            // Removes the first entry and recurses once per remaining object, so the call depth
            // equals the number of visible objects.
            visibleObj[0].position = Vector3.zero;
            visibleObj[0].gameObject.SetActive(false);
            visibleObj.RemoveAt(0);
            if (visibleObj.Count > 0)
            {
                RecycleAll();
            }
        }

    }

    public void UpdataProp(Transform tran,int mask)
    {
        // Everything in the mask inside the sweep behind the hero is recycled, whether or not it
        // is in visibleObj; Remove does nothing for absent items.
        foreach (var item in MoveListener.Instance.ScopeTarget(new Vector3(0, Hero.hero.transform.position.y + 4, Hero.hero.transform.position.z - 17), mask))
        {
            Recycle(item);
        }
        ShowObstacles(tran.position + new Vector3(0, 0, 80));
    }

}
