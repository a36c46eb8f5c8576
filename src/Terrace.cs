/*
 * A platform segment that either swings about its local Y axis or, once dropped, falls away under
 * simulated gravity. init configures it from TerraceData and its type. The two-argument
 * destroyTerrace starts a one-second fall that FixedUpdate animates, after which the platform goes
 * back to the TerraceManage pool and the callback runs. The one-argument destroyTerrace returns it
 * to the pool at once.
 */
using System;
using UnityEngine;

public class Terrace: MonoBehaviour {

    [SerializeField,Tooltip("模型渲染组件")]
    private MeshRenderer meshRenderer;

    [SerializeField,Tooltip("网格碰撞器")]
    private MeshCollider meshCollider;

    /// <summary>
    /// 板块类型
    /// </summary>
    private TerraceType _terraceType;
    public TerraceType terraceType => _terraceType;

    /// <summary>
    /// 模板Id
    /// </summary>
    private int _tempId;
    public int tempId => _tempId;


    /// <summary>
    /// 左右旋转最大角度
    /// </summary>
    private int maxOffsetAngle;
    /// <summary>
    /// 左右旋转最小角度
    /// </summary>
    private int minOffsetAngle;
    /// <summary>
    /// 当前板块角度
    /// </summary>
    private float currentlocalAngle;

    /// <summary>
    /// 是否允许旋转
    /// </summary>
    private bool isCanRotate;
    /// <summary>
    /// 摆动方向
    /// </summary>
    private bool rotateDir;
    /// <summary>
    /// 旋转速度
    /// </summary>
    private float rotateSpeed;

    #region 板块下落的数据
    /// <summary>
    /// 下落速度
    /// </summary>
    private Vector3 moveSpeed;
    /// <summary>
    /// Forward push while falling: the starting velocity is the platform's forward direction tilted
    /// by angle about X, times this value.
    /// </summary>
    private float power = 2f;
    private float gravity = -5f;
    /// <summary>
    /// Accumulates fall time, so the gravity velocity grows as gravity times elapsed time.
    /// </summary>
    private float dTime;
    private Vector3 gritySpeed = Vector3.zero;
    /// <summary>
    /// 倾斜角度
    /// </summary>
    private float angle;
    private float endAngle;
    /// <summary>
    /// 下落剩余时间
    /// </summary>
    private float dropDownTime;
    private Action dropDownCallBack;
    #endregion


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public void init (TerraceType _terraceType, TerraceData data) {
        _tempId = data.tempId;
        this._terraceType = _terraceType;

        //设置材質
        meshRenderer.sharedMaterial = BaseManage<TerraceMaterialManage>.Manage.getMaterial (_terraceType);
        //设置缩放值
        if (terraceType.Equals(TerraceType.Security)) {
            // Obstacles are drawn slightly larger than safe platforms.
            transform.localScale = new Vector3(1f, 0.5f, 1f);
        } else {
            transform.localScale = new Vector3(1.06f, 0.55f, 1.05f);
        }
        //设置偏移量   移动停止
        currentlocalAngle = data.rotationY;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = new Vector3 (0f, currentlocalAngle, 0f);

        //设置旋转速度
        rotateSpeed = data.speed;
        // A speed of 0 leaves the platform still. Otherwise it swings between rotationY minus and
        // plus offsetAngle, so 90 with an offset of 20 gives 70 to 110.
        isCanRotate = data.speed > 0;
        if (data.speed > 0) {
            //设置旋转角度
            maxOffsetAngle = data.rotationY + data.offsetAngle;
            minOffsetAngle = data.rotationY - data.offsetAngle;
        }
        // Pooled platforms return as triggers from their last fall, so the collider is made solid
        // again here.
        meshCollider.isTrigger = false;

    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void destroyTerrace () {
        BaseManage<TerraceManage>.Manage.doBarrierDie (this);
    }

    /// <summary>
    /// 下落
    /// </summary>
    public void destroyTerrace (Action actionCallBack,bool isChangeColor) {
        if(isChangeColor) {
            meshRenderer.sharedMaterial = BaseManage<TerraceMaterialManage>.Manage.getMaterial(TerraceType.Smashed);
        }
        transform.SetParent (SingleClass<GameManage>.Interface.terraceCemetery);
        // The falling platform is reparented to the shared terrace cemetery and made a trigger, so
        // it no longer blocks the ball.
        meshCollider.isTrigger = true;
        dropDownCallBack = actionCallBack;
        moveSpeed = Quaternion.Euler(new Vector3 (angle, 0f, 0f)) * transform.forward * power;
        transform.eulerAngles = new Vector3 (angle, transform.eulerAngles.y, transform.eulerAngles.z);
        // Integer Random.Range excludes its upper bound, so the final tilt is -45 to -89 degrees.
        endAngle = -UnityEngine.Random.Range(45, 90);
        dTime = 0;
        // A nonzero dropDownTime marks the platform as falling, and the fall lasts one second of
        // real time regardless of the time scale.
        dropDownTime = Time.realtimeSinceStartup + 1;
    }



    private void FixedUpdate () {
        if (dropDownTime > 0f) {
            //下落
            //重力速度
            gritySpeed.y = gravity * (dTime += Time.fixedDeltaTime);
            transform.position += (moveSpeed + gritySpeed) * Time.fixedDeltaTime;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(endAngle, transform.localEulerAngles.y, 0), Time.deltaTime * 1);
            //销毁
            if (dropDownTime < Time.realtimeSinceStartup) {
                dropDownTime = 0;
                destroyTerrace ();
                //通知下降结束
                if (dropDownCallBack != null) {
                    dropDownCallBack.Invoke ();
                }
            }
        } else if (isCanRotate) {
            //左右旋转
            if (currentlocalAngle < minOffsetAngle) {
                // The direction flips only after the angle passes a bound, so it can overshoot by
                // one step.
                rotateDir = true;
            }
            
            if (currentlocalAngle > maxOffsetAngle) {
                    rotateDir = false;

                }
            
            // Speed is 30 degrees per second per unit of rotateSpeed, so a speed of 2 swings at 60
            // degrees per second. A fresh instance starts with rotateDir false and swings toward
            // the minimum first.
            if (rotateDir) {
                currentlocalAngle += 30f * Time.fixedDeltaTime * rotateSpeed;
            } else {
                currentlocalAngle -= 30f * Time.fixedDeltaTime * rotateSpeed;
            }

            transform.localEulerAngles = new Vector3 (0f, currentlocalAngle, 0f);
        }
    }


}
