/*
 * Row classes for the game's data tables. Fields are filled by serialization, and packed strings
 * are split on ',' or ':' and parsed only when first read. Each parsed result is cached in a
 * private field and checked against null, 0 or empty to see whether parsing has happened. Some
 * getters draw a new random value on every read: a checkpoint parameter id, a signed vertical
 * interval, and a gift pack amount. GameManage reads ArenaLayoutData.parameterArray to collect
 * CheckPointData rows and uses the colour strings to tint materials.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable wrapper that holds one table's rows in an array.
/// </summary>
[Serializable]
public class DataArray<T> where T : Data
{
    public T[] dataArray;
}
[Serializable]
public class Data
{
    public int id;
    public string name = string.Empty;
}
/// <summary>
/// Describes one kind of building tier. GameManage repeats a row in its checkpoint dictionary until
/// the dictionary holds distribution entries.
/// </summary>
[Serializable]
public class CheckPointData : Data
{
    public string parameter = string.Empty;
    public int checkpoint;
    public int distribution;
    private int[] parameterArray;

    public string interval = string.Empty;
    private int _interval;
    private int[] intervalAry;

    /// <summary>
    /// Parses the comma list once, then returns a random entry on each read. For "4,7,9", every
    /// read gives 4, 7 or 9, because the integer Random.Range excludes its upper bound.
    /// </summary>
    public int parameterId
    {
        get
        {
            if (parameterArray == null)
            {
                string[] temporaryAry = parameter.Split(',');
                parameterArray = new int[temporaryAry.Length];
                for (int i = 0; i < parameterArray.Length; i++)
                {
                    parameterArray[i] = int.Parse(temporaryAry[i]);
                }
            }
            return parameterArray[UnityEngine.Random.Range(0, parameterArray.Length)];
        }
    }

    /// <summary>
    /// For "2,5", Random.Range(2,5) gives 2, 3 or 4, and a coin flip then makes it negative half
    /// the time. When interval is empty, no new value is drawn, and the previous _interval (0 at
    /// first) is returned, possibly with its sign flipped.
    /// </summary>
    public int yInterval
    {
        get
        {
            if (intervalAry == null && !string.IsNullOrEmpty(interval))
            {
                string[] temporaryAry = interval.Split(',');
                intervalAry = new int[2];
                intervalAry[0] = int.Parse(temporaryAry[0]);
                intervalAry[1] = int.Parse(temporaryAry[1]);
            }
            if (intervalAry != null)
            {
                _interval = UnityEngine.Random.Range(intervalAry[0], intervalAry[1]);
            }
            if (UnityEngine.Random.Range(0, 2).Equals(0))
            {
                _interval *= -1;
            }
          
            return _interval;
        }
    }
}
[Serializable]
public class ParameterData : Data
{
    public string parameter = string.Empty;
    private int[][] _terraceData;
    /// <summary>
    /// ':' separates rows and ',' separates the values in a row, so "1,2:3,4,5" becomes the jagged
    /// array [[1,2],[3,4,5]]. Rows may have different lengths.
    /// </summary>
    public int[][] TerraceDataAry
    {
        get
        {
            if (_terraceData == null)
            {
                string[] temporaryTerraceDataAry = parameter.Split(':');
                _terraceData = new int[temporaryTerraceDataAry.Length][];
                for (int i = 0; i < temporaryTerraceDataAry.Length; i++)
                {
                    string[] temporaryAry = temporaryTerraceDataAry[i].Split(',');
                    int[] ints = new int[temporaryAry.Length];
                    for (int j = 0; j < temporaryAry.Length; j++)
                    {
                        ints[j] = int.Parse(temporaryAry[j]);
                    }
                    _terraceData[i] = ints;
                }
            }
            return _terraceData;
        }
    }
}
[Serializable]
public class ArenaLayoutData : Data
{
    /// <summary>
    /// Points per obstacle in endless mode. Stage mode uses the arena level instead.
    /// </summary>
    public int fraction;
    public string parameter = string.Empty;
    private int[] _parameterArray;
    public int background;
    public string color = string.Empty; // 黑色:HDR12：HDR13
    private string _securityHDR = string.Empty;
    private string _obstacleHDR = string.Empty;
    private string _obstacleColor = string.Empty;
    /// <summary>
    /// The CheckPointData ids for this arena, in order. GameManage appends each one, with its
    /// repeats, to build the tier sequence.
    /// </summary>
    public int[] parameterArray
    {
        get
        {
            if (_parameterArray == null)
            {
                string[] temporaryAry = parameter.Split(',');
                _parameterArray = new int[temporaryAry.Length];
                for (int i = 0; i < temporaryAry.Length; i++)
                {
                    _parameterArray[i] = int.Parse(temporaryAry[i]);
                }
            }
            return _parameterArray;
        }
    }
    public string securityHDR
    {
        get
        {
            if (string.IsNullOrEmpty(_securityHDR))
            {
                jxColor();
            }
            return _securityHDR;
        }
    }
    public string obstacleHDR
    {
        get
        {
            if (string.IsNullOrEmpty(_obstacleHDR))
            {
                jxColor();
            }
            return _obstacleHDR;
        }
    }
    public string obstacleColor
    {
        get
        {
            if (string.IsNullOrEmpty(_obstacleColor))
            {
                jxColor();
            }
            return _obstacleColor;
        }
    }
    /// <summary>
    /// Splits color on ':' and fills all three cached strings at once. The first part is the
    /// obstacle colour, the second the obstacle HDR value and the third the safe-area HDR value,
    /// and each getter triggers this parse while its own field is still empty.
    /// </summary>
    private void jxColor()
    {
        string[] temporaryAry = color.Split(':');
        _obstacleColor = temporaryAry[0];
        _obstacleHDR = temporaryAry[1];
        _securityHDR = temporaryAry[2];
    }
}
[Serializable]
public class ShopData : Data
{
    /// <summary>
    /// 价格
    /// </summary>
    public string price = string.Empty;
    /// <summary>
    /// 道具:数量
    /// </summary>
    public string award = string.Empty;
    /// <summary>
    /// 类型{1:购买材料：2：购买钻石}
    /// </summary>
    public int type;
    /// <summary>
    /// Cached unit price; 0 means it has not been parsed yet.
    /// </summary>
    private float _itemPrice;
    public int resource;
    private int _awardId;
    private int _awardNum;
    /// <summary>
    /// 单价
    /// </summary>
    public float ItemPrice
    {
        get
        {
            if (_itemPrice == 0)
            {
                jxPrice();
            }
            return _itemPrice;
        }
    }
    
    /// <summary>
    /// A price of "-1" is stored as -1 without splitting. Otherwise the text after the first ':' is
    /// parsed as a float, so "x:4.99" gives 4.99.
    /// </summary>
    private void jxPrice()
    {
        if (price == "-1")
        {
            _itemPrice = -1;
            return;
        }

        string[] temporaryAry = price.Split(':');
        _itemPrice = float.Parse(temporaryAry[1]);
    }
    /// <summary>
    /// 奖励物品ID
    /// </summary>
    public int awardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }
            return _awardId;
        }
    }
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int awardNum
    {
        get
        {
            if (_awardNum == 0)
            {
                jxAward();
            }
            return _awardNum;
        }
    }
    /// <summary>
    /// 解析奖励
    /// </summary>
    private void jxAward()
    {
        // award is "itemId:count"; both parts are parsed together and fill both caches.
        string[] temporaryAry = award.Split(':');
        _awardId = int.Parse(temporaryAry[0]);
        _awardNum = int.Parse(temporaryAry[1]);
    }
}
[Serializable]
public class LoginPackData : Data
{
    public int waitTime;
    public string award = string.Empty;
    private int _awardId;
    private int _awardNum;
    public int AwardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }
            return _awardId;
        }
    }
    public int AwardNum
    {
        get
        {
            if (_awardNum == 0)
            {
                jxAward();
            }
            return _awardNum;
        }
    }
    private void jxAward()
    {
        string[] temporaryAry = award.Split(':');
        _awardId = int.Parse(temporaryAry[0]);
        _awardNum = int.Parse(temporaryAry[1]);
    }
}

[Serializable]
public class PackageData : Data
{
    //免费礼包等待时间
    public int waitTime;
    // 礼包内容
    public string award = string.Empty;
    // 道具id
    private int _awardId;
    // 随机奖励数量
    private int[] awardNumClamp;
    public int AwardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }
            return _awardId;
        }
    }
    /// <summary>
    /// A new random amount is drawn on every read, so callers should read it once per grant.
    /// </summary>
    public int AwardNum
    {
        get
        {
            if (awardNumClamp == null)
            {
                jxAward();
            }
            return UnityEngine.Random.Range(awardNumClamp[0], awardNumClamp[1]);
        }
    }
    /// <summary>
    /// 解析奖励
    /// </summary>
    private void jxAward()
    {
        // award is "itemId:min:max". Adding 1 to max makes the upper bound of the integer
        // Random.Range inclusive, so "5:10:20" yields 10 through 20.
        string[] temporaryAry = award.Split(':');
        _awardId = int.Parse(temporaryAry[0]);
        awardNumClamp = new int[2];
        awardNumClamp[0] = int.Parse(temporaryAry[1]);
        awardNumClamp[1] = int.Parse(temporaryAry[2])+1;
    }
}

[Serializable]
public class TaskData : Data
{
    /// <summary>
    /// 类型[ 1: 每日金币 2: 通行证 ]
    /// </summary>
    public int type;
    /// <summary>
    /// 玩家选择该礼包的难度{每日可以选择3个难度的礼包，通行证可以不筛选难度}
    /// </summary>
    public int param;
    /// <summary>
    /// 奖励
    /// </summary>
    public string award = string.Empty;
    private int _awardId;
    private int _awardNum;
    public int AwardId
    {
        get
        {
            if (_awardId == 0)
            {
                jxAward();
            }
            return _awardId;
        }
    }
    public int AwardNum
    {
        get
        {
            if (_awardNum == 0)
            {
                jxAward();
            }
            return _awardNum;
        }
    }
    /// <summary>
    /// Parses "itemId:count" into both caches at once.
    /// </summary>
    private void jxAward()
    {
        string[] temporaryAry = award.Split(':');
        _awardId = int.Parse(temporaryAry[0]);
        _awardNum = int.Parse(temporaryAry[1]);
    }
}

[Serializable]
public class ItemData : Data
{
    public int type;
    public int remark;
    public string color = string.Empty;
    public int resource;
}
