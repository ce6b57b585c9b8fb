/*
 * Holds a native axis-aligned bounding box, filled by the display world's bounds calls and read
 * by the camera's shadow frustum construction. The box starts empty.
 */
using System;

namespace Havok.Graphics
{
    public class hkgAabbCLR : IDisposable
    {
        internal unsafe hkgAabb* m_aabb;

        public unsafe hkgAabbCLR()
        {
            hkgSystemCLR.addSystemReference(this);
            m_aabb = hkgAabb.create();
        }

        private unsafe void destroy()
        {
            if (m_aabb != null)
            {
                hkgAabb.destroy(m_aabb);
                m_aabb = null;
            }
            hkgSystemCLR.removeSystemReference(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing) destroy();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
