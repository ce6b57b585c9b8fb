/*
 * Wraps a native keyboard pointer the same way the pad wrapper does: m_keyboard starts null and is
 * assigned from within the assembly. Each query forwards to NativeInput only when the pointer is
 * set, and otherwise reports no key down, no change and a count of 0.
 */
using System;

namespace Havok.Graphics
{
    public unsafe class hkgKeyboardCLR : IDisposable
    {
        internal hkgKeyboard* m_keyboard;

        internal hkgKeyboardCLR()
        {
            m_keyboard = null;
        }

        public bool isConnected()
        {
            return m_keyboard != null && NativeInput.HKG_KEYBOARD_IS_CONNECTED(m_keyboard);
        }

        public bool getKeyState(UInt32 key)
        {
            // The key code is narrowed to a Byte, and in the default unchecked context only the
            // low 8 bits survive, so 0x141 is read as 0x41. The other key methods narrow the same
            // way.
            if (m_keyboard != null)
                return NativeInput.HKG_KEYBOARD_GET_KEY_STATE(m_keyboard, (Byte) key);
            return false;
        }

        public bool getPrevKeyState(UInt32 key)
        {
            if (m_keyboard != null)
                return NativeInput.HKG_KEYBOARD_GET_PREV_KEY_STATE(m_keyboard, (Byte) key);
            return false;
        }

        public bool wasKeyPressed(UInt32 key)
        {
            if (m_keyboard != null)
                return NativeInput.HKG_KEYBOARD_WAS_KEY_PRESSED(m_keyboard, (Byte) key);
            return false;
        }

        public bool wasKeyReleased(UInt32 key)
        {
            if (m_keyboard != null)
                return NativeInput.HKG_KEYBOARD_WAS_KEY_RELEASED(m_keyboard, (Byte) key);
            return false;
        }

        public int numKeysPressed()
        {
            if (m_keyboard != null)
                return NativeInput.HKG_KEYBOARD_NUM_KEYS_PRESSED(m_keyboard);
            return 0;
        }

        public void clear()
        {
            if (m_keyboard != null)
                NativeInput.HKG_KEYBOARD_CLEAR(m_keyboard);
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
