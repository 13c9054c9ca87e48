/*
 * Locks an IUpdateLockable when constructed and unlocks it on Dispose, so a using block marks out
 * the locked region.
 */
using System;

namespace SimplePacking.Label.Sticker.Views
{
    class UpdateLocker : IDisposable
    {
        private IUpdateLockable m_lockable;

        public UpdateLocker(IUpdateLockable lockable)
        {
            m_lockable = lockable;
            m_lockable.Lock();
        }

        public void Dispose()
        {
            m_lockable.Unlock();
        }
    }
}
