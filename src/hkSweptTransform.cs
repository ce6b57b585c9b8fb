/*
 * Reserves an 80-byte opaque value whose contents no member exposes.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Size, not the long field, fixes the length.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 80), System.Runtime.CompilerServices.UnsafeValueType, Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
internal struct hkSweptTransform
{
	// Size hack
	private unsafe long this_is_only_here_hack;
}
