/*
 * Wraps a native cube map by handing its pointer to the texture base.
 */
using System.Drawing;


namespace Havok.Graphics
{
	public class hkgCubemapTextureCLR : hkgTextureCLR
	{
		unsafe internal hkgCubemapTextureCLR(hkgCubemapTexture* toWrap) :
			base((hkgTexture*)toWrap)
		{

		}
	}
}
