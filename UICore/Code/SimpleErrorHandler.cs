/*
 * Keeps the reported errors in a list guarded by a lock. OnError is raised after an error is
 * added, and OnErrorsCleared after all errors of a topic are removed. Handlers run on the caller's
 * thread, outside the lock, so listeners such as NotificationBar marshal the work to their own
 * dispatcher and read Errors there.
 */
using System;
using System.Collections.Generic;

namespace UICore.Code
{
    /// <summary>
    /// The errors raised in the program: each is kept and announced until its topic is cleared.
    /// </summary>
    public sealed class SimpleErrorHandler
    {
        private static readonly SimpleErrorHandler instance = new SimpleErrorHandler();
        private readonly List<Error> m_Errors = new List<Error>();

        public static SimpleErrorHandler Instance
        {
            get { return instance; }
        }

        public event Action<Error> OnError;
        public event Action<ErrorTopic> OnErrorsCleared;

        public IList<Error> Errors
        {
            // A snapshot copy lets callers enumerate the errors while other threads add or clear
            // them.
            get { lock (m_Errors) { return m_Errors.ToArray(); } }
        }

        public void Handle(Error error)
        {
            lock (m_Errors)
            {
                m_Errors.Add(error);
            }
            // Copying the delegate means a handler removed between the null check and the call
            // cannot cause a null call.
            Action<Error> handler = OnError;
            if (handler != null)
            {
                handler(error);
            }
        }

        public void ClearErrors(ErrorTopic topic)
        {
            lock (m_Errors)
            {
                // Only errors of this topic are removed; errors of other topics stay listed.
                m_Errors.RemoveAll(e => e.Topic == topic);
            }
            Action<ErrorTopic> handler = OnErrorsCleared;
            if (handler != null)
            {
                handler(topic);
            }
        }

        /// <summary>
        /// At exit: no listener is called any more.
        /// </summary>
        public void DeinitializeApp()
        {
            // Dropping all subscribers means a late Handle or ClearErrors at exit reaches no
            // listener.
            OnError = null;
            OnErrorsCleared = null;
            lock (m_Errors)
            {
                m_Errors.Clear();
            }
        }
    }
}
