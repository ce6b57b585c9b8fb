/*
 * Gives managed tools a view of one native gamepad through the pointer m_pad. Each member checks
 * that pointer and, when it is set, passes it with the caller's arguments to the matching
 * NativeInput call; when it is null the getters return Button.NONE, 0 or false and setButtonState
 * does nothing. Current and previous values come in pairs so callers can compare frames. The
 * internal constructor leaves m_pad null, so code in the same assembly must assign it before any
 * native state shows through.
 */
using System;

namespace Havok.Graphics
{
    public unsafe class hkgPadCLR : IDisposable
    {
        /// <summary>
        /// Each method treats null here as no device attached.
        /// </summary>
        internal Gamepad* m_pad;

        /// <summary>
        /// Each button is its own bit, so several can be combined with |; for example BUTTON_0 |
        /// START is 0x0201, and the whole value travels to and from the native side as a uint.
        /// </summary>
        public enum Button
        {
            NONE = 0,

            BUTTON_0 = 0x0001,
            BUTTON_1 = 0x0002,
            BUTTON_2 = 0x0004,
            BUTTON_3 = 0x0008,
            DPAD_UP = 0x0010,
            DPAD_DOWN = 0x0020,
            DPAD_LEFT = 0x0040,
            DPAD_RIGHT = 0x0080,
            SELECT = 0x0100,
            START = 0x0200,
            BUTTON_L1 = 0x0400,
            BUTTON_R1 = 0x0800,
            BUTTON_L2 = 0x1000,
            BUTTON_R2 = 0x2000,
            BUTTON_LSTICK = 0x4000,
            BUTTON_RSTICK = 0x8000
        }

        /// <summary>
        /// Pairs the current and previous position on each axis, the same values the getStickPos
        /// and getPrevStickPos methods report one at a time.
        /// </summary>
        public struct StickState
        {
            public float m_curX;
            public float m_curY;
            public float m_preX;
            public float m_preY;
        }

        internal hkgPadCLR()
        {
            m_pad = null;
        }

        public bool isConnected()
        {
            // The && short-circuits, so the native call never receives a null pointer.
            return m_pad != null && NativeInput.HKG_PAD_IS_CONNECTED(m_pad);
        }

        public void setButtonState(Button newState)
        {
            if (m_pad != null)
                NativeInput.HKG_PAD_SET_BUTTON_STATE(m_pad, (uint) newState);
        }

        public Button getButtonState()
        {
            if (m_pad != null)
                return (Button) NativeInput.HKG_PAD_GET_BUTTON_STATE(m_pad);
            return Button.NONE;
        }

        public Button getPrevButtonState()
        {
            if (m_pad != null)
                return (Button) NativeInput.HKG_PAD_GET_PREV_BUTTON_STATE(m_pad);
            return Button.NONE;
        }

        public float getStickPosX(int stick)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_GET_STICK_POS_X(m_pad, stick);
            return 0;
        }

        public float getStickPosY(int stick)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_GET_STICK_POS_Y(m_pad, stick);
            return 0;
        }

        public float getPrevStickPosX(int stick)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_GET_PREV_STICK_POS_X(m_pad, stick);
            return 0;
        }

        public float getPrevStickPosY(int stick)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_GET_PREV_STICK_POS_Y(m_pad, stick);
            return 0;
        }

        public bool isButtonPressed(Button b)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_IS_BUTTON_PRESSED(m_pad, (uint) b);
            return false;
        }

        public bool wasButtonPressed(Button b)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_WAS_BUTTON_PRESSED(m_pad, (uint) b);
            return false;
        }

        public bool wasButtonReleased(Button b)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_WAS_BUTTON_RELEASED(m_pad, (uint) b);
            return false;
        }

        /// <summary>
        /// The stick index and tolerance go to the native call unchanged; with no pad the answer is
        /// false whatever tolerance is given.
        /// </summary>
        public bool hasStickXChanged(int stick, float tolerance)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_HAS_STICK_X_CHANGED(m_pad, stick, tolerance);
            return false;
        }

        public bool hasStickYChanged(int stick, float tolerance)
        {
            if (m_pad != null)
                return NativeInput.HKG_PAD_HAS_STICK_Y_CHANGED(m_pad, stick, tolerance);
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
