/*
 * Wraps a native mouse pointer for managed callers. When m_mouse is set, button state, cursor
 * position, their previous-frame values and the change tests come from NativeInput; when it is
 * null they read as no buttons, position 0 and no change. Positions and the change tolerance are
 * integers, unlike the pad's float sticks.
 */
using System;

namespace Havok.Graphics
{
    public unsafe class hkgMouseCLR : IDisposable
    {
        internal hkgMouse* m_mouse;

        /// <summary>
        /// Values are bit flags: RIGHT is 1, MIDDLE is 2 and LEFT is 4, and ANY is their union, 7.
        /// getButtonState can return unnamed combinations, such as 5 for LEFT and RIGHT held
        /// together.
        /// </summary>
        public enum Button
        {
            NONE = 0,
            LEFT = 4,
            RIGHT = 1,
            MIDDLE = 2,
            ANY = 7
        }

        internal hkgMouseCLR()
        {
            m_mouse = null;
        }

        public bool isConnected()
        {
            return m_mouse != null && NativeInput.HKG_MOUSE_IS_CONNECTED(m_mouse);
        }

        public Button getButtonState()
        {
            if (m_mouse != null)
                return (Button) NativeInput.HKG_MOUSE_GET_BUTTON_STATE(m_mouse);
            return Button.NONE;
        }

        public int getPosX()
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_GET_POS_X(m_mouse);
            return 0;
        }

        public int getPosY()
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_GET_POS_Y(m_mouse);
            return 0;
        }

        public Button getPrevButtonState()
        {
            if (m_mouse != null)
                return (Button) NativeInput.HKG_MOUSE_GET_PREV_BUTTON_STATE(m_mouse);
            return Button.NONE;
        }

        public int getPrevPosX()
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_GET_PREV_POS_X(m_mouse);
            return 0;
        }

        public int getPrevPosY()
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_GET_PREV_POS_Y(m_mouse);
            return 0;
        }

        public bool wasButtonPressed(Button b)
        {
            // b is passed as its raw bits, so ANY sends 7 and a combined value such as LEFT |
            // MIDDLE sends 6.
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_WAS_BUTTON_PRESSED(m_mouse, (uint) b);
            return false;
        }

        public bool wasButtonReleased(Button b)
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_WAS_BUTTON_RELEASED(m_mouse, (uint) b);
            return false;
        }

        public bool hasXChanged(int tolerance)
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_HAS_X_CHANGED(m_mouse, tolerance);
            return false;
        }

        public bool hasYChanged(int tolerance)
        {
            if (m_mouse != null)
                return NativeInput.HKG_MOUSE_HAS_Y_CHANGED(m_mouse, tolerance);
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// The virtual overload runs before GC.SuppressFinalize, so a derived class can add its own
        /// cleanup there.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
