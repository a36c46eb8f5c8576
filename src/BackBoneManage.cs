/*
 * Keeps the background in step with tier depth. init places it 1.1 units down per current tier,
 * and each ThroughCheckPoint event moves it a further 1.1 down; at tier 3 it starts at -3.3 and
 * one event takes it to -4.4.
 */
using UnityEngine;

public class BackBoneManage : MonoBehaviour {

    private Vector3 targetPos;
    private void Start () {
        BaseManage<EventManage>.Manage.AddEventListener (EventKey.ThroughCheckPoint, doMove);
    }
    public void init () {
        //1.1表示一个台阶的高度
        //当前层级
        targetPos = new Vector3(0, SingleClass<GameManage>.Interface.CurrentTier * -1.1f, 0);
        //移动背景到当前层级
        transform.position = targetPos;
    }

    private void doMove (object obj) {
        //每调用一次下移1.1f
        targetPos.y -= 1.1f;
        transform.position = targetPos;
    }
}
