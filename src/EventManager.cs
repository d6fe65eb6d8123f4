/*
 * Routes named events to subscribed handlers, with each event ID mapped to a list of handlers.
 * RegisterEvent appends a handler once, UnregisterEvent removes it, and Execute calls every
 * handler for the ID synchronously in registration order. GameEventArgs carries the ID and an
 * untyped payload that handlers must cast themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// REMARK 事件管理器
/// </summary>
public class EventManager
{
    readonly Dictionary<string, List<EventHandler<GameEventArgs>>> m_dic
        = new Dictionary<string, List<EventHandler<GameEventArgs>>>();

    /// <summary>
    /// 执行事件
    /// </summary>
    public void Execute(object sender, GameEventArgs args)
    {
        // An ID with no registration is silently ignored.
        if (m_dic.ContainsKey(args.EventId))
        {
            List<EventHandler<GameEventArgs>> templist;
            templist = new List<EventHandler<GameEventArgs>>(m_dic[args.EventId]);
            for (int i = 0; i < templist.Count; i++)
            {
                templist[i](sender, args);
            }
        }
    }
    /// <summary>
    /// 执行事件
    /// </summary>
    public void Execute(object sender, string id, object body = null)
    {
        GameEventArgs args = new GameEventArgs(id, body);
        Execute(sender, args);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    public void RegisterEvent(string id, EventHandler<GameEventArgs> handler)
    {
        if (!m_dic.ContainsKey(id))
        {
            m_dic.Add(id, new List<EventHandler<GameEventArgs>>());
        }
        // Registering the same delegate twice for one ID has no effect, so it is invoked once per
        // Execute.
        if (!m_dic[id].Contains(handler))
        {
            m_dic[id].Add(handler);
        }
    }
    /// <summary>
    /// 注销事件
    /// </summary>
    public void UnregisterEvent(string id, EventHandler<GameEventArgs> handler)
    {
        // Unregistering an unknown ID or handler does nothing, and an emptied list stays in the
        // dictionary.
        if (m_dic.ContainsKey(id))
        {
            if (m_dic[id].Contains(handler))
            {
                m_dic[id].Remove(handler);
            }
        }
    }
}
/// <summary>
/// 游戏事件参数
/// </summary>
public class GameEventArgs : EventArgs
{
    /// <summary>
    /// 事件id
    /// </summary>
    public string EventId;
    /// <summary>
    /// 数据内容
    /// </summary>
    public object Body;

    public GameEventArgs(string id, object body)
    {
        EventId = id;
        Body = body;
    }
}
