/*
 * Wraps a native font with the same reference scheme as the other wrappers. A reference is added
 * at construction when the pointer isn't null, and Dispose releases it along with the hkgSystemCLR
 * registration. Every other method forwards to the native font only when the pointer is set. With
 * a null font, setters and loaders do nothing, queries return 0, 0.0f or null, and resolve and
 * preResolve leave their output floats untouched.
 */
using System;

namespace Havok.Graphics
{
    public class hkgFontCLR : IDisposable
    {
        internal unsafe hkgFont* m_font;

        internal unsafe hkgFontCLR(hkgFont* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);
            m_font = toWrap;
            if (toWrap != null)
            {
                Module1.hkReferencedObject_addReference((hkReferencedObject*)toWrap);
            }
        }

        private unsafe void destroy()
        {
            if (m_font != null)
            {
                Module1.hkReferencedObject_removeReference((hkReferencedObject*)m_font);
            }
            m_font = null;
            hkgSystemCLR.removeSystemReference(this);
        }

        public unsafe void loadFromBuiltin(hkgDisplayContextCLR context, bool thick)
        {
            // context is dereferenced only when the font is set, so a null context goes unnoticed
            // on a wrapper with no native font.
            if (m_font != null)
            {
                Module1.hkgFont_loadFromBuiltin(m_font, context.m_context, thick);
            }
        }

        /// <summary>
        /// Each call builds a new hkgTextureCLR around the native texture at index i. No bounds
        /// check is made here, so keep i between 0 and getNumTextures() - 1.
        /// </summary>
        public unsafe hkgTextureCLR getTexture(int i)
        {
            hkgTextureCLR texture = null;
            if (m_font != null)
            {
                texture = new hkgTextureCLR(Module1.hkgFont_getTexture(m_font, i));
            }
            return texture;

        }

        public unsafe int getNumTextures()
        {
            if (m_font != null)
            {
                return Module1.hkgFont_getNumTextures(m_font);
            }
            else
            {
                return 0;
            }
        }

        public unsafe void setDrawState(hkgDisplayContextCLR context)
        {
            // Only the context reaches the native call; the font pointer is merely checked, so the
            // state set doesn't depend on which font calls it.
            if (m_font != null)
            {
                Module1.hkgFont_setDrawState(context.m_context);
            }
        }

        /// <summary>
        /// The nine output pointers must point at writable floats. With a null font they are left
        /// as they were, so callers should initialise them before the call.
        /// </summary>
        public unsafe void resolve(uint charCode, float* u0, float* v0, float* u1, float* v1, float* startX, float* startY, float* relX, float* relY, float* advance)
        {
            if (m_font != null)
            {
                Module1.hkgFont_resolve(m_font, charCode, u0, v0, u1, v1, startX, startY, relX, relY, advance);
            }
        }

        /// <summary>
        /// Writes only through advance, the one output pointer it takes, unlike the nine that
        /// resolve fills.
        /// </summary>
        public unsafe void preResolve(uint charCode, float* advance)
        {
            if (m_font != null)
            {
                Module1.hkgFont_preResolve(m_font, charCode, advance);
            }
        }

        public unsafe void setCharWidth(float w)
        {
            if (m_font != null)
            {
                Module1.hkgFont_setCharWidth(m_font, w);
            }
        }

        public unsafe void setCharHeight(float h)
        {
            if (m_font != null)
            {
                Module1.hkgFont_setCharHeight(m_font, h);
            }
        }

        /// <summary>
        /// Returns 0.0f for a wrapper with no native font, so any layout that multiplies by this
        /// width collapses to zero.
        /// </summary>
        public unsafe float getCharWidth()
        {
            if (m_font != null)
            {
                return Module1.hkgFont_getCharWidth(m_font);
            }
            else
            {
                return 0.0f;
            }
        }

        public unsafe float getCharHeight()
        {
            if (m_font != null)
            {
                return Module1.hkgFont_getCharHeight(m_font);
            }
            else
            {
                return 0.0f;
            }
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
