/*
 * Wraps a native vertex set and exposes its layout: vertex count, format flags, the material hints
 * and context, and, per VertexComponent, offset, stride, storage format and size. Unlike the other
 * wrappers, these methods pass m_verts to native code without a null test, so it must be non-null.
 * _dispose releases a native reference and unregisters with hkgSystemCLR. The enums carry native
 * numbers; VertexFormat is a bit set whose bit positions match the VertexComponent numbers, e.g.
 * TEX0 is 1 << 4 and component 4.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Havok.Graphics
{
	public partial class hkgVertexSetCLR : IDisposable
	{
		/// <summary>
		/// Must be non-null for every method here, since none tests it.
		/// </summary>
		unsafe internal hkgVertexSet* m_verts;

		unsafe internal hkgVertexSetCLR(hkgVertexSet* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_verts = toWrap;
			if (toWrap != null)
			{
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);
			}
		}

		unsafe private void _dispose()
		{
			// Releases the one native reference the constructor took on a non-null set, then
			// unregisters the wrapper.
			if (m_verts != null)
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_verts);
			m_verts = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		/// <summary>
		/// Flags combine; POS | NORMAL | TEX0 is 1 + 2 + 16 = 19. Each bit index equals the
		/// VertexComponent number of the same name.
		/// </summary>
		public enum VertexFormat
		{
			NONE = 0,
			POS = 1 << 0,
			NORMAL = 1 << 1,
			TANGENT = 1 << 2,
			BITANGENT = 1 << 3,
			TEX0 = 1 << 4,
			TEX1 = 1 << 5,
			TEX2 = 1 << 6,
			TEX3 = 1 << 7,
			COLOR = 1 << 10,
			BLENDWEIGHTS = 1 << 11,
			BLENDINDICES = 1 << 12,
			INSTANCED_USER_DATA = 1 << 13
		}

		/// <summary>
		/// Each number is a bit index into VertexFormat; TEX4 and TEX5 (8 and 9) have no format
		/// bit, and TOTAL_NUM 14 is one past the highest component.
		/// </summary>
		public enum VertexComponent
		{
			POS = 0,
			TEX0 = 4,
			TEX1 = 5,
			TEX2 = 6,
			TEX3 = 7,
			TEX4 = 8,
			TEX5 = 9,
			TANGENT = 2,
			BITANGENT = 3,
			NORMAL = 1,
			BLENDWEIGHTS = 11,
			BLENDINDICES = 12,
			INSTANCED_USER_DATA = 13,
			COLOR = 10,
			TOTAL_NUM = 14
		}

		/// <summary>
		/// DEFAULT and PARTIAL_INTERLEAVED share the value 2, so a layout read back as 2 cannot
		/// tell which name was meant.
		/// </summary>
		public enum StorageLayout
		{
			UNKNOWN = 0,
			INTERLEAVED = 1,
			PARTIAL_INTERLEAVED = 2,
			DEFAULT = 2,
			DEINTERLEAVED = 3
		}

		public enum Storage
		{
			NONE = 0,
			V4UBC = 1,                     // 4 unsigned bytes 0 up to 255 (GL_RGBA storage)
			V4UBN = 2,                     // 4 unsigned bytes 0 to 1.0
			V4BN = 3,                      // 4 signed bytes -1.0 up to +1.0
			V4UB = 4,                      // 4 unsigned bytes 0 up to 255
			V1F = 5,                       // float
			V2F = 6,                       // + float
			V3F = 7,                       // + 3 floats  
			V4F = 8,                       // + 4 floats
			V8UB = 9,                      // 8 unsigned bytes 0 up to 255
			V2S = 10,                      // 2 signed shorts (for CSN16)
			V4S = 11,                      // 4 signed shorts
			V2SN = 12,                     // 2 signed shorts -1.0 up to 1.0 (for CSN16)
			V4SN = 13,                     // 4 signed shorts -1.0 up to 1.0
			V2USN = 14,                    // 2 unsigned shorts 0 to +1.0
			V4USN = 15,                    // 4 unsigned shorts 0 to +1.0
			V2F16 = 16,                    // 2 f16 values
			V4F16 = 17                     // 4 f16 values
		}

		/// <summary>
		/// ACCESS_DEFAULT 6 equals WRITE | READ; ACCESS_DYNAMIC_READWRITE is 1 | 2 | 4 = 7.
		/// </summary>
		public enum BufferAccess
		{
			ACCESS_UNKNOWN = 0,
			ACCESS_DYNAMIC = 1,
			ACCESS_WRITE = 2,
			ACCESS_READ = 4,
			ACCESS_DEFAULT = 6,
			ACCESS_DYNAMIC_WRITEONLY = (ACCESS_DYNAMIC | ACCESS_WRITE),
			ACCESS_DYNAMIC_READWRITE = (ACCESS_DYNAMIC | ACCESS_WRITE | ACCESS_READ)
		}


		/// <summary>
		/// Apart from LOCK_NONE each value is a single bit, and LOCK_DEFAULT is the same number as
		/// LOCK_READWRITE, 1.
		/// </summary>
		public enum LockType
		{
			LOCK_NONE = 0,
			LOCK_READONLY = 2,
			LOCK_READWRITE = 1,
			LOCK_WRITEONLY = 4,
			LOCK_WRITEDISCARD = 8,
			LOCK_DEFAULT = (LOCK_READWRITE)
		}

		unsafe public int getNumVerts()
		{
			return hkgVertexSet_getNumVertices(m_verts);
		}

		unsafe public long getVertexComponentOffset(VertexComponent component)
		{
			// The component goes across as its number, e.g. NORMAL as 1, and the offset comes back
			// as a long.
			return hkgVertexSet_getVertexComponentOffset(m_verts, (ushort)component);
		}

		unsafe public int getVertexComponentStride(VertexComponent component)
		{
			return hkgVertexSet_getVertexComponentStride(m_verts, (ushort)component);
		}

		unsafe public VertexFormat getVertexFormat()
		{
			return (VertexFormat)hkgVertexSet_getVertexFormat(m_verts);
		}

		unsafe public Storage getVertexComponentFormat(VertexComponent component)
		{
			return (Storage)hkgVertexSet_getVertexComponentFormat(m_verts, (ushort)component);
		}

		unsafe public int getComponentSize(VertexComponent component)
		{
			return hkgVertexSet_getComponentSize(m_verts, (ushort)component);
		}


		unsafe public int getNumTextureCoordsUsed()
		{
			return hkgVertexSet_getNumTextureCoordsUsed(m_verts);
		}

		unsafe public void copyExistingVertex(int toThisIndex, int otherIndex, hkgVertexSetCLR otherSet)
		{
			// otherSet must be non-null with a native set; both indices go to native code
			// unchecked.
			Trace.Assert((otherSet != null && otherSet.m_verts != null));
			hkgVertexSet_copyExistingVertex(m_verts, toThisIndex, otherIndex, otherSet.m_verts);
		}

		unsafe public hkgDisplayContextCLR.MaterialVertexHint getMaterialHints()
		{
			return (hkgDisplayContextCLR.MaterialVertexHint)hkgVertexSet_getMaterialHints(m_verts);
		}

		unsafe public hkgDisplayContextCLR getContext()
		{
			// A new display-context wrapper is built on each call, so two calls give two distinct
			// wrappers for the same native context.
			return new hkgDisplayContextCLR(hkgVertexSet_getContext(m_verts));
		}

		/// <summary>
		/// Pairs one vertex component with the lock mode to apply to it.
		/// </summary>
		public class PerElementLockFlags
		{
			public VertexComponent Component;
			public LockType Lock;
		};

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
