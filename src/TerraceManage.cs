/*
 * Pools level platforms by TerraceType and prefab index. createTerrace reuses a deactivated
 * platform from the matching queue. If that queue is empty, it instantiates a prefab that is
 * loaded once from Resources and cached. doBarrierDie deactivates a platform and queues it for
 * reuse. Only Security (indices 0–3) and Obstacle (indices 0–4) have pools, and any other type or
 * index throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerraceManage : BaseManage<TerraceManage> {

    Dictionary<TerraceType, Queue<Terrace>[]> terraceCemetery;
    Dictionary<TerraceType, Dictionary<int , GameObject>> prefabsDic;

    TerraceManage()
    {
        terraceCemetery = new Dictionary<TerraceType, Queue<Terrace>[]>();

        // The array sizes fix the valid indices for each type.
        Queue<Terrace>[] obstacleArr = new Queue<Terrace>[5];
        Queue<Terrace>[] securityArr = new Queue<Terrace>[4];

        for (int i = 0; i < obstacleArr.Length; i++)
        {
            if (i < securityArr.Length) securityArr[i] = new Queue<Terrace>();
            obstacleArr[i] = new Queue<Terrace>();
        }

        terraceCemetery.Add(TerraceType.Security, securityArr);
        terraceCemetery.Add(TerraceType.Obstacle, obstacleArr);

        prefabsDic = new Dictionary<TerraceType, Dictionary<int, GameObject>>();
        prefabsDic.Add(TerraceType.Security, new Dictionary<int, GameObject>());
        prefabsDic.Add(TerraceType.Obstacle, new Dictionary<int, GameObject>());
    }

    public Terrace createTerrace(TerraceType type , int index)
    {
        Terrace terrace = null;

        if (terraceCemetery[type][index].Count > 0)
        {
            terrace = terraceCemetery[type][index].Dequeue();
        }
        else
        {
            if (!prefabsDic[type].ContainsKey(index))
            {
                // Obstacle with index 2 loads "Terrace/Obstacle_2".
                GameObject prefabsObj = Resources.Load<GameObject>(string.Format("Terrace/{0:s}_{1:D}", type.ToString(), index));
                prefabsDic[type].Add(index, prefabsObj);
            }

            GameObject terraceObj = Instantiate(prefabsDic[type][index]);

            // The prefab must carry a Terrace component.
            terrace = terraceObj.GetComponent<Terrace>();
        }

        terrace.gameObject.SetActive(true);
        return terrace;
    }

    public void doBarrierDie(Terrace terrace)
    {
        // The pool is chosen by the platform's own terraceType and tempId, which must match the
        // type and index it was created with. The Contains check keeps a platform from being
        // queued twice.
        if (!terraceCemetery[terrace.terraceType][terrace.tempId].Contains(terrace))
        {
            terrace.gameObject.SetActive(false);
            terraceCemetery[terrace.terraceType][terrace.tempId].Enqueue(terrace);
        }
    }

}
