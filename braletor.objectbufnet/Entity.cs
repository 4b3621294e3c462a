/*
 * Wraps an unmanaged pointer to a native entity, together with a flag saying whether this wrapper
 * owns it. getEntity hands the pointer on to the other wrappers, and Dispose frees it only when
 * owned.
 */
using System;



namespace braletor.objectbufnet
{
    public partial class Entity : IDisposable
    {
        protected unsafe void* m_pEntity;
        protected bool m_bOwner;
        /// <summary>
        /// When bOwner is false, Dispose leaves the native object alone and whoever created it must
        /// release it.
        /// </summary>
        public unsafe Entity(void* pEntity, bool bOwner)
        {
            m_pEntity = pEntity;
            m_bOwner = bOwner;
        }
        /// <summary>
        /// Starts with a null pointer and no ownership, so Dispose does nothing; isInherited would
        /// pass that null to Module1.zf.
        /// </summary>
        public unsafe Entity()
        {
            m_pEntity = null;
            m_bOwner = false;
        }
        public unsafe bool isInherited(int nTypeId)
        {
            return Module1.zf((braletor.objectbuf.Entity*)m_pEntity, nTypeId);
        }
        public unsafe braletor.objectbuf.Entity* getEntity()
        {
            return (braletor.objectbuf.Entity*)m_pEntity;
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // Only an owned native entity is deleted, and only once.
            if (disposing && m_bOwner && m_pEntity != null)
            {
                Module1.delete(m_pEntity);
                m_pEntity = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
