using UnityEngine;

/// <summary>
/// 板块数据
/// </summary>
public class TerraceData  {

    /// <summary>
    /// ID
    /// </summary>
    public int tempId;

    /// <summary>
    /// 类型
    /// </summary>
    public int type;

    /// <summary>
    /// 左右偏移角度
    /// </summary>
    public int rotationY;

    /// <summary>
    /// 旋转速率
    /// </summary>
    public int speed;

    /// <summary>
    /// 摆动间距
    /// </summary>
    public int offsetAngle;

    public TerraceData (int[] dataArray) {
        tempId = dataArray [0] - 1;
        type = dataArray [1];
        rotationY = dataArray [2];
        speed = dataArray [3];
        offsetAngle = dataArray [4];
    }

}
