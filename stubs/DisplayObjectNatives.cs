/*
 * Stand-in for the native renderer's display object functions, which are not part of this
 * repository. A display object holds a reference to each geometry in its list; its bounds,
 * transparency and texture figures are computed from those geometries. Drawing does nothing.
 */
using System;
using System.Collections.Generic;

namespace Havok.Graphics
{
	public partial class hkgDisplayObjectCLR
	{
		internal static unsafe void WrapperSupport_addReferenceObject(hkReferencedObject* o) { NativeHeap.AddReference(o); }
		internal static unsafe void WrapperSupport_removeReferenceObject(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

		static unsafe List<IntPtr> Geometry(hkgDisplayObject* d) { return NativeHeap.List(ref d->m_geometry); }

		internal static unsafe int hkgDisplayObject_getNumGeometryNative(hkgDisplayObject* d) { return Geometry(d).Count; }
		internal static unsafe hkgGeometry* hkgDisplayObject_getGeometryNative(hkgDisplayObject* d, int i) { return (hkgGeometry*)NativeHeap.At(ref d->m_geometry, i); }

		internal static unsafe void hkgDisplayObject_addGeometryNative(hkgDisplayObject* d, hkgGeometry* g)
		{
			NativeHeap.AddReference(g);
			Geometry(d).Add((IntPtr)g);
		}

		internal static unsafe void hkgDisplayObject_setGeometryNative(hkgDisplayObject* d, int i, hkgGeometry* g)
		{
			List<IntPtr> l = Geometry(d);
			if (i < 0 || i >= l.Count) return;
			NativeHeap.AddReference(g);
			NativeHeap.RemoveReference((void*)l[i]);
			l[i] = (IntPtr)g;
		}

		/// <summary>Takes the geometry out of the list; the object's reference passes to the caller.</summary>
		internal static unsafe hkgGeometry* hkgDisplayObject_removeGeometryNative(hkgDisplayObject* d, int i, bool preserveOrder)
		{
			List<IntPtr> l = Geometry(d);
			if (i < 0 || i >= l.Count) return null;
			hkgGeometry* g = (hkgGeometry*)l[i];
			if (!preserveOrder) l[i] = l[l.Count - 1];
			l.RemoveAt(preserveOrder ? i : l.Count - 1);
			return g;
		}

		internal static unsafe void hkgDisplayObject_setSpecialStateNative(hkgDisplayObject* d, bool noZRead, bool noZWrite, bool wireframe, bool bothSides)
		{
			d->m_noZRead = noZRead; d->m_noZWrite = noZWrite; d->m_wireframe = wireframe; d->m_bothSides = bothSides;
		}

		internal static unsafe void hkgDisplayObject_getSpecialStateNative(hkgDisplayObject* d, bool* noZRead, bool* noZWrite, bool* wireframe, bool* bothSides)
		{
			*noZRead = d->m_noZRead; *noZWrite = d->m_noZWrite; *wireframe = d->m_wireframe; *bothSides = d->m_bothSides;
		}

		internal static unsafe void hkgDisplayObject_setStatusFlagsNative(hkgDisplayObject* d, uint f) { d->m_statusFlags = f; }
		internal static unsafe uint hkgDisplayObject_getStatusFlagsNative(hkgDisplayObject* d) { return d->m_statusFlags; }
		internal static unsafe sbyte* hkgDisplayObject_getObjectNameNative(hkgDisplayObject* d) { return d->m_name; }
		internal static unsafe int hkgDisplayObject_getTransparencyTypeNative(hkgDisplayObject* d) { return d->m_transparency; }

		/// <summary>Combines the geometries' types as a geometry combines its material face sets.</summary>
		internal static unsafe int ObjectTransparency(hkgDisplayObject* d)
		{
			int type = 0;
			foreach (IntPtr g in Geometry(d))
			{
				int t = NativeMethods.GeometryGetTransparencyType((hkgGeometry*)g);
				if (t != 0) type = type == 0 || type == t ? t : 3;
			}
			return type;
		}

		internal static unsafe void hkgDisplayObject_computeTransparencyNative(hkgDisplayObject* d) { d->m_transparency = ObjectTransparency(d); }

		internal static unsafe void hkgDisplayObject_setMaterialOnAllNative(hkgDisplayObject* d, hkgMaterial* m)
		{
			foreach (IntPtr g in Geometry(d)) NativeMethods.GeometrySetMaterialOnAll((hkgGeometry*)g, m);
		}

		internal static unsafe void hkgDisplayObject_optimizeNative(hkgDisplayObject* d)
		{
			foreach (IntPtr g in Geometry(d)) NativeMethods.GeometryOptimize((hkgGeometry*)g);
		}

		internal static unsafe void hkgDisplayObject_bakeNative(hkgDisplayObject* d, hkgDisplayContext* c)
		{
			foreach (IntPtr g in Geometry(d)) NativeMethods.GeometryBake((hkgGeometry*)g, c);
		}

		internal static unsafe bool hkgDisplayObject_hasAABBNative(hkgDisplayObject* d) { return d->m_hasAabb; }

		internal static unsafe void hkgDisplayObject_computeAABBNative(hkgDisplayObject* d)
		{
			d->m_aabb.setEmpty();
			foreach (IntPtr g in Geometry(d))
			{
				hkgGeometry* geom = (hkgGeometry*)g;
				if (!geom->m_hasAabb) NativeMethods.GeometryComputeAabb(geom);
				if (geom->m_hasAabb) d->m_aabb.include(&geom->m_aabb);
			}
			d->m_hasAabb = !d->m_aabb.isEmpty();
		}

		internal static unsafe bool hkgDisplayObject_boundsVisibleInFrustumNative(hkgDisplayObject* d, hkgCamera* c)
		{
			return d->m_hasAabb && NativeCamera.BoxVisible(c, &d->m_aabb);
		}

		internal static unsafe void hkgDisplayObject_getTextureStatsNative(hkgDisplayObject* d, int* numMatFaces, int* numTexMatFaceSets, int* numTextures)
		{
			HashSet<IntPtr> textures = new HashSet<IntPtr>();
			*numMatFaces = *numTexMatFaceSets = 0;
			foreach (IntPtr g in Geometry(d))
				for (int i = 0; i < NativeMethods.GeometryGetNumMaterialFaceSets((hkgGeometry*)g); i++)
				{
					hkgMaterialFaceSet* m = NativeMethods.GeometryGetMaterialFaceSet((hkgGeometry*)g, i);
					int sets = NativeMethods.MaterialFaceSetGetNumFaceSets(m);
					*numMatFaces += sets;
					if (m->m_material == null) continue;
					List<IntPtr> tex = NativeHeap.List(ref m->m_material->m_textures);
					foreach (IntPtr t in tex) if (t != IntPtr.Zero) textures.Add(t);
					if (tex.Exists(t => t != IntPtr.Zero)) *numTexMatFaceSets += sets;
				}
			*numTextures = textures.Count;
		}

		internal static unsafe void hkgDisplayObject_setDrawLocalFrameNative(hkgDisplayObject* d, bool on) { d->m_drawLocalFrame = on; }
		internal static unsafe bool hkgDisplayObject_getDrawLocalFrameNative(hkgDisplayObject* d) { return d->m_drawLocalFrame; }

		internal static unsafe void hkgDisplayObject_setUserPointerNative(hkgDisplayObject* d, int type, void* p)
		{
			d->m_userPointerType = type;
			d->m_userPointer = p;
		}

		internal static unsafe void* hkgDisplayObject_getUserPointerNative(hkgDisplayObject* d) { return d->m_userPointer; }

		internal static unsafe void hkgDisplayObject_drawTangentSpaceNative(bool normals, bool tangents, bool biTangents, hkgDisplayContext* c, hkgDisplayObject* d) { }
	}

