/*
 * Wraps a native shader effect and keeps a static map from native pointer to wrapper, so a native
 * pointer can be turned back into its managed object. The constructor adds a native reference and
 * a map entry; _dispose removes the entry when the native count is 1, then releases the reference.
 * doManagedCallback invokes m_callback with this wrapper.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Havok.Graphics
{
	public partial class hkgShaderEffectCLR : IDisposable
	{
		unsafe internal hkgShaderEffect* m_shaderEffect;

		unsafe internal hkgShaderEffectCLR(hkgShaderEffect* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_shaderEffect = toWrap;
			if (toWrap != null)
			{
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);

				// Dictionary.Add throws ArgumentException if another wrapper already maps the same
				// native pointer.
				managedShaderMapping.Add((System.IntPtr)m_shaderEffect, this);

			}
		}

		// callback for managed side bind management
		public delegate void hkgShaderEffectCLRBindDelegate(hkgShaderEffectCLR shaders);
		internal hkgShaderEffectCLRBindDelegate m_callback;

		/// <summary>
		/// Static, so one map is shared by every shader effect wrapper.
		/// </summary>
		public static Dictionary<IntPtr, hkgShaderEffectCLR> managedShaderMapping = new Dictionary<IntPtr, hkgShaderEffectCLR>();

		unsafe private void _dispose()
		{
			// A count of 1 means this wrapper holds the last reference, so the entry is removed
			// just before that reference is released; while other references remain, the entry
			// stays.
			if (m_shaderEffect != null && hkReferencedObject_getReferenceCount((hkReferencedObject*)m_shaderEffect) == 1)
			{
				if (managedShaderMapping.ContainsKey((System.IntPtr)m_shaderEffect))
				{
					managedShaderMapping.Remove((System.IntPtr)m_shaderEffect);
				}
			}

			if (m_shaderEffect != null)
			{
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_shaderEffect);
			}
			m_shaderEffect = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		internal void doManagedCallback()
		{
			// m_callback must have been set; a null delegate throws NullReferenceException here.
			m_callback(this);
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
