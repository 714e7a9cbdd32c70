/*
 * Base component for a pooled obstacle that the hero can push, lift or break with a controller
 * swing. It records its lane and, through linecasts on the hamper layer, whichever obstacle stands
 * 2.5 units to either side. The movement coroutines step its local position one unit per fixed
 * update toward a target, and AutoRecycle returns it to GameManager.HamperPools. Subclasses start
 * these coroutines from Update while the hero operates on this object. OnCollisionEnter ends a
 * move on a fence or moves this and a colliding hamper1 apart. Hero.operation, Hero.hero.light and
 * MoveListener.currentProp are shared flags cleared when a move finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hamper : MonoBehaviour
{

    /// <summary>
    /// 障碍物所在列
    /// </summary>
    private InTheColumn column;

    /// <summary>
    /// 障碍物类型
    /// </summary>
    public HamperType HamperType;

    /// <summary>
    /// Holds the running horizontal move started by Hamper1 so OnCollisionEnter can stop it.
    /// </summary>
    public IEnumerator ator;

    /// <summary>
    /// 碰撞检测层级蒙板
    /// </summary>
    private int m_Mask;

    public GameObject m_RightGameObject;

    public GameObject m_LeftGameObject;

    /// <summary>
    /// 初始化使用射线检测的层级蒙板
    /// </summary>
    public void Awake()
    {
        m_Mask = LayerMask.GetMask("hamper");
    }

    /// <summary>
    /// 物品名称属性 设置之后并不能改变预制的名字
    /// </summary>
    public string Name { get { return name; } set { name = value; } }

    /// <summary>
    /// 设置障碍物所在的列
    /// </summary>
    public InTheColumn Column { get { return column; } set { column = value; } }

    /// <summary>
    /// 射线检测被当前物体所遮挡
    /// </summary>
    public void Detection()
    {
        // Each linecast runs from one unit below this object's centre to 2.5 units sideways and
        // 0.1 up, hitting only hamper-layer colliders. A hit stores that object as the neighbour;
        // a miss clears it.
        RaycastHit hit;
        //射线检测左侧 （存在障碍物）
        if (Physics.Linecast(gameObject.transform.position + new Vector3(0, -1, 0), gameObject.transform.position + new Vector3(-2.5f, 0.1f, 0), out hit, m_Mask))
        {
            m_LeftGameObject = hit.collider.gameObject;
            print("左边对象为"+ m_LeftGameObject.name);
            Debug.DrawLine(gameObject.transform.position + new Vector3(0, -1, 0), gameObject.transform.position + new Vector3(-2.5f, 0.1f, 0), Color.red, 10);
        }
        else
        {
            m_LeftGameObject = null;
        }

        RaycastHit hit2;
        //射线检测右侧 （存在障碍物）
        if (Physics.Linecast(gameObject.transform.position + new Vector3(0, -1, 0), gameObject.transform.position + new Vector3(2.5f, 0.1f, 0), out hit2, m_Mask))
        {
            m_RightGameObject = hit2.collider.gameObject;
            Debug.DrawLine(gameObject.transform.position + new Vector3(0, -1, 0), gameObject.transform.position + new Vector3(2.5f, 0.1f, 0), Color.red, 10);
        }
        else
        {
            m_RightGameObject = null;
        }
    }

    /// <summary>
    /// 模拟点击事件
    /// </summary>
    public void Click()
    {
        // Spawns a short-lived effect, releases the hero's operation flag and current prop, then
        // recycles with no delay, so AutoRecycle adds no fx.
        GameObject og = Instantiate(Resources.Load<GameObject>("Prefab/lightningMAX"));
        og.transform.position = transform.position + new Vector3(0,1,-0.5f);
        Destroy(og, 2);
        MoveListener.currentProp = null;
        Hero.operation = false;

        Hero.hero.light.SetActive(false);
        StartCoroutine(AutoRecycle(0));
    }

    /// <summary>
    /// 上浮自动移动协程
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public IEnumerator UPAutoMove(float target)
    {
        // One swing starts one move, however many frames it lasts.
        Hero.operation = false;
        Hero.hero.light.SetActive(true);
        while (true)
        {
            yield return new WaitForFixedUpdate();
            // MoveTowards moves at most one unit per fixed step and returns exactly the target
            // once within reach, so the equality check ends the loop. Going from y 0 to 3 takes
            // three steps.
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.MoveTowards(transform.localPosition.y, target, 1), transform.localPosition.z);
            if (transform.localPosition.y == target)
            {
                Hero.operation = false;
                Hero.hero.light.SetActive(false);
                MoveListener.currentProp = null;
                // A lifted obstacle is recycled as soon as it arrives.
                StartCoroutine(AutoRecycle(0));
                break;
            }
        }
    }

    /// <summary>
    /// 水平自动移动协程
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public IEnumerator HorizontalAutoMove(GameObject obj, float target)
    {
        // Moves another object rather than this one, and neither recycles it nor clears any shared
        // flag.
        while (true)
        {
            yield return new WaitForFixedUpdate();
            obj.transform.localPosition = new Vector3(Mathf.MoveTowards(obj.transform.localPosition.x, target, 1), obj.transform.localPosition.y, obj.transform.localPosition.z);
            if (obj.transform.localPosition.x == target)
            {
                print("自动移动完毕");
                break;
            }
        }
    }

    /// <summary>
    /// 水平自动移动协程
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public IEnumerator HorizontalAutoMove(float target)
    {
        Hero.operation = false;
        Hero.hero.light.SetActive(true);
        // Clamping keeps the target inside the three lanes. A push left from x -2.5 becomes a
        // target of -2.5 and ends at once.
        target = Mathf.Clamp(target, -2.5f, 2.5f);
        while (true)
        {
            // The step happens before the first yield, so the move begins in the frame
            // StartCoroutine is called. From x 0 to -2.5 the positions are -1, -2, -2.5.
            transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, target, 1), transform.localPosition.y, transform.localPosition.z);
            if (transform.localPosition.x == target)
            {
                Hero.hero.light.SetActive(false);
                Hero.operation = false;
                MoveListener.currentProp = null;
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 自动回收
    /// </summary>
    /// <param name="time">等待多少秒后回收</param>
    /// <returns></returns>
    public IEnumerator AutoRecycle(float time)
    {
        // Neighbour references are dropped at once so they do not outlive this object's time in
        // play.
        m_LeftGameObject = null;
        m_RightGameObject = null;
        yield return new WaitForSeconds(time);



        // Only delayed recycles, such as the 0.2-second one after a fence hit, spawn the fx. The
        // zero-delay calls from Click and UPAutoMove do not.
        if (time > 0)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/fx"));
            obj.transform.parent = transform.parent;
            obj.transform.localPosition = transform.localPosition + new Vector3(0, 0.5f, 0);
            Destroy(obj, 1);
        }

        //延时时间末尾调用回收对象方法


        GameManager.HamperPools.Recycle(transform);
    }

    /// <summary>
    /// 碰撞检测 角色检测到保镖的碰撞信号
    /// 角色检测左边是不是有栅栏障碍物   （角色所在位置左右2.5）
    ///                    如果小于当前障碍相对于全局的位置 就往左边推0左边物体
    ///                    否则推左边物体
    /// 角色检测右边是不是有栅栏障碍物   （角色所在位置左右2.5）
    ///                    如果大于当前障碍相对于全局的位置 就往右边推0右边物体
    ///                    否则推右边物体
    /// </summary>
    /// <param name="collision"></param>
    public void OnCollisionEnter(Collision collision)
    {
        //判断如果碰到栅栏结束自动移动
        if (collision.gameObject.tag == "fence")
        {
            StartCoroutine(AutoRecycle(0.2f));
        }

        //当碰到的物体不等于当前操作的物体 并且自生等于操作物体
        // 碰撞体物体名字为hamper1
        if (collision.gameObject != MoveListener.currentProp && gameObject == MoveListener.currentProp && collision.gameObject.name == "hamper1")
        {
            //如果碰到障碍物 会停止协程 自动移动
            StopCoroutine(ator);
            print("所在第" + column + "列");
            // Only columns One and Three react. For One, when this object has the smaller x, it
            // moves to 2.5 left of the hamper1 while the hamper1 moves 2.5 right; from -1 against
            // 0 they end at -2.5 and 2.5. Three mirrors this, and Two does nothing.
            switch (column)
            {
                //所在列 障碍物保镖左边 如果保镖的位置小于障碍物的位置移动到 左边2.5
                // right 左右向量
                //障碍物 的水平（左边） 到自动移动协程
                case InTheColumn.One:
                    if (transform.localPosition.x < collision.gameObject.transform.localPosition.x)
                    {
                        StartCoroutine(HorizontalAutoMove(collision.gameObject.transform.localPosition.x - 2.5f));

                        //障碍物的水平（左右）向量+5
                        StartCoroutine(HorizontalAutoMove(collision.gameObject, collision.gameObject.transform.localPosition.x + 2.5f));
                    }
                    break;
                //右边 如果所在位置比已有障碍物位置大 
                //保镖当前的值 右移动
                //障碍物 x-x2.5
                case InTheColumn.Three:
                    if (transform.localPosition.x > collision.gameObject.transform.localPosition.x)
                    {
                        StartCoroutine(HorizontalAutoMove(collision.gameObject.transform.localPosition.x + 2.5f));
                        StartCoroutine(HorizontalAutoMove(collision.gameObject, collision.gameObject.transform.localPosition.x - 2.5f));
                    }
                    break;
                default:
                    break;
            }
            // The hero's light goes off when the push ends in a collision.
            Hero.hero.light.SetActive(false);
        }
    }
}
