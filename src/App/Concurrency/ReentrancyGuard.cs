using System;
using System.Windows;

namespace App.Concurrency
{
    /// <summary>
    /// 锁定管理器.
    /// </summary>
    internal class ReentrancyGuard
    {
        /// <summary>
        /// Blocks a second entry while a scope from EnterScope is still undisposed; there is no
        /// locking, so this holds within one thread only.
        /// </summary>
        private bool isEntered = false;

        /// <summary>
        /// Locks this instance.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        public ReentrancyScope EnterScope()
        {
            // Throws on re-entry instead of waiting, so callers that must not fail check
            // IsAvailable first.
            if (isEntered)
                throw new InvalidOperationException();
            return new ReentrancyScope(this);
        }

        public bool IsAvailable()
        {
            return !isEntered;
        }

        public class ReentrancyScope : IDisposable
        {
            private ReentrancyGuard guard;

            public ReentrancyScope(ReentrancyGuard owner)
            {
                guard = owner;
                guard.isEntered = true;
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                // Always clears the flag, so disposing a scope twice, or disposing a stale one,
                // also releases a newer entry.
                guard.isEntered = false;
            }
        }
    }
}
