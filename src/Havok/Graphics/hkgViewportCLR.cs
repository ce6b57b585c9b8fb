/*
 * Wraps a native hkgViewport pointer for managed callers. Each public member reads m_viewport,
 * passes its arguments to a Module1 function, and casts managed enums to and from native integer
 * codes. Every member checks the pointer first, so a wrapper holding null does nothing. In that
 * case its getters return fixed defaults: 0, false, DISABLED, NONE, CCW, MODULATE, DEFAULT,
 * IntPtr.Zero or null. The constructor pairs Module1.sg with hkgSystemCLR.addSystemReference, and
 * Dispose reaches the matching calls through releaseViewport. copy, getCamera, getSkyBox and
 * getOwnerWindow each return a new wrapper object.
 */
using System;
using System.Runtime.InteropServices;


namespace Havok.Graphics {


	// This class is a wrapper around hkgViewport
	public class hkgViewportCLR : IDisposable
	{
		/// <summary>
		/// A null pointer is accepted. The wrapper is still passed to addSystemReference, but
		/// Module1.sg is skipped, and every later call takes its null branch.
		/// </summary>
		internal unsafe hkgViewportCLR(hkgViewport* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_viewport = toWrap;

			if(toWrap != null)
				Module1.sg((hkReferencedObject*)(toWrap));
		}


