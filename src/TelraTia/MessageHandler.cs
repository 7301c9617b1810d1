namespace TelraTia
{
    /// <summary>
    /// Receives the messages of GameMessaging that it registered for.
    /// </summary>
    public interface IMessageHandler
    {
        void HandleMessage(int msg, object param);
    }

    /// <summary>
    /// One registration with GameMessaging: the handler, its priority and whether it waits to be
    /// removed once the current send ends.
    /// </summary>
    public class MessageHandler
    {
        public IMessageHandler m_Handler;
        public int m_Priority;
        public bool m_IsToBeDeleted;

        public MessageHandler(IMessageHandler handler, int priority)
        {
            m_Handler = handler;
            m_Priority = priority;
        }

        /// <summary>
        /// Orders higher priorities first.
        /// </summary>
        public static int Compare(MessageHandler a, MessageHandler b)
        {
            return b.m_Priority.CompareTo(a.m_Priority);
        }
    }
}
