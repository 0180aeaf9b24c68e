using System;
using System.Threading;

namespace FormsLibrary
{
    /// <summary>
    /// The lock around FileManager.openedFiles. The timer and the modal dialogs run on one thread,
    /// so the owner may take it again while it holds it (each Lock is paired with one UnLock).
    /// Lock(0) never waits.
    /// </summary>
    public class Locker
    {
        private object lockObject;

        public Locker()
        {
            this.lockObject = new object();
        }

        /// <summary>
        /// Returns true when the lock was taken within the given milliseconds.
        /// </summary>
        public bool Lock(int millisecond)
        {
            return Monitor.TryEnter(this.lockObject, millisecond);
        }

        public void UnLock()
        {
            Monitor.Exit(this.lockObject);
        }
    }
}
