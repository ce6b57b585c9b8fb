/*
 * Wraps a reference-counted native texture. Construction registers with hkgSystemCLR and adds a
 * native reference; _dispose releases that reference and unregisters, so an undisposed wrapper
 * keeps its native texture referenced. Methods forward queries and in-place operations (built-in
 * images, alpha channels, flipping, recoloring, wrap, filter and coordinate-generation modes, user
 * data) to native code. Enums are cast to ushort on the way in and cast back from the returned
 * numbers on the way out. Each method tests the pointer first and does nothing or returns a
 * default when it is null. Pixel memory comes back as hkgRawStreamCLR objects built from native
 * pointers.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace Havok.Graphics
{
	public partial class hkgTextureCLR : IDisposable
	{
		/// <summary>
		/// May be null; every member tests it before use.
		/// </summary>
		unsafe internal hkgTexture* m_texture;

		unsafe internal hkgTextureCLR(hkgTexture* toWrap)
		{
			hkgSystemCLR.addSystemReference(this);
			m_texture = toWrap;
			// A null pointer is still registered with hkgSystemCLR but takes no native reference.
			if (toWrap != null)
			{
				hkReferencedObject_addReferenceObject((hkReferencedObject*)toWrap);
			}
		}

		unsafe private void _dispose()
		{
			if (m_texture != null)
			{
				// Releases the single reference the constructor took for a non-null texture.
				hkReferencedObject_removeReferenceObject((hkReferencedObject*)m_texture);
			}
			m_texture = null;
			hkgSystemCLR.removeSystemReference(this);
		}

		public enum TextureDefaults
		{
			HAVOKLOG0 = 1,
			FONT = 2,
			POINTER = 3,
			CHECKER = 4,
			PERLINNOISE = 5,
			DIAGONAL = 6
		}

		public enum TextureType
		{
			SINGLE = 1,
			CUBEMAP = 2
		}

		/// <summary>
		/// The numbers are not in declaration order: WRAP is 2 and CLAMP is 1, and these exact
		/// values cross to native code.
		/// </summary>
		public enum UVMode
		{
			WRAP = 2,
			CLAMP = 1
		}

		public enum CoordGen
		{
			NONE = 0,
			CSNORMAL = 1,
			CSPOS = 2,
			CSREFLECTION = 3
		}

		public enum Filter
		{
			POINT = 1,
			LINEAR = 2,
			ANISOTROPIC = 3
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool loadBuiltIn(TextureDefaults d)
		{
			if (m_texture != null)
			{
				// The enum is passed as its number, e.g. CHECKER goes across as 4.
				return hkgTexture_loadBuiltIn(m_texture, (ushort)d);
			}
			else
			{
				return false;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool hasData()
		{
			if (m_texture != null)
			{
				return hkgTexture_hasData(m_texture);
			}
			else
			{
				return false;
			}
		}

		unsafe public hkgRawStreamCLR getDataPointer(int mipLevel)
		{
			hkgRawStreamCLR str = null;

			if (m_texture != null)
			{
				// The stream size is read from getDataSize for the same mip level, so pointer and
				// size describe the same level.
				str = new hkgRawStreamCLR(hkgTexture_getDataPointer(m_texture, mipLevel), hkgTexture_getDataSize(m_texture, mipLevel));
			}

			return str;
		}

		unsafe public hkgRawStreamCLR allocateSurface(uint width, uint height, [MarshalAs(UnmanagedType.U1)] bool alpha)
		{
			hkgRawStreamCLR str = null;

			if (m_texture != null)
			{
				str = new hkgRawStreamCLR(hkgTexture_allocateSurface(m_texture, width, height, alpha, false, 0), hkgTexture_getDataSize(m_texture, 0));
			}

			return str;
		}

		unsafe public uint getWidth()
		{
			if (m_texture != null)
			{
				return hkgTexture_getWidth(m_texture);
			}
			else
			{
				return 0;
			}
		}

		unsafe public uint getHeight()
		{
			if (m_texture != null)
			{
				return hkgTexture_getHeight(m_texture);
			}
			else
			{
				return 0;
			}
		}

		unsafe public uint getBPP()
		{
			if (m_texture != null)
			{
				return hkgTexture_getBPP(m_texture);
			}
			else
			{
				return 0;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool isTransparent()
		{
			if (m_texture != null)
			{
				return hkgTexture_isTransparent(m_texture);
			}
			else
			{
				return false;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool hasAlphaChannel()
		{
			if (m_texture != null)
			{
				return hkgTexture_hasAlphaChannel(m_texture);
			}
			else
			{
				return false;
			}
		}

		unsafe public void setAutoMipMaps([MarshalAs(UnmanagedType.U1)] bool on)
		{
			if (m_texture != null)
			{
				hkgTexture_setAutoMipMaps(m_texture, on);
			}
		}

		unsafe public void setAutoCompression([MarshalAs(UnmanagedType.U1)] bool on)
		{
			if (m_texture != null)
			{
				hkgTexture_setAutoCompression(m_texture, on);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool isLockable()
		{
			if (m_texture != null)
			{
				return hkgTexture_isLockable(m_texture);
			}
			else
			{
				return false;
			}
		}

		unsafe public UVMode getTextureWrapModeU()
		{
			if (m_texture != null)
			{
				return (UVMode)hkgTexture_getTextureWrapModeU(m_texture);
			}
			else
			{
				// With no texture, WRAP is reported, as for the V and W getters below.
				return UVMode.WRAP;
			}
		}
		unsafe public UVMode getTextureWrapModeV()
		{
			if (m_texture != null)
			{
				return (UVMode)hkgTexture_getTextureWrapModeV(m_texture);
			}
			else
			{
				return UVMode.WRAP;
			}
		}
		unsafe public UVMode getTextureWrapModeW()
		{
			if (m_texture != null)
			{
				return (UVMode)hkgTexture_getTextureWrapModeW(m_texture);
			}
			else
			{
				return UVMode.WRAP;
			}
		}

		unsafe public void setTextureWrapModeU(UVMode m)
		{
			if (m_texture != null)
			{
				hkgTexture_setTextureWrapModeU(m_texture, (ushort)m);
			}
		}

		unsafe public void setTextureWrapModeV(UVMode m)
		{
			if (m_texture != null)
			{
				hkgTexture_setTextureWrapModeV(m_texture, (ushort)m);
			}
		}

		unsafe public void setTextureWrapModeW(UVMode m)
		{
			if (m_texture != null)
			{
				hkgTexture_setTextureWrapModeW(m_texture, (ushort)m);
			}
		}

		unsafe public void addAlphaChannel(byte value)
		{
			if (m_texture != null)
			{
				hkgTexture_operationAddAlphaChannel(m_texture, value);
			}
		}

		unsafe public void addComputedAlphaChannel([MarshalAs(UnmanagedType.U1)] bool invert)
		{
			if (m_texture != null)
			{
				hkgTexture_operationAddComputedAlpha(m_texture, invert);
			}
		}

		unsafe public void flipY()
		{
			if (m_texture != null)
			{
				hkgTexture_operationFlipY(m_texture);
			}
		}

		unsafe public void setRGB(byte r, byte g, byte b)
		{
			if (m_texture != null)
			{
				hkgTexture_operationSetRGB(m_texture, r, g, b);
			}
		}

		unsafe public IntPtr getUserData()
		{
			// Stays IntPtr.Zero when there is no native texture.
			IntPtr result = new IntPtr(0);
			if (m_texture != null)
			{
				result = new IntPtr(hkgTexture_getUserData(m_texture));
			}
			return result;
		}

		unsafe public void setUserData(IntPtr d)
		{
			if (m_texture != null)
			{
				// The IntPtr is turned into a raw pointer and stored on the native texture; the
				// wrapper keeps no copy of it.
				hkgTexture_setUserData(m_texture, d.ToPointer());
			}
		}

		unsafe public TextureType getMapType()
		{
			if (m_texture != null)
			{
				return (TextureType)hkgTexture_getMapType(m_texture);
			}
			else
			{
				// SINGLE is reported when the pointer is null, even for a cube map wrapper.
				return TextureType.SINGLE;
			}
		}

		unsafe public void setCoordGen(CoordGen g)
		{
			if (m_texture != null)
			{
				hkgTexture_setCoordGen(m_texture, (ushort)g);
			}
		}
		unsafe public CoordGen getCoordGen()
		{
			if (m_texture != null)
			{
				return (CoordGen)hkgTexture_getCoordGen(m_texture);
			}
			else
			{
				return CoordGen.NONE;
			}
		}

		unsafe public void setFilterMode(Filter f)
		{
			if (m_texture != null)
			{
				hkgTexture_setTextureFilterMode(m_texture, (ushort)f);
			}
		}

		unsafe public Filter getFilterMode()
		{
			if (m_texture != null)
			{
				return (Filter)hkgTexture_getTextureFilterMode(m_texture);
			}
			else
			{
				// With no texture, LINEAR is reported, which differs from the WRAP default of the
				// wrap-mode getters.
				return Filter.LINEAR;
			}
		}

		public enum PixelFormat
		{
			RGB = 1,
			RGBA = 2,
			BGR = 3,
			BGRA = 4,
			ARGB = 5,
			SWIZZLED = 16
		}


		#region IDisposable Members

		/// <summary>
		/// Cleanup runs only when disposing is true; false does nothing.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				_dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// After explicit disposal, finalization of this object is suppressed.
			GC.SuppressFinalize(this);
		}


		#endregion
	}
}
