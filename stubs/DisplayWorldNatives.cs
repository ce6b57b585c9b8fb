/*
 * Stand-in for the native renderer's display world functions, which are not part of this
 * repository. The world holds a reference to each object in its list and to its light manager;
 * bounds and transparency counts are computed from the objects' geometry. Rendering hands each
 * object that passes the filters and the frustum test to the geometry render call, which only
 * counts it; picking casts the ray against every triangle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class Natives
{
	public const uint STATIC = 0x1, SHADOWCASTER = 0x8, NOT_CULLED = 0x40, NOT_PICKABLE = 0x100;

	/// <summary>Draws the objects whose flags hold every on bit and no off bit; returns how many were drawn.</summary>
	public static int RenderWorld(hkgDisplayWorld* w, hkgCamera* cam, hkgDisplayContext* ctx, bool cull, uint onBits, uint offBits)
	{
		int drawn = 0;
		foreach (IntPtr o in NativeHeap.List(ref w->m_objects))
		{
			hkgDisplayObject* d = (hkgDisplayObject*)o;
			if ((d->m_statusFlags & onBits) != onBits || (d->m_statusFlags & offBits) != 0) continue;
			if (cull && (d->m_statusFlags & NOT_CULLED) == 0 && d->m_hasAabb && !NativeCamera.BoxVisible(cam, &d->m_aabb)) continue;
			foreach (IntPtr g in NativeHeap.List(ref d->m_geometry)) NativeMethods.GeometryRender((hkgGeometry*)g, ctx, 0);
			drawn++;
		}
		w->m_renderedObjects = drawn;
		return drawn;
	}

	/// <summary>
	/// Fills data with one record per object hit, each holding its geometry hits; the closest
	/// indices point into those records. Returns whether anything was hit.
	/// </summary>
	public static bool PickWorld(hkgDisplayWorld* w, float* from, float* dir, hkgViewportPickData* data)
	{
		List<IntPtr> objects = NativeHeap.List(ref data->m_objectPickDatas.m_items);
		objects.Clear();
		data->m_closestDistance = float.MaxValue;
		data->m_closestObject = data->m_closestGeometry = -1;
		Ray ray;
		for (int k = 0; k < 3; k++) { ray.m_from[k] = from[k]; ray.m_dir[k] = dir[k]; }
		foreach (IntPtr o in NativeHeap.List(ref w->m_objects))
		{
			hkgDisplayObject* d = (hkgDisplayObject*)o;
			if ((d->m_statusFlags & NOT_PICKABLE) != 0) continue;
			hkgDisplayObjectPickData* objectPick = NativeHeap.New<hkgDisplayObjectPickData>();
			objectPick->m_object = d;
			List<IntPtr> geoms = NativeHeap.List(ref objectPick->m_geomPickDatas.m_items);
			List<IntPtr> geometry = NativeHeap.List(ref d->m_geometry);
			for (int j = 0; j < geometry.Count; j++)
			{
				hkgGeometryPickData* geomPick = NativeHeap.New<hkgGeometryPickData>();
				geomPick->m_geometryIndex = j;
				if (NativeMethods.GeometryIntersect((hkgGeometry*)geometry[j], &ray, false, geomPick, null) == 0) { Marshal.FreeHGlobal((IntPtr)geomPick); continue; }
				foreach (IntPtr f in NativeHeap.List(ref geomPick->m_facePickDatas.m_items))
					if (((hkgFaceSetPickData*)f)->m_dist < data->m_closestDistance)
					{
						data->m_closestDistance = ((hkgFaceSetPickData*)f)->m_dist;
						data->m_closestObject = objects.Count;
						data->m_closestGeometry = geoms.Count;
					}
				geoms.Add((IntPtr)geomPick);
			}
			if (geoms.Count > 0) objects.Add((IntPtr)objectPick);
			else Marshal.FreeHGlobal((IntPtr)objectPick);
		}
		return objects.Count > 0;
	}

	public static hkgMaterial* FirstMaterial(hkgDisplayObject* d)
	{
		hkgGeometry* g = (hkgGeometry*)NativeHeap.At(ref d->m_geometry, 0);
		hkgMaterialFaceSet* m = g != null ? NativeMethods.GeometryGetMaterialFaceSet(g, 0) : null;
		return m != null ? m->m_material : null;
	}

	public static void Bounds(hkgDisplayWorld* w, hkgAabb* box, uint onBits)
	{
		box->setEmpty();
		foreach (IntPtr o in NativeHeap.List(ref w->m_objects))
		{
			hkgDisplayObject* d = (hkgDisplayObject*)o;
			if ((d->m_statusFlags & onBits) != onBits) continue;
			Havok.Graphics.hkgDisplayObjectCLR.hkgDisplayObject_computeAABBNative(d);
			if (d->m_hasAabb) box->include(&d->m_aabb);
		}
	}

	public static int CountTransparency(hkgDisplayWorld* w, int type)
	{
		int n = 0;
		foreach (IntPtr o in NativeHeap.List(ref w->m_objects))
			if (Havok.Graphics.hkgDisplayObjectCLR.ObjectTransparency((hkgDisplayObject*)o) == type) n++;
		return n;
	}

	/// <summary>Moves the geometry of every static object into the first one and drops the rest from the world.</summary>
	public static void CollapseStatics(hkgDisplayWorld* w)
	{
		List<IntPtr> l = NativeHeap.List(ref w->m_objects);
		hkgDisplayObject* first = null;
		for (int i = 0; i < l.Count; i++)
		{
			hkgDisplayObject* d = (hkgDisplayObject*)l[i];
			if ((d->m_statusFlags & STATIC) == 0) continue;
			if (first == null) { first = d; continue; }
			NativeHeap.List(ref first->m_geometry).AddRange(NativeHeap.List(ref d->m_geometry));
			NativeHeap.List(ref d->m_geometry).Clear();
			NativeHeap.RemoveReference(d);
			l.RemoveAt(i--);
		}
	}
}

namespace Havok.Graphics
{
	public partial class hkgDisplayWorldCLR
	{
		static unsafe List<IntPtr> Objects(hkgDisplayWorld* w) { return NativeHeap.List(ref w->m_objects); }

		internal static unsafe void hkgDisplayWorld_removeReference(hkgDisplayWorld* w) { NativeHeap.RemoveReference(w); }
		internal static unsafe void hkgDisplayObject_removeReference(hkgDisplayObject* d) { NativeHeap.RemoveReference(d); }
		internal static unsafe void hkgDisplayWorld_advanceToFrame(hkgDisplayWorld* w, int frameId, bool stepObjects, hkgWindow* window) { w->m_frameId = frameId; }

		internal static unsafe void hkgDisplayWorld_addDisplayObject(hkgDisplayWorld* w, hkgDisplayObject* d)
		{
			NativeHeap.AddReference(d);
			Objects(w).Add((IntPtr)d);
			if (w->m_keepSorted) hkgDisplayWorld_sortByMaterial(w, true);
		}

		/// <summary>An index past either end puts the object at that end.</summary>
		internal static unsafe void hkgDisplayWorld_insertDisplayObject(hkgDisplayWorld* w, hkgDisplayObject* d, int index)
		{
			NativeHeap.AddReference(d);
			Objects(w).Insert(Math.Max(0, Math.Min(index, Objects(w).Count)), (IntPtr)d);
		}

		internal static unsafe int hkgDisplayWorld_getNumDisplayObjects(hkgDisplayWorld* w) { return Objects(w).Count; }
		internal static unsafe hkgDisplayObject* hkgDisplayWorld_getDisplayObject(hkgDisplayWorld* w, int i) { return (hkgDisplayObject*)NativeHeap.At(ref w->m_objects, i); }

		/// <summary>The world's reference passes to the caller with the object.</summary>
		internal static unsafe hkgDisplayObject* hkgDisplayWorld_removeDisplayObject(hkgDisplayWorld* w, int i) { return (hkgDisplayObject*)NativeHeap.RemoveAt(ref w->m_objects, i); }
		internal static unsafe int hkgDisplayWorld_findDisplayObject(hkgDisplayWorld* w, hkgDisplayObject* d) { return Objects(w).IndexOf((IntPtr)d); }
		internal static unsafe hkgLightManager* hkgDisplayWorld_getLightManager(hkgDisplayWorld* w) { return w->m_lightManager; }

		internal static unsafe void hkgDisplayWorld_setLightManager(hkgDisplayWorld* w, hkgLightManager* m)
		{
			NativeHeap.Assign(ref w->m_lightManager, m);
		}

		/// <summary>Groups objects that share the material of their first geometry, keeping first-seen order.</summary>
		internal static unsafe void hkgDisplayWorld_sortByMaterial(hkgDisplayWorld* w, bool keepSorted)
		{
			List<IntPtr> l = Objects(w);
			List<IntPtr> materials = new List<IntPtr>();
			List<int> group = new List<int>();
			foreach (IntPtr o in l)
			{
				IntPtr m = (IntPtr)Natives.FirstMaterial((hkgDisplayObject*)o);
				if (!materials.Contains(m)) materials.Add(m);
				group.Add(materials.IndexOf(m));
			}
			List<IntPtr> sorted = new List<IntPtr>();
			for (int g = 0; g < materials.Count; g++)
				for (int i = 0; i < l.Count; i++)
					if (group[i] == g) sorted.Add(l[i]);
			l.Clear();
			l.AddRange(sorted);
			w->m_sorted = true;
			w->m_keepSorted = keepSorted;
		}

		internal static unsafe void hkgDisplayWorld_unsort(hkgDisplayWorld* w) { w->m_sorted = w->m_keepSorted = false; }
		internal static unsafe void hkgDisplayWorld_setOptimizationFlags(hkgDisplayWorld* w, uint flags) { w->m_optimizationFlags = flags; }
		internal static unsafe uint hkgDisplayWorld_getAlphaDepthSortEnabled(hkgDisplayWorld* w) { return w->m_optimizationFlags & 4; }

		internal static unsafe void hkgDisplayWorld_optimize(hkgDisplayWorld* w)
		{
			foreach (IntPtr o in Objects(w)) hkgDisplayObjectCLR.hkgDisplayObject_optimizeNative((hkgDisplayObject*)o);
		}

		internal static unsafe void hkgDisplayWorld_collapseStatics(hkgDisplayWorld* w, hkgDisplayContext* c) { Natives.CollapseStatics(w); }
		internal static unsafe void hkgDisplayWorld_recomputeBoundInfo(hkgDisplayWorld* w) { Natives.Bounds(w, &w->m_bounds, 0); }
		internal static unsafe void hkgDisplayWorld_getWorldBounds(hkgDisplayWorld* w, hkgAabb* box) { *box = w->m_bounds; }

		/// <summary>Bounds of the shadow-casting objects.</summary>
		internal static unsafe void hkgDisplayWorld_getShadowWorldBounds_HkgAabb_HkgCamera_Vec4_Real(hkgDisplayWorld* w, hkgAabb* box, hkgCamera* cam, float* lightDir, float maxDistance)
		{
			Natives.Bounds(w, box, Natives.SHADOWCASTER);
		}

		internal static unsafe int hkgDisplayWorld_getNumAlphaObjects(hkgDisplayWorld* w) { return Natives.CountTransparency(w, 2); }
		internal static unsafe int hkgDisplayWorld_getNumSolidObjects(hkgDisplayWorld* w) { return Natives.CountTransparency(w, 1); }
		internal static unsafe int hkgDisplayWorld_getNumMixedObjects(hkgDisplayWorld* w) { return Natives.CountTransparency(w, 3); }
		internal static unsafe void hkgDisplayWorld_renderPrelude(hkgDisplayWorld* w, hkgDisplayContext* c) { c->m_currentMaterial = null; }

		internal static unsafe void hkgDisplayWorld_renderObjects(hkgDisplayWorld* w, hkgCamera* cam, hkgDisplayContext* c, bool cull, uint onBits, uint offBits, bool solid, bool alpha)
		{
			Natives.RenderWorld(w, cam, c, cull, onBits, offBits);
		}

		internal static unsafe void hkgDisplayWorld_frameEndCleanup(hkgDisplayWorld* w) { }
		internal static unsafe void hkgDisplayWorld_setMutableObjectsUpdatedPerFrame(hkgDisplayWorld* w, int i) { w->m_mutablePerFrame = i; }
		internal static unsafe void hkgDisplayWorld_setHardwareSkinning(hkgDisplayWorld* w, bool on) { w->m_hardwareSkinning = on; }
		internal static unsafe void hkgDisplayWorld_lockWorld(hkgDisplayWorld* w) { w->m_lockCount++; }
		internal static unsafe void hkgDisplayWorld_unlockWorld(hkgDisplayWorld* w) { w->m_lockCount--; }
	}
}
