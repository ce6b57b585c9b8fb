/*
 * Wraps a reference-counted native sky box: each face can be given a texture and a packed color,
 * textures can be read back as new wrappers, and render draws the box with a given display context
 * and camera. Construction and _dispose add and release a native reference and register and
 * unregister with hkgSystemCLR. A null sky box or null argument makes setTexture and render do
 * nothing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Havok.Graphics
{
	//
	// SkyBox
	//
	public partial class SkyBoxWrapper : IDisposable
	{
		unsafe internal hkgSkyBox* m_skybox;

		unsafe internal SkyBoxWrapper(hkgSkyBox* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_skybox = toWrap;
			if (toWrap != null)
			{
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);
			}
		}

		unsafe private void _dispose()
		{
			if (m_skybox != null)
			{
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_skybox);
			}
			m_skybox = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		/// <summary>
		/// Six single faces numbered 0 to 5 and three further values 6 to 8; all cross to native
		/// code as uint.
		/// </summary>
		public enum Face
		{
			UP = 0,
			DOWN = 1,
			LEFT = 2,
			RIGHT = 3,
			FRONT = 4,
			BACK = 5,
			CUBE = 6,
			CUBE_DIM = 7,
			CUBE_SIM = 8
		}

		unsafe public void setTexture(Face f, hkgTextureCLR t, UInt32 packedColor)
		{
			// A null texture is ignored rather than clearing the face.
			if (m_skybox != null && t != null)
			{
				hkgSkyBox_setTexture(m_skybox, (uint)f, t.m_texture, packedColor);
			}
		}
		unsafe public hkgTextureCLR getTexture(Face f)
		{
			hkgTextureCLR texture = null;
			if (m_skybox != null)
			{
				// Each call builds a new wrapper that takes its own native reference, so each
				// returned texture needs its own Dispose; a null native texture still yields a
				// wrapper holding null.
				texture = new hkgTextureCLR(hkgSkyBox_getTexture(m_skybox, (uint)f));
			}
			return texture;
		}

		unsafe public void render(hkgDisplayContextCLR context, hkgCameraCLR camera)
		{
			if (m_skybox != null && context != null && camera != null)
			{
				hkgSkyBox_render(m_skybox, context.m_context, camera.m_camera);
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
