/*
 * Wraps a reference-counted native window. The wrapper registers itself with hkgSystemCLR, holds
 * one reference on the window, and gives both back on Dispose. Once hookUpEvents attaches a
 * Windows Forms control, that control's mouse, key and resize events are translated and forwarded.
 * Y is flipped to count rows from the bottom, mouse buttons are mapped to native bit values and
 * filtered by a mask, and the control is invalidated after button and wheel input so it repaints.
 * The process methods forward input from the caller unchanged. The other methods pass viewport
 * management, display queries and draw options straight through to the native window, wrapping any
 * native objects it returns.
 */
using System;
using System.Windows.Forms;

namespace Havok.Graphics
{
    public partial class hkgWindowCLR : IDisposable
    {
        /// <summary>
        /// Control whose events hookUpEvents attached, or null when none is hooked; it is also the
        /// control invalidated after button and wheel input.
        /// </summary>
        internal Control m_currentCtrl;
        /// <summary>
        /// Native window, possibly shared with copies made by the copy constructor; each wrapper
        /// holds its own reference on it.
        /// </summary>
        internal unsafe hkgWindow* m_window;
        /// <summary>
        /// Filter used only by eventMouseDown and eventMouseUp, tested against the mapped native
        /// button bit; moves and wheel turns are never filtered.
        /// </summary>
        internal hkgMouseCLR.Button m_mouseButtonMask;

        /// <summary>
        /// Shares other's native window instead of creating one, adding a reference so either
        /// wrapper can be disposed without releasing the other's hold. The new wrapper starts with
        /// no hooked control and with the button mask reset to ANY, whatever other had.
        /// </summary>
        public hkgWindowCLR(hkgWindowCLR other)
        {
            hkgSystemCLR.addSystemReference(this);

            unsafe
            {
                m_window = other.m_window;
                Module1.hkReferencedObject_addReference((hkReferencedObject*)m_window);
            }

            m_currentCtrl = null;
            m_mouseButtonMask = hkgMouseCLR.Button.ANY;
        }

        /// <summary>
        /// Wraps a native window handed in by the host, adding a reference when it isn't null.
        /// </summary>
        internal unsafe hkgWindowCLR(hkgWindow* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);
            m_window = toWrap;
            if (toWrap != null)
            {
                Module1.hkReferencedObject_addReference((hkReferencedObject*)toWrap);
            }
            m_currentCtrl = null;
            m_mouseButtonMask = hkgMouseCLR.Button.ANY;
        }

        /// <summary>
        /// Detaches any hooked control, gives back the one reference this wrapper took on the
        /// native window and drops its hkgSystemCLR registration; only Dispose(true) calls it.
        /// </summary>
        private unsafe void CloseWindow()
        {
            removeEvents();
            if (m_window != null)
            {
                Module1.hkReferencedObject_removeReference((hkReferencedObject*)m_window);
            }
            m_window = null;
            hkgSystemCLR.removeSystemReference(this);
        }

        /// <summary>
        /// Window Events Management
        /// </summary>
        public void hookUpEvents(Control ctrl)
        {
            m_currentCtrl = ctrl;
            ctrl.MouseMove += eventMouseMove;
            ctrl.MouseDown += eventMouseDown;
            ctrl.MouseUp += eventMouseUp;
            ctrl.MouseWheel += eventMouseWheel;
            ctrl.KeyDown += eventKeyDown;
            ctrl.KeyUp += eventKeyUp;
            ctrl.Resize += eventResize;
        }

        public void removeEvents()
        {
            // With no hooked control nothing is detached; the field is cleared either way, so a
            // second call only clears it again.
            if (m_currentCtrl != null)
            {
                m_currentCtrl.MouseMove -= eventMouseMove;
                m_currentCtrl.MouseDown -= eventMouseDown;
                m_currentCtrl.MouseUp -= eventMouseUp;
                m_currentCtrl.MouseWheel -= eventMouseWheel;
                m_currentCtrl.KeyDown -= eventKeyDown;
                m_currentCtrl.KeyUp -= eventKeyUp;
                m_currentCtrl.Resize -= eventResize;
            }
            m_currentCtrl = null;
        }

        public void setMouseButtonEventMask(hkgMouseCLR.Button acceptButtons)
        {
            m_mouseButtonMask = acceptButtons;
        }

