/*
 * Declares a 24-byte opaque struct inside namespace k.
 */
namespace k
{
	/// <summary>
	/// Eight bytes come from the long; Size adds sixteen more as padding.
	/// </summary>
	[System.Runtime.CompilerServices.NativeCppClass, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24), Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
	internal struct ActivationContext
	{
		// Size hack
		private unsafe long this_is_only_here_hack;
	}
}
