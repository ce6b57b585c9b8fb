/*
 * Holds a reference on a native blend matrix set for as long as the wrapper lives. Construction
 * registers the wrapper with hkgSystemCLR and adds a reference when the pointer isn't null, and
 * Dispose undoes both.
 */
using System;

namespace Havok.Graphics
{
    public class hkgBlendMatrixSetCLR : IDisposable
    {
        internal unsafe hkgBlendMatrixSet* m_blendSet;

        internal unsafe hkgBlendMatrixSetCLR(hkgBlendMatrixSet* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);
            m_blendSet = toWrap;
            if (toWrap != null)
            {
                Module1.hkReferencedObject_addReference((hkReferencedObject*)toWrap);
            }
        }

        private unsafe void destroy()
        {
            // A null pointer never had a reference added, so in that case only the system
            // registration is undone.
            if (m_blendSet != null)
            {
                Module1.hkReferencedObject_removeReference((hkReferencedObject*)m_blendSet);
            }
            m_blendSet = null;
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
