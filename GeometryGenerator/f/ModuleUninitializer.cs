/*
 * Keeps one process-wide stack of EventHandler callbacks that is created by the static constructor
 * and hooked to both AppDomain.DomainUnload and ProcessExit. AddHandler pushes callbacks under a
 * shared lock, and the unload handler later runs every stored callback under the same lock.
 * Because a Stack enumerates from its top, the most recently added handler runs first. The file
 * also defines a serializable exception type with standard and serialization constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Collections;
using System.Security;
using System.Threading;

namespace f
{
    class ModuleUninitializer : Stack
    {
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets lockTaken only once the lock is held, so the finally block
                // releases it only if it was really acquired.
                Monitor.Enter(@lock, ref lockTaken);
                // Preparing the delegate here, at registration, lets it run later inside the
                // constrained unload path without first being prepared.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler( this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            // One handler is attached to both events, so the stored callbacks run whether the
            // domain unloads or the process exits.
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock object is created before the singleton, so it exists before AddHandler can
            // be called on that instance.
            @lock = new object();            
            _ModuleUninitializer = new ModuleUninitializer();
            
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration starts at the last pushed item: if A then B were added, B runs
                // before A.
                IEnumerator enumerator = GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    // Not every IEnumerator is IDisposable, so the cast is checked before Dispose
                    // is called.
                    System.IDisposable disposable = enumerator as System.IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// This constructor rebuilds the exception from serialized data and is required for the
        /// Serializable attribute to work.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public OpenMPWithMultipleAppdomainsException() : base() {}
    }
}
