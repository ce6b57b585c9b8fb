/*
 * Builds native objects through the stub natives and wraps them for the tests. Window gives a 640
 * by 480 window with one viewport added to it. Square gives a two-triangle geometry with one
 * material face set. Object wraps a geometry in a display object and computes its bounding box.
 */
using Havok.Graphics;

/// <summary>Plays the host program: creates native objects through the stand-in and hands them to the wrappers.</summary>
static unsafe class Host
{
	public static hkgWindowCLR Window(out hkgViewportCLR viewport)
	{
		hkgWindow* w = hkgWindow.create(640, 480);
		hkgWindowCLR window = new hkgWindowCLR(w);
		viewport = new hkgViewportCLR(hkgViewport.create(w));
		window.addViewport(viewport);
		return window;
	}

	/// <summary>A square of side 2 about (x, y, z), facing +z, as two indexed triangles.</summary>
	public static hkgGeometryCLR Square(hkgDisplayContext* context, float x, float y, float z, hkgMaterialCLR material)
	{
		// Four vertices with format 1, which sets only component bit 0; VertexNatives stores that
		// component as three floats per vertex.
		hkgVertexSet* v = hkgVertexSet.create(context, 4, 1);
		// Corner offsets as (x, y) pairs, counter-clockwise from (-1, -1) when seen from +z. The
		// indices 0,1,2 and 0,2,3 split the square along the diagonal from corner 0 to corner 2.
		float[] p = { -1, -1, 1, -1, 1, 1, -1, 1 };
		for (int i = 0; i < 4; i++) { v->m_positions[i * 3] = x + p[i * 2]; v->m_positions[i * 3 + 1] = y + p[i * 2 + 1]; v->m_positions[i * 3 + 2] = z; }
		hkgFaceSetPrimitive* prim = hkgFaceSetPrimitive.create(0);
		// The indices written next go into the zeroed buffer this call allocates, so the call must
		// come first.
		new hkgFaceSetPrimitiveCLR(prim).setLength(6, true, hkgFaceSetPrimitiveCLR.FaceIndexSize.INDICES_UINT16);
		ushort[] idx = { 0, 1, 2, 0, 2, 3 };
		for (int i = 0; i < 6; i++) ((ushort*)prim->m_indices)[i] = idx[i];
		hkgFaceSet* f = hkgFaceSet.create();
		NativeMethods.FaceSetSetVertexSet(f, v);
		NativeMethods.FaceSetAddPrimitive(f, prim);
		hkgMaterialFaceSetCLR mfs = new hkgMaterialFaceSetCLR(hkgMaterialFaceSet.create());
		mfs.addFaceSet(new hkgFaceSetCLR(f));
		mfs.setMaterial(material);
		hkgGeometryCLR g = new hkgGeometryCLR(hkgGeometry.create());
		g.addMaterialFaceSet(mfs);
		return g;
	}

	public static hkgDisplayObjectCLR Object(hkgGeometryCLR g)
	{
		hkgDisplayObjectCLR d = new hkgDisplayObjectCLR(hkgDisplayObject.create("square"));
		d.addGeometry(g);
		d.computeAABB();
		return d;
	}
}
