/*
 * A lock whose Lock takes a time in milliseconds and reports success as a bool, released through a
 * separate UnLock call.
 */
using System;

namespace FormsLibrary
{
    public class Locker
    {
        public Locker()
        {
        }

        public bool Lock(int millisecond)
        {
            throw new NotImplementedException();
        }

        public void UnLock()
        {
            throw new NotImplementedException();
        }
    }
}
