/*
 * Drives the player ball through a state machine held in CurrentBallState, whose setter performs
 * each state's side effects: physics mode, particles, sounds and events. Trigger callbacks decide
 * whether a touched platform bounces the ball, kills it, is smashed through or promotes the level.
 * They also count a combo that feeds the fall speed and, in endless mode, an energy meter.
 * FixedUpdate caps or forces the fall speed on each physics step and derives the rapid-drop flag
 * from it. Other systems reach it through events and the public init, doFreeFall and onHall calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallManage : MonoBehaviour {
    [SerializeField,Tooltip("刚体")]
    private Rigidbody rb;
    [SerializeField, Tooltip("动画")]
    private Animation anim;
    [SerializeField, Tooltip("蓄力效果")]
    private ParticleSystem baofaParticle;
    [SerializeField, Tooltip("超级特效")]
    private GameObject superParticle;
    [SerializeField, Tooltip("小球模型父物体")]
    private Transform ballParent;
    [SerializeField, Tooltip("小球破碎")]
    private GameObject broken;


    private Ball ball;
    /// <summary>
    /// 小球的字典
    /// </summary>
    private Dictionary<int, Ball> ballDic;

    /// <summary>
    /// 连击数
    /// </summary>
    private int consecutive;

    /// <summary>
    /// 正在反弹中
    /// </summary>
    private bool isJumpIng;
    /// <summary>
    /// 当前正在碰撞的板块
    /// </summary>
    private Terrace colliderTerrace;
    /// <summary>
    /// 当前所在的建筑
    /// </summary>
    private Building currentBuilding;

    /// <summary>
    /// 当前能量
    /// </summary>
    private int _energy;
    private int energy {
        get {
            return _energy;
        }
        set {
            _energy = value;
            // Every assignment broadcasts the fill ratio as a float, so 10 of 20 sends 0.5.
            // Reaching 20 switches to the invincible state, and resetting to 0 broadcasts 0.
            float safeValue = _energy / energyMax;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange, safeValue);
            if(_energy >= energyMax) {
                CurrentBallState = BallState.InvincibleState;
            }
        }
    }

    /// <summary>
    /// 能量条最大值
    /// </summary>
    private float energyMax = 20;

    /// <summary>
    /// 能量持续时间
    /// </summary>
    private float consumeTime = 2;

    private BallState _currentBallState;
    /// <summary>
    /// Each assignment reruns its case's side effects even if the state is unchanged, so assigning
    /// InvincibleState twice would start a second energy coroutine.
    /// </summary>
    private BallState CurrentBallState {
        get {
            return _currentBallState;
        }
        set {
            _currentBallState = value;
            switch (value) {
                //当能量条没有到最大值时
                case BallState.Normalcy:
                    rb.isKinematic = false;
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, false);
                    break;
                //能量条到达最大值，小球开始消耗能量
                case BallState.InvincibleState:
                    StartCoroutine(consumeEnergy());
                    break;
                //角色死亡后小球停止
                case BallState.Die:
                    // Death freezes physics, swaps the model for the broken pieces and stops the
                    // game. It then schedules doDie one second later, which raises PlayDie and
                    // restores the model.
                    rb.isKinematic = true;
                    broken.SetActive(true);
                    ballParent.gameObject.SetActive(false);
                    SoundManager.Manage.playEffectById((int)SoundClip.Die);
                    SingleClass<GameManage>.Interface.doGameStop();
                    Invoke("doDie", 1);
                    break;
                case BallState.Promoted:
                    // Promotion stops motion. IsRapidDrop is cleared after the state is already
                    // Promoted, so its setter also hides the rapid-drop particle and tail before
                    // the ball is lifted 0.2 units and the promotion event is raised.
                    rb.velocity = Vector3.zero;
                    IsRapidDrop = false;
                    rb.isKinematic = true;
                    transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameArenaBePromoted, null);
                    break;
                case BallState.FreeFall:
                    // Free fall clears energy, which broadcasts 0, and hands the ball back to
                    // physics; the next trigger entry returns it to Normalcy.
                    energy = 0;
                    rb.isKinematic = false;
                    StartCoroutine(onFreeFall());
                    break;
            }
        }
    }

    private void Awake () {
        
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayChangeSkin, setBallSkin);

        // The skin handler expects a boxed int id as its payload, and the current skin is applied
        // right away so a model exists before physics runs.
        setBallSkin(User.Mange.UseSkin);
    }

    /// <summary>
    /// 能量条激活后的运动
    /// </summary>
    private IEnumerator consumeEnergy () {
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, true);
        baofaParticle.gameObject.SetActive(true);

        //当蓄力效果还在上升过程中
        while (Time.timeScale != 1) {
            baofaParticle.Simulate(Time.unscaledDeltaTime, true, false);
            yield return new WaitForEndOfFrame();
        }
        //小球蓄力已完成
        baofaParticle.gameObject.SetActive(false);
        SoundManager.Manage.playEffectById((int)SoundClip.Skill);
        //修改能量进度条
        float timer = consumeTime;
        // The two-second countdown runs on scaled time and broadcasts the remaining fraction, such
        // as 0.75 after half a second, so the bar drains from full. The last value can dip
        // slightly below 0.
        while (timer > 0) {
            //持续时间
            timer -= Time.deltaTime;
            float specificValue = timer / consumeTime;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange,specificValue);
            //继续循环
            yield return new WaitForEndOfFrame();
        }
        // Energy is cleared before returning to Normalcy, which restores non-kinematic physics and
        // raises PlayStateChange with false.
        energy = 0;
        CurrentBallState = BallState.Normalcy;
    }

    /// <summary>
    /// 判断是否是快速移动
    /// </summary>
    private bool IsRapidDrop {
        // The particle and tail are toggled only in Normalcy, InvincibleState or Promoted, while
        // PlayRapidDrop is raised in every state. FixedUpdate writes this property on each physics
        // step.
        set {
            _isRapidDrop = value;
            if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState) || CurrentBallState.Equals(BallState.Promoted)) {
                superParticle.SetActive(_isRapidDrop);
                ball.tailSetActive(_isRapidDrop);
            }
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRapidDrop, _isRapidDrop);
        }
    }
    private bool _isRapidDrop;


    /// <summary>
    /// 开始自由落体
    /// </summary>
    public void doFreeFall () {
        CurrentBallState = BallState.FreeFall;
    }

    /// <summary>
    /// 自由落体
    /// </summary>
    /// <returns></returns>
    private IEnumerator onFreeFall () {
        // The state is already FreeFall here, so this only raises PlayRapidDrop with true and
        // leaves the particle and tail unchanged. PlayFreeFallEnd follows one second later.
        IsRapidDrop = true;
        //约定摩擦时间为1秒
        yield return new WaitForSeconds(1f);
        BaseManage<EventManage>.Manage.InvokeEvent (EventKey.PlayFreeFallEnd, null);
    }

    /// <summary>
    /// 小球落地
    /// </summary>
    public void onHall () {
        // Landing snaps the ball to height 0 and hands it back to the physics engine.
        rb.transform.position = new Vector3 (rb.transform.position.x, 0, rb.transform.position.z);
        rb.isKinematic = false;
    }

    /// <summary>
    /// 小球初始化
    /// </summary>
    public void init () {
        //重置连击数
        consecutive = 0;
        //允许小球反弹
        isJumpIng = false;
        //清空上一帧板块，有下列用
        colliderTerrace = null;
        //小球状态归位
        CurrentBallState = BallState.Normalcy;
    }

    /// <summary>
    /// Any trigger entry ends free fall first, so the same entry is then handled as a normal
    /// contact. While a bounce is in progress, contacts are ignored until OnTriggerExit leaves the
    /// platform that started it.
    /// </summary>
    private void OnTriggerEnter (Collider collider) {

        //当小球处于自由落体状态
        if (CurrentBallState.Equals (BallState.FreeFall)) {
            //恢复正常状态
            CurrentBallState = BallState.Normalcy;
        }

        //只有当小球处于正常状态时，才可以碰撞
        if (CurrentBallState.Equals (BallState.Normalcy) || CurrentBallState.Equals (BallState.InvincibleState)) {
            //小球正在弹跳中，无法碰撞
            if (isJumpIng) {
                return;
            }

            currentBuilding = collider.GetComponentInParent<Building>();
            if (collider.CompareTag("Terrace")) {
                // A platform outside any Building is ignored, and a platform on the end-level
                // building promotes the ball instead of bouncing it.
                if (currentBuilding == null) {
                    return;
                }
                //且到达最后一关时，游戏胜利
                if (currentBuilding.EndLevel) {
                    CurrentBallState = BallState.Promoted;
                    return;
                }
                //当小球处于正常状态下
                if (CurrentBallState.Equals(BallState.Normalcy)) {
                    Terrace terrace = collider.transform.GetComponentInParent<Terrace>();
                    //当连击数达到3，指定板块粉碎
                    if (consecutive >= 3) {
                        SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                        onColliderTerrace(terrace);
                        currentBuilding.onThroughCheckPoint(consecutive, true);
                    }
                    //当碰撞到障碍物板块，角色死亡
                    else if (terrace.terraceType.Equals(TerraceType.Obstacle)) {
                        Debug.Log("角色死亡");
                        CurrentBallState = BallState.Die;
                    } else if (currentBuilding != null) {
                        onColliderTerrace(terrace);
                    }
                } else {
                    // In the invincible state platforms never bounce or kill the ball; each one
                    // raises the combo and drops the building's platforms recolored.
                    SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                    consecutive++;
                    currentBuilding.onThroughCheckPoint(consecutive, true);
                }
            } else if(collider.CompareTag("PassCollider")) {
                if (CurrentBallState.Equals(BallState.Normalcy)) {
                    SoundManager.Manage.playEffectById((int)SoundClip.BreakUp);
                } else {
                    SoundManager.Manage.playEffectById((int)SoundClip.Thump);
                }
                consecutive++;
                currentBuilding.onThroughCheckPoint(consecutive, false);
                // Energy builds only in endless mode and only in Normalcy, so passes made while
                // invincible do not refill the meter. The twentieth pass switches to
                // InvincibleState through the energy setter.
                if (SingleClass<GameManage>.Interface.CurrentArenaType.Equals(ArenaType.EndlessMode)) {
                    if (CurrentBallState.Equals(BallState.Normalcy)) {
                        energy++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 当小球碰撞到板块时，记录此板块，并开启反弹行为
    /// </summary>
    /// <param name="terrace"></param>
    private void onColliderTerrace(Terrace terrace) {
        // Starting a bounce locks out further contacts and remembers this platform, so only
        // leaving that same platform unlocks them. The upward velocity is along the ball's own up
        // axis at 4.5, and the combo restarts at 0.
        isJumpIng = true;
        colliderTerrace = terrace;
        showImpactEffect(transform.position);
        rb.velocity = transform.up * 4.5f;
        anim.Play();
        consecutive = 0;
        SoundManager.Manage.playEffectById((int)SoundClip.Hit);
    }

    /// <summary>
    /// 离开"关卡"或“板块”时触发
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerExit (Collider collider) {
        // Exits count only in Normalcy or InvincibleState, and only for the platform recorded by
        // the last bounce.
        if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState)) {
            if (collider.CompareTag("Terrace")) {
                Terrace terrace = collider.GetComponentInParent<Terrace>();
                if (terrace.Equals (colliderTerrace)) {
                    //允许连续碰撞
                    isJumpIng = false;
                }
            }
        }
    }

    /// <summary>
    /// 死亡动作
    /// </summary>
    private void doDie () {
        // Runs through Invoke one second after death. It sends the building where the ball died
        // with PlayDie and restores the intact model.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayDie, currentBuilding);
        broken.SetActive(false);
        ballParent.gameObject.SetActive(true);
    }

    /// <summary>
    /// 碰撞粒子效果的位置
    /// </summary>
    /// <param name="vec"></param>
    private void showImpactEffect(Vector3 vec) {
        ball.playBottomAnim();
        // The pooled effect is deactivated before it is moved and reactivated afterward, so one
        // still showing is re-enabled at the new spot 0.4 units below the ball.
        GameObject impactEffect = BaseManage<ImpactEffectManage>.Manage.getImpactEffect(1);
        impactEffect.SetActive(false);
        vec.y -= 0.4f;
        impactEffect.transform.position = vec;
        impactEffect.SetActive(true);
    }

    /// <summary>
    /// Vertical speed is forced to -8 while invincible and to -6 at a combo of 3 or more. Otherwise
    /// only downward speed is limited, so a 4.5 bounce is kept and -7 becomes -5. Because the clamp
    /// keeps ordinary speeds at -5 or above, rapid drop is true only in the two forced cases.
    /// </summary>
    private void FixedUpdate () {
        if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState)) {
            //刚体速度
            Vector3 vc = rb.velocity;
            //无敌状态下的速度
            if (CurrentBallState.Equals(BallState.InvincibleState)) {
                vc.y = -8f;
            }
            //当连击数大于等于3时小球加速下坠
            else if (consecutive >= 3) {
                vc.y = -6f;
            }
            //下落速度不超过-5
            else {
                vc.y = Mathf.Max(-5f, vc.y);
            }

            rb.velocity = vc;
            IsRapidDrop = vc.y <= -6f;
        }
    }

    /// <summary>
    /// 设置小球皮肤
    /// </summary>
    private void setBallSkin (object obj) {
        // The payload must be a boxed int skin id; every cached model is hidden before the chosen
        // one is shown.
        int vInt = (int)obj;
        //创建小球的字典
        if (ballDic == null) {
            ballDic = new Dictionary<int, Ball>();
        }
        //隐藏整个字典
        foreach (KeyValuePair<int, Ball> vkp in ballDic) {
            vkp.Value.gameObject.SetActive(false);
        }

        // A missing id is loaded once from Resources (id 3 gives Ball/Modle/Ball_3), parented
        // under ballParent and cached. The prefab's root must carry a Ball component, and the
        // chosen model is shown with its tail off.
        if (!ballDic.ContainsKey(vInt)) {
            GameObject vGameObject = Resources.Load<GameObject>(string.Format("Ball/Modle/Ball_{0:D}", vInt));
            vGameObject = Instantiate(vGameObject);
            vGameObject.transform.SetParent(ballParent, false);
            ballDic.Add(vInt, vGameObject.GetComponent<Ball>());
        }

        ball = ballDic[vInt];
        ball.tailSetActive(false);
        ball.gameObject.SetActive(true);
    }


}
