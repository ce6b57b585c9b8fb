/*
 * Extends the display object wrapper to a native particle display object. It forwards particle
 * count, start index, material, render and blend modes, point size, timing and a user ID to native
 * functions. Like the instanced wrapper, it passes its pointer to the base constructor for
 * reference counting and disposal, then casts m_displayObject back to hkgParticleDisplayObject* on
 * each call. The two enums are narrowed to a byte when set and cast back when read. With no native
 * object, setters do nothing and getters return 0, null, POINT, NONE or IntPtr.Zero.
 */
using System;

namespace Havok.Graphics
{
    /// <summary>
    /// Particle display
    /// </summary>
    public partial class hkgParticleDisplayObjectCLR : hkgDisplayObjectCLR
    {
        /// <summary>
        /// The base constructor registers the wrapper and takes the native reference; nothing else
        /// is set up here.
        /// </summary>
        internal unsafe hkgParticleDisplayObjectCLR(hkgParticleDisplayObject* toWrap) : base((hkgDisplayObject*)toWrap)
        {
        }
        #region Functions
        /// <summary>
        /// Query the number of particles in this display.
        /// </summary>
        /// <returns>number of particles</returns>
        public unsafe int getNumParticles()
        {
			// 0 also stands for an unwrapped object, so it does not prove the native system is
			// empty.
			if (m_displayObject != null)
				return hkgParticleDisplayObject_getNumParticlesNative((hkgParticleDisplayObject*)m_displayObject);
			return 0;
		}

        /// <summary>
        /// Gets the starting point of the particle sequence in a particle system.
        /// </summary>
        /// <returns>start particle sequence</returns>
        public unsafe int getStartIndex()
        {
			// Returns 0 both for a sequence starting at the first particle and for an unwrapped
			// object.
			if (m_displayObject != null)
				return hkgParticleDisplayObject_getStartIndexNative((hkgParticleDisplayObject*)m_displayObject);
			return 0;
		}

        /// <summary>
        /// Sets the material of the particle system
        /// </summary>
        /// <param name="m">particle system material</param>
        public unsafe void setMaterial(hkgMaterialCLR m)
        {
			// A null material wrapper is ignored, so the current material stays in place.
			if (m_displayObject != null && m != null)
				hkgParticleDisplayObject_setMaterialNative((hkgParticleDisplayObject*)m_displayObject, m.m_material);
        }

        /// <summary>
        /// Returns a copy of the particle system material
        /// </summary>
        /// <returns>particle system material</returns>
        public unsafe hkgMaterialCLR getMaterial()
        {
            hkgMaterialCLR ret = null;
            if (m_displayObject != null)
            {
                // Builds a new hkgMaterialCLR around the native material pointer on every call.
                // ret is null only when this object has no native pointer.
                ret = new hkgMaterialCLR(hkgParticleDisplayObject_getMaterialNative((hkgParticleDisplayObject*)m_displayObject));
            }
            return ret;
        }

        /// <summary>
        /// Sets the render mode of the particle system
        /// </summary>
        /// <param name="m">particle system render mode</param>
        public unsafe void setRenderMode(DisplayMode m)
        {
			// The enum is narrowed to a byte. All members (0, 1, 2, 4) fit, and getRenderMode
			// casts the byte back.
			if (m_displayObject != null)
				hkgParticleDisplayObject_setRenderModeNative((hkgParticleDisplayObject*)m_displayObject, (byte)m);
		}

        /// <summary>
        /// Gets the render mode of the particle system
        /// </summary>
        /// <returns>particle system render mode</returns>
        public unsafe DisplayMode getRenderMode()
        {
			if (m_displayObject != null)
				return (DisplayMode)hkgParticleDisplayObject_getRenderModeNative((hkgParticleDisplayObject*)m_displayObject);
			// POINT is the unwrapped fallback, not SIMPLE, even though SIMPLE is the zero value.
			return DisplayMode.POINT;
        }