        public unsafe void eventMouseMove(object obj, MouseEventArgs e)
        {
            if (m_window != null)
            {
                // Windows Forms counts Y down from the top, the native window up from the bottom.
                // With a height of 600, an e.Y of 0 becomes 599 and an e.Y of 599 becomes 0.
                Module1.hkgWindow_processMouseMove(m_window, e.X, (int)Module1.hkgWindow_getHeight(m_window) - e.Y - 1, false);
            }
        }

        public unsafe void eventMouseDown(object obj, MouseEventArgs e)
        {
            if (m_window != null)
            {
                // Buttons not listed below, such as None, keep the value 0, which no mask bit
                // matches, so they never reach the native window.
                uint button = 0;
                // Left maps to 4 and Right to 1, while Middle and both extra buttons share 2, so
                // the native side can't tell those three apart.
                switch (e.Button)
                {
                    case MouseButtons.Left:
                        button = (uint)hkgMouseCLR.Button.LEFT;
                        break;

                    case MouseButtons.Right:
                        button = (uint)hkgMouseCLR.Button.RIGHT;
                        break;

                    case MouseButtons.Middle:
                    case MouseButtons.XButton1:
                    case MouseButtons.XButton2:
                        button = (uint)hkgMouseCLR.Button.MIDDLE;
                        break;
                }

                // Example: with a mask holding only bit 4, a left press passes (4 & 4 = 4), while
                // a right press is dropped (4 & 1 = 0).
                if (((uint)m_mouseButtonMask & button) != 0)
                {
                    Module1.hkgWindow_processMouseButton(m_window, button, true, e.X, (int)Module1.hkgWindow_getHeight(m_window) - e.Y - 1, false);
                    // A repaint is requested only after a press the mask let through, and only
                    // when a control is hooked.
                    Control c = m_currentCtrl;
                    if (c != null) c.Invalidate();
                }
                // Focus moves to the native window on every press, including presses the mask
                // filtered out or whose button mapped to 0.
                setFocus();
            }
        }

        public unsafe void eventMouseUp(object obj, MouseEventArgs e)
        {
            if (m_window != null)
            {
                uint button = 0;
                switch (e.Button)
                {
                    case MouseButtons.Left:
                        button = (uint)hkgMouseCLR.Button.LEFT;
                        break;

                    case MouseButtons.Right:
                        button = (uint)hkgMouseCLR.Button.RIGHT;
                        break;

                    case MouseButtons.Middle:
                    case MouseButtons.XButton1:
                    case MouseButtons.XButton2:
                        button = (uint)hkgMouseCLR.Button.MIDDLE;
                        break;
                }

                // Uses the same mask and mapping as eventMouseDown, so a press and its release are
                // filtered alike; unlike a press, a release doesn't move focus.
                if (((uint)m_mouseButtonMask & button) != 0)
                {
                    Module1.hkgWindow_processMouseButton(m_window, button, false, e.X, (int)Module1.hkgWindow_getHeight(m_window) - e.Y - 1, false);
                    Control c = m_currentCtrl;
                    if (c != null) c.Invalidate();
                }
            }
        }

        public unsafe void eventMouseWheel(object obj, MouseEventArgs e)
        {
            if (m_window != null)
            {
                // The wheel delta and the flipped position go through without any mask check, and
                // then the control is repainted.
                Module1.hkgWindow_processMouseWheel(m_window, e.Delta, e.X, (int)Module1.hkgWindow_getHeight(m_window) - e.Y - 1, false);
                Control c = m_currentCtrl;
                if (c != null) c.Invalidate();
            }
        }

        public unsafe void eventKeyDown(object obj, KeyEventArgs e)
        {
            if (m_window != null)
            {
                // The byte cast forwards only the low 8 bits of KeyCode, and no modifier state is
                // passed along with the key.
                Module1.hkgWindow_processKey(m_window, (byte)e.KeyCode, true);
            }
        }

        public unsafe void eventKeyUp(object obj, KeyEventArgs e)
        {
            if (m_window != null)
            {
                Module1.hkgWindow_processKey(m_window, (byte)e.KeyCode, false);
            }
        }

        public void eventResize(object obj, EventArgs e)
        {
            updateSize();
        }

        /// <summary>
        /// Passes the hooked control's client size on to the native window.
        /// </summary>
        private unsafe void updateSize()
        {
            Control c = m_currentCtrl;
            if (m_window != null && c != null)
            {
                Module1.hkgWindow_updateSize(m_window, (uint)c.ClientSize.Width, (uint)c.ClientSize.Height);
            }
        }

