/*
 * Wraps a native shader collection pointer, registering the wrapper with hkgSystemCLR and taking a
 * native reference at construction, then releasing both on Dispose. Each edit or query forwards to
 * the matching hkgNative function only while m_collection is non-null; otherwise it does nothing,
 * returns null, or returns 0.
 */
using System;

namespace Havok.Graphics
{
    public class hkgShaderCollectionCLR : System.IDisposable
    {
        internal unsafe hkgShaderCollection *m_collection;

        /// <summary>
        /// The system reference is registered even when toWrap is null; only the native reference
        /// is skipped then.
        /// </summary>
        internal unsafe hkgShaderCollectionCLR(hkgShaderCollection *toWrap)
        {
            hkgSystemCLR.addSystemReference(this);

            m_collection = toWrap; if (toWrap != null) hkgNative.hkReferencedObject_addReference((hkReferencedObject*)toWrap);
        }

        /// <summary>
        /// Releases only when disposing is true; a false call keeps both the native reference and
        /// the system registration.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
        {
            if (disposing)
            {
                unsafe {
                    hkgShaderCollection* temp1 = m_collection; if (temp1 != null) hkgNative.hkReferencedObject_removeReference((hkReferencedObject*)temp1);
                    m_collection = null;
                }
                hkgSystemCLR.removeSystemReference(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public unsafe void addShaderGrouping(hkgShaderCLR vshader, hkgShaderCLR pshader)
        {
            // The vertex shader is passed before the pixel shader, with 0 as the final native
            // argument.
            hkgShaderCollection* temp1 = m_collection; 
            if (temp1 != null) 
                hkgNative.hkgShaderCollection_addShaderGrouping(temp1, vshader.m_shader, pshader.m_shader, 0L);
        }

        public unsafe void removeShader(hkgShaderCLR shader)
        {
            hkgShaderCollection* temp1 = m_collection; 
            if (temp1 != null) 
                hkgNative.hkgShaderCollection_removeShader(temp1, shader.m_shader);
        }

        public unsafe void removeShaderSet(int i)
        {
            // i is forwarded unchanged, with no range check on this side.
            hkgShaderCollection* temp1 = m_collection; 
            if (temp1 != null) 
                hkgNative.hkgShaderCollection_removeShaderSet(temp1, i);
        }

        public unsafe hkgShaderCLR findPixelShaderByStyle(hkgShaderCLR.RenderStyle exactMatch)
        {
            // The style is cast through int to uint for the native call, and every successful
            // lookup builds a new hkgShaderCLR, so repeated finds give distinct wrappers.
            hkgShaderCLR temp1 = null;
            hkgShaderCollection* temp2 = m_collection; 
            if (temp2 != null) 
                temp1 = new hkgShaderCLR(hkgNative.hkgShaderCollection_findPixelShaderByStyle(temp2, (uint)((int)exactMatch)));
            return temp1;
        }

        public unsafe hkgShaderCLR findVertexShaderByStyle(hkgShaderCLR.RenderStyle exactMatch)
        {
            hkgShaderCLR temp1 = null;
            hkgShaderCollection* temp2 = m_collection; 
            if (temp2 != null) 
                temp1 = new hkgShaderCLR(hkgNative.hkgShaderCollection_findVertexShaderByStyle(temp2, (uint)((int)exactMatch)));
            return temp1;
        }

        public unsafe int getNumShaderSets()
        {
            hkgShaderCollection* temp1 = m_collection; 
            if (temp1 != null) 
                return hkgNative.hkgShaderCollection_getNumShaderSets(temp1);
            // A null collection reports zero sets, the same as an empty one.
            return 0;
        }
    } // class
} // namespace
