/// <summary>
/// Reserves 56 opaque bytes; the lone long keeps the struct non-empty while Size pads the rest.
/// </summary>
[System.Runtime.CompilerServices.NativeCppClass, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 56), Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(65)]
internal struct tagACTCTXW
{
	// Size hack
	private unsafe long this_is_only_here_hack;
}
