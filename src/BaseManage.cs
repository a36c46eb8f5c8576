/*
 * Gives each manager type one shared component. On first access the component is attached to a
 * GameObject named "AllManage", which is found or created, and a newly created object is kept
 * across scene loads. AddComponent runs Awake at once. OnDestroy clears the reference, so the next
 * access creates the component again.
 */
using UnityEngine;

public abstract class BaseManage<T> : MonoBehaviour where T : BaseManage<T>
{
    private static T _manage;
    public static T Manage
    {
        get
        {
            if (_manage == null)
            {
                GameObject singleManger = GameObject.Find("AllManage");
                if (singleManger == null)
                {
                    singleManger = new GameObject();
                    singleManger.name = "AllManage";
                    DontDestroyOnLoad(singleManger);
                }
                _manage = singleManger.AddComponent<T>();
            }
            return _manage;
        }
    }

    void OnDestroy()
    {
        _manage = null;
    }
}