        /// <summary>
        /// Unlike the event handlers, this and the following process methods don't check m_window
        /// for null and don't flip Y. So x and y must already be native coordinates, counted from
        /// the bottom.
        /// </summary>
        public unsafe void processMouseMove(int x, int y, bool isVirtual)
        {
            Module1.hkgWindow_processMouseMove(m_window, x, y, isVirtual);
        }

        public unsafe void processMouseWheel(int delta, int x, int y, bool isVirtual)
        {
            Module1.hkgWindow_processMouseWheel(m_window, delta, x, y, isVirtual);
        }

        /// <summary>
        /// The managed button value is cast straight to native bits, the same bits eventMouseDown
        /// maps Windows Forms buttons to.
        /// </summary>
        public unsafe void processMouseButton(hkgMouseCLR.Button button, bool state, int x, int y, bool isVirtual)
        {
            Module1.hkgWindow_processMouseButton(m_window, (uint)button, state, x, y, isVirtual);
        }

        /// <summary>
        /// c is truncated to a byte, so a value of 0x141 arrives as 0x41.
        /// </summary>
        public unsafe void processKey(uint c, bool state)
        {
            Module1.hkgWindow_processKey(m_window, (byte)c, state);
        }

        public unsafe void processPadStickMove(short pad, short stick, float x, float y)
        {
            Module1.hkgWindow_processPadStickMove(m_window, pad, stick, x, y);
        }

        public unsafe void processPadButton(short pad, hkgPadCLR.Button button, bool state)
        {
            Module1.hkgWindow_processPadButton(m_window, pad, (uint)button, state);
        }

        public unsafe bool processWindowCommand(uint code, uint id, void* nativeHandle)
        {
            return Module1.hkgWindow_processWindowCommand(m_window, code, id, nativeHandle);
        }

        public unsafe void stepInput()
        {
            Module1.hkgWindow_stepInput(m_window);
        }

        public unsafe void renderToAllViewports(hkgDisplayWorldCLR w)
        {
            Module1.hkgWindow_renderToAllViewports(m_window, w.m_displayWorld);
        }

        public unsafe uint getWidth()
        {
            return Module1.hkgWindow_getWidth(m_window);
        }

        public unsafe uint getHeight()
        {
            return Module1.hkgWindow_getHeight(m_window);
        }

        public unsafe int getTVDeadZoneH()
        {
            return Module1.hkgWindow_getTVDeadZoneH(m_window);
        }

        public unsafe int getTVDeadZoneV()
        {
            return Module1.hkgWindow_getTVDeadZoneV(m_window);
        }

        public unsafe bool isFullscreen()
        {
            return Module1.hkgWindow_isFullscreen(m_window);
        }

        public unsafe bool isWidescreen()
        {
            return Module1.hkgWindow_isWidescreen(m_window);
        }

        public unsafe bool hasWidescreenAspect()
        {
            return Module1.hkgWindow_hasWidescreenAspect(m_window);
        }

        public unsafe System.IntPtr getPlatformHandle()
        {
            return new System.IntPtr(Module1.hkgWindow_getPlatformHandle(m_window));
        }

        public unsafe int addViewport(hkgViewportCLR v)
        {
            // Trace.Assert reports a null wrapper or a null native viewport to the trace
            // listeners; it does not return early.
            System.Diagnostics.Trace.Assert((v != null) && (v.m_viewport != null));
            return Module1.hkgWindow_addViewport(m_window, v.m_viewport);
        }

        public unsafe int getNumViewports()
        {
            return Module1.hkgWindow_getNumViewports(m_window);
        }

        /// <summary>
        /// Each call wraps the native viewport at index i in a new hkgViewportCLR, so repeated
        /// calls give distinct wrappers around one native object.
        /// </summary>
        public unsafe hkgViewportCLR getViewport(int i)
        {
            return new hkgViewportCLR(Module1.hkgWindow_getViewport(m_window, i));
        }

        public unsafe int getViewportID(hkgViewportCLR v)
        {
            return Module1.hkgWindow_getViewportID(m_window, v.m_viewport);
        }

        /// <summary>
        /// The wrapper is built from this window and then pointed at the current native viewport,
        /// with a reference added so it keeps its own hold on that viewport.
        /// </summary>
        public unsafe hkgViewportCLR getCurrentViewport()
        {
            hkgViewportCLR viewportCLR = new hkgViewportCLR((hkgViewport*)null);
            hkgViewport* viewport = Module1.hkgWindow_getCurrentViewport(m_window);
            viewportCLR.m_viewport = viewport;
            Module1.hkReferencedObject_addReference((hkReferencedObject*)viewport);

            return viewportCLR;
        }

