/*
 * Keeps six road segments spaced 30 units apart along z. RoadPos lays them out once, and each
 * UpdataRoad call moves the rearmost segment ahead of the rest, so the road keeps extending.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    public Transform[] Roads;
    // Use this for initialization
    public void Awake()
    {
        MoveListener.Instance._road = GameObject.Find("_road");
        Roads = new Transform[]{transform.Find("Road1"),transform.Find("Road2"),
            transform.Find("Road3"),transform.Find("Road4"),transform.Find("Road5"),transform.Find("Road6")};
    }

    //更新路面
   public void UpdataRoad()
    {
        // The last slot holds the rearmost segment, and with six segments it jumps 180 units, e.g.
        // from -30 to 150, just past the segment at 120.
        Roads[Roads.Length-1].transform.position += new Vector3(0,0,30*Roads.Length);
        Transform temp = Roads[Roads.Length - 1];
        Roads[Roads.Length - 1] = Roads[0];
        // Rotates [A,B,C,D,E,F] to [B,C,D,E,F,A], so the moved segment is the new front and the
        // old first segment becomes the rearmost.
        for (int i = 0; i < Roads.Length - 2; i++)
        {
            Roads[i] = Roads[i + 1];
        }
        Roads[Roads.Length - 2] = temp;
    }
    /// <summary>
    /// 标示路面的位置
    /// </summary>
    public void RoadPos()
    {
        for (int i = 0; i < Roads.Length; i++)
        {
            if (i==Roads.Length-1)
            {
                Roads[i].transform.position = new Vector3(0, 0,-30);
            }
            else
            {
                Roads[i].transform.position = new Vector3(0, 0, i * 30);
            }
        }
    }
}
