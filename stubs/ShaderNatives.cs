/*
 * Stand-in for the native renderer's shader, post-effect and sky box functions, which are not
 * part of this repository. Collections keep their members in pointer lists and hold a reference
 * to each; rendering only counts the calls.
 */
using System;
using System.Collections.Generic;

internal static unsafe class hkgNative
{
	public static void hkReferencedObject_addReference(hkReferencedObject* o) { NativeHeap.AddReference(o); }
	public static void hkReferencedObject_removeReference(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

	public static void hkgShaderCollection_addShaderGrouping(hkgShaderCollection* c, hkgShader* v, hkgShader* p, long defines)
	{
		List<IntPtr> sets = NativeHeap.List(ref c->m_sets);
		sets.Add((IntPtr)v);
		sets.Add((IntPtr)p);
		if (v != null) NativeHeap.AddReference(v);
		if (p != null) NativeHeap.AddReference(p);
	}

	/// <summary>Removes every set that holds the shader.</summary>
	public static void hkgShaderCollection_removeShader(hkgShaderCollection* c, hkgShader* s)
	{
		List<IntPtr> sets = NativeHeap.List(ref c->m_sets);
		for (int i = sets.Count / 2 - 1; i >= 0; i--)
			if (sets[2 * i] == (IntPtr)s || sets[2 * i + 1] == (IntPtr)s)
				hkgShaderCollection_removeShaderSet(c, i);
	}

	public static void hkgShaderCollection_removeShaderSet(hkgShaderCollection* c, int i)
	{
		List<IntPtr> sets = NativeHeap.List(ref c->m_sets);
		if (i < 0 || 2 * i + 1 >= sets.Count) return;
		for (int k = 0; k < 2; k++)
			if (sets[2 * i + k] != IntPtr.Zero) NativeHeap.RemoveReference((void*)sets[2 * i + k]);
		sets.RemoveRange(2 * i, 2);
	}

	public static hkgShader* hkgShaderCollection_findPixelShaderByStyle(hkgShaderCollection* c, uint style) { return FindByStyle(c, style, 1); }
	public static hkgShader* hkgShaderCollection_findVertexShaderByStyle(hkgShaderCollection* c, uint style) { return FindByStyle(c, style, 0); }

	static hkgShader* FindByStyle(hkgShaderCollection* c, uint style, int slot)
	{
		List<IntPtr> sets = NativeHeap.List(ref c->m_sets);
		for (int i = slot; i < sets.Count; i += 2)
		{
			hkgShader* s = (hkgShader*)sets[i];
			if (s != null && s->m_style == style) return s;
		}
		return null;
	}

	public static int hkgShaderCollection_getNumShaderSets(hkgShaderCollection* c) { return NativeHeap.List(ref c->m_sets).Count / 2; }
}

namespace Havok.Graphics
{
	public partial class hkgShaderCLR
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }
		internal static unsafe uint hkgShader_getStyle(hkgShader* s) { return s->m_style; }
	}

	public partial class hkgShaderEffectCLR
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }
		internal static unsafe int hkReferencedObject_getReferenceCount(hkReferencedObject* o) { return o->m_referenceCount; }
	}

	public partial class hkgShaderEffectCollectionCLR
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

		/// <summary>Makes a new effect from the two shaders; the collection holds its only reference.</summary>
		internal static unsafe void hkgShaderEffectCollection_addShaderEffect(hkgShaderEffectCollection* c, hkgShader* v, hkgShader* p, int defines, int flags)
		{
			hkgShaderEffect* e = hkgShaderEffect.create();
			e->m_vertexShader = v;
			e->m_pixelShader = p;
			if (v != null) NativeHeap.AddReference(v);
			if (p != null) NativeHeap.AddReference(p);
			NativeHeap.List(ref c->m_effects).Add((IntPtr)e);
		}

		internal static unsafe void hkgShaderEffectCollection_removeShaderEffect(hkgShaderEffectCollection* c, int i)
		{
			void* e = NativeHeap.RemoveAt(ref c->m_effects, i);
			if (e != null) NativeHeap.RemoveReference(e);
		}

		internal static unsafe int hkgShaderEffectCollection_getNumShaderEffects(hkgShaderEffectCollection* c) { return NativeHeap.List(ref c->m_effects).Count; }
	}

	public partial class hkgPostEffectCLR
	{
		internal static unsafe void hkgPostEffect_addReference(hkgPostEffect* e) { NativeHeap.AddReference(e); }
		internal static unsafe void hkgPostEffect_removeReference(hkgPostEffect* e) { NativeHeap.RemoveReference(e); }
		internal static unsafe sbyte* hkgPostEffect_getName(hkgPostEffect* e) { return e->m_name; }
	}

	public partial class SkyBoxWrapper
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

		/// <summary>Faces 0 to 5 take the texture alone; the cube values give it to all six.</summary>
		internal static unsafe void hkgSkyBox_setTexture(hkgSkyBox* s, uint face, hkgTexture* t, uint color)
		{
			List<IntPtr> faces = NativeHeap.List(ref s->m_faces);
			for (int i = 0; i < 6; i++)
			{
				if (face < 6 && i != face) continue;
				NativeHeap.AddReference(t);
				if (faces[i] != IntPtr.Zero) NativeHeap.RemoveReference((void*)faces[i]);
				faces[i] = (IntPtr)t;
				s->m_colors[i] = color;
			}
		}

		internal static unsafe hkgTexture* hkgSkyBox_getTexture(hkgSkyBox* s, uint face)
		{
			return (hkgTexture*)NativeHeap.At(ref s->m_faces, face < 6 ? (int)face : 0);
		}

		/// <summary>
		/// The stub draws nothing. The native sky box draws its faces around the given camera here.
		/// </summary>
		internal static unsafe void hkgSkyBox_render(hkgSkyBox* s, hkgDisplayContext* context, hkgCamera* camera) { s->m_renderCount++; }
	}
}
