/*
 * Builds and tears down one floor of platforms. initBuilding places the floor by its level,
 * rotates it, and creates one pooled platform per entry in the level's parameter table, keeping
 * them in a queue. When the ball passes, onThroughCheckPoint broadcasts the combo, asks for the
 * next checkpoint and drops every queued platform. The drop callbacks count the platforms down
 * and, at zero, report the level to the survive-mode bookkeeping. destroyBuilding returns leftover
 * platforms and the building itself to their pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一栋建筑
/// </summary>
public class Building : MonoBehaviour {

    [SerializeField,Tooltip("圆环")]
    private Transform annulus;
    [SerializeField,Tooltip("通过关卡触发器")]
    private BoxCollider boxCollider;


    private Queue<Terrace> terraceQue;

    /// <summary>
    /// 当前关卡的板块数量
    /// </summary>
    private int remainTerrace;


    private bool _endLevel;
    /// <summary>
    /// 是否为最后一关
    /// </summary>
    public bool EndLevel => _endLevel; 


    private int level;


    private void Awake () {
        terraceQue = new Queue<Terrace>();
    }


    /// <summary>
    /// 初始化当前关卡建筑
    /// </summary>
    /// <param name="cpData">当前检查点数据</param>
    /// <param name="level">当前关卡等级</param>
    /// <param name="endLevel">最后一关</param>
    public void initBuilding (CheckPointData cpData ,int level, bool endLevel = false) {
        this.level = level;

        //获取生成方式参数
        ParameterData parameterData = DataManage.Manage.getTable<ParameterData>().getData(cpData.parameterId);
        //重命名
        gameObject.name = level + string.Empty;
        //位置设置
        float yPos = SingleClass<GameManage>.Interface.ballFallingPosY + -(level - 1) * 1.4f;
        // Each level sits 1.4 units below the previous one, starting at ballFallingPosY for level
        // 1, so level 3 sits 2.8 below it.
        transform.localPosition = new Vector3(0f, yPos, 0f);
        //旋转设置
        transform.localEulerAngles = new Vector3 (0f, cpData.yInterval, 0f);
        //设置条件
        remainTerrace = parameterData.TerraceDataAry.Length;
        //循环创建板块
        for (int i = 0; i < parameterData.TerraceDataAry.Length; i++) {
            // remainTerrace is reset to the table length before the platforms are created, and the
            // drop callbacks count it back down to 0.
            createTerrace (parameterData.TerraceDataAry [i]);
        }

        _endLevel = endLevel;

        // Re-enabling the pass trigger matters for pooled buildings, whose trigger was turned off
        // by their last pass.
        boxCollider.enabled = true;
        gameObject.SetActive (true);
    }

    /// <summary>
    /// 通过小球对应参数板块数据创建
    /// </summary>
    /// <param name="intArray">板块数据</param>
    private void createTerrace (int[] intArray) {
        //获取对应板块数据
        TerraceData data = new TerraceData (intArray);
        // Any type value other than Obstacle is treated as Security.
        TerraceType type = data.type == (int) TerraceType.Obstacle ? TerraceType.Obstacle : TerraceType.Security;
        //创建板块
        Terrace terrace = BaseManage<TerraceManage>.Manage.createTerrace (type, data.tempId);
        terrace.transform.SetParent (annulus, false);
        //初始化板块
        terrace.init (type, data);
        terraceQue.Enqueue(terrace);
    }

    /// <summary>
    /// 通过关卡
    /// </summary>
    public void onThroughCheckPoint (int consecutive, bool isChangeColor = false) {
        //触发关卡事件，通知当前小球连击
        BaseManage<EventManage>.Manage.InvokeEvent (EventKey.ThroughCheckPoint, consecutive);

        // The end-level building keeps its platforms and trigger; every other building requests a
        // new checkpoint and drops its platforms.
        if (!EndLevel) {
            needCreateCheckPoint ();
            destroyTheTerrace (terraceQue, isChangeColor);
        }

    }

    /// <summary>
    /// 通过"关卡"触发器，生成检查点
    /// </summary>
    private void needCreateCheckPoint () {
        BaseManage<EventManage>.Manage.InvokeEvent (EventKey.CreateCheckPoint, null);
        // Disabling the trigger keeps one building from requesting more than one checkpoint per
        // init.
        boxCollider.enabled = false;
    }

    /// <summary>
    /// 销毁板块
    /// </summary>
    private void destroyTheTerrace (Queue<Terrace> que, bool isChangeColor) {
        // The recursion dequeues one platform per call until the queue is empty. Every queued
        // platform therefore starts falling in this same call, and the depth equals the platform
        // count.
        if (que.Count > 0) {
            //出队
            Terrace terrace = que.Dequeue ();
            //销毁
            terrace.destroyTerrace (() => {
                remainTerrace--;
                //当生存模式下，xx关，此关卡里所有的板块都被销毁时，从生存模式结算列表中移除当前楼层
                if (remainTerrace <= 0 && SingleClass<GameManage>.Interface.surviveBuildingDic.ContainsKey (level)) {
                    SingleClass<GameManage>.Interface.clearingBuildingOnSurviveDic (level, true);
                }
            }, isChangeColor);
            //递归
            destroyTheTerrace (que, isChangeColor);
        }
    }

    /// <summary>
    /// 销毁建筑
    /// </summary>
    public void destroyBuilding () {
        clearingTerrace ();
        BaseManage<BuildingManage>.Manage.doBuildingDie (this);
    }

    /// <summary>
    /// 清空板块
    /// </summary>
    public void clearingTerrace () {
        // Platforms still queued go straight back to the pool, without falling or callbacks. After
        // a pass the queue is already empty, so nothing happens.
        for (int i = 0; i < remainTerrace; i++) {
            if(terraceQue.Count > 0) {
                Terrace terrace = terraceQue.Dequeue();
                terrace.destroyTerrace();
            }
        }
    }
}
