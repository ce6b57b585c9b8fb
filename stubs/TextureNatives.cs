/*
 * Stand-in for the native renderer's texture functions, which are not part of this repository.
 * A texture keeps one uncompressed surface (mip level 0) in process memory: 24 bits per pixel
 * without alpha, 32 with; pixel operations work on that surface.
 */
using System;
using System.Runtime.InteropServices;

namespace Havok.Graphics
{
	public partial class hkgTextureCLR
	{
		internal static unsafe void hkReferencedObject_addReferenceObject(hkReferencedObject* o) { o->m_referenceCount++; }
		/// <summary>
		/// These calls only change the count, unlike the other stubs, which use NativeHeap. Nothing
		/// is freed at zero, whereas Havok's removeReference deletes the object when its count
		/// reaches zero.
		/// </summary>
		internal static unsafe void hkReferencedObject_removeReferenceObject(hkReferencedObject* o) { o->m_referenceCount--; }

		internal static unsafe IntPtr hkgTexture_allocateSurface(hkgTexture* t, uint width, uint height, bool alpha, bool compressed, int format)
		{
			if (t->m_data != null) Marshal.FreeHGlobal((IntPtr)t->m_data);
			t->m_width = width;
			t->m_height = height;
			t->m_hasAlpha = alpha;
			t->m_bpp = alpha ? 32u : 24u;
			int size = hkgTexture_getDataSize(t, 0);
			t->m_data = (byte*)Marshal.AllocHGlobal(Math.Max(size, 1));
			for (int i = 0; i < size; i++) t->m_data[i] = 0;
			return (IntPtr)t->m_data;
		}

		/// <summary>Fills the surface with one of the numbered built-in patterns.</summary>
		internal static unsafe bool hkgTexture_loadBuiltIn(hkgTexture* t, ushort which)
		{
			if (which < 1 || which > 6) return false;
			const uint n = 64;
			hkgTexture_allocateSurface(t, n, n, true, false, 0);
			uint seed = 12345;
			for (uint y = 0; y < n; y++)
				for (uint x = 0; x < n; x++)
				{
					byte v;
					switch (which)
					{
						case 4: v = (byte)((((x / 8) + (y / 8)) & 1) != 0 ? 255 : 0); break;
						case 5: seed = seed * 1103515245 + 12345; v = (byte)(seed >> 16); break;
						case 6: v = (byte)(((x + y) / 4 & 1) != 0 ? 255 : 0); break;
						default: v = 255; break;
					}
					byte* p = t->m_data + (y * n + x) * 4;
					p[0] = p[1] = p[2] = v;
					p[3] = which == 2 || which == 3 ? v : (byte)255;
				}
			return true;
		}

		internal static unsafe bool hkgTexture_hasData(hkgTexture* t) { return t->m_data != null; }
		internal static unsafe IntPtr hkgTexture_getDataPointer(hkgTexture* t, int mip) { return mip == 0 ? (IntPtr)t->m_data : IntPtr.Zero; }
		internal static unsafe int hkgTexture_getDataSize(hkgTexture* t, int mip) { return mip == 0 ? (int)(t->m_width * t->m_height * t->m_bpp / 8) : 0; }
		internal static unsafe uint hkgTexture_getWidth(hkgTexture* t) { return t->m_width; }
		internal static unsafe uint hkgTexture_getHeight(hkgTexture* t) { return t->m_height; }
		internal static unsafe uint hkgTexture_getBPP(hkgTexture* t) { return t->m_bpp; }
		internal static unsafe bool hkgTexture_hasAlphaChannel(hkgTexture* t) { return t->m_hasAlpha; }
		internal static unsafe bool hkgTexture_isLockable(hkgTexture* t) { return true; }

		/// <summary>Transparent when the surface has alpha and some pixel is not fully opaque.</summary>
		internal static unsafe bool hkgTexture_isTransparent(hkgTexture* t)
		{
			if (!t->m_hasAlpha || t->m_data == null) return false;
			for (uint i = 0; i < t->m_width * t->m_height; i++)
				if (t->m_data[i * 4 + 3] != 255) return true;
			return false;
		}

