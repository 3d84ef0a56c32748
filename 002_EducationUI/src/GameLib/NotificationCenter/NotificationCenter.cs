/*
 * A name-keyed publish/subscribe hub that stores handlers per notification name and, within each
 * name, per target object, with several handlers for one target joined into one multicast
 * delegate. Post takes a pooled NotificationMessage, calls every delegate registered under the
 * name while holding the lock, then returns the message to the pool. The removal overloads
 * unregister by name, by name and target, by name, target and delegate, or by target across all
 * names. One lock object guards both the handler table and the list of names already posted with
 * limit.
 */
namespace GameLib.NotificationCenter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class NotificationCenter
    {
        #region Singleton

        /// <summary>
        /// Created once by the static constructor, but the constructor is public, so other
        /// instances can exist, each with its own separate table.
        /// </summary>
        public static NotificationCenter Default { get; private set; }

        static NotificationCenter()
        {
            NotificationCenter.Default = new NotificationCenter();
        }

        #endregion

        private readonly object _locker = new object();
        public NotificationCenter()
        {
            _handlersByName = new Dictionary<string, Dictionary<object, NotificationDelegate>>();
            _postNotificationNames = new List<string>();
        }

        /// <summary>
        /// Outer key is the notification name and inner key is the target, compared by the target's
        /// own equality; the value is the combined delegate for that target.
        /// </summary>
        private Dictionary<string, Dictionary<object, NotificationDelegate>> _handlersByName;

        /// <summary>
        /// Names already posted with limit set; a later limited Post of the same name returns
        /// without dispatching until Clear empties this list.
        /// </summary>
        private List<string> _postNotificationNames;
        /// <summary>
        /// 发送通知
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="source">发送者</param>
        /// <param name="userInfo">消息参数</param>
        public void Post(string name, object source, object userInfo, bool limit = false)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // With limit, a name is dispatched at most once: the first call records it and
            // dispatches, and later limited calls return early, while unlimited posts neither
            // check nor add to the list.
            if (limit)
            {
                lock (_locker)
                {
                    if (_postNotificationNames.Contains(name))
                    {
                        return;
                    }
                    _postNotificationNames.Add(name);
                }
            }
            lock (_locker)
            {
                var msg = NotificationMessage.CreateMessage(name, source, userInfo);
                // ToArray snapshots the delegates, so a handler that registers or removes during
                // dispatch does not break the enumeration; the lock is reentrant on the same
                // thread, so such calls from a handler do not deadlock.
                var delegates = _GetDelegates(name).ToArray();
                for (int i = 0; i < delegates.Count(); i++)
                {
                    var del = delegates[i];
                    // A target's entry can hold null once every action was removed from it, so
                    // null entries are skipped.
                    if (del != null)
                        del(msg);
                }
                // The message goes back to the pool after all handlers ran, so handlers must not
                // keep it, since a later Post can refill the same instance; if a handler throws,
                // this line is skipped and the message is not returned.
                msg.Dispose();
            }
        }

        /// <summary>
        /// 注册指定对象监听指定通知名称
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="target">用于标志一组对应通知的对象</param>
        /// <param name="action">通知发送时执行的方法</param>
        public void Register(string name, object target, NotificationDelegate action)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (action == null)
                throw new ArgumentNullException("action");
            if (target == null)
                throw new ArgumentNullException("target");

            lock (_locker)
            {
                _AddValue(name, target, action);
            }
        }

        /// <summary>
        /// 移除指定对象对指定名称的监听
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="target">标志对象</param>
        /// <param name="action">方法</param>
        /// <returns></returns>
        public bool RemoveRegister(string name, object target = null, NotificationDelegate action = null)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            lock (_locker)
            {
                // The most specific argument decides: an action removes only that delegate from
                // the target's chain, a target alone drops the target's whole entry, and neither
                // drops every handler for the name.
                if (action != null)
                {
                    return _RemoveValue(name, target, action);
                }
                else if (target != null)
                {
                    return _RemoveKey(name, target);
                }
                else
                {
                    return _RemoveKey(name);
                }
            }

        }


        /// <summary>
        /// 移除某个对象的监听
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool RemoveRegister(object target = null)
        {
            // Removes the target from every name; the result is true for any non-null target, even
            // when nothing was registered.
            if (target == null)
                return false;
            lock(_locker)
            {
                System.Collections.IDictionaryEnumerator nameEnumerator = _handlersByName.GetEnumerator();

                while (nameEnumerator.MoveNext())
                {
                    var handlersByTarget = nameEnumerator.Value as Dictionary<object, NotificationDelegate>;


                    if (ValueOrDefault(handlersByTarget, target) != null)
                    {
                        handlersByTarget.Remove(target);
                    }
                }
            }
            return true;
        }
       /// <summary>
       /// Builds the inner dictionary on first use of a name; for example registering the same
       /// action twice for one target stores a two-entry chain, so it runs twice per Post.
       /// </summary>
       private void _AddValue(string name, object target, NotificationDelegate action)
       {
            var handlersByTarget = ValueOrDefault(_handlersByName, name);

            if (handlersByTarget == null)
            {
                handlersByTarget = _handlersByName[name] = new Dictionary<object, NotificationDelegate>();
            }

            if (ValueOrDefault(handlersByTarget, target) == null)
            {
                handlersByTarget[target] = action;
            }
            else
            {
                // Combine appends, so one target's handlers run in the order they were registered.
                handlersByTarget[target] = (NotificationDelegate)Delegate.Combine(handlersByTarget[target], action);
            }
       }

        /// <summary>
        /// Delegate.Remove takes out the last matching occurrence; removing the only one leaves
        /// null stored under the target, and the result is true even if the action was not in the
        /// chain.
        /// </summary>
        private bool _RemoveValue(string name, object target, NotificationDelegate action)
        {

            var handlersByTarget = ValueOrDefault(_handlersByName, name);
            if (handlersByTarget == null)
                return false;

            if (ValueOrDefault(handlersByTarget, target) == null)
                return false;

            handlersByTarget[target] = (NotificationDelegate)Delegate.Remove(handlersByTarget[target], action);

            return true;
        }

        private bool _RemoveKey(string name)
        {
            return _handlersByName.Remove(name);
        }

        private bool _RemoveKey(string name, object target)
        {
            var handlersByTarget = ValueOrDefault(_handlersByName, name);
            if (handlersByTarget == null)
                return false;
            return handlersByTarget.Remove(target);
        }

        /// <summary>
        /// Lazy iterator; Post consumes it with ToArray while holding the lock.
        /// </summary>
        private IEnumerable<NotificationDelegate> _GetDelegates(string name)
        {
            var handlersByTarget = ValueOrDefault(_handlersByName, name);
            if (handlersByTarget != null)
            {
                System.Collections.IDictionaryEnumerator enumerator = handlersByTarget.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Value as NotificationDelegate;
                }
            }
        }

        /// <summary>
        /// Gives default for a null dictionary or a missing key, so callers treat a stored null the
        /// same as an absent entry.
        /// </summary>
        private static TValue ValueOrDefault<TKey, TValue>(IDictionary<TKey, TValue> dic, TKey key)
        {
            if (dic == null)
                return default(TValue);
            TValue value;
            if (dic.TryGetValue(key, out value))
                return value;

            return default(TValue);
        }

        /// <summary>
        /// Only forgets the names recorded by limited posts; the handler table is left intact and
        /// is just logged, with each name's target count and the type name of each target.
        /// </summary>
        public void Clear()
        {
            lock (_locker)
            {
                _postNotificationNames.Clear();
                Debug.Log("start 通知name个数 " + _handlersByName.Count);

                System.Collections.IDictionaryEnumerator nameEnumerator = _handlersByName.GetEnumerator();

                while (nameEnumerator.MoveNext())
                {
                    var handlersByTarget = nameEnumerator.Value as Dictionary<object, NotificationDelegate>;
                    if (handlersByTarget.Count > 0)
                    {
                        Debug.Log(nameEnumerator.Key + "----------- start ---------" + handlersByTarget.Count);
                        System.Collections.IDictionaryEnumerator targetEnumerator = handlersByTarget.GetEnumerator();

                        while (targetEnumerator.MoveNext())
                        {
                            Debug.Log((targetEnumerator.Key.GetType().Name));

                        }
                    }
                    else
                    {
                        Debug.Log(nameEnumerator.Key + "----------- 0个 ---------");
                    }
                }

                Debug.Log("end 通知name个数 " + _handlersByName.Count);
            }
        }
    }
}
