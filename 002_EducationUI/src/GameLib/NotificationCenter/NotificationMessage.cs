/*
 * Carries a notification's name, sender and payload, and recycles instances through one static
 * queue shared by every NotificationCenter. CreateMessage dequeues a pooled instance and
 * overwrites its three properties when the queue is not empty, and otherwise allocates a new one;
 * Dispose puts the instance back for the next call.
 */
namespace GameLib.NotificationCenter
{
    using System;
    using System.Collections.Generic;

    public class NotificationMessage : EventArgs
    {
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// 消息发送者
        /// </summary>
        public object Source { get; private set; }

        /// <summary>
        /// 消息参数
        /// </summary>
        public object UserInfo { get; private set; }

        /// <summary>
        /// 消息对象池
        /// </summary>
        public static Queue<NotificationMessage> messagePools = new Queue<NotificationMessage>();

        /// <summary>
        /// 创建通知消息对象
        /// </summary>
        /// <param name="message"></param>
        /// <param name="source"></param>
        /// <param name="userInfo"></param>
        /// <returns></returns>
        public static NotificationMessage CreateMessage(string message, object source, object userInfo)
        {
            if (messagePools.Count > 0)
            {
                var pooledMessage = messagePools.Dequeue();
                pooledMessage.Reset(message, source, userInfo);
                return pooledMessage;
            }
            else
            {
                return new NotificationMessage(message, source, userInfo);
            }
        }

        /// <summary>
        /// Drops all pooled instances, so the next CreateMessage calls allocate again.
        /// </summary>
        public static void Clear()
        {
            messagePools.Clear();
        }

        /// <summary>
        /// 创建一个消息对象
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="source">发送者</param>
        /// <param name="userInfo">消息参数</param>
        public NotificationMessage(string message, object source, object userInfo)
        {
            SetMessage(message, source, userInfo);
        }

        private void SetMessage(string message, object source, object userInfo)
        {
            this.Source = source;
            this.Message = message;
            this.UserInfo = userInfo;
        }

        private void Reset(string message, object source, object userInfo)
        {
            this.SetMessage(message, source, userInfo);
        }

        /// <summary>
        /// 释放对象到对象池
        /// </summary>
        public void Dispose()
        {
            // Fields are not cleared, so a pooled message keeps its source and payload referenced
            // until reused; calling Dispose twice queues the same instance twice, and two later
            // CreateMessage calls would then hand out one object.
            messagePools.Enqueue(this);
        }
    }
}