        public unsafe int getCurrentViewportIndex()
        {
            return Module1.hkgWindow_getCurrentViewportIndex(m_window);
        }

        public unsafe void setCurrentViewport(int i)
        {
            Module1.hkgWindow_setCurrentViewport(m_window, i);
        }

        public unsafe hkgViewportCLR removeViewport(int i)
        {
            hkgViewportCLR viewportCLR = new hkgViewportCLR(Module1.hkgWindow_removeViewport(m_window, i));
            Module1.hkReferencedObject_removeReference((hkReferencedObject*)viewportCLR.m_viewport);
            return viewportCLR;
        }

        public unsafe hkgDisplayContextCLR getContext()
        {
            return new hkgDisplayContextCLR(Module1.hkgWindow_getContext(m_window));
        }

        public unsafe hkgViewportCLR getWindowOrthoView()
        {
            return new hkgViewportCLR(Module1.hkgWindow_getWindowOrthoView(m_window));
        }

        /// <summary>
        /// Unlike getCurrentViewport, the mouse, keyboard and gamepad wrappers receive the native
        /// pointer without any reference being added to it.
        /// </summary>
        public unsafe hkgMouseCLR getMouse()
        {
            hkgMouseCLR mouse = new hkgMouseCLR();
            mouse.m_mouse = Module1.hkgWindow_getMouse(m_window);
            return mouse;
        }

        public unsafe hkgKeyboardCLR getKeyboard()
        {
            hkgKeyboardCLR keyboard = new hkgKeyboardCLR();
            keyboard.m_keyboard = Module1.hkgWindow_getKeyboard(m_window);
            return keyboard;
        }

        /// <summary>
        /// i is passed through unchecked to select the gamepad.
        /// </summary>
        public unsafe hkgPadCLR getGamePad(int i)
        {
            hkgPadCLR pad = new hkgPadCLR();
            pad.m_pad = Module1.hkgWindow_getGamePad(m_window, i);
            return pad;
        }

        public unsafe void setWantViewportBorders(bool on)
        {
            Module1.hkgWindow_setWantViewportBorders(m_window, on);
        }

        public unsafe void setWantViewportThickGrayBorders(bool on)
        {
            Module1.hkgWindow_setWantViewportThickGrayBorders(m_window, on);
        }

        public unsafe void setWantViewportResizeByMouse(bool on)
        {
            Module1.hkgWindow_setWantViewportResizeByMouse(m_window, on);
        }

        public unsafe void setWantDrawMousePointer(bool on)
        {
            Module1.hkgWindow_setWantDrawMousePointer(m_window, on);
        }

        public unsafe bool getWantDrawMousePointer()
        {
            return Module1.hkgWindow_getWantDrawMousePointer(m_window);
        }

        public unsafe void setWantDrawHavokLogo(bool on)
        {
            Module1.hkgWindow_setWantDrawHavokLogo(m_window, on);
        }

        public unsafe bool getWantDrawHavokLogo()
        {
            return Module1.hkgWindow_getWantDrawHavokLogo(m_window);
        }

        public unsafe void setWantVirtualMouse(bool on)
        {
            Module1.hkgWindow_setWantVirtualMouse(m_window, on);
        }

        public unsafe bool getWantVirtualMouse()
        {
            return Module1.hkgWindow_getWantVirtualMouse(m_window);
        }
        public unsafe void setVirtualMousePos(int x, int y)
        {
            Module1.hkgWindow_setVirtualMousePos(m_window, x, y);
        }

        public unsafe void setMouseSpeedOnAllViewports(int pan, int wheelZoom, int buttonZoom, bool absoluteSpeeds)
        {
            Module1.hkgWindow_setMouseSpeedOnAllViewports(m_window, pan, wheelZoom, buttonZoom, absoluteSpeeds);
        }

        public unsafe void setPadSpeedOnAllViewports(int pan, int zoom, bool absoluteSpeeds)
        {
            Module1.hkgWindow_setPadSpeedOnAllViewports(m_window, pan, zoom, absoluteSpeeds);
        }

        /// <summary>
        /// The native call yields a pointer, and the int it points at is returned.
        /// </summary>
        public unsafe int getVideoMemSizeInMB()
        {
            return *(int*)Module1.hkgDisplayContext_getVideoMemSize(Module1.hkgWindow_getContext(m_window));
        }