		internal static unsafe void hkgTexture_setAutoMipMaps(hkgTexture* t, bool on) { t->m_autoMipMaps = on; }
		internal static unsafe void hkgTexture_setAutoCompression(hkgTexture* t, bool on) { t->m_autoCompression = on; }
		internal static unsafe ushort hkgTexture_getTextureWrapModeU(hkgTexture* t) { return t->m_wrapU; }
		internal static unsafe ushort hkgTexture_getTextureWrapModeV(hkgTexture* t) { return t->m_wrapV; }
		internal static unsafe ushort hkgTexture_getTextureWrapModeW(hkgTexture* t) { return t->m_wrapW; }
		internal static unsafe void hkgTexture_setTextureWrapModeU(hkgTexture* t, ushort m) { t->m_wrapU = m; }
		internal static unsafe void hkgTexture_setTextureWrapModeV(hkgTexture* t, ushort m) { t->m_wrapV = m; }
		internal static unsafe void hkgTexture_setTextureWrapModeW(hkgTexture* t, ushort m) { t->m_wrapW = m; }

		/// <summary>Widens a 24-bit surface to 32 bits; alpha comes from alphaOf(r, g, b).</summary>
		private static unsafe void SetAlpha(hkgTexture* t, Func<int, int, int, byte> alphaOf)
		{
			if (t->m_data == null) return;
			uint count = t->m_width * t->m_height, stride = t->m_bpp / 8;
			byte* src = t->m_data;
			byte* dst = stride == 4 ? src : (byte*)Marshal.AllocHGlobal((int)(count * 4));
			for (uint i = 0; i < count; i++)
			{
				byte r = src[i * stride], g = src[i * stride + 1], b = src[i * stride + 2];
				dst[i * 4] = r; dst[i * 4 + 1] = g; dst[i * 4 + 2] = b;
				dst[i * 4 + 3] = alphaOf(r, g, b);
			}
			if (dst != src) Marshal.FreeHGlobal((IntPtr)src);
			t->m_data = dst;
			t->m_bpp = 32;
			t->m_hasAlpha = true;
		}

		internal static unsafe void hkgTexture_operationAddAlphaChannel(hkgTexture* t, byte value)
		{
			SetAlpha(t, (r, g, b) => value);
		}

		internal static unsafe void hkgTexture_operationAddComputedAlpha(hkgTexture* t, bool invert)
		{
			SetAlpha(t, (r, g, b) => (byte)(invert ? 255 - (r + g + b) / 3 : (r + g + b) / 3));
		}

		internal static unsafe void hkgTexture_operationFlipY(hkgTexture* t)
		{
			if (t->m_data == null) return;
			uint row = t->m_width * t->m_bpp / 8;
			for (uint y = 0; y < t->m_height / 2; y++)
			{
				byte* a = t->m_data + y * row, b = t->m_data + (t->m_height - 1 - y) * row;
				for (uint i = 0; i < row; i++) { byte s = a[i]; a[i] = b[i]; b[i] = s; }
			}
		}

		internal static unsafe void hkgTexture_operationSetRGB(hkgTexture* t, byte r, byte g, byte b)
		{
			if (t->m_data == null) return;
			uint stride = t->m_bpp / 8;
			for (uint i = 0; i < t->m_width * t->m_height; i++)
			{
				t->m_data[i * stride] = r; t->m_data[i * stride + 1] = g; t->m_data[i * stride + 2] = b;
			}
		}

		internal static unsafe void* hkgTexture_getUserData(hkgTexture* t) { return t->m_userData; }
		internal static unsafe void hkgTexture_setUserData(hkgTexture* t, void* d) { t->m_userData = d; }
		internal static unsafe ushort hkgTexture_getMapType(hkgTexture* t) { return t->m_mapType; }
		internal static unsafe void hkgTexture_setCoordGen(hkgTexture* t, ushort g) { t->m_coordGen = g; }
		internal static unsafe ushort hkgTexture_getCoordGen(hkgTexture* t) { return t->m_coordGen; }
		internal static unsafe void hkgTexture_setTextureFilterMode(hkgTexture* t, ushort f) { t->m_filter = f; }
		internal static unsafe ushort hkgTexture_getTextureFilterMode(hkgTexture* t) { return t->m_filter; }
	}
}
