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
                    hkgShaderCollection* collection = m_collection; if (collection != null) hkgNative.hkReferencedObject_removeReference((hkReferencedObject*)collection);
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
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                hkgNative.hkgShaderCollection_addShaderGrouping(collection, vshader.m_shader, pshader.m_shader, 0L);
        }

        public unsafe void removeShader(hkgShaderCLR shader)
        {
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                hkgNative.hkgShaderCollection_removeShader(collection, shader.m_shader);
        }

        public unsafe void removeShaderSet(int i)
        {
            // i is forwarded unchanged, with no range check on this side.
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                hkgNative.hkgShaderCollection_removeShaderSet(collection, i);
        }

        public unsafe hkgShaderCLR findPixelShaderByStyle(hkgShaderCLR.RenderStyle exactMatch)
        {
            // The style is cast to uint for the native call, and every successful
            // lookup builds a new hkgShaderCLR, so repeated finds give distinct wrappers.
            hkgShaderCLR shader = null;
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                shader = new hkgShaderCLR(hkgNative.hkgShaderCollection_findPixelShaderByStyle(collection, (uint)exactMatch));
            return shader;
        }

        public unsafe hkgShaderCLR findVertexShaderByStyle(hkgShaderCLR.RenderStyle exactMatch)
        {
            hkgShaderCLR shader = null;
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                shader = new hkgShaderCLR(hkgNative.hkgShaderCollection_findVertexShaderByStyle(collection, (uint)exactMatch));
            return shader;
        }

        public unsafe int getNumShaderSets()
        {
            hkgShaderCollection* collection = m_collection; 
            if (collection != null) 
                return hkgNative.hkgShaderCollection_getNumShaderSets(collection);
            // A null collection reports zero sets, the same as an empty one.
            return 0;
        }
    } // class
} // namespace