        /// <summary>
        /// Exposes m_window's address without adding a reference, so the value stays meaningful
        /// only while some reference on the window is held.
        /// </summary>
        public unsafe System.IntPtr getInternalPtr()
        {
            return new System.IntPtr((void*)m_window);
        }
        
        public unsafe bool inViewportResize()
        {
            return Module1.hkgWindow_inViewportResize(m_window);
        }

        public unsafe void doViewportResizeDraw()
        {
            Module1.hkgWindow_doViewportResizeDraw(m_window, false);
        }

        /// <summary>
        /// Hands the native window's platform handle to SetFocus as an HWND; eventMouseDown calls
        /// this after every press.
        /// </summary>
        public unsafe void setFocus()
        {
            Module1.SetFocus((HWND__*)Module1.hkgWindow_getPlatformHandle(m_window));
        }

        // flags to create a window with
        public enum WindowCreateFlags
        {
            /// <summary>
            /// Bits 24 to 26 hold a vsync interval from 0 to 7. For example, an interval of 2 is
            /// written as 2 &lt;&lt; 24, and HINT_VSYNCINTERVAL masks it back out.
            /// </summary>
            HINT_VSYNCINTERVAL_SHIFT = 24,
            HINT_VSYNCINTERVAL = (7 << 24),
            /// <summary>
            /// Bits 20 to 23 hold the MSAA sample count and bits 16 to 19 the quality, each from 0
            /// to 15. For example, MSAA with 4 samples is MSAA | (4 &lt;&lt; 20).
            /// </summary>
            HINT_MSAASAMPLES_SHIFT = 20,
            HINT_MSAAQUALITY_SHIFT = 16,
            HINT_MSAASAMPLES = (0xf << 20),
            HINT_MSAAQUALITY = (0xf << 16),
            /// <summary>
            /// The resolution hints are whole values in bits 8 to 12, not single bits, so only one
            /// may be given. For example, HINT_480i | HINT_480p gives 0x1300, which reads as
            /// HINT_576i.
            /// </summary>
            HINT_1080p = 0x1800,
            HINT_1080i = 0x1700,
            HINT_720p = 0x1600,
            HINT_720i = 0x1500,
            HINT_576p = 0x1400,
            HINT_576i = 0x1300,
            HINT_480p = 0x1200,
            HINT_480i = 0x1100,
            HINT_VGA = 0x1000,
            /// <summary>
            /// The low byte holds single-bit flags that can be combined, for example WINDOWED |
            /// PRIMARY_DEVICE = 5.
            /// </summary>
            VSYNC = (1 << 7),
            MSAA = (1 << 6),
            QUATERNARY_DEVICE = (1 << 5),
            TERTIARY_DEVICE = (1 << 4),
            SECONDARY_DEVICE = (1 << 3),
            PRIMARY_DEVICE = (1 << 2),
            FULLSCREEN = (1 << 1),
            WINDOWED = (1 << 0),
            DEFAULT = 0,
        }

        public enum MeshBlendingSupport
        {
            /// <summary>
            /// Values above NOSUPPORT are distinct bits, so several may be reported together, for
            /// example HARDWARE | SOFTWARE_WORLD = 6.
            /// </summary>
            NOTKNOWN = 0,
            NOSUPPORT = 1,
            HARDWARE = 2,
            SOFTWARE_WORLD = 4,
            SOFTWARE_LOCAL = 8,
        }

        public enum VelocityMapSupport 
        {
            /// <summary>
            /// A plain sequence 0, 1, 2 rather than bits, so exactly one value applies.
            /// </summary>
            NOTKNOWN = 0,
            NOSUPPORT,
            FLOAT
        }

        public enum ShadowMapSupport 
        {
            /// <summary>
            /// Like MeshBlendingSupport, values above NOSUPPORT are single bits that can be
            /// combined, for example HARDWARE | FLOATMAP = 6.
            /// </summary>
            NOTKNOWN = 0,
            NOSUPPORT = 1,
            HARDWARE = 2,
            FLOATMAP = 4,
            VARIANCESHADOWMAP = 8,
        }

        public enum ShadowMapMode
        {
            /// <summary>
            /// Sequential values 0 to 3, so exactly one mode applies.
            /// </summary>
            NONE = 0,
            FIXED,
            PSM,
            VSPSM,
        }

        /// <summary>
        /// Native references are released only when bDisposing is true; a call with false does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing) CloseWindow();
        }

        /// <summary>
        /// GC.SuppressFinalize runs after the release, so the garbage collector skips finalizing a
        /// disposed wrapper.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