		/// <summary>
		/// Mirrors the constructor: Module1.sh runs only when a pointer is held, while
		/// removeSystemReference runs in every case, matching the unconditional addSystemReference.
		/// </summary>
		private unsafe void releaseViewport()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.sh((hkReferencedObject*)(viewport));
			}
			m_viewport = null;
			hkgSystemCLR.removeSystemReference(this);
		}


		/// <summary>
		/// Corners are forwarded as ints to Module1.anx; setExtentsRelative passes the same four
		/// corner values as floats to Module1.any instead.
		/// </summary>
		public unsafe void setExtentsAbsolute(int ll_x, int ll_y, int ur_x, int ur_y)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.anx(viewport, ll_x, ll_y, ur_x, ur_y);
			}
		}


		public unsafe void setExtentsRelative(float ll_x, float ll_y, float ur_x, float ur_y)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.any(viewport, ll_x, ll_y, ur_x, ur_y);
			}
		}


		/// <summary>
		/// Returns 0 when no viewport is held, so callers that divide by width or height must
		/// handle zero.
		/// </summary>
		public unsafe int getWidth()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aol(viewport);
			}
			return 0;
		}


		public unsafe int getHeight()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aom(viewport);
			}
			return 0;
		}


		/// <summary>
		/// Returns null if no viewport is held or if Module1.api yields null. owner is dereferenced
		/// only after the first check, so a null owner throws NullReferenceException only when a
		/// viewport exists.
		/// </summary>
		public unsafe hkgViewportCLR copy(hkgWindowCLR owner)
		{
			hkgViewport* copied;
			hkgViewport* viewport = m_viewport;
			if (viewport == null) return null;
			copied = Module1.api(viewport, owner.m_window);
			if (copied == null) return null;
			hkgViewportCLR result = new hkgViewportCLR(copied);
            // Runs after the new wrapper's constructor has already called Module1.sg on copied.
            // The returned wrapper calls Module1.sh again when it is disposed.
            Module1.sh((hkReferencedObject*) (copied));
			return result;
		}


		/// <summary>
		/// cam is dereferenced for its native pointer only when a viewport is held, and a null cam
		/// then throws NullReferenceException. The same holds for skybox in setSkyBox.
		/// </summary>
		public unsafe void setCamera(hkgCameraCLR cam)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aph(viewport, cam.m_camera);
			}
		}


		/// <summary>
		/// Builds a new hkgCameraCLR around the result of Module1.anp on every call, so repeated
		/// calls give distinct managed objects.
		/// </summary>
		public unsafe hkgCameraCLR getCamera()
		{
			hkgCameraCLR camera = null;
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				camera = new hkgCameraCLR(Module1.anp(viewport));
			}
			return camera;
		}


		public unsafe void setSkyBox(SkyBoxWrapper skybox)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apg(viewport, skybox.m_skybox);
			}
		}


		public unsafe SkyBoxWrapper getSkyBox()
		{
			SkyBoxWrapper skyBox = null;
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				skyBox = new SkyBoxWrapper(Module1.anq(viewport));
			}
			return skyBox;
		}


		public enum CameraNavigationMode
		{
			DISABLED = 0,
			TRACKBALL = 1,
			FLY = 2
		}


		/// <summary>
		/// The native code is cast into the enum without a range check, so a value such
		/// as 3 comes back as an unnamed CameraNavigationMode.
		/// </summary>
		public unsafe hkgViewportCLR.CameraNavigationMode getNavigationMode()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgViewportCLR.CameraNavigationMode)Module1.anz(viewport);
			}
			return hkgViewportCLR.CameraNavigationMode.DISABLED;
		}


		/// <summary>
		/// The enum is cast to uint, so FLY is passed as 2 and DISABLED as 0.
		/// </summary>
		public unsafe void setNavigationMode(hkgViewportCLR.CameraNavigationMode m)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aoa(viewport, (uint)(m));
			}
		}


		/// <summary>
		/// U1 marshals the bool as a single byte, as on every bool parameter and return in this
		/// class.
		/// </summary>
		public unsafe void setInvertLook([MarshalAs(UnmanagedType.U1)] bool invert)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aoc(viewport, invert);
			}
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool getInvertLook()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aod(viewport);
			}
			return false;
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool getAcceptsMouseEvents()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aoe(viewport);
			}
			return false;
		}


		public unsafe void setAcceptsMouseEvents([MarshalAs(UnmanagedType.U1)] bool accepts)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aof(viewport, accepts);
			}
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool getAcceptsPadEvents()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aog(viewport);
			}
			return false;
		}


		public unsafe void setAcceptsPadEvents([MarshalAs(UnmanagedType.U1)] bool accepts)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aoh(viewport, accepts);
			}
		}


		/// <summary>
		/// Desired state, cull face mode and blend mode all travel as 16-bit values. Getters cast
		/// the native result straight into the enum, and setters cast the enum to UInt16.
		/// </summary>
		public unsafe hkgDisplayContextCLR.EnabledState getDesiredState()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgDisplayContextCLR.EnabledState)Module1.anr(viewport);
			}
			return hkgDisplayContextCLR.EnabledState.NONE;
		}


		public unsafe void setDesiredState(hkgDisplayContextCLR.EnabledState s)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.ans(viewport, (UInt16)(s));
			}
		}


		public unsafe hkgDisplayContextCLR.CullFaceMode getDesiredCullFaceMode()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgDisplayContextCLR.CullFaceMode)Module1.ant(viewport);
			}
			return hkgDisplayContextCLR.CullFaceMode.CCW;
		}


		public unsafe void setDesiredCullFaceMode(hkgDisplayContextCLR.CullFaceMode m)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.anu(viewport, (UInt16)(m));
			}
		}


		public unsafe hkgDisplayContextCLR.BlendMode getDesiredBlendMode()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgDisplayContextCLR.BlendMode)Module1.anv(viewport);
			}
			return hkgDisplayContextCLR.BlendMode.MODULATE;
		}


		public unsafe void setDesiredBlendMode(hkgDisplayContextCLR.BlendMode m)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.anw(viewport, (UInt16)(m));
			}
		}


		/// <summary>
		/// Passes s as the same UInt16 code setDesiredState uses, but to Module1.aok.
		/// </summary>
		public unsafe void toggleState(hkgDisplayContextCLR.EnabledState s)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aok(viewport, (UInt16)(s));
			}
		}


		public unsafe void acceptMouseFocus()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apf(viewport);
			}
		}


		/// <summary>
		/// Sent to Module1.aow as uint 0, 1 or 2; getMouseConvention casts back without a range
		/// check.
		/// </summary>
		public enum MouseConvention
		{
			DEFAULT = 0,
			MAX = 1,
			MAYA = 2
		}


		public unsafe void setMouseConvention(hkgViewportCLR.MouseConvention convention)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aow(viewport, (uint)(convention));
			}
		}


		public unsafe hkgViewportCLR.MouseConvention getMouseConvention()
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgViewportCLR.MouseConvention)Module1.aox(viewport);
			}
			return hkgViewportCLR.MouseConvention.DEFAULT;
		}


		/// <summary>
		/// Position and deltas are forwarded unchanged, with no clamping or conversion here.
		/// </summary>
		public unsafe void processMouseMove(int x, int y, int dx, int dy, [MarshalAs(UnmanagedType.U1)] bool isVirtualMouse)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.ape(viewport, x, y, dx, dy, isVirtualMouse);
			}
		}


		public unsafe void processMouseWheel(int delta, int x, int y, [MarshalAs(UnmanagedType.U1)] bool isVirtualMouse)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apd(viewport, delta, x, y, isVirtualMouse);
			}
		}


		/// <summary>
		/// Button is cast to uint, so its numeric values must match the codes
		/// Module1.apc expects.
		/// </summary>
		public unsafe void processMouseButton(hkgMouseCLR.Button b, [MarshalAs(UnmanagedType.U1)] bool state, int x, int y, [MarshalAs(UnmanagedType.U1)] bool isVirtualMouse)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apc(viewport, (uint)(b), state, x, y, isVirtualMouse);
			}
		}


		public unsafe void processPadStickMove(int pad, int stick, float x, float y, float dx, float dy)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apb(viewport, pad, stick, x, y, dx, dy);
			}
		}


		public unsafe void processPadButton(int pad, hkgPadCLR.Button b, [MarshalAs(UnmanagedType.U1)] bool state)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.apa(viewport, pad, (uint)(b), state);
			}
		}


		/// <summary>
		/// Both overloads call Module1.aoz and differ only by the dx and dy arguments. world and
		/// data are dereferenced for native pointers, so a null for either throws when a viewport
		/// exists. With no viewport the result is false and data is not touched.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool pick(int x, int y, int dx, int dy, hkgDisplayWorldCLR world, hkgViewportPickDataCLR data)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aoz(viewport, x, y, dx, dy, world.m_displayWorld, data.m_data);
			}
			return false;
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool pick(int x, int y, hkgDisplayWorldCLR world, hkgViewportPickDataCLR data)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aoz(viewport, x, y, world.m_displayWorld, data.m_data);
			}
			return false;
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool containsWindowCoord(int wx, int wy)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return Module1.aon(viewport, wx, wy);
			}
			return false;
		}


		/// <summary>
		/// Values are separate bits. A combined native result such as 5 (TOP with LEFT) would
		/// arrive as an unnamed member after the cast in isWindowCoordOnBorder.
		/// </summary>
		public enum ViewportSide
		{
			NONE = 0,
			TOP = 1,
			BOTTOM = 2,
			LEFT = 4,
			RIGHT = 8
		}


		/// <summary>
		/// width is forwarded as a uint with the coordinates; NONE is the result when no viewport
		/// is held.
		/// </summary>
		public unsafe hkgViewportCLR.ViewportSide isWindowCoordOnBorder(int wx, int wy, uint width)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				return (hkgViewportCLR.ViewportSide)Module1.aoo(viewport, wx, wy, width);
			}
			return hkgViewportCLR.ViewportSide.NONE;
		}


		/// <summary>
		/// Wraps the pointer from Module1.aop in a new hkgWindowCLR on every call.
		/// </summary>
		public unsafe hkgWindowCLR getOwnerWindow()
		{
			hkgWindowCLR window = null;
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				window = new hkgWindowCLR(Module1.aop(viewport));
			}
			return window;
		}


		public unsafe void setMouseSpeed(int pan, int wheelZoom, int buttonZoom, [MarshalAs(UnmanagedType.U1)] bool absoluteSpeed)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aoq(viewport, pan, wheelZoom, buttonZoom, absoluteSpeed);
			}
		}


		/// <summary>
		/// Writes through all four pointers in both branches, so each must point at valid storage.
		/// With no viewport they receive 0, 0, 0 and false.
		/// </summary>
		public unsafe void getMouseSpeed(int* pan, int* wheelZoom, int* buttonZoom, bool* absoluteSpeed)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aor(viewport, pan, wheelZoom, buttonZoom, absoluteSpeed);
			}
			else
			{
				*buttonZoom = 0;
				*wheelZoom = 0;
				*pan = 0;
				*absoluteSpeed = false;
			}
		}


		public unsafe void setFlySpeed(int strafe, int move)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aos(viewport, strafe, move);
			}
		}


		/// <summary>
		/// As with getMouseSpeed, both pointers must be valid; they are zeroed when no viewport is
		/// held.
		/// </summary>
		public unsafe void getFlySpeed(int* strafe, int* move)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aot(viewport, strafe, move);
			}
			else
			{
				*move = 0;
				*strafe = 0;
			}
		}


		public unsafe void setPadSpeed(int pan, int zoom, [MarshalAs(UnmanagedType.U1)] bool absoluteSpeed)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aou(viewport, pan, zoom, absoluteSpeed);
			}
		}


		/// <summary>
		/// All three pointers are written in both branches: either by Module1.aov, or set to 0, 0
		/// and false.
		/// </summary>
		public unsafe void getPadSpeed(int* pan, int* zoom, bool* absoluteSpeed)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aov(viewport, pan, zoom, absoluteSpeed);
			}
			else
			{
				*zoom = 0;
				*pan = 0;
				*absoluteSpeed = false;
			}
		}


		/// <summary>
		/// dt is forwarded as given, with no check here for zero or negative steps.
		/// </summary>
		public unsafe void updateCamera(float dt)
		{
			hkgViewport* viewport = m_viewport;
			if (viewport != null)
			{
				Module1.aoy(viewport, dt);
			}
		}


		/// <summary>
		/// new IntPtr over a null pointer yields IntPtr.Zero. No Module1 call is made, so obtaining
		/// the pointer adds no sg or sh call.
		/// </summary>
		public unsafe IntPtr getInternalPtr()
		{
			return new IntPtr((void*)m_viewport);
		}

		/// <summary>
		/// Set once in the constructor. Each member copies it into a local before testing it for
		/// null.
		/// </summary>
		unsafe internal hkgViewport* m_viewport;


		/// <summary>
		/// Release runs only when disposing is true; a false argument does nothing.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				releaseViewport();
				return;
			}
		}


		/// <summary>
		/// Suppressing finalization after Dispose(true) means release happens only on this explicit
		/// path.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	};

}
