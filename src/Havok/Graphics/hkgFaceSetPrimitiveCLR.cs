/*
 * Wraps a native face set primitive and exposes its draw type, index width, length and
 * vertex-buffer start index, and hands out its index buffers as byte streams. Each accessor tests
 * the native pointer first and returns a fixed default (triangle list, no indices, zero, false or
 * null) when it is null. Unlike the texture and shader wrappers, construction takes no native
 * reference. _dispose destroys the native primitive only when m_ownPrim is set, and always
 * unregisters from hkgSystemCLR.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace Havok.Graphics
{
	public partial class hkgFaceSetPrimitiveCLR : IDisposable
	{
		unsafe internal hkgFaceSetPrimitive* m_prim;
		/// <summary>
		/// Controls whether _dispose destroys the native primitive; the constructor leaves it
		/// false, so by default disposing only unregisters the wrapper and the primitive stays
		/// alive.
		/// </summary>
		internal bool m_ownPrim;

		/// <summary>
		/// Registers the wrapper before storing the pointer; no native reference is added, so the
		/// wrapper's lifetime does not keep the primitive alive.
		/// </summary>
		unsafe internal hkgFaceSetPrimitiveCLR(hkgFaceSetPrimitive* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_prim = toWrap;
			m_ownPrim = false;
		}

		unsafe private void _dispose()
		{
			if (m_ownPrim)
			{
				if (m_prim != null)
				{
					hkgFaceSetPrimitive_destroy(m_prim, 1);
				}
			}
			m_prim = null;
			// Unregistration runs whether or not the primitive was destroyed above.
			hkgSystemCLR.removeSystemReference(this);
		}

		public enum RenderType
		{
			TRI_LIST = 0,
			STRIP = 1
		}

		public enum FaceIndexSize
		{
			INDICES_NONE = 0,
			INDICES_UINT16 = 1,
			INDICES_UINT32 = 2
		}

		unsafe public RenderType getType()
		{
			if (m_prim != null)
			{
				return (RenderType)hkgFaceSetPrimitive_getType(m_prim);
			}
			else
			{
				return RenderType.TRI_LIST;
			}

		}

		unsafe public FaceIndexSize getIndexSize()
		{
			if (m_prim != null)
			{
				return (FaceIndexSize)hkgFaceSetPrimitive_getIndexSize(m_prim);
			}
			else
			{
				return FaceIndexSize.INDICES_NONE;
			}
		}

		unsafe public void setLength(int n, [MarshalAs(UnmanagedType.U1)] bool allocateIndexBuffer, FaceIndexSize indexSize)
		{
			if (m_prim != null)
			{
				// The enum goes across as its number, e.g. INDICES_UINT32 is passed as 2.
				hkgFaceSetPrimitive_setLength(m_prim, n, allocateIndexBuffer, (ushort)indexSize);
			}
		}

		unsafe public void setVertexBufferStartIndex(int n)
		{
			if (m_prim != null)
			{
				hkgFaceSetPrimitive_setVertexBufferStartIndex(m_prim, n);
			}
		}

		unsafe public int getLength()
		{
			if (m_prim != null)
			{
				return hkgFaceSetPrimitive_getLength(m_prim);
			}
			else
			{
				return 0;
			}
		}

		unsafe public int getVertexBufferStartIndex()
		{
			if (m_prim != null)
			{
				return hkgFaceSetPrimitive_getVertexBufferStartIndex(m_prim);
			}
			else
			{
				return 0;
			}
		}

		unsafe public hkgRawStreamCLR getIndices16()
		{
			hkgRawStreamCLR str = null;
			// Null is returned both when there is no primitive and when it has no 16-bit index
			// buffer.
			if ((m_prim != null) && (hkgFaceSetPrimitive_getIndices16(m_prim) != null))
			{
				// Byte size is the index count times 2, one 16-bit index per two bytes; a length
				// of 300 gives a 600-byte stream.
				str = new hkgRawStreamCLR((byte*)hkgFaceSetPrimitive_getIndices16(m_prim), (int)(hkgFaceSetPrimitive_getLength(m_prim) * 2));
			}
			return str;
		}

		unsafe public hkgRawStreamCLR getIndices32()
		{
			hkgRawStreamCLR str = null;
			if ((m_prim != null) && (hkgFaceSetPrimitive_getIndices32(m_prim) != null))
			{
				// Four bytes per 32-bit index, so a length of 300 gives 1200 bytes.
				str = new hkgRawStreamCLR((byte*)hkgFaceSetPrimitive_getIndices32(m_prim), (int)(hkgFaceSetPrimitive_getLength(m_prim) * 4));
			}
			return str;
		}

		unsafe public void setNoIndices(int len)
		{
			if (m_prim != null)
			{
				hkgFaceSetPrimitive_setData(m_prim, 0, len, true);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool hasData()
		{
			if (m_prim != null)
			{
				return hkgFaceSetPrimitive_hasData(m_prim);
			}
			else
			{
				return false;
			}
		}

		public unsafe hkgBlendMatrixSetCLR getBlendMatrices()
		{
			hkgBlendMatrixSetCLR result = null;
			if (m_prim != null)
			{
				// A new wrapper is built on every call, even when the native blend set pointer is
				// null.
				result = new hkgBlendMatrixSetCLR(hkgFaceSetPrimitive_getBlendMatrices(m_prim));
			}
			return result;
		}

		public unsafe void setBlendMatrices(hkgBlendMatrixSetCLR bm)
		{
			// A null bm is ignored rather than clearing the primitive's blend matrices.
			if (m_prim != null && bm != null)
			{
				hkgFaceSetPrimitive_setBlendMatrices(m_prim, bm.m_blendSet);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Cleanup runs only when disposing is true; a call with false does nothing.
		/// </summary>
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
