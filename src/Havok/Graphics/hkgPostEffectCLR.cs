/*
 * Wraps a native post-processing effect so managed code can hold it alive and read its name. The
 * constructor adds a native reference when given a non-null pointer and registers with
 * hkgSystemCLR. Dispose releases the reference and unregisters. getName returns null when no
 * effect is wrapped.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Havok.Graphics
{
    public partial class hkgPostEffectCLR : IDisposable
    {
        //----
        // FOR SERIALIZATION ONLY
        // the hkgDisplay context needs to have access to the actual wrapped obj
        // this should NEVER be used otherwise
        // there is an undesirably strong dependency on this file but since this is going away soon
        // its not the end of the world. safehome feature. yeah!
        //-----

        internal unsafe hkgPostEffect* m_effect;

        internal unsafe hkgPostEffectCLR(hkgPostEffect* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);

            m_effect = toWrap;
            if (toWrap != null)
            {
                hkgPostEffect_addReference(toWrap);
            }
        }

        private unsafe void Dispose_Helper()
    {
			{
				hkgPostEffect* ptrLocal = m_effect;
				if (ptrLocal != null)
				{
					hkgPostEffect_removeReference(ptrLocal);
				}
			}
			m_effect = null;
			hkgSystemCLR.removeSystemReference(this);
      }
		
		public unsafe string getName()
		{
			{
				hkgPostEffect* ptrLocal = m_effect;
				if (ptrLocal != null)
				{
					// new string copies the native null-terminated text, so the returned value
					// stays the same after the effect is renamed or released.
					return (new string(hkgPostEffect_getName(ptrLocal) ));
				}
			}
			return (null);
		}
		
		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
		{
			if (disposing)
			{
				this.Dispose_Helper();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
    }
}
