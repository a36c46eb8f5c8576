/*
 * Loads each impact effect prefab from Resources on its first request, instantiates it once and
 * caches that instance by id. Every later call with the same id returns the same GameObject rather
 * than a new copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImpactEffectManage : BaseManage<ImpactEffectManage> {

    Dictionary<int, GameObject> effectDic;

    ImpactEffectManage()
    {
        effectDic = new Dictionary<int, GameObject>();
    }

    public GameObject getImpactEffect(int effectId)
    {
        if(!effectDic.ContainsKey(effectId))
        {
            // Id 7 loads "ImpactEffect/Effect_7".
            GameObject effectObj = Resources.Load<GameObject>(string.Format("ImpactEffect/Effect_{0:D}" , effectId));
            effectObj = Instantiate(effectObj);
            effectDic.Add(effectId, effectObj);
        }

        return effectDic[effectId];
    }
}
