/*
 * Wraps a reference-counted native collection of shader effects, letting callers add a vertex and
 * pixel shader pair, remove one by index and count them. Construction and _dispose add and release
 * a native reference and register and unregister with hkgSystemCLR. A null collection pointer
 * makes add and remove do nothing and the count zero.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Havok.Graphics
{
	public partial class hkgShaderEffectCollectionCLR : IDisposable
	{
		unsafe internal hkgShaderEffectCollection* m_collection;

		unsafe internal hkgShaderEffectCollectionCLR(hkgShaderEffectCollection* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_collection = toWrap;
			if (toWrap != null)
			{
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);
			}
		}


		unsafe private void _dispose()
		{
			if (m_collection != null)
			{
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_collection);
			}
			m_collection = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		unsafe public void addShaderEffect(hkgShaderCLR vshader, hkgShaderCLR pshader)
		{
			if (m_collection != null)
			{
				// Both shader wrappers are dereferenced, so neither may be null; the last two
				// arguments are always 0.
				hkgShaderEffectCollection_addShaderEffect(m_collection, vshader.m_shader, pshader.m_shader, 0, 0);
			}
		}

		unsafe public void removeShaderEffect(int i)
		{
			if (m_collection != null)
			{
				// The index goes to native code unchecked.
				hkgShaderEffectCollection_removeShaderEffect(m_collection, i);
			}
		}

		unsafe public int getNumShaderEffects()
		{
			if (m_collection != null)
			{
				return hkgShaderEffectCollection_getNumShaderEffects(m_collection);
			}
			else
			{
				return 0;
			}
		}

		#region IDisposable Members

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				_dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
