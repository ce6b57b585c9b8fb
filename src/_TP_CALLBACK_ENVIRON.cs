/*
 * Lays out an opaque 64-byte block; its long field fills only the first eight bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(65)]
internal struct _TP_CALLBACK_ENVIRON
{
	// Size hack
	private unsafe long this_is_only_here_hack;
}
