/*
 * Shows a gem count given as text and makes the gem display visible.
 */
using UnityEngine;
using UnityEngine.UI;

/// 钻石
public class GemUI : MonoBehaviour
{

    /*——————————————对象——————————————*/

    [SerializeField, Tooltip("钻石数")]
    private Text gemText;

    /*——————————————委托回调——————————————*/

    public void onGemChange(string num)
    {
        gemText.text = num;
        gameObject.SetActive(true);
    }
}
