/*
 * Exposes the most recently awakened instance of each subclass through Interface. It stays null
 * until an instance has run Awake and goes back to null when any instance is destroyed.
 */
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class SingleClass<T> : MonoBehaviour where T : SingleClass<T>
{
    private static T _interface;

    public static T Interface
    {
        get
        {
            return _interface;
        }
    }

    protected void Awake()
    {
        _interface = this as T;
    }

    protected void OnDestroy()
    {
        _interface = null;
    }
}
