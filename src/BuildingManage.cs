/*
 * Pools Building objects behind the BaseManage singleton. createBuilding reuses a parked building
 * or instantiates the Building/Building prefab, and doBuildingDie deactivates and parks one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑管理
/// </summary>
public class BuildingManage : BaseManage<BuildingManage> {

    private GameObject buildingPrefabs;

    /// <summary>
    /// 回收站列队
    /// </summary>
    private Queue<Building> buildCemetery;

    private BuildingManage () {
        buildCemetery = new Queue<Building>();
    }

    /// <summary>
    /// 创建建筑
    /// </summary>
    public Building createBuilding () {

        Building building = null;
        //回收站列队
        if (buildCemetery.Count > 0) {
            building = buildCemetery.Dequeue();
        } else {
            // The prefab is loaded from Resources on first need and then cached. Buildings come
            // back without being activated here; initBuilding activates them.
            if(buildingPrefabs == null) {
                buildingPrefabs = Resources.Load<GameObject>("Building/Building");
            }
            GameObject vGameObject = GameObject.Instantiate (buildingPrefabs);
            building = vGameObject.GetComponent<Building> ();
        }


        return building;
    }



    /// <summary>
    /// 销毁Building
    /// </summary>
    /// <param name="building"></param>
    public void doBuildingDie (Building building) {
        // The Contains check keeps a building from being queued twice, which would hand the same
        // object to two callers.
        if (!buildCemetery.Contains(building)) {
            building.gameObject.SetActive(false);
            buildCemetery.Enqueue(building);
        }
    }
}
