/*
 * Singleton message bus that maps integer message IDs to priority-sorted handler lists. While
 * SendMessage is dispatching, a flag sends AddHandler to a pending dictionary and makes
 * RemoveHandler only mark entries, so the list being enumerated never changes. When the outermost
 * send ends, marked handlers for the sent message are removed and pending handlers are merged in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia
{
    public class GameMessaging
    {
        //Singleton
        private static GameMessaging m_Instance;
        /// <summary>
        /// The constructor is private, so only the Instance getter creates the object, and it
        /// stores itself as the instance.
        /// </summary>
        private GameMessaging()
        {
            m_Instance = this;
            m_MessageHandlers = new Dictionary<int, List<MessageHandler>>();
            m_MessageHandlersToBeAdded = new Dictionary<int, List<MessageHandler>>();
        }

        public static GameMessaging Instance
        {
            get
            {
                if (m_Instance == null)
                    new GameMessaging();

                return m_Instance;
            }
        }

        ~GameMessaging()
        {
            m_Instance = null;

            m_MessageHandlers.Clear();
            m_MessageHandlers = null;

            m_MessageHandlersToBeAdded.Clear();
            m_MessageHandlersToBeAdded = null;
        }

        //Members
        private Dictionary<int, List<MessageHandler>> m_MessageHandlers;
        /// <summary>
        /// Holds handlers registered during a send, keyed by message, until the outermost send
        /// replays them into m_MessageHandlers.
        /// </summary>
        private Dictionary<int, List<MessageHandler>> m_MessageHandlersToBeAdded;

        /// <summary>
        /// Set for the whole outermost send, including any sends nested inside handlers.
        /// </summary>
        private bool m_IsSendingMessage;

        //Functions
        public void AddHandler(IMessageHandler handler, int msg, int priority = 0)
        {
            Dictionary<int, List<MessageHandler>> messageHandlersContainer = m_MessageHandlers;
            // During a send, the new handler goes to the pending dictionary so the list being
            // dispatched is not modified.
            if (m_IsSendingMessage)
                messageHandlersContainer = m_MessageHandlersToBeAdded;

            List<MessageHandler> handlerList = null;
            if (!messageHandlersContainer.TryGetValue(msg, out handlerList))
            {
                handlerList = new List<MessageHandler>();
                messageHandlersContainer.Add(msg, handlerList);
            }

            // Handlers are matched by reference, so re-adding one that is marked for deletion only
            // clears the mark, and the warning is logged only for a handler that is already
            // active.
            MessageHandler msgHandler = handlerList.Find((MessageHandler _msgHandler) => { return _msgHandler.m_Handler == handler; });
            if (msgHandler == null)
                handlerList.Add(new MessageHandler(handler, priority));
            else
            {
                if (!msgHandler.m_IsToBeDeleted)
                    Debug.LogWarning("Handler Already registered to this message!!!");
                msgHandler.m_IsToBeDeleted = false;
            }

            // The list is re-sorted on every add so that dispatch follows MessageHandler.Compare
            // ordering.
            handlerList.Sort(MessageHandler.Compare);
        }

        public void RemoveHandler(IMessageHandler handler, int msg)
        {
            List<MessageHandler> handlerList = null;
            // Only the main dictionary is searched, so a handler still waiting in the pending
            // dictionary is not found here.
            if (!m_MessageHandlers.TryGetValue(msg, out handlerList))
            {
                Debug.LogWarning("Handler Already removed for this message!!!");
                return;
            }

            MessageHandler msgHandler = handlerList.Find((MessageHandler _msgHandler) => { return _msgHandler.m_Handler == handler; });
            if (msgHandler != null)
            {
                // Mid-send, the handler is only marked: SendMessage skips it and removes it once
                // the outermost send finishes.
                if (m_IsSendingMessage)
                    msgHandler.m_IsToBeDeleted = true;
                else
                {
                    handlerList.Remove(msgHandler);
                    // A message whose list becomes empty loses its key entirely.
                    if (handlerList.Count == 0)
                        m_MessageHandlers.Remove(msg);
                }
            }
            else
                Debug.LogWarning("Handler Already removed for this message!!!");
        }

        public void SendMessage(int msg, object param = null)
        {
            // Records whether this call runs inside another send's dispatch.
            bool isNestedSend = m_IsSendingMessage;
            m_IsSendingMessage = true;

            List<MessageHandler> handlerList = null;
            List<MessageHandler> handlersToBeDeleted = null;
            if (m_MessageHandlers.TryGetValue(msg, out handlerList))
            {
                foreach (MessageHandler msgHandler in handlerList)
                {
                    // Marked handlers are skipped and collected for removal after dispatch.
                    if (msgHandler.m_IsToBeDeleted)
                    {
                        if (handlersToBeDeleted == null)
                            handlersToBeDeleted = new List<MessageHandler>();
                        handlersToBeDeleted.Add(msgHandler);
                    }
                    else
                        msgHandler.m_Handler.HandleMessage(msg, param);
                }
            }

            // A send made by a handler leaves the flag and the cleanup to the send around it,
            // which is still enumerating.
            if (isNestedSend)
            {
                return;
            }

            // The flag is cleared first, so the RemoveHandler and AddHandler calls below act on
            // the main dictionary directly.
            m_IsSendingMessage = false;

            if (handlersToBeDeleted != null)
            {
                foreach(MessageHandler msgHandler in handlersToBeDeleted)
                {
                    RemoveHandler(msgHandler.m_Handler, msg);
                }

                handlersToBeDeleted.Clear();
            }

            foreach(var handlerInfo in m_MessageHandlersToBeAdded)
            {
                foreach(var msgHandler in handlerInfo.Value)
                {
                    // Each pending handler is replayed with its saved priority; one that is
                    // already registered only triggers the warning.
                    AddHandler(msgHandler.m_Handler, handlerInfo.Key, msgHandler.m_Priority);
                }
            }
                    
            m_MessageHandlersToBeAdded.Clear();
        }
    }
}
