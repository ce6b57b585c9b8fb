/*
 * Drives the wrappers end to end against the stub natives: window, viewport and camera geometry,
 * input feeding and per-frame stepping, mouse masking, display-world rendering, bounds and
 * picking, textures and materials, lights, shaders, sky box, fonts and a raw memory stream.
 * Several tests keep a native pointer and read its reference count after Dispose. They check that
 * a wrapper releases one reference and that a second Dispose releases nothing more.
 */
using System;
using System.IO;
using Havok.Graphics;
using Xunit;

public unsafe class JobTests
{
	[Fact]
	public void WindowViewportCamera()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		// Half the 640-pixel width gives 320 pixels, so x 100 falls inside the viewport and x 400
		// falls outside it.
		vp.setExtentsRelative(0, 0, 0.5f, 1);
		Assert.Equal(1, window.getNumViewports());
		Assert.Equal(320, vp.getWidth());
		Assert.True(vp.containsWindowCoord(100, 100));
		Assert.False(vp.containsWindowCoord(400, 100));
		hkgCameraCLR cam = vp.getCamera();
		// The arguments are field of view 1, aspect 2, near 0.5 and far 100, as the two asserts
		// below confirm for the first two.
		cam.computePerspective(1.0f, 2.0f, 0.5f, 100.0f);
		Assert.Equal(1.0f, cam.getFOV());
		Assert.Equal(2.0f, cam.getAspect());
		hkgCamera* c = cam.m_camera;
		// The count is read before disposing; two Dispose calls must lower it by exactly one.
		int cameraRefs = c->m_base.m_referenceCount;
		cam.Dispose();
		cam.Dispose();
		Assert.Equal(cameraRefs - 1, c->m_base.m_referenceCount);
	}

	[Fact]
	public void InputFedToWindow()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		window.processKey('A', true);
		window.processMouseButton(hkgMouseCLR.Button.RIGHT, true, 10, 20, false);
		window.processPadButton(0, hkgPadCLR.Button.START, true);
		Assert.True(window.getKeyboard().wasKeyPressed('A'));
		Assert.Equal(hkgMouseCLR.Button.RIGHT, window.getMouse().getButtonState());
		Assert.Equal(10, window.getMouse().getPosX());
		Assert.True(window.getGamePad(0).wasButtonPressed(hkgPadCLR.Button.START));
		// stepInput ends the input frame: the press of A no longer counts as new, but the key is
		// still reported as held.
		window.stepInput();
		Assert.False(window.getKeyboard().wasKeyPressed('A'));
		Assert.True(window.getKeyboard().getKeyState('A'));
		window.processKey('A', false);
		Assert.True(window.getKeyboard().wasKeyReleased('A'));
	}

	[Fact]
	public void MouseButtonMaskFiltersButtons()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		window.setMouseButtonEventMask(hkgMouseCLR.Button.LEFT);
		// With the mask set to LEFT, the right-button event is dropped and the state stays NONE.
		window.eventMouseDown(null, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, 5, 5, 0));
		Assert.Equal(hkgMouseCLR.Button.NONE, window.getMouse().getButtonState());
		window.eventMouseDown(null, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 5, 5, 0));
		Assert.Equal(hkgMouseCLR.Button.LEFT, window.getMouse().getButtonState());
		hkgWindow* w = window.m_window;
		int windowRefs = w->m_base.m_referenceCount;
		window.Dispose();
		window.Dispose();
		Assert.Equal(windowRefs - 1, w->m_base.m_referenceCount);
		// After Dispose the window's events no longer reach the native mouse, so x keeps the 5
		// from the left press instead of taking 30.
		window.eventMouseMove(null, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 30, 30, 0));
		Assert.Equal(5, w->m_mouse->m_x);
	}

	[Fact]
	public void DisplayWorldRendersVisibleObjectsAndReportsBounds()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		hkgDisplayContext* ctx = (hkgDisplayContext*)window.getContext().getInternalPtr();
		hkgDisplayWorld* w = hkgDisplayWorld.create();
		hkgDisplayWorldCLR world = new hkgDisplayWorldCLR(w);
		hkgGeometryCLR front = Host.Square(ctx, 0, 0, 0, null), behind = Host.Square(ctx, 0, 0, 50, null);
		hkgDisplayObjectCLR a = Host.Object(front), b = Host.Object(behind);
		world.addDisplayObject(a);
		// Inserting b at index 0 moves a to index 1, which findDisplayObject reports.
		world.insertDisplayObject(b, 0);
		Assert.Equal(2, world.getNumDisplayObjects());
		Assert.Equal(1, world.findDisplayObject(a));
		// Each geometry counts its draws. One frame over the single viewport should draw the
		// square at z 0 once and the square at z 50 not at all.
		window.renderToAllViewports(world);
		Assert.Equal(1, front.m_geometry->m_renderCount);
		Assert.Equal(0, behind.m_geometry->m_renderCount);
		world.recomputeBoundInfo();
		hkgAabbCLR box = new hkgAabbCLR();
		world.getWorldBounds(box);
		// Both squares span -1 to 1 in x and y and sit at z 0 and z 50, so the world bounds run
		// from x -1 up to z 50.
		Assert.Equal(-1, box.m_aabb->m_min[0]);
		Assert.Equal(50, box.m_aabb->m_max[2]);
		int before = a.m_displayObject->m_base.m_referenceCount;
		// Index 1 holds a. Removing it and disposing the returned wrapper together lower its count
		// by one, and a is no longer found.
		world.removeDisplayObject(1).Dispose();
		Assert.Equal(before - 1, a.m_displayObject->m_base.m_referenceCount);
		Assert.Equal(-1, world.findDisplayObject(a));
	}

	[Fact]
	public void PickFindsNearestObject()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		hkgDisplayContext* ctx = (hkgDisplayContext*)window.getContext().getInternalPtr();
		hkgDisplayWorldCLR world = new hkgDisplayWorldCLR(hkgDisplayWorld.create());
		world.addDisplayObject(Host.Object(Host.Square(ctx, 0, 0, -5, null)));
		world.addDisplayObject(Host.Object(Host.Square(ctx, 0, 0, 2, null)));
		hkgViewportPickDataCLR data = new hkgViewportPickDataCLR();
		// The window centre lies over both squares, at z -5 and z 2. The second one added, at z 2,
		// is the nearest hit at distance 8, so its index is 1.
		Assert.True(vp.pick(320, 240, world, data));
		Assert.Equal(2, data.getNumObjectPickDatas());
		Assert.Equal(8, data.getClosestDistance(), 3);
		Assert.Equal(1, data.getClosestObjectIndex());
		Assert.False(vp.pick(5, 5, world, data));
		data.Dispose();
	}

	[Fact]
	public void MaterialTextureAndTransparency()
	{
		hkgTextureCLR tex = new hkgTextureCLR(hkgTexture.create());
		Assert.True(tex.loadBuiltIn(hkgTextureCLR.TextureDefaults.CHECKER));
		hkgMaterialCLR mat = new hkgMaterialCLR(hkgMaterial.create());
		mat.setTexture(0, tex);
		Assert.Equal(64u, mat.getTexture(0).getWidth());
		// Reallocating without alpha gives 24 bits per pixel, so 64 × 64 × 3 bytes, and replaces
		// the built-in surface.
		Assert.Equal(64 * 64 * 3, tex.allocateSurface(64, 64, false).Length);
		hkgGeometryCLR g = Host.Square(null, 0, 0, 0, mat);
		// The texture now has no alpha channel, which the stub's isTransparent reports as not
		// transparent.
		Assert.Equal(hkgGeometryCLR.TransparencyType.OPAQUE, g.getTransparencyType());
		hkgDisplayObjectCLR d = Host.Object(g);
		int matFaces, texSets, textures;
		d.getTextureStats(&matFaces, &texSets, &textures);
		// The counts are one material face set, one texture set and one texture, all coming from
		// mat.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { matFaces, texSets, textures });
	}

	[Fact]
	public void LightManagerInWorld()
	{
		hkgLightManagerCLR mgr = new hkgLightManagerCLR(hkgLightManager.create());
		hkgLightCLR light = new hkgLightCLR(hkgLight.create());
		Assert.Equal(0, mgr.addLight(light));
		Assert.Equal(1, mgr.getNumLights());
		hkgDisplayWorldCLR world = new hkgDisplayWorldCLR(hkgDisplayWorld.create());
		world.setLightManager(mgr);
		Assert.Equal(0, world.getLightManager().findLight(light));
	}

	[Fact]
	public void ShadersAndSkyBox()
	{
		hkgShaderCLR v = new hkgShaderCLR(hkgShader.create(0x12, false)), p = new hkgShaderCLR(hkgShader.create(0x12, true));
		// A wrapper around a null effect must dispose without touching native memory.
		new hkgShaderEffectCLR(null).Dispose();
		hkgShaderEffectCollectionCLR effects = new hkgShaderEffectCollectionCLR(hkgShaderEffectCollection.create());
		effects.addShaderEffect(v, p);
		Assert.Equal(1, effects.getNumShaderEffects());
		effects.removeShaderEffect(0);
		Assert.Equal(0, effects.getNumShaderEffects());
		Assert.Equal(2, (int)(v.getStyle() & hkgShaderCLR.RenderStyle.LIGHT_MASK));
		hkgViewportCLR vp;
		Host.Window(out vp);
		SkyBoxWrapper sky = new SkyBoxWrapper(hkgSkyBox.create());
		hkgTextureCLR tex = new hkgTextureCLR(hkgTexture.create());
		tex.loadBuiltIn(hkgTextureCLR.TextureDefaults.DIAGONAL);
		// CUBE gives the texture to all six faces, so the BACK face reads back the 64-pixel
		// built-in.
		sky.setTexture(SkyBoxWrapper.Face.CUBE, tex, 0xffffffff);
		vp.setSkyBox(sky);
		Assert.Equal(64u, vp.getSkyBox().getTexture(SkyBoxWrapper.Face.BACK).getWidth());
	}

	[Fact]
	public void FontResolvesGlyphCells()
	{
		hkgViewportCLR vp;
		hkgWindowCLR window = Host.Window(out vp);
		hkgFontCLR font = new hkgFontCLR(hkgFont.create());
		font.loadFromBuiltin(window.getContext(), false);
		Assert.Equal(1, font.getNumTextures());
		float u0, v0, u1, v1, sx, sy, rx, ry, adv;
		// 'A' is 65, which is 4 × 16 + 1, so in a 16 by 16 glyph grid its cell starts at column 1
		// and row 4: u0 is 1/16 and v0 is 4/16.
		font.resolve('A', &u0, &v0, &u1, &v1, &sx, &sy, &rx, &ry, &adv);
		Assert.Equal(1 / 16f, u0);
		Assert.Equal(4 / 16f, v0);
		Assert.Equal(8, adv);
	}

	[Fact]
	public void RawStreamReadsAndWrites()
	{
		byte[] backing = new byte[8];
		fixed (byte* b = backing)
		{
			hkgRawStreamCLR s = new hkgRawStreamCLR(b, 8);
			// Bytes 1, 2, 3 go to the start of the 8-byte buffer. Reading 10 bytes from position 1
			// returns only the 7 that remain, starting with 2.
			s.Write(new byte[] { 1, 2, 3 }, 0, 3);
			s.Position = 1;
			byte[] read = new byte[10];
			Assert.Equal(7, s.Read(read, 0, 10));
			Assert.Equal(2, read[0]);
			// Seeking -2 from the end of the 8-byte stream gives position 6.
			Assert.Equal(6, s.Seek(-2, SeekOrigin.End));
			Assert.Equal(8, s.Seek(0, SeekOrigin.End));
			s.Position = 8;
			Assert.Equal(8, s.Position);
			// On a zero-length stream, seeking to the beginning gives position 0.
			Assert.Equal(0, new hkgRawStreamCLR(b, 0).Seek(0, SeekOrigin.Begin));
		}
	}
}
