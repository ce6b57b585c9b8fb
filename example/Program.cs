// Goes through each job of the library once, as a caller would. The native objects come from the
// stand-in in stubs/, which plays the host program that hands them to the wrappers.
using System;
using Havok.Graphics;

static unsafe class Program
{
	static void Main()
	{
		// The raw window pointer is kept alongside its wrapper because hkgViewport.create takes
		// the native window, not the wrapper.
		hkgWindow* w = hkgWindow.create(640, 480);
		hkgWindowCLR window = new hkgWindowCLR(w);
		hkgViewportCLR vp = new hkgViewportCLR(hkgViewport.create(w));
		Console.WriteLine("addViewport: " + window.addViewport(vp) + ", viewport " + vp.getWidth() + "x" + vp.getHeight());

		hkgCameraCLR cam = vp.getCamera();
		// The aspect 640f / 480f, about 1.333, matches the 640x480 window; 0.1 and 1000 are passed
		// as the near and far distances.
		cam.computePerspective(0.8f, 640f / 480f, 0.1f, 1000f);
		cam.dolly(2.0f, false, true);
		Console.WriteLine("camera fov " + cam.getFOV() + ", aspect " + cam.getAspect());

		hkgTextureCLR tex = new hkgTextureCLR(hkgTexture.create());
		Console.WriteLine("texture loadBuiltIn(CHECKER): " + tex.loadBuiltIn(hkgTextureCLR.TextureDefaults.CHECKER) + ", " + tex.getWidth() + "x" + tex.getHeight());
		hkgMaterialCLR mat = new hkgMaterialCLR(hkgMaterial.create());
		mat.setTexture(0, tex);

		// A square of side 2 at the origin, facing the camera, as two indexed triangles.
		hkgVertexSet* verts = hkgVertexSet.create((hkgDisplayContext*)window.getContext().getInternalPtr(), 4, 1);
		// Four corners of three floats each (x, y, z), giving the 12 values for the 4 vertices
		// requested above, in the order (-1,-1), (1,-1), (1,1), (-1,1), which runs
		// counterclockwise seen from +z.
		float[] p = { -1, -1, 0, 1, -1, 0, 1, 1, 0, -1, 1, 0 };
		for (int i = 0; i < 12; i++) verts->m_positions[i] = p[i];
		hkgFaceSetPrimitive* prim = hkgFaceSetPrimitive.create(0);
		hkgFaceSetPrimitiveCLR primitive = new hkgFaceSetPrimitiveCLR(prim);
		// Six indices, three per triangle, at 2 bytes each, so the buffer written next must hold 6
		// × 2 = 12 bytes.
		primitive.setLength(6, true, hkgFaceSetPrimitiveCLR.FaceIndexSize.INDICES_UINT16);
		primitive.getIndices16().Write(new byte[] { 0, 0, 1, 0, 2, 0, 0, 0, 2, 0, 3, 0 }, 0, 12);
		hkgFaceSet* faces = hkgFaceSet.create();
		// The vertex set and the primitive are attached to the face set through the raw pointers
		// before the face set is wrapped for the material face set.
		NativeMethods.FaceSetSetVertexSet(faces, verts);
		NativeMethods.FaceSetAddPrimitive(faces, prim);
		hkgMaterialFaceSetCLR mfs = new hkgMaterialFaceSetCLR(hkgMaterialFaceSet.create());
		mfs.addFaceSet(new hkgFaceSetCLR(faces));
		mfs.setMaterial(mat);
		hkgGeometryCLR geom = new hkgGeometryCLR(hkgGeometry.create());
		geom.addMaterialFaceSet(mfs);
		Console.WriteLine("geometry transparency: " + geom.getTransparencyType());

		hkgDisplayWorldCLR world = new hkgDisplayWorldCLR(hkgDisplayWorld.create());
		hkgDisplayObjectCLR obj = new hkgDisplayObjectCLR(hkgDisplayObject.create("square"));
		obj.addGeometry(geom);
		// Gives the object an AABB so the render pass can test it against the frustum; an object
		// without one is drawn without that test.
		obj.computeAABB();
		world.addDisplayObject(obj);
		Console.WriteLine("display objects: " + world.getNumDisplayObjects() + ", solid " + world.getNumSolidObjects());

		hkgLightManagerCLR lights = new hkgLightManagerCLR(hkgLightManager.create());
		// The native add returns the light's position in the manager's list, so this first light
		// gives 0.
		Console.WriteLine("addLight: " + lights.addLight(new hkgLightCLR(hkgLight.create())));
		world.setLightManager(lights);

		hkgFontCLR font = new hkgFontCLR(hkgFont.create());
		font.loadFromBuiltin(window.getContext(), false);
		// resolve writes each result through a pointer, so these locals are passed by address.
		float u0, v0, u1, v1, sx, sy, rx, ry, adv;
		font.resolve('A', &u0, &v0, &u1, &v1, &sx, &sy, &rx, &ry, &adv);
		Console.WriteLine("font 'A' uv (" + u0 + "," + v0 + ")-(" + u1 + "," + v1 + "), advance " + adv);

		window.processKey('W', true);
		window.processMouseButton(hkgMouseCLR.Button.LEFT, true, 320, 240, false);
		window.processPadButton(0, hkgPadCLR.Button.START, true);
		Console.WriteLine("key W down: " + window.getKeyboard().getKeyState('W') + ", mouse " + window.getMouse().getButtonState()
			+ " at " + window.getMouse().getPosX() + "," + window.getMouse().getPosY() + ", pad " + window.getGamePad(0).getButtonState());
		window.stepInput();

		window.renderToAllViewports(world);
		// The native render call only counts what it is handed, so this number is how many times
		// the square's geometry passed the flag filters and the frustum test.
		Console.WriteLine("rendered geometry draws: " + geom.m_geometry->m_renderCount);

		// The closest object index counts only objects that were hit, in world order, not their
		// world positions; with no hit the distance stays float.MaxValue and the index stays -1.
		hkgViewportPickDataCLR pick = new hkgViewportPickDataCLR();
		Console.WriteLine("pick at centre: " + vp.pick(320, 240, world, pick) + ", closest distance " + pick.getClosestDistance()
			+ ", object " + pick.getClosestObjectIndex());
		pick.Dispose();
	}
}
