/*
 * Stand-in for the native renderer's vertex set and face set primitive functions, which are not
 * part of this repository. A vertex set reports an interleaved layout of the components its
 * format names, in component order; only positions are stored. A primitive keeps its index buffer
 * in process memory.
 */
using System;
using System.Runtime.InteropServices;

namespace Havok.Graphics
{
	public partial class hkgVertexSetCLR
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

		internal static unsafe int hkgVertexSet_getNumVertices(hkgVertexSet* v) { return v->m_numVertices; }
		internal static unsafe uint hkgVertexSet_getVertexFormat(hkgVertexSet* v) { return v->m_format; }
		internal static unsafe uint hkgVertexSet_getMaterialHints(hkgVertexSet* v) { return v->m_materialHints; }
		internal static unsafe hkgDisplayContext* hkgVertexSet_getContext(hkgVertexSet* v) { return v->m_context; }

		/// <summary>Storage of each component number: vectors as floats, texture coordinates as pairs, colors and blend data as bytes.</summary>
		internal static unsafe ushort hkgVertexSet_getVertexComponentFormat(hkgVertexSet* v, ushort c)
		{
			if (c >= 14 || (v->m_format & (1u << c)) == 0) return (ushort)Storage.NONE;
			if (c < 4) return (ushort)Storage.V3F;
			if (c < 10) return (ushort)Storage.V2F;
			if (c == 10 || c == 11) return (ushort)Storage.V4UBN;
			return c == 12 ? (ushort)Storage.V4UB : (ushort)Storage.V4F;
		}

		internal static unsafe int hkgVertexSet_getComponentSize(hkgVertexSet* v, ushort c)
		{
			switch ((Storage)hkgVertexSet_getVertexComponentFormat(v, c))
			{
				case Storage.V3F: return 12;
				case Storage.V2F: return 8;
				case Storage.V4F: return 16;
				case Storage.NONE: return 0;
				default: return 4;
			}
		}

		/// <summary>Offset of the component within a vertex, or -1 when the format lacks it.</summary>
		internal static unsafe long hkgVertexSet_getVertexComponentOffset(hkgVertexSet* v, ushort c)
		{
			if (hkgVertexSet_getComponentSize(v, c) == 0) return -1;
			long offset = 0;
			for (ushort i = 0; i < c; i++) offset += hkgVertexSet_getComponentSize(v, i);
			return offset;
		}

		internal static unsafe int hkgVertexSet_getVertexComponentStride(hkgVertexSet* v, ushort c)
		{
			if (hkgVertexSet_getComponentSize(v, c) == 0) return 0;
			int stride = 0;
			for (ushort i = 0; i < 14; i++) stride += hkgVertexSet_getComponentSize(v, i);
			return stride;
		}

		internal static unsafe int hkgVertexSet_getNumTextureCoordsUsed(hkgVertexSet* v)
		{
			int n = 0;
			for (int c = 4; c < 10; c++) if ((v->m_format & (1u << c)) != 0) n++;
			return n;
		}

		internal static unsafe void hkgVertexSet_copyExistingVertex(hkgVertexSet* v, int to, int from, hkgVertexSet* other)
		{
			for (int k = 0; k < 3; k++) v->m_positions[to * 3 + k] = other->m_positions[from * 3 + k];
		}
	}

	public partial class hkgFaceSetPrimitiveCLR
	{
		internal static unsafe void hkgFaceSetPrimitive_destroy(hkgFaceSetPrimitive* p, int freeMemory)
		{
			if (p->m_indices != null) Marshal.FreeHGlobal((IntPtr)p->m_indices);
			Marshal.FreeHGlobal((IntPtr)p);
		}

		internal static unsafe ushort hkgFaceSetPrimitive_getType(hkgFaceSetPrimitive* p) { return p->m_type; }
		internal static unsafe ushort hkgFaceSetPrimitive_getIndexSize(hkgFaceSetPrimitive* p) { return p->m_indexSize; }

		/// <summary>Sets the index count; with allocate, a zeroed buffer of the given width replaces the old one.</summary>
		internal static unsafe void hkgFaceSetPrimitive_setLength(hkgFaceSetPrimitive* p, int n, bool allocate, ushort indexSize)
		{
			p->m_length = n;
			if (!allocate) return;
			if (p->m_indices != null) Marshal.FreeHGlobal((IntPtr)p->m_indices);
			p->m_indexSize = indexSize;
			int bytes = indexSize == 1 ? n * 2 : indexSize == 2 ? n * 4 : 0;
			p->m_indices = bytes > 0 ? (void*)Marshal.AllocHGlobal(bytes) : null;
			for (int i = 0; i < bytes; i++) ((byte*)p->m_indices)[i] = 0;
			p->m_hasData = p->m_indices != null;
		}

		internal static unsafe void hkgFaceSetPrimitive_setVertexBufferStartIndex(hkgFaceSetPrimitive* p, int n) { p->m_vertexBufferStart = n; }
		internal static unsafe int hkgFaceSetPrimitive_getVertexBufferStartIndex(hkgFaceSetPrimitive* p) { return p->m_vertexBufferStart; }
		internal static unsafe int hkgFaceSetPrimitive_getLength(hkgFaceSetPrimitive* p) { return p->m_length; }
		internal static unsafe ushort* hkgFaceSetPrimitive_getIndices16(hkgFaceSetPrimitive* p) { return p->m_indexSize == 1 ? (ushort*)p->m_indices : null; }
		internal static unsafe uint* hkgFaceSetPrimitive_getIndices32(hkgFaceSetPrimitive* p) { return p->m_indexSize == 2 ? (uint*)p->m_indices : null; }

		/// <summary>Given no index data, the primitive draws its length of vertices in order.</summary>
		internal static unsafe void hkgFaceSetPrimitive_setData(hkgFaceSetPrimitive* p, int indices, long length, bool copy)
		{
			if (p->m_indices != null) Marshal.FreeHGlobal((IntPtr)p->m_indices);
			p->m_indices = null;
			p->m_indexSize = 0;
			p->m_length = (int)length;
			p->m_hasData = true;
		}

		internal static unsafe bool hkgFaceSetPrimitive_hasData(hkgFaceSetPrimitive* p) { return p->m_hasData; }
		internal static unsafe hkgBlendMatrixSet* hkgFaceSetPrimitive_getBlendMatrices(hkgFaceSetPrimitive* p) { return p->m_blendMatrices; }

		internal static unsafe void hkgFaceSetPrimitive_setBlendMatrices(hkgFaceSetPrimitive* p, hkgBlendMatrixSet* b)
		{
			NativeHeap.Assign(ref p->m_blendMatrices, b);
		}
	}
}