        /// <summary>
        /// Sets the blend mode of the particle system
        /// Note only used if the PointSprite render mode of the particle system was chosen
        /// </summary>
        /// <param name="m">blend mode</param>
        public unsafe void setBlendMode(BlendMode m)
        {
			// Narrowed to a byte like the render mode. This wrapper does not check the current
			// render mode before forwarding.
			if (m_displayObject != null)
				hkgParticleDisplayObject_setBlendModeNative((hkgParticleDisplayObject*)m_displayObject, (byte)m);
        }

        /// <summary>
        /// Gets the blend mode of the particle system
        /// Note only used if the PointSprite render mode of the particle system was chosen
        /// </summary>
        /// <returns>blend mode</returns>
        public unsafe BlendMode getBlendMode()
        {
			if (m_displayObject != null)
				return (BlendMode)hkgParticleDisplayObject_getBlendModeNative((hkgParticleDisplayObject*)m_displayObject);
			return BlendMode.NONE;
		}

        /// <summary>
        /// sets the particle system point size
        /// </summary>
        /// <param name="size">point size</param>
        public unsafe void setParticlePointSize(float size)
        {
            // No range check is made on size.
            if (m_displayObject != null)
                hkgParticleDisplayObject_setParticlePointSizeNative((hkgParticleDisplayObject*)m_displayObject, size);
        }

        /// <summary>
        /// sets the age of particles in simple particle system mode.
        /// </summary>
        /// <param name="t">age value</param>
        public unsafe void setParticleTime(float t)
        {
			// Forwarded unchanged. Nothing here ties the age to the life time set by
			// setParticleLifeTime.
			if (m_displayObject != null)
				hkgParticleDisplayObject_setParticleTimeNative((hkgParticleDisplayObject*)m_displayObject, t);
        }

        /// <summary>
        /// sets the life time of each particle.
        /// </summary>
        /// <param name="t">time in seconds</param>
        public unsafe void setParticleLifeTime(float t)
        {
			// The life time in seconds is forwarded with no check for zero or negative values.
			if (m_displayObject != null)
				hkgParticleDisplayObject_setParticleLifeTimeNative((hkgParticleDisplayObject*)m_displayObject, t);
        }

        /// <summary>
        /// gets the user ID for the particle system.  the default is 0
        /// </summary>
        /// <returns>user ID integer</returns>
        public unsafe System.IntPtr getUserId()
        {
            System.IntPtr ret = new System.IntPtr(0);
            if (m_displayObject != null)
            {
                // The native pointer-sized ID is wrapped as a value. IntPtr.Zero is also what an
                // unwrapped object returns.
                ret = new System.IntPtr(hkgParticleDisplayObject_getUserIdNative((hkgParticleDisplayObject*)m_displayObject));
            }
            return ret;
        }

        /// <summary>
        /// sets the particle system user ID which can be used to map a particle system back to application
        /// specific data.
        /// </summary>
        /// <param name="id">user ID</param>
        public unsafe void setUserId(System.IntPtr id)
        {
            // Any pointer-sized value is accepted, so an integer key into application data works
            // as well as a real address.
            if (m_displayObject != null)
                hkgParticleDisplayObject_setUserIdNative((hkgParticleDisplayObject*)m_displayObject, (void*)id);
        }

        #endregion
        /// <summary>
        /// Display modes used to define particle rendering style.
        /// </summary>
        public enum DisplayMode
        {
            /// <summary>
            /// MOTION is 4 rather than 3. Every value still fits the byte that setRenderMode sends.
            /// </summary>
            SIMPLE = 0,
            POINT = 1,
            POINTSPRITE = 2,
            MOTION = 4
        }
        /// <summary>
        /// Blend modes used for additive sequential blending mode
        /// on a particle system.
        /// </summary>
        public enum BlendMode
        {
            /// <summary>
            /// Same numbering as DisplayMode: 0, then 1, 2 and 4. NONE is zero and is also what
            /// getBlendMode returns when unwrapped.
            /// </summary>
            NONE = 0,
            ADDITIVE = 1,
            SUBTRACTIVE = 2,
            MODULATE = 4
        }
    }
}
