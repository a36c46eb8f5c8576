/*
 * Maps each EventKey to one multicast delegate that takes an object payload. Listeners are chained
 * onto the key, and InvokeEvent calls them all in order with the payload. clearEventListener drops
 * every listener for the key at once; no method removes a single listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 事件触发系统
public class EventManage : BaseManage<EventManage>
{

    private Dictionary<EventKey, Action<object>> eventDictionary;

    //初始化
    public EventManage()
    {
      
    }

    public void Awake()
    {
        // The dictionary is created in Awake, which runs during BaseManage's AddComponent before
        // Manage returns.
        eventDictionary = new Dictionary<EventKey, Action<object>>();
    }


    /// <summary>
    /// 添加观察对象到Event
    /// </summary>
    /// <param name="key">事件名称</param>
    /// <param name="action">观察对象</param>
    public void AddEventListener(EventKey key, Action<object> action)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // Adding the same method twice makes it run twice.
            eventDictionary[key] += action;
        }
        else
        {
            eventDictionary.Add(key, action);
        }
    }

    /// <summary>
    /// 移除一个事件
    /// </summary>
    /// <param name="key">事件名称</param>
    public void clearEventListener(EventKey key)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key] = null;
            eventDictionary.Remove(key);
        }
    }

    /// <summary>
    /// 触发对应分发
    /// </summary>
    /// <param name="key">事件名称</param>
    /// <param name="obj">需要抛出的参数</param>
    public void InvokeEvent(EventKey key, object obj)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // A listener that throws stops the rest of the chain.
            eventDictionary[key](obj);
        }
    }


}
