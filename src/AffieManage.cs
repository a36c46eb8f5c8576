/*
 * Pools score popups: showAffie reuses a parked popup or builds one from the prefab, and each
 * popup's finish callback deactivates it and parks it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AffieManage : MonoBehaviour {
    [SerializeField, Tooltip("公告预制件")]
    private GameObject affiePrefab;

    private Queue<Affie> affieCemetery;
    private void Awake () {
        affieCemetery = new Queue<Affie>();
    }
    public void showAffie (int score, int num) {
        Affie affie = createAffie();
        affie.show (score, num, affiePutinCemetery);
    }

    private Affie createAffie () {
        Affie affie = null;
        if (affieCemetery.Count > 0) {
            affie = affieCemetery.Dequeue ();
        } else {
            // New instances get the Affie component added at runtime and are parented under this
            // object without keeping world position.
            GameObject obj = Instantiate (affiePrefab);
            affie = obj.AddComponent<Affie>();
            affie.transform.SetParent (transform, false);
        }
        affie.gameObject.SetActive (true);

        return affie;
    }


    private void affiePutinCemetery (Affie affie) {
        affie.gameObject.SetActive (false);
        affieCemetery.Enqueue (affie);
    }
}
