/*
 * Holds a shader define as a name and value pair, and wraps a reference-counted native shader
 * whose one query is its render style. Construction registers the wrapper and adds a native
 * reference for a non-null shader; _dispose releases that reference and unregisters it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Havok.Graphics
{
	/// <summary>
	/// Plain holder of a define's name and value; neither field is checked.
	/// </summary>
	public class hkgShaderDefineCLR
	{
		public string m_name;
		public string m_value;
	}

	public partial class hkgShaderCLR : IDisposable
	{
		unsafe internal hkgShader* m_shader;

		unsafe internal hkgShaderCLR(hkgShader* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_shader = toWrap;
			if (toWrap != null)
			{
				// Only a non-null shader gets a native reference, which _dispose releases.
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);
			}
		}

		unsafe private void _dispose()
		{
			if (m_shader != null)
			{
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_shader);
			}
			m_shader = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		public enum ShaderType
		{
			VERTEX = 1,
			PIXEL = 2,
			GEOMETRY = 3,
		}

		/// <summary>
		/// Packs several fields into one int: the low three bits hold a light count of 1 to 7
		/// (LIGHT_MASK), bits 4 to 11 hold texture modulate and decal flags (TEXTURE_MASK), and
		/// higher bits hold further flags; X2LIGHTS|MODULATE_TEXTURE0 is 0x12, and 0x12 &amp;
		/// LIGHT_MASK gives 2. MATERIAL_HINT_MASK 0x1F000 covers VERTEX_COLOR, BLENDING, TANGENTS
		/// and INSTANCING_USING_TCOORDS.
		/// </summary>
		public enum RenderStyle
		{
			NOSTYLE = 0,

			X1LIGHTS = 0x0001,
			X2LIGHTS = 0x0002,
			X3LIGHTS = 0x0003,
			X4LIGHTS = 0x0004,
			X5LIGHTS = 0x0005,
			X6LIGHTS = 0x0006,
			X7LIGHTS = 0x0007,
			LIGHT_MASK = 0x0007,

			MODULATE_TEXTURE0 = 0x0010,
			MODULATE_TEXTURE1 = 0x0020,
			MODULATE_TEXTURE2 = 0x0040,
			MODULATE_TEXTURE3 = 0x0080,

			DECAL_TEXTURE0 = 0x0100,
			DECAL_TEXTURE1 = 0x0200,
			DECAL_TEXTURE2 = 0x0400,
			DECAL_TEXTURE3 = 0x0800,
			TEXTURE_MASK = 0x0ff0,   // MODULATE | DECAL

			VERTEX_COLOR = 0x1000, // per vertex color
			MATERIAL_HINT_MASK = 0x1F000,

			INSTANCING_USING_TCOORDS = 0x00008000,
			BLENDING = 0x00002000,
			TANGENTS = 0x00004000,
			TO_DEPTHMAP_VSM = 0x00040000,
			TO_DEPTHMAP = 0x00020000,
			BASED_ON_DEPTHMAP = 0x00080000,
			BASED_ON_DEPTHMAP_HW = 0x00100000,
			BASED_ON_DEPTHMAP_VSM = 0x00200000,
		}

		unsafe public RenderStyle getStyle()
		{
			if (m_shader != null)
			{
				// The native value may combine several flags, so the result is often not a single
				// named member.
				return (RenderStyle)hkgShader_getStyle(m_shader);
			}
			else
			{
				return RenderStyle.NOSTYLE;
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
