/*
 * Stand-in for the native renderer: the geometry, material, face set, display context and pick
 * calls that src/Havok/hkgGeometryCLR.cs makes through NativeMethods, in plain C#. Bounds come
 * from the vertex positions, ray tests run against the triangles of the face sets, and rendering
 * only counts what would be drawn.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class NativeMethods
{
	public static void AddReference(hkReferencedObject* o) { NativeHeap.AddReference(o); }
	/// <summary>
	/// Only lowers the count, unlike Havok, where removeReference deletes the object once its count
	/// drops to zero; an object released here stays allocated and readable.
	/// </summary>
	public static void RemoveReference(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }
	public static void DeallocateRay(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }
	public static void DeallocateFaceSetPickData(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }
	public static void DeleteGeometryPickData(hkgGeometryPickData* p, uint flags) { Marshal.FreeHGlobal((IntPtr)p); }
	public static void DeleteDisplayObjectPickData(hkgDisplayObjectPickData* p, uint flags) { Marshal.FreeHGlobal((IntPtr)p); }
	public static hkgViewportPickData* CreateViewportPickData()
	{
		hkgViewportPickData* p = NativeHeap.New<hkgViewportPickData>();
		p->m_closestObject = p->m_closestGeometry = -1;
		return p;
	}

	public static void DeleteViewportPickData(hkgViewportPickData* p, uint flags) { Marshal.FreeHGlobal((IntPtr)p); }

	// ---- geometry ----

	static List<IntPtr> MatFaceSets(hkgGeometry* g) { return NativeHeap.List(ref g->m_materialFaceSets); }

	public static int GeometryGetNumMaterialFaceSets(hkgGeometry* g) { return MatFaceSets(g).Count; }
	public static hkgMaterialFaceSet* GeometryGetMaterialFaceSet(hkgGeometry* g, int i) { return (hkgMaterialFaceSet*)NativeHeap.At(ref g->m_materialFaceSets, i); }

	public static int GeometryAddMaterialFaceSet(hkgGeometry* g, hkgMaterialFaceSet* m)
	{
		NativeHeap.AddReference(m);
		MatFaceSets(g).Add((IntPtr)m);
		return MatFaceSets(g).Count - 1;
	}

	public static bool GeometryRemoveMaterialFaceSet(hkgGeometry* g, hkgMaterialFaceSet* m)
	{
		if (!MatFaceSets(g).Remove((IntPtr)m)) return false;
		NativeHeap.RemoveReference(m);
		return true;
	}

	/// <summary>The geometry's reference passes to the caller with the face set.</summary>
	public static hkgMaterialFaceSet* GeometryRemoveMaterialFaceSet(hkgGeometry* g, int i) { return (hkgMaterialFaceSet*)NativeHeap.RemoveAt(ref g->m_materialFaceSets, i); }

	/// <summary>OPAQUE or TRANSPARENT when all material face sets agree, MIXED when not, UNKNOWN when empty.</summary>
	public static int GeometryGetTransparencyType(hkgGeometry* g)
	{
		int type = 0;
		foreach (IntPtr m in MatFaceSets(g))
		{
			hkgMaterial* mat = ((hkgMaterialFaceSet*)m)->m_material;
			int t = mat != null && MaterialIsTransparent(mat) ? 2 : 1;
			type = type == 0 || type == t ? t : 3;
		}
		return type;
	}

	public static void GeometrySetMaterialOnAll(hkgGeometry* g, hkgMaterial* mat)
	{
		foreach (IntPtr m in MatFaceSets(g)) MaterialFaceSetSetMaterial((hkgMaterialFaceSet*)m, mat);
	}

	/// <summary>Joins every face set of each material into its first one; returns the face sets left.</summary>
	public static int GeometryMakeSingleFaceSet(hkgGeometry* g, hkgDisplayContext* context)
	{
		int left = 0;
		foreach (IntPtr m in MatFaceSets(g))
		{
			List<IntPtr> sets = NativeHeap.List(ref ((hkgMaterialFaceSet*)m)->m_faceSets);
			for (int i = sets.Count - 1; i > 0; i--)
			{
				hkgFaceSet* from = (hkgFaceSet*)sets[i];
				if (from->m_vertexSet != ((hkgFaceSet*)sets[0])->m_vertexSet) continue;
				NativeHeap.List(ref ((hkgFaceSet*)sets[0])->m_primitives).InsertRange(0, NativeHeap.List(ref from->m_primitives));
				NativeHeap.RemoveReference(from);
				sets.RemoveAt(i);
			}
			left += sets.Count;
		}
		return left;
	}

	/// <summary>Drops material face sets that hold no face set.</summary>
	public static void GeometryOptimize(hkgGeometry* g)
	{
		List<IntPtr> l = MatFaceSets(g);
		for (int i = l.Count - 1; i >= 0; i--)
			if (MaterialFaceSetGetNumFaceSets((hkgMaterialFaceSet*)l[i]) == 0) { NativeHeap.RemoveReference((void*)l[i]); l.RemoveAt(i); }
	}

	public static long GeometryIntersect(hkgGeometry* g, Ray* ray, bool ignoreBackfaces, hkgGeometryPickData* data, void* unused)
	{
		List<IntPtr> hits = NativeHeap.List(ref data->m_facePickDatas.m_items);
		foreach (IntPtr m in MatFaceSets(g))
			foreach (IntPtr f in NativeHeap.List(ref ((hkgMaterialFaceSet*)m)->m_faceSets))
			{
				hkgFaceSetPickData* hit = NativeHeap.New<hkgFaceSetPickData>();
				if (FaceSetIntersect((hkgFaceSet*)f, ray, ignoreBackfaces, hit, null) > 0) hits.Add((IntPtr)hit);
				else Marshal.FreeHGlobal((IntPtr)hit);
			}
		return hits.Count;
	}

	public static bool GeometryHasAabb(hkgGeometry* g) { return g->m_hasAabb; }

	public static void GeometryComputeAabb(hkgGeometry* g)
	{
		g->m_aabb.setEmpty();
		foreach (IntPtr m in MatFaceSets(g))
			foreach (IntPtr f in NativeHeap.List(ref ((hkgMaterialFaceSet*)m)->m_faceSets))
			{
				hkgVertexSet* v = ((hkgFaceSet*)f)->m_vertexSet;
				if (v == null) continue;
				for (int i = 0; i < v->m_numVertices; i++)
					for (int k = 0; k < 3; k++)
					{
						g->m_aabb.m_min[k] = Math.Min(g->m_aabb.m_min[k], v->m_positions[i * 3 + k]);
						g->m_aabb.m_max[k] = Math.Max(g->m_aabb.m_max[k], v->m_positions[i * 3 + k]);
					}
			}
		g->m_hasAabb = !g->m_aabb.isEmpty();
	}

	public static void GeometryRender(hkgGeometry* g, hkgDisplayContext* c, uint argument)
	{
		g->m_renderCount++;
		foreach (IntPtr m in MatFaceSets(g)) MaterialFaceSetRender((hkgMaterialFaceSet*)m, c, null);
	}

	public static void GeometryBake(hkgGeometry* g, hkgDisplayContext* c)
	{
		g->m_bakeCount++;
		foreach (IntPtr m in MatFaceSets(g)) MaterialFaceSetBake((hkgMaterialFaceSet*)m, c);
	}

	/// <summary>Keeps transparent material face sets after the opaque ones, so they draw last.</summary>
	public static void GeometryRecomputeAlphaSets(hkgGeometry* g)
	{
		List<IntPtr> l = MatFaceSets(g);
		List<IntPtr> opaque = l.FindAll(m => ((hkgMaterialFaceSet*)m)->m_material == null || !MaterialIsTransparent(((hkgMaterialFaceSet*)m)->m_material));
		List<IntPtr> alpha = l.FindAll(m => !opaque.Contains(m));
		l.Clear();
		l.AddRange(opaque);
		l.AddRange(alpha);
	}

	// ---- display context ----

	public static int DisplayContextGetCurrentFrameId(hkgDisplayContext* c) { return c->m_frameId; }
	public static ushort DisplayContextGetVertexOptions(hkgDisplayContext* c) { return c->m_vertexOptions; }
	public static void DisplayContextSetVertexOptions(hkgDisplayContext* c, ushort o) { c->m_vertexOptions = o; }
	public static void DisplayContextSetCurrentViewport(hkgDisplayContext* c, hkgViewport* v) { c->m_currentViewport = v; }
	public static hkgViewport* DisplayContextGetCurrentViewport(hkgDisplayContext* c) { return c->m_currentViewport; }
	public static hkgMaterial* DisplayContextGetCurrentMaterial(hkgDisplayContext* c) { return c->m_currentMaterial; }
	public static uint DisplayContextGetCurrentMaterialHints(hkgDisplayContext* c) { return c->m_materialHints; }
	public static hkgShaderEffect* DisplayContextGetCurrentShaderEffect(hkgDisplayContext* c) { return c->m_currentShaderEffect; }
	public static hkgBlendMatrixSet* DisplayContextGetCurrentBlendMatrices(hkgDisplayContext* c) { return c->m_currentBlendMatrices; }
	public static void DisplayContextSetCurrentGlobalShaderEffectCollection(hkgDisplayContext* c, hkgShaderEffectCollection* s) { c->m_globalShaderEffects = s; }
	public static hkgWindow* DisplayContextGetOwner(hkgDisplayContext* c) { return c->m_owner; }
	public static ushort DisplayContextGetEnabledState(hkgDisplayContext* c) { return c->m_enabledState; }
	public static uint DisplayContextGetCurrentStateOption(hkgDisplayContext* c) { return c->m_stateOption; }

	public static void DisplayContextMatchState(hkgDisplayContext* c, ushort state, ushort cullface, ushort blend, uint option)
	{
		c->m_enabledState = state; c->m_cullfaceMode = cullface; c->m_blendMode = blend; c->m_stateOption = option;
	}

	/// <summary>The stand-in's state is never out of step with a device, so there is nothing to sync.</summary>
	public static void DisplayContextSyncState(hkgDisplayContext* c) { }
	public static ushort DisplayContextGetCullfaceMode(hkgDisplayContext* c) { return c->m_cullfaceMode; }
	public static void DisplayContextSetCullfaceMode(hkgDisplayContext* c, ushort m) { c->m_cullfaceMode = m; }
	public static ushort DisplayContextGetBlendMode(hkgDisplayContext* c) { return c->m_blendMode; }
	public static void DisplayContextSetBlendMode(hkgDisplayContext* c, ushort m) { c->m_blendMode = m; }
	public static uint DisplayContextGetColorMode(hkgDisplayContext* c) { return c->m_colorMode; }
	public static void DisplayContextSetColorMode(hkgDisplayContext* c, uint m) { c->m_colorMode = m; }
	public static ushort DisplayContextGetDebugFlags(hkgDisplayContext* c) { return c->m_debugFlags; }
	public static void DisplayContextSetDebugFlags(hkgDisplayContext* c, ushort f) { c->m_debugFlags = f; }
	public static ushort DisplayContextGetRenderPassInfo(hkgDisplayContext* c) { return c->m_renderPass; }
	public static void DisplayContextSetRenderPassInfo(hkgDisplayContext* c, ushort p) { c->m_renderPass = p; }
	public static uint DisplayContextGetTextureStageLockMode(hkgDisplayContext* c) { return c->m_textureStageLock; }
	public static void DisplayContextSetTextureStageLockMode(hkgDisplayContext* c, uint l) { c->m_textureStageLock = l; }
	public static void DisplayContextDrawUnitAxis(hkgDisplayContext* c, bool setState) { c->m_unitAxisDraws++; }

	public static void DisplayContextFeedShaders(hkgDisplayContext* c, bool onlyDirty, hkgVertexSet* v)
	{
		c->m_shaderFeeds++;
		if (v != null) c->m_materialHints = v->m_materialHints;
	}

	public static hkgMaterial* DisplayContextGetDefaultMaterial(hkgDisplayContext* c) { return c->m_defaultMaterial; }
	public static void DisplayContextSetMaterialOverride(hkgDisplayContext* c, hkgMaterial* m) { c->m_materialOverride = m; }
	public static hkgMaterial* DisplayContextGetDefaultMaterialOverride(hkgDisplayContext* c) { return c->m_materialOverride; }
	public static int DisplayContextGetNumCurrentTextures(hkgDisplayContext* c) { return c->m_numCurrentTextures; }
	public static uint DisplayContextGetRenderArgument(hkgDisplayContext* c) { return c->m_renderPass; }

	// ---- material ----

	static List<IntPtr> Textures(hkgMaterial* m) { return NativeHeap.List(ref m->m_textures); }

	public static void MaterialSetTexture(hkgMaterial* m, int i, hkgTexture* t, int unused)
	{
		if (i < 0 || i >= hkgMaterial.MAX_TEXTURES) return;
		while (Textures(m).Count <= i) Textures(m).Add(IntPtr.Zero);
		NativeHeap.AddReference(t);
		if (Textures(m)[i] != IntPtr.Zero) NativeHeap.RemoveReference((void*)Textures(m)[i]);
		Textures(m)[i] = (IntPtr)t;
	}

	public static void MaterialAddTexture(hkgMaterial* m, hkgTexture* t, int unused) { MaterialSetTexture(m, Textures(m).Count, t, unused); }
	public static hkgTexture* MaterialGetTexture(hkgMaterial* m, int stage) { return (hkgTexture*)NativeHeap.At(ref m->m_textures, stage); }
	public static ushort MaterialGetTextureMode(hkgMaterial* m, int stage) { return stage >= 0 && stage < hkgMaterial.MAX_TEXTURES ? m->m_textureModes[stage] : (ushort)0; }

	public static void MaterialSetTextureMode(hkgMaterial* m, int stage, ushort mode)
	{
		if (stage >= 0 && stage < hkgMaterial.MAX_TEXTURES) m->m_textureModes[stage] = mode;
	}

	public static void MaterialSetShaderCollection(hkgMaterial* m, hkgShaderEffectCollection* s)
	{
		NativeHeap.Assign(ref m->m_shaderCollection, s);
	}

	public static hkgShaderEffectCollection* MaterialGetShaderCollection(hkgMaterial* m) { return m->m_shaderCollection; }
	public static void MaterialSetSpecularPower(hkgMaterial* m, float p) { m->m_specularPower = p; }
	public static float MaterialGetSpecularPower(hkgMaterial* m) { return m->m_specularPower; }
	public static void* MaterialGetUserData(hkgMaterial* m) { return m->m_userData; }
	public static void MaterialSetUserData(hkgMaterial* m, void* d) { m->m_userData = d; }

	/// <summary>Textures without data get their surface now, as a device upload would need.</summary>
	public static void MaterialRealizeTextures(hkgMaterial* m)
	{
		foreach (IntPtr t in Textures(m))
			if (t != IntPtr.Zero && ((hkgTexture*)t)->m_data == null && ((hkgTexture*)t)->m_width > 0)
				Havok.Graphics.hkgTextureCLR.hkgTexture_allocateSurface((hkgTexture*)t, ((hkgTexture*)t)->m_width, ((hkgTexture*)t)->m_height, ((hkgTexture*)t)->m_hasAlpha, false, 0);
	}

	public static void MaterialUnbind(hkgDisplayContext* c)
	{
		c->m_currentMaterial = null;
		c->m_numCurrentTextures = 0;
	}

	public static bool MaterialIsTransparent(hkgMaterial* m) { return MaterialGetTransparentSource(m) != 0; }

	/// <summary>COLOR when the material's alpha is below one, TEXTURE when a texture has alpha, BOTH for both.</summary>
	public static int MaterialGetTransparentSource(hkgMaterial* m)
	{
		int source = m->m_alpha < 1.0f ? 1 : 0;
		foreach (IntPtr t in Textures(m))
			if (t != IntPtr.Zero && ((hkgTexture*)t)->m_hasAlpha) source |= 2;
		return source;
	}

	public static bool MaterialIsDefault(hkgMaterial* m) { return m->m_isDefault; }

	// ---- material face set ----

	public static void MaterialFaceSetReserve(hkgMaterialFaceSet* m, int n) { m->m_reserved = n; }

	public static void MaterialFaceSetAddFaceSet(hkgMaterialFaceSet* m, hkgFaceSet* f)
	{
		NativeHeap.AddReference(f);
		NativeHeap.List(ref m->m_faceSets).Add((IntPtr)f);
	}

	public static int MaterialFaceSetGetNumFaceSets(hkgMaterialFaceSet* m) { return NativeHeap.List(ref m->m_faceSets).Count; }
	public static hkgFaceSet* MaterialFaceSetGetFaceSet(hkgMaterialFaceSet* m, int i) { return (hkgFaceSet*)NativeHeap.At(ref m->m_faceSets, i); }
	public static hkgMaterial* MaterialFaceSetGetMaterial(hkgMaterialFaceSet* m) { return m->m_material; }

	public static void MaterialFaceSetSetMaterial(hkgMaterialFaceSet* m, hkgMaterial* mat)
	{
		NativeHeap.Assign(ref m->m_material, mat);
	}

	/// <summary>Drops face sets that hold no primitive.</summary>
	public static void MaterialFaceSetOptimize(hkgMaterialFaceSet* m)
	{
		List<IntPtr> l = NativeHeap.List(ref m->m_faceSets);
		for (int i = l.Count - 1; i >= 0; i--)
			if (FaceSetGetNumPrimitives((hkgFaceSet*)l[i]) == 0) { NativeHeap.RemoveReference((void*)l[i]); l.RemoveAt(i); }
	}

	/// <summary>Binds the material (or the context's override) and counts the draw.</summary>
	public static void MaterialFaceSetRender(hkgMaterialFaceSet* m, hkgDisplayContext* c, void* unused)
	{
		hkgMaterial* mat = c->m_materialOverride != null ? c->m_materialOverride : m->m_material;
		c->m_currentMaterial = mat != null ? mat : c->m_defaultMaterial;
		c->m_numCurrentTextures = NativeHeap.List(ref c->m_currentMaterial->m_textures).FindAll(t => t != IntPtr.Zero).Count;
		m->m_renderCount++;
	}

	public static void MaterialFaceSetBake(hkgMaterialFaceSet* m, hkgDisplayContext* c)
	{
		if (m->m_material != null) MaterialRealizeTextures(m->m_material);
	}

	// ---- face set ----

	static List<IntPtr> Primitives(hkgFaceSet* f) { return NativeHeap.List(ref f->m_primitives); }

	public static hkgVertexSet* FaceSetGetVertexSet(hkgFaceSet* f) { return f->m_vertexSet; }

	public static void FaceSetSetVertexSet(hkgFaceSet* f, hkgVertexSet* v)
	{
		NativeHeap.Assign(ref f->m_vertexSet, v);
	}

	public static void FaceSetAddPrimitive(hkgFaceSet* f, hkgFaceSetPrimitive* p) { Primitives(f).Add((IntPtr)p); }
	public static int FaceSetGetNumPrimitives(hkgFaceSet* f) { return Primitives(f).Count; }
	public static hkgFaceSetPrimitive* FaceSetGetPrimitive(hkgFaceSet* f, int i) { return (hkgFaceSetPrimitive*)NativeHeap.At(ref f->m_primitives, i); }

	/// <summary>Orders the primitives by the first vertex they use.</summary>
	public static void FaceSetReorderVertexSet(hkgFaceSet* f)
	{
		Primitives(f).Sort((a, b) => ((hkgFaceSetPrimitive*)a)->m_vertexBufferStart.CompareTo(((hkgFaceSetPrimitive*)b)->m_vertexBufferStart));
	}

	public static void FaceSetComputeTangents(hkgFaceSet* f, int textureStage)
	{
		if (f->m_vertexSet != null) f->m_vertexSet->m_format |= 4 | 8;
	}

	/// <summary>Moves vertices that lie within the tolerance of an earlier one onto it.</summary>
	public static void FaceSetWeld(hkgFaceSet* f, float tolerance)
	{
		hkgVertexSet* v = f->m_vertexSet;
		if (v == null) return;
		float* p = v->m_positions;
		for (int i = 1; i < v->m_numVertices; i++)
			for (int j = 0; j < i; j++)
				if (Math.Abs(p[i * 3] - p[j * 3]) <= tolerance && Math.Abs(p[i * 3 + 1] - p[j * 3 + 1]) <= tolerance && Math.Abs(p[i * 3 + 2] - p[j * 3 + 2]) <= tolerance)
				{
					for (int k = 0; k < 3; k++) p[i * 3 + k] = p[j * 3 + k];
					break;
				}
	}

	static int Index(hkgFaceSetPrimitive* p, int i)
	{
		if (p->m_indexSize == 1) return ((ushort*)p->m_indices)[i];
		if (p->m_indexSize == 2) return (int)((uint*)p->m_indices)[i];
		return i;
	}

	/// <summary>
	/// Ray against every triangle of the face set's triangle lists and strips; keeps the nearest
	/// hit in data and returns the number of triangles hit.
	/// </summary>
	public static uint FaceSetIntersect(hkgFaceSet* f, Ray* ray, bool ignoreBackfaces, hkgFaceSetPickData* data, void* unused)
	{
		hkgVertexSet* v = f->m_vertexSet;
		if (v == null) return 0;
		uint hits = 0;
		data->m_dist = float.MaxValue;
		for (int pi = 0; pi < Primitives(f).Count; pi++)
		{
			hkgFaceSetPrimitive* p = (hkgFaceSetPrimitive*)Primitives(f)[pi];
			int triangles = p->m_type == 0 ? p->m_length / 3 : Math.Max(0, p->m_length - 2);
			for (int t = 0; t < triangles; t++)
			{
				int i0 = p->m_type == 0 ? t * 3 : t, i1 = i0 + 1, i2 = i0 + 2;
				if (p->m_type == 1 && (t & 1) == 1) { int s = i1; i1 = i2; i2 = s; }
				int a = p->m_vertexBufferStart + Index(p, i0), b = p->m_vertexBufferStart + Index(p, i1), c = p->m_vertexBufferStart + Index(p, i2);
				if (a >= v->m_numVertices || b >= v->m_numVertices || c >= v->m_numVertices) continue;
				float d = Triangle(ray, v->m_positions + a * 3, v->m_positions + b * 3, v->m_positions + c * 3, ignoreBackfaces);
				if (d < 0) continue;
				hits++;
				if (d < data->m_dist)
				{
					data->m_dist = d; data->m_primitive = pi; data->m_face = t;
					for (int k = 0; k < 3; k++) data->m_hit[k] = ray->m_from[k] + ray->m_dir[k] * d;
				}
			}
		}
		return hits;
	}

	/// <summary>Möller-Trumbore: the distance along the ray, or -1 for a miss.</summary>
	static float Triangle(Ray* r, float* p0, float* p1, float* p2, bool ignoreBackfaces)
	{
		float* e1 = stackalloc float[3], e2 = stackalloc float[3], h = stackalloc float[3], s = stackalloc float[3], q = stackalloc float[3];
		NativeCamera.Sub(p1, p0, e1);
		NativeCamera.Sub(p2, p0, e2);
		NativeCamera.Cross(r->m_dir, e2, h);
		float det = e1[0] * h[0] + e1[1] * h[1] + e1[2] * h[2];
		if (Math.Abs(det) < 1e-9f || (ignoreBackfaces && det < 0)) return -1;
		NativeCamera.Sub(r->m_from, p0, s);
		float u = (s[0] * h[0] + s[1] * h[1] + s[2] * h[2]) / det;
		if (u < 0 || u > 1) return -1;
		NativeCamera.Cross(s, e1, q);
		float w = (r->m_dir[0] * q[0] + r->m_dir[1] * q[1] + r->m_dir[2] * q[2]) / det;
		if (w < 0 || u + w > 1) return -1;
		float t = (e2[0] * q[0] + e2[1] * q[1] + e2[2] * q[2]) / det;
		return t >= 0 ? t : -1;
	}

	/// <summary>Joins all primitives into the first one's list when they share a type and no index buffer.</summary>
	public static void FaceSetCollapse(hkgFaceSet* f)
	{
		List<IntPtr> l = Primitives(f);
		if (l.Count < 2) return;
		hkgFaceSetPrimitive* first = (hkgFaceSetPrimitive*)l[0];
		for (int i = l.Count - 1; i > 0; i--)
		{
			hkgFaceSetPrimitive* p = (hkgFaceSetPrimitive*)l[i];
			if (p->m_type != 0 || first->m_type != 0 || p->m_indices != null || first->m_indices != null) continue;
			if (p->m_vertexBufferStart != first->m_vertexBufferStart + first->m_length) continue;
			first->m_length += p->m_length;
			l.RemoveAt(i);
		}
	}

	public static int FaceSetGetMaxPrimitiveBones(hkgFaceSet* f)
	{
		int max = 0;
		foreach (IntPtr p in Primitives(f)) if (((hkgFaceSetPrimitive*)p)->m_blendMatrices != null) max = Math.Max(max, ((hkgFaceSetPrimitive*)p)->m_blendMatrices->m_numMatrices);
		return max;
	}

	// ---- pick data ----

	public static int GetNumObjectPickDatas(ObjectPickDataList* b) { return NativeHeap.List(ref b->m_items).Count; }
	public static hkgDisplayObjectPickData* GetObjectPickData(ObjectPickDataList* b, int i) { return (hkgDisplayObjectPickData*)NativeHeap.At(ref b->m_items, i); }
	public static int GetNumFacePickDatas(FacePickDataList* b) { return NativeHeap.List(ref b->m_items).Count; }
	public static hkgFaceSetPickData* GetFacePickData(FacePickDataList* b, int i) { return (hkgFaceSetPickData*)NativeHeap.At(ref b->m_items, i); }
	public static int GetNumGeomPickDatas(GeomPickDataList* b) { return NativeHeap.List(ref b->m_items).Count; }
	public static hkgGeometryPickData* GetGeomPickData(GeomPickDataList* b, int i) { return (hkgGeometryPickData*)NativeHeap.At(ref b->m_items, i); }
	public static float ViewportPickDataGetClosestDistance(hkgViewportPickData* d) { return d->m_closestDistance; }
	public static int ViewportPickDataGetClosestObjectIndex(hkgViewportPickData* d) { return d->m_closestObject; }
	public static int ViewportPickDataGetClosestGeometryIndex(hkgViewportPickData* d) { return d->m_closestGeometry; }
}
