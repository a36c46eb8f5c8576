/*
 * Loads the game's data tables. Each table is a TextAsset under Resources/Data named after its row
 * class and holding a DataArray of rows. initForeverTable loads them all, and getTable gives the
 * table of a row class with its rows in table order and a lookup by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataManage
{
    /// <summary>
    /// 一张数据表
    /// </summary>
    public class DataTable<T> where T : Data
    {
        /// <summary>
        /// 所有行，按表中顺序
        /// </summary>
        public List<T> table;
        private Dictionary<int, T> dataDic;

        public DataTable(T[] dataArray)
        {
            table = new List<T>(dataArray);
            dataDic = new Dictionary<int, T>();
            for (int i = 0; i < dataArray.Length; i++)
            {
                dataDic.Add(dataArray[i].id, dataArray[i]);
            }
        }

        public T getData(int id)
        {
            return dataDic[id];
        }
    }

    public static class Manage
    {
        private static Dictionary<Type, object> tableDic;

        /// <summary>
        /// 加载所有数据表
        /// </summary>
        public static void initForeverTable()
        {
            tableDic = new Dictionary<Type, object>();
            loadTable<ArenaLayoutData>();
            loadTable<CheckPointData>();
            loadTable<ParameterData>();
            loadTable<ShopData>();
            loadTable<LoginPackData>();
            loadTable<PackageData>();
            loadTable<TaskData>();
            loadTable<ItemData>();
        }

        private static void loadTable<T>() where T : Data
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
            DataArray<T> dataArray = JsonUtility.FromJson<DataArray<T>>(textAsset.text);
            tableDic.Add(typeof(T), new DataTable<T>(dataArray.dataArray));
        }

        public static DataTable<T> getTable<T>() where T : Data
        {
            return (DataTable<T>)tableDic[typeof(T)];
        }
    }
}
