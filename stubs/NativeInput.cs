/*
 * Stand-in for the native renderer's input device queries, which are not part of this
 * repository. The window's input calls write the current state; the frame step copies it to the
 * previous state, and these queries compare the two.
 */
using System;

/// <summary>
/// Reads the device fields that the window's input calls in Module1 write. Each stick is stored as
/// an x, y pair at index stick*2, so stick 1 reads slots 2 and 3. HKG_KEYBOARD_CLEAR wipes the
/// current and previous keys together, so no release is reported after it.
/// </summary>
internal static unsafe class NativeInput
{
	public static bool HKG_KEYBOARD_IS_CONNECTED(hkgKeyboard* k) { return k->m_connected; }
	public static bool HKG_KEYBOARD_GET_KEY_STATE(hkgKeyboard* k, byte key) { return k->m_keys[key]; }
	public static bool HKG_KEYBOARD_GET_PREV_KEY_STATE(hkgKeyboard* k, byte key) { return k->m_prevKeys[key]; }
	public static bool HKG_KEYBOARD_WAS_KEY_PRESSED(hkgKeyboard* k, byte key) { return k->m_keys[key] && !k->m_prevKeys[key]; }
	public static bool HKG_KEYBOARD_WAS_KEY_RELEASED(hkgKeyboard* k, byte key) { return !k->m_keys[key] && k->m_prevKeys[key]; }

	public static int HKG_KEYBOARD_NUM_KEYS_PRESSED(hkgKeyboard* k)
	{
		int n = 0;
		for (int i = 0; i < 256; i++) if (k->m_keys[i]) n++;
		return n;
	}

	public static void HKG_KEYBOARD_CLEAR(hkgKeyboard* k)
	{
		for (int i = 0; i < 256; i++) k->m_keys[i] = k->m_prevKeys[i] = false;
	}

	public static bool HKG_MOUSE_IS_CONNECTED(hkgMouse* m) { return m->m_connected; }
	public static uint HKG_MOUSE_GET_BUTTON_STATE(hkgMouse* m) { return m->m_buttons; }
	public static uint HKG_MOUSE_GET_PREV_BUTTON_STATE(hkgMouse* m) { return m->m_prevButtons; }
	public static int HKG_MOUSE_GET_POS_X(hkgMouse* m) { return m->m_x; }
	public static int HKG_MOUSE_GET_POS_Y(hkgMouse* m) { return m->m_y; }
	public static int HKG_MOUSE_GET_PREV_POS_X(hkgMouse* m) { return m->m_prevX; }
	public static int HKG_MOUSE_GET_PREV_POS_Y(hkgMouse* m) { return m->m_prevY; }
	public static bool HKG_MOUSE_WAS_BUTTON_PRESSED(hkgMouse* m, uint b) { return (m->m_buttons & b) != 0 && (m->m_prevButtons & b) == 0; }
	public static bool HKG_MOUSE_WAS_BUTTON_RELEASED(hkgMouse* m, uint b) { return (m->m_buttons & b) == 0 && (m->m_prevButtons & b) != 0; }
	public static bool HKG_MOUSE_HAS_X_CHANGED(hkgMouse* m, int tolerance) { return Math.Abs(m->m_x - m->m_prevX) > tolerance; }
	public static bool HKG_MOUSE_HAS_Y_CHANGED(hkgMouse* m, int tolerance) { return Math.Abs(m->m_y - m->m_prevY) > tolerance; }

	public static bool HKG_PAD_IS_CONNECTED(Gamepad* p) { return p->m_connected; }
	public static void HKG_PAD_SET_BUTTON_STATE(Gamepad* p, uint state) { p->m_buttons = state; }
	public static uint HKG_PAD_GET_BUTTON_STATE(Gamepad* p) { return p->m_buttons; }
	public static uint HKG_PAD_GET_PREV_BUTTON_STATE(Gamepad* p) { return p->m_prevButtons; }
	public static float HKG_PAD_GET_STICK_POS_X(Gamepad* p, int stick) { return p->m_stick[stick * 2]; }
	public static float HKG_PAD_GET_STICK_POS_Y(Gamepad* p, int stick) { return p->m_stick[stick * 2 + 1]; }
	public static float HKG_PAD_GET_PREV_STICK_POS_X(Gamepad* p, int stick) { return p->m_prevStick[stick * 2]; }
	public static float HKG_PAD_GET_PREV_STICK_POS_Y(Gamepad* p, int stick) { return p->m_prevStick[stick * 2 + 1]; }
	public static bool HKG_PAD_IS_BUTTON_PRESSED(Gamepad* p, uint b) { return (p->m_buttons & b) != 0; }
	public static bool HKG_PAD_WAS_BUTTON_PRESSED(Gamepad* p, uint b) { return (p->m_buttons & b) != 0 && (p->m_prevButtons & b) == 0; }
	public static bool HKG_PAD_WAS_BUTTON_RELEASED(Gamepad* p, uint b) { return (p->m_buttons & b) == 0 && (p->m_prevButtons & b) != 0; }
	public static bool HKG_PAD_HAS_STICK_X_CHANGED(Gamepad* p, int stick, float tolerance) { return Math.Abs(p->m_stick[stick * 2] - p->m_prevStick[stick * 2]) > tolerance; }
	public static bool HKG_PAD_HAS_STICK_Y_CHANGED(Gamepad* p, int stick, float tolerance) { return Math.Abs(p->m_stick[stick * 2 + 1] - p->m_prevStick[stick * 2 + 1]) > tolerance; }
}
