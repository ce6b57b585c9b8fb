#pragma warning disable 1591

namespace Havok.Graphics.Environment.Configuration
{
	using System;
	using System.Runtime.InteropServices;

	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using global::System.Threading.Tasks;

	[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
	[global::System.Runtime.CompilerServices.NativeCppClassAttribute]
	[global::Microsoft.VisualC.MiscellaneousBits(65)]
	internal struct hkSignal
	{
			private long nativeData;    
	}

	[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
	[global::Microsoft.VisualC.MiscellaneousBits(65)]
	[global::System.Runtime.CompilerServices.NativeCppClassAttribute]
	internal struct hkSignal0
	{
			private long nativeData;    
		/// <summary>
		/// Nesting Slot does not add it to hkSignal0's instance size, which stays eight bytes.
		/// </summary>
		[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=24)]
		[global::System.Runtime.CompilerServices.NativeCppClassAttribute]
		[global::Microsoft.VisualC.MiscellaneousBits(65)]
		[global::System.CLSCompliant(false)]
		public struct Slot
		{
				private long nativeData;    
		}
	};

	/// <summary>
	/// Size=24 with one eight-byte field leaves sixteen bytes of padding, matching hkSignal0.Slot;
	/// changing Size shifts offsets in any struct embedding hkSlot.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=24)]
	[global::Microsoft.VisualC.MiscellaneousBits(65)]
	[global::System.Runtime.CompilerServices.NativeCppClassAttribute]
	internal struct hkSlot
	{
			private long nativeData;    
	}
}

#pragma warning restore 1591