	public partial class hkgInstancedDisplayObjectCLR
	{
		internal static unsafe ushort hkgInstancedDisplayObject_getRenderModeNative(hkgInstancedDisplayObject* d) { return d->m_renderMode; }
		internal static unsafe int hkgInstancedDisplayObject_getNumObjectsNative(hkgInstancedDisplayObject* d) { return d->m_numObjects; }
		internal static unsafe void hkgInstancedDisplayObject_setStartTransformIndexNative(hkgInstancedDisplayObject* d, int i) { d->m_startTransformIndex = i; }
		internal static unsafe int hkgInstancedDisplayObject_getStartTransformIndexNative(hkgInstancedDisplayObject* d) { return d->m_startTransformIndex; }
		internal static unsafe void* hkgInstancedDisplayObject_getUserShapeIdNative(hkgInstancedDisplayObject* d) { return d->m_userShapeId; }
		internal static unsafe void hkgInstancedDisplayObject_setUserShapeIdNative(hkgInstancedDisplayObject* d, void* id) { d->m_userShapeId = id; }

		internal static unsafe void hkgInstancedDisplayObject_setUserDataAtIndexNative(hkgInstancedDisplayObject* d, int i, void* p)
		{
			List<IntPtr> l = NativeHeap.List(ref d->m_userData);
			if (i >= 0 && i < l.Count) l[i] = (IntPtr)p;
		}

