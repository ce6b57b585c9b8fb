/*
 * Stand-in for the native renderer: the window, viewport and font calls the wrappers make through
 * Module1, under the names they are called by (the viewport's calls keep their short names). Input
 * is recorded on the window's devices and handed to the viewport under the cursor, which moves its
 * camera; rendering only counts what would be drawn.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps each window's input devices, viewports and font data as plain fields of the native
/// structs, with reference counts kept through NativeHeap. Move and button calls first update the
/// window's mouse. Those calls and the wheel then go to the first viewport in list order whose
/// rectangle holds the point, and that viewport becomes current. Stick and pad-button calls go to
/// the current viewport instead. hkgWindow_stepInput copies the current device state to the
/// previous one, so the pressed and released queries compare against the state at the last step.
/// Adding a viewport takes a reference to it, and removing one hands that reference to the caller
/// and pulls the current index back into range.
/// </summary>
internal static unsafe class Module1
{
	internal static HWND__* s_focus;

	public static void hkReferencedObject_addReference(hkReferencedObject* o) { NativeHeap.AddReference(o); }
	public static void hkReferencedObject_removeReference(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }
	public static void sg(hkReferencedObject* o) { NativeHeap.AddReference(o); }
	public static void sh(hkReferencedObject* o) { NativeHeap.RemoveReference(o); }

	public static HWND__* SetFocus(HWND__* h)
	{
		HWND__* old = s_focus;
		s_focus = h;
		return old;
	}

	// ---- window ----

	static List<IntPtr> Viewports(hkgWindow* w) { return NativeHeap.List(ref w->m_viewports); }

	/// <summary>The viewport holding the window point, made current; null when none does.</summary>
	static hkgViewport* ViewportAt(hkgWindow* w, int x, int y)
	{
		List<IntPtr> l = Viewports(w);
		for (int i = 0; i < l.Count; i++)
			if (aon((hkgViewport*)l[i], x, y)) { w->m_currentViewport = i; return (hkgViewport*)l[i]; }
		return null;
	}

	public static void hkgWindow_processMouseMove(hkgWindow* w, int x, int y, bool isVirtual)
	{
		hkgMouse* m = w->m_mouse;
		int dx = x - m->m_x, dy = y - m->m_y;
		m->m_x = x; m->m_y = y;
		hkgViewport* v = ViewportAt(w, x, y);
		if (v != null) ape(v, x, y, dx, dy, isVirtual);
	}

	public static void hkgWindow_processMouseButton(hkgWindow* w, uint button, bool state, int x, int y, bool isVirtual)
	{
		hkgMouse* m = w->m_mouse;
		m->m_buttons = state ? m->m_buttons | button : m->m_buttons & ~button;
		m->m_x = x; m->m_y = y;
		hkgViewport* v = ViewportAt(w, x, y);
		if (v != null) apc(v, button, state, x, y, isVirtual);
	}

	public static void hkgWindow_processMouseWheel(hkgWindow* w, int delta, int x, int y, bool isVirtual)
	{
		hkgViewport* v = ViewportAt(w, x, y);
		if (v != null) apd(v, delta, x, y, isVirtual);
	}

	public static void hkgWindow_processKey(hkgWindow* w, byte key, bool state)
	{
		w->m_keyboard->m_keys[key] = state;
	}

	public static void hkgWindow_processPadStickMove(hkgWindow* w, short pad, short stick, float x, float y)
	{
		Gamepad* p = hkgWindow_getGamePad(w, pad);
		if (p == null || stick < 0 || stick > 1) return;
		float dx = x - p->m_stick[stick * 2], dy = y - p->m_stick[stick * 2 + 1];
		p->m_stick[stick * 2] = x;
		p->m_stick[stick * 2 + 1] = y;
		hkgViewport* v = hkgWindow_getCurrentViewport(w);
		if (v != null) apb(v, pad, stick, x, y, dx, dy);
	}

	public static void hkgWindow_processPadButton(hkgWindow* w, short pad, uint button, bool state)
	{
		Gamepad* p = hkgWindow_getGamePad(w, pad);
		if (p == null) return;
		p->m_buttons = state ? p->m_buttons | button : p->m_buttons & ~button;
		hkgViewport* v = hkgWindow_getCurrentViewport(w);
		if (v != null) apa(v, pad, button, state);
	}

	/// <summary>The stand-in has no message loop, so no window command is handled.</summary>
	public static bool hkgWindow_processWindowCommand(hkgWindow* w, uint code, uint id, void* handle) { return false; }

	/// <summary>Starts a new input frame: the current device state becomes the previous one.</summary>
	public static void hkgWindow_stepInput(hkgWindow* w)
	{
		hkgMouse* m = w->m_mouse;
		m->m_prevButtons = m->m_buttons; m->m_prevX = m->m_x; m->m_prevY = m->m_y;
		for (int i = 0; i < 256; i++) w->m_keyboard->m_prevKeys[i] = w->m_keyboard->m_keys[i];
		for (int i = 0; i < hkgWindow.MAX_PADS; i++)
		{
			Gamepad* p = hkgWindow_getGamePad(w, i);
			p->m_prevButtons = p->m_buttons;
			for (int s = 0; s < 4; s++) p->m_prevStick[s] = p->m_stick[s];
		}
	}

	public static void hkgWindow_renderToAllViewports(hkgWindow* w, hkgDisplayWorld* world)
	{
		foreach (IntPtr v in Viewports(w))
		{
			hkgViewport* vp = (hkgViewport*)v;
			w->m_context->m_currentViewport = vp;
			if (vp->m_skyBox != null) vp->m_skyBox->m_renderCount++;
			if (world != null)
				Natives.RenderWorld(world, vp->m_camera, w->m_context, true, 0, 0);
		}
		w->m_frames++;
		w->m_context->m_frameId++;
	}

	public static uint hkgWindow_getWidth(hkgWindow* w) { return w->m_width; }
	public static uint hkgWindow_getHeight(hkgWindow* w) { return w->m_height; }

	public static void hkgWindow_updateSize(hkgWindow* w, uint width, uint height)
	{
		w->m_width = width;
		w->m_height = height;
	}

	/// <summary>Dead zones apply to television output only, which is fullscreen.</summary>
	public static int hkgWindow_getTVDeadZoneH(hkgWindow* w) { return w->m_fullscreen ? (int)(w->m_width / 20) : 0; }
	public static int hkgWindow_getTVDeadZoneV(hkgWindow* w) { return w->m_fullscreen ? (int)(w->m_height / 20) : 0; }
	public static bool hkgWindow_isFullscreen(hkgWindow* w) { return w->m_fullscreen; }
	public static bool hkgWindow_isWidescreen(hkgWindow* w) { return w->m_width * 3 > w->m_height * 4; }
	public static bool hkgWindow_hasWidescreenAspect(hkgWindow* w) { return w->m_width * 9 >= w->m_height * 16; }
	public static void* hkgWindow_getPlatformHandle(hkgWindow* w) { return w->m_handle; }

	public static int hkgWindow_addViewport(hkgWindow* w, hkgViewport* v)
	{
		NativeHeap.AddReference(v);
		v->m_owner = w;
		Viewports(w).Add((IntPtr)v);
		return Viewports(w).Count - 1;
	}

	public static int hkgWindow_getNumViewports(hkgWindow* w) { return Viewports(w).Count; }
	public static hkgViewport* hkgWindow_getViewport(hkgWindow* w, int i) { return (hkgViewport*)NativeHeap.At(ref w->m_viewports, i); }
	public static int hkgWindow_getViewportID(hkgWindow* w, hkgViewport* v) { return Viewports(w).IndexOf((IntPtr)v); }
	public static hkgViewport* hkgWindow_getCurrentViewport(hkgWindow* w) { return hkgWindow_getViewport(w, w->m_currentViewport); }
	public static int hkgWindow_getCurrentViewportIndex(hkgWindow* w) { return w->m_currentViewport; }

	public static void hkgWindow_setCurrentViewport(hkgWindow* w, int i)
	{
		if (i >= 0 && i < Viewports(w).Count) w->m_currentViewport = i;
	}

	/// <summary>The window's reference passes to the caller with the viewport.</summary>
	public static hkgViewport* hkgWindow_removeViewport(hkgWindow* w, int i)
	{
		hkgViewport* v = (hkgViewport*)NativeHeap.RemoveAt(ref w->m_viewports, i);
		if (w->m_currentViewport >= Viewports(w).Count) w->m_currentViewport = Math.Max(0, Viewports(w).Count - 1);
		return v;
	}

	public static hkgDisplayContext* hkgWindow_getContext(hkgWindow* w) { return w->m_context; }
	public static hkgViewport* hkgWindow_getWindowOrthoView(hkgWindow* w) { return w->m_orthoView; }
	public static hkgMouse* hkgWindow_getMouse(hkgWindow* w) { return w->m_mouse; }
	public static hkgKeyboard* hkgWindow_getKeyboard(hkgWindow* w) { return w->m_keyboard; }
	public static Gamepad* hkgWindow_getGamePad(hkgWindow* w, int i) { return (Gamepad*)NativeHeap.At(ref w->m_pads, i); }

	public static void hkgWindow_setWantViewportBorders(hkgWindow* w, bool on) { w->m_wantBorders = on; }
	public static void hkgWindow_setWantViewportThickGrayBorders(hkgWindow* w, bool on) { w->m_wantThickBorders = on; }
	public static void hkgWindow_setWantViewportResizeByMouse(hkgWindow* w, bool on) { w->m_wantResizeByMouse = on; }
	public static void hkgWindow_setWantDrawMousePointer(hkgWindow* w, bool on) { w->m_wantMousePointer = on; }
	public static bool hkgWindow_getWantDrawMousePointer(hkgWindow* w) { return w->m_wantMousePointer; }
	public static void hkgWindow_setWantDrawHavokLogo(hkgWindow* w, bool on) { w->m_wantLogo = on; }
	public static bool hkgWindow_getWantDrawHavokLogo(hkgWindow* w) { return w->m_wantLogo; }
	public static void hkgWindow_setWantVirtualMouse(hkgWindow* w, bool on) { w->m_wantVirtualMouse = on; }
	public static bool hkgWindow_getWantVirtualMouse(hkgWindow* w) { return w->m_wantVirtualMouse; }

	public static void hkgWindow_setVirtualMousePos(hkgWindow* w, int x, int y)
	{
		w->m_virtualX = x;
		w->m_virtualY = y;
	}

	public static void hkgWindow_setMouseSpeedOnAllViewports(hkgWindow* w, int pan, int wheelZoom, int buttonZoom, bool absolute)
	{
		foreach (IntPtr v in Viewports(w)) aoq((hkgViewport*)v, pan, wheelZoom, buttonZoom, absolute);
	}

	public static void hkgWindow_setPadSpeedOnAllViewports(hkgWindow* w, int pan, int zoom, bool absolute)
	{
		foreach (IntPtr v in Viewports(w)) aou((hkgViewport*)v, pan, zoom, absolute);
	}

	public static bool hkgWindow_inViewportResize(hkgWindow* w) { return w->m_inResize; }
	public static void hkgWindow_doViewportResizeDraw(hkgWindow* w, bool full) { w->m_resizeDraws++; }

	public static int* hkgDisplayContext_getVideoMemSize(hkgDisplayContext* c) { return &c->m_videoMemSize; }

	// ---- viewport ----

	public static void anx(hkgViewport* v, int llx, int lly, int urx, int ury)
	{
		float w = v->m_owner->m_width, h = v->m_owner->m_height;
		any(v, llx / w, lly / h, urx / w, ury / h);
	}

	public static void any(hkgViewport* v, float llx, float lly, float urx, float ury)
	{
		v->m_llx = llx; v->m_lly = lly; v->m_urx = urx; v->m_ury = ury;
		v->m_camera->m_aspect = aom(v) == 0 ? v->m_camera->m_aspect : (float)aol(v) / aom(v);
	}

	public static int aol(hkgViewport* v) { return (int)Math.Round((v->m_urx - v->m_llx) * v->m_owner->m_width); }
	public static int aom(hkgViewport* v) { return (int)Math.Round((v->m_ury - v->m_lly) * v->m_owner->m_height); }

	/// <summary>A new viewport for the given window with this one's settings and a copy of its camera.</summary>
	public static hkgViewport* api(hkgViewport* v, hkgWindow* owner)
	{
		hkgViewport* c = NativeHeap.New<hkgViewport>();
		*c = *v;
		c->m_base.m_referenceCount = 1;
		c->m_owner = owner;
		c->m_camera = NativeHeap.New<hkgCamera>();
		*c->m_camera = *v->m_camera;
		c->m_camera->m_base.m_referenceCount = 1;
		if (c->m_skyBox != null) NativeHeap.AddReference(c->m_skyBox);
		return c;
	}

	public static void aph(hkgViewport* v, hkgCamera* c)
	{
		NativeHeap.Assign(ref v->m_camera, c);
	}

	public static hkgCamera* anp(hkgViewport* v) { return v->m_camera; }

	public static void apg(hkgViewport* v, hkgSkyBox* s)
	{
		NativeHeap.Assign(ref v->m_skyBox, s);
	}

	public static hkgSkyBox* anq(hkgViewport* v) { return v->m_skyBox; }
	public static uint anz(hkgViewport* v) { return v->m_navigationMode; }
	public static void aoa(hkgViewport* v, uint m) { v->m_navigationMode = m; }
	public static void aoc(hkgViewport* v, bool invert) { v->m_invertLook = invert; }
	public static bool aod(hkgViewport* v) { return v->m_invertLook; }
	public static bool aoe(hkgViewport* v) { return v->m_acceptsMouse; }
	public static void aof(hkgViewport* v, bool accepts) { v->m_acceptsMouse = accepts; }
	public static bool aog(hkgViewport* v) { return v->m_acceptsPad; }
	public static void aoh(hkgViewport* v, bool accepts) { v->m_acceptsPad = accepts; }
	public static ushort anr(hkgViewport* v) { return v->m_desiredState; }
	public static void ans(hkgViewport* v, ushort s) { v->m_desiredState = s; }
	public static ushort ant(hkgViewport* v) { return v->m_desiredCullFace; }
	public static void anu(hkgViewport* v, ushort m) { v->m_desiredCullFace = m; }
	public static ushort anv(hkgViewport* v) { return v->m_desiredBlend; }
	public static void anw(hkgViewport* v, ushort m) { v->m_desiredBlend = m; }
	public static void aok(hkgViewport* v, ushort s) { v->m_desiredState ^= s; }

	public static void apf(hkgViewport* v)
	{
		int i = hkgWindow_getViewportID(v->m_owner, v);
		if (i >= 0) v->m_owner->m_currentViewport = i;
	}

	public static void aow(hkgViewport* v, uint convention) { v->m_mouseConvention = convention; }
	public static uint aox(hkgViewport* v) { return v->m_mouseConvention; }

	/// <summary>
	/// With the left button held a trackball viewport turns its camera, the right button pans it
	/// and the middle button dollies it; the mouse speeds scale each move in percent.
	/// </summary>
	public static void ape(hkgViewport* v, int x, int y, int dx, int dy, bool isVirtual)
	{
		v->m_mouseX = x; v->m_mouseY = y;
		hkgCamera* c = v->m_camera;
		if (!v->m_acceptsMouse || c == null || v->m_navigationMode != 1) return;
		float sign = v->m_invertLook ? -1 : 1;
		if ((v->m_buttons & 4) != 0)
			NativeCamera.MoveTrackball(c, (uint)aol(v), (uint)aom(v), x, (int)(sign * y));
		else if ((v->m_buttons & 1) != 0)
			NativeCamera.Pan(c, -dx * v->m_mousePan / 100.0f / Math.Max(1, aol(v)), -dy * v->m_mousePan / 100.0f / Math.Max(1, aom(v)), true, true);
		else if ((v->m_buttons & 2) != 0)
			NativeCamera.Dolly(c, dy * v->m_mouseButtonZoom / 100.0f / Math.Max(1, aom(v)), false, true);
	}

	/// <summary>One wheel notch (120) moves the eye a tenth of the way to the target, at 100% speed.</summary>
	public static void apd(hkgViewport* v, int delta, int x, int y, bool isVirtual)
	{
		if (!v->m_acceptsMouse || v->m_camera == null || v->m_navigationMode == 0) return;
		NativeCamera.Dolly(v->m_camera, delta / 1200.0f * v->m_mouseWheelZoom / 100.0f, false, true);
	}

	public static void apc(hkgViewport* v, uint button, bool state, int x, int y, bool isVirtual)
	{
		if (!v->m_acceptsMouse) return;
		v->m_buttons = state ? v->m_buttons | button : v->m_buttons & ~button;
		v->m_mouseX = x; v->m_mouseY = y;
		if (state && button == 4 && v->m_camera != null)
		{
			v->m_camera->m_trackballX = x;
			v->m_camera->m_trackballY = (int)((v->m_invertLook ? -1 : 1) * y);
		}
	}

	/// <summary>Stick 0 pans and stick 1 dollies the camera, scaled by the pad speeds in percent.</summary>
	public static void apb(hkgViewport* v, int pad, int stick, float x, float y, float dx, float dy)
	{
		if (!v->m_acceptsPad || v->m_camera == null || v->m_navigationMode == 0) return;
		if (stick == 0) NativeCamera.Pan(v->m_camera, x * v->m_padPan / 100.0f, y * v->m_padPan / 100.0f, true, true);
		else NativeCamera.Dolly(v->m_camera, y * v->m_padZoom / 100.0f, false, true);
	}

	public static void apa(hkgViewport* v, int pad, uint button, bool state)
	{
		if (!v->m_acceptsPad) return;
		v->m_buttons = state ? v->m_buttons | (button << 8) : v->m_buttons & ~(button << 8);
	}

	public static bool aoz(hkgViewport* v, int x, int y, hkgDisplayWorld* world, hkgViewportPickData* data)
	{
		return aoz(v, x, y, 0, 0, world, data);
	}

	/// <summary>Casts a ray through the middle of the pick box and keeps every object it hits.</summary>
	public static bool aoz(hkgViewport* v, int x, int y, int dx, int dy, hkgDisplayWorld* world, hkgViewportPickData* data)
	{
		float cx = x + dx * 0.5f - v->m_llx * v->m_owner->m_width;
		float cy = y + dy * 0.5f - v->m_lly * v->m_owner->m_height;
		float nx = 2 * cx / Math.Max(1, aol(v)) - 1, ny = 2 * cy / Math.Max(1, aom(v)) - 1;
		float* from = stackalloc float[3], dir = stackalloc float[3];
		NativeCamera.ViewRay(v->m_camera, nx, ny, from, dir);
		return Natives.PickWorld(world, from, dir, data);
	}

	public static bool aon(hkgViewport* v, int wx, int wy)
	{
		float w = v->m_owner->m_width, h = v->m_owner->m_height;
		return wx >= v->m_llx * w && wx < v->m_urx * w && wy >= v->m_lly * h && wy < v->m_ury * h;
	}

	public static uint aoo(hkgViewport* v, int wx, int wy, uint width)
	{
		float w = v->m_owner->m_width, h = v->m_owner->m_height;
		float left = v->m_llx * w, right = v->m_urx * w, bottom = v->m_lly * h, top = v->m_ury * h;
		if (wx < left - width || wx > right + width || wy < bottom - width || wy > top + width) return 0;
		uint side = 0;
		if (Math.Abs(wy - top) <= width) side |= 1;
		if (Math.Abs(wy - bottom) <= width) side |= 2;
		if (Math.Abs(wx - left) <= width) side |= 4;
		if (Math.Abs(wx - right) <= width) side |= 8;
		return side;
	}

	public static hkgWindow* aop(hkgViewport* v) { return v->m_owner; }

	public static void aoq(hkgViewport* v, int pan, int wheelZoom, int buttonZoom, bool absolute)
	{
		v->m_mousePan = pan; v->m_mouseWheelZoom = wheelZoom; v->m_mouseButtonZoom = buttonZoom; v->m_absoluteMouseSpeed = absolute;
	}

	public static void aor(hkgViewport* v, int* pan, int* wheelZoom, int* buttonZoom, bool* absolute)
	{
		*pan = v->m_mousePan; *wheelZoom = v->m_mouseWheelZoom; *buttonZoom = v->m_mouseButtonZoom; *absolute = v->m_absoluteMouseSpeed;
	}

	public static void aos(hkgViewport* v, int strafe, int move) { v->m_flyStrafe = strafe; v->m_flyMove = move; }
	public static void aot(hkgViewport* v, int* strafe, int* move) { *strafe = v->m_flyStrafe; *move = v->m_flyMove; }

	public static void aou(hkgViewport* v, int pan, int zoom, bool absolute)
	{
		v->m_padPan = pan; v->m_padZoom = zoom; v->m_absolutePadSpeed = absolute;
	}

	public static void aov(hkgViewport* v, int* pan, int* zoom, bool* absolute)
	{
		*pan = v->m_padPan; *zoom = v->m_padZoom; *absolute = v->m_absolutePadSpeed;
	}

	/// <summary>
	/// In fly mode the held keys W/S and A/D move the camera by the fly speeds (units per second)
	/// times dt; every mode then brings the camera's matrices up to date.
	/// </summary>
	public static void aoy(hkgViewport* v, float dt)
	{
		hkgCamera* c = v->m_camera;
		if (c == null) return;
		hkgKeyboard* k = v->m_owner != null ? v->m_owner->m_keyboard : null;
		if (v->m_navigationMode == 2 && k != null)
		{
			float move = ((k->m_keys['W'] ? 1 : 0) - (k->m_keys['S'] ? 1 : 0)) * v->m_flyMove * dt;
			float strafe = ((k->m_keys['D'] ? 1 : 0) - (k->m_keys['A'] ? 1 : 0)) * v->m_flyStrafe * dt;
			NativeCamera.Dolly(c, move, true, false);
			NativeCamera.Pan(c, strafe, 0, true, false);
		}
		c->m_modelViewValid = c->m_projectionValid = true;
	}

	// ---- font ----

	public static void hkgFont_loadFromBuiltin(hkgFont* f, hkgDisplayContext* context, bool thick)
	{
		hkgTexture* t = hkgTexture.create();
		uint w = (uint)(f->m_charWidth * 16), h = (uint)(f->m_charHeight * 16);
		Havok.Graphics.hkgTextureCLR.hkgTexture_allocateSurface(t, w, h, true, false, 0);
		if (f->m_texture != null) NativeHeap.RemoveReference(f->m_texture);
		f->m_texture = t;
		f->m_thick = thick;
	}

	public static hkgTexture* hkgFont_getTexture(hkgFont* f, int i) { return i == 0 ? f->m_texture : null; }
	public static int hkgFont_getNumTextures(hkgFont* f) { return f->m_texture != null ? 1 : 0; }

	/// <summary>Text is drawn blended, without depth, lit or culled.</summary>
	public static void hkgFont_setDrawState(hkgDisplayContext* c)
	{
		c->m_enabledState = (ushort)((c->m_enabledState | 4 | 2) & ~(1 | 8 | 16 | 32 | 64));
		c->m_blendMode = 1;
	}

	public static void hkgFont_resolve(hkgFont* f, uint charCode, float* u0, float* v0, float* u1, float* v1, float* startX, float* startY, float* relX, float* relY, float* advance)
	{
		uint cell = charCode & 0xff;
		float col = cell % 16, row = cell / 16;
		*u0 = col / 16; *u1 = (col + 1) / 16;
		*v0 = row / 16; *v1 = (row + 1) / 16;
		*startX = 0; *startY = 0;
		*relX = f->m_charWidth; *relY = f->m_charHeight;
		*advance = f->m_charWidth;
	}

	public static void hkgFont_preResolve(hkgFont* f, uint charCode, float* advance) { *advance = f->m_charWidth; }
	public static void hkgFont_setCharWidth(hkgFont* f, float w) { f->m_charWidth = w; }
	public static void hkgFont_setCharHeight(hkgFont* f, float h) { f->m_charHeight = h; }
	public static float hkgFont_getCharWidth(hkgFont* f) { return f->m_charWidth; }
	public static float hkgFont_getCharHeight(hkgFont* f) { return f->m_charHeight; }
}
