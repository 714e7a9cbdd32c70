/*
 * Loads a level's prop table from a Resources text asset into a jagged int array, with one row per
 * line and one entry per comma-separated value.
 */
using UnityEngine;

public class TxtData
{
    private string dataPath;
    public int[][] Data;

    public TxtData(string levelName)
    {
        dataPath = "LevelData/" + levelName;
        ReadData();
    }

    /// <summary>
    /// 读取场景道具信息
    /// </summary>
    private void ReadData()
    {

        TextAsset asset = Resources.Load<TextAsset>(dataPath);
        try
        {
            string[] datas = asset.text.Trim().Split('\n');
            Data = new int[datas.Length][];
            for (int i = 0; i < datas.Length; i++)
            {
                string[] _level = datas[i].Split(',');
                Data[i] = new int[_level.Length];
                for (int j = 0; j < _level.Length; j++)
                {
                    // A trailing carriage return passes int.Parse as whitespace. An empty or
                    // non-numeric field, or a missing asset, throws and leaves Data null.
                    Data[i][j] = int.Parse(_level[j]);
                }
            }
        }
        catch (System.Exception)
        {
            Debug.Log("场景数据文件不存在");
            Data = null;
        }
    }
}