		internal static unsafe void* hkgInstancedDisplayObject_getUserDataFromIndexNative(hkgInstancedDisplayObject* d, int i) { return NativeHeap.At(ref d->m_userData, i); }
	}

	public partial class hkgParticleDisplayObjectCLR
	{
		internal static unsafe int hkgParticleDisplayObject_getNumParticlesNative(hkgParticleDisplayObject* p) { return p->m_numParticles; }
		internal static unsafe int hkgParticleDisplayObject_getStartIndexNative(hkgParticleDisplayObject* p) { return p->m_startIndex; }

		internal static unsafe void hkgParticleDisplayObject_setMaterialNative(hkgParticleDisplayObject* p, hkgMaterial* m)
		{
			NativeHeap.Assign(ref p->m_material, m);
		}

		internal static unsafe hkgMaterial* hkgParticleDisplayObject_getMaterialNative(hkgParticleDisplayObject* p) { return p->m_material; }
		internal static unsafe void hkgParticleDisplayObject_setRenderModeNative(hkgParticleDisplayObject* p, byte m) { p->m_renderMode = m; }
		internal static unsafe byte hkgParticleDisplayObject_getRenderModeNative(hkgParticleDisplayObject* p) { return p->m_renderMode; }
		internal static unsafe void hkgParticleDisplayObject_setBlendModeNative(hkgParticleDisplayObject* p, byte m) { p->m_blendMode = m; }
		internal static unsafe byte hkgParticleDisplayObject_getBlendModeNative(hkgParticleDisplayObject* p) { return p->m_blendMode; }
		internal static unsafe void hkgParticleDisplayObject_setParticlePointSizeNative(hkgParticleDisplayObject* p, float s) { p->m_pointSize = s; }
		internal static unsafe void hkgParticleDisplayObject_setParticleTimeNative(hkgParticleDisplayObject* p, float t) { p->m_time = t; }
		internal static unsafe void hkgParticleDisplayObject_setParticleLifeTimeNative(hkgParticleDisplayObject* p, float t) { p->m_lifeTime = t; }
		internal static unsafe void* hkgParticleDisplayObject_getUserIdNative(hkgParticleDisplayObject* p) { return p->m_userId; }
		internal static unsafe void hkgParticleDisplayObject_setUserIdNative(hkgParticleDisplayObject* p, void* id) { p->m_userId = id; }
	}
}
