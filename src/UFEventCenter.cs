/*
 * Routes game events from broadcasters to listeners through one static dictionary that maps each
 * UFGameEvent to a combined multicast delegate. AddListener and RemoveListener combine a callback
 * with that entry or remove it, and BroadCast casts the stored delegate back to the delegate type
 * matching its arguments before invoking all listeners in the order they were added. All listeners
 * and broadcasts of one event must therefore use the same argument types. For example,
 * AudioManager broadcasts ST_OnSoundStateChange with a bool, so its listeners register a
 * UFEventDeliver<bool>. Registrations are static and last until removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//事件驱动器
//观察者模式
public class UFEventCenter
{
    /// <summary>
    /// Values are stored as plain Delegate so events with different signatures share one
    /// dictionary; each entry's real type is fixed by its first listener.
    /// </summary>
    private static Dictionary<UFGameEvent, Delegate> gameEventsDic = new Dictionary<UFGameEvent, Delegate>();
    public delegate void UFEventDeliver();
    public delegate void UFEventDeliver<T>(T args1);
    public delegate void UFEventDeliver<T, U>(T args1, U args2);
    public delegate void UFEventDeliver<T, U, V>(T args1, U args2, V args3);
    public delegate void UFEventDeliver<T, U, V, X>(T args1, U args2, V args3, X args4);
    #region broadcast
    public static void BroadCast(UFGameEvent eventType)
    {
        Delegate d = null;
        // An event that never had listeners has no key, and one whose listeners were all removed
        // holds null, so broadcasting either does nothing.
        if (gameEventsDic.TryGetValue(eventType, out d) && d != null)
        {
            UFEventDeliver callBack = (UFEventDeliver)d;
            callBack();
        }
    }
    public static void BroadCast<T>(UFGameEvent eventType, T args1)
    {
        Delegate d = null;
        if (gameEventsDic.TryGetValue(eventType, out d) && d != null)
        {
            // T is inferred from the argument's static type, so broadcasting an int to listeners
            // registered as UFEventDeliver<float> makes this cast throw InvalidCastException.
            UFEventDeliver<T> callBack = (UFEventDeliver<T>)d;
            callBack(args1);
        }
    }
    public static void BroadCast<T, U>(UFGameEvent eventType, T args1, U args2)
    {
        Delegate d = null;
        if (gameEventsDic.TryGetValue(eventType, out d) && d != null)
        {
            UFEventDeliver<T, U> callBack = (UFEventDeliver<T, U>)d;
            callBack(args1, args2);
        }
    }
    public static void BroadCast<T, U, V>(UFGameEvent eventType, T args1, U args2, V args3)
    {
        Delegate d = null;
        if (gameEventsDic.TryGetValue(eventType, out d) && d != null)
        {
            UFEventDeliver<T, U, V> callBack = (UFEventDeliver<T, U, V>)d;
            callBack(args1, args2, args3);
        }
    }
    public static void BroadCast<T, U, V, X>(UFGameEvent eventType, T args1, U args2, V args3, X args4)
    {
        Delegate d = null;
        if (gameEventsDic.TryGetValue(eventType, out d) && d != null)
        {
            UFEventDeliver<T, U, V, X> callBack = (UFEventDeliver<T, U, V, X>)d;
            callBack(args1, args2, args3, args4);
        }
    }
    #endregion
    #region add listener
    public static void AddListener(UFGameEvent eventType, UFEventDeliver callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            gameEventsDic.Add(eventType, null);       //有事件的key很有必要，否则调用广播时会有错误，方法中会判断是否为空
        }
        // Casting the null placeholder succeeds, and adding a callback to null yields just that
        // callback; adding the same callback twice makes it run twice per broadcast. An entry
        // registered with another signature makes the cast throw.
        gameEventsDic[eventType] = (UFEventDeliver)gameEventsDic[eventType] + callback;
    }
    public static void AddListener<T>(UFGameEvent eventType, UFEventDeliver<T> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            gameEventsDic.Add(eventType, null);
        }
        gameEventsDic[eventType] = (UFEventDeliver<T>)gameEventsDic[eventType] + callback;
    }
    public static void AddListener<T, U>(UFGameEvent eventType, UFEventDeliver<T, U> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            gameEventsDic.Add(eventType, null);
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U>)gameEventsDic[eventType] + callback;
    }
    public static void AddListener<T, U, V>(UFGameEvent eventType, UFEventDeliver<T, U, V> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            gameEventsDic.Add(eventType, null);
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U, V>)gameEventsDic[eventType] + callback;
    }
    public static void AddListener<T, U, V, X>(UFGameEvent eventType, UFEventDeliver<T, U, V, X> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            gameEventsDic.Add(eventType, null);
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U, V, X>)gameEventsDic[eventType] + callback;
    }
    #endregion
    #region remove listener
    public static void RemoveListener(UFGameEvent eventType, UFEventDeliver callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            return;
        }
        // Removes the last matching registration of callback; removing the only one leaves null
        // under the key instead of deleting it, and an unregistered callback leaves the entry
        // unchanged.
        gameEventsDic[eventType] = (UFEventDeliver)gameEventsDic[eventType] - callback;
    }
    public static void RemoveListener<T>(UFGameEvent eventType, UFEventDeliver<T> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            return;
        }
        gameEventsDic[eventType] = (UFEventDeliver<T>)gameEventsDic[eventType] - callback;
    }
    public static void RemoveListener<T, U>(UFGameEvent eventType, UFEventDeliver<T, U> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            return;
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U>)gameEventsDic[eventType] - callback;
    }
    public static void RemoveListener<T, U, V>(UFGameEvent eventType, UFEventDeliver<T, U, V> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            return;
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U, V>)gameEventsDic[eventType] - callback;
    }
    public static void RemoveListener<T, U, V, X>(UFGameEvent eventType, UFEventDeliver<T, U, V, X> callback)
    {
        if (!gameEventsDic.ContainsKey(eventType))
        {
            return;
        }
        gameEventsDic[eventType] = (UFEventDeliver<T, U, V, X>)gameEventsDic[eventType] - callback;
    }
    #endregion
}
