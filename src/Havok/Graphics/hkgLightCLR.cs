/*
 * Wraps a native light and exposes its type, spot cone settings, shadow plane count and on/off
 * state, with enable and disable routed through a light manager wrapper. Construction adds a
 * native reference and registers with hkgSystemCLR; Dispose releases the reference and
 * unregisters. Each method after the constructor that calls native first copies m_light and skips
 * the call when it is null, returning false, 0, -1 or DIRECTIONAL instead. Two states are kept
 * apart: the desired state a caller asks for, and the enabled state that includes any transition.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
namespace Havok.Graphics
{
    public partial class hkgLightCLR : IDisposable
    {
        //----
        // FOR SERIALIZATION ONLY
        // the hkgDisplay context needs to have access to the actual wrapped obj
        // this should NEVER be used otherwise
        // there is an undesirably strong dependency on this file but since this is going away soon
        // its not the end of the world. safehome feature. yeah!
        //-----
        public enum LightType
        {
            /// <summary>
            /// setType narrows these values to ushort and getType casts the native value straight
            /// back, so the numbers must match the native numbering.
            /// </summary>
            DIRECTIONAL = 0,
            OMNI = 1,
            SPOT = 2
        }

        /// <summary>
        /// Read directly by hkgLightManagerCLR and by hkgCameraCLR.createFixedShadowFrustumCamera,
        /// which is why it is internal.
        /// </summary>
        internal unsafe hkgLight* m_light;

        /// <summary>
        /// A null pointer is accepted, for example when a manager lookup yields no light. The
        /// wrapper then takes no reference and reports defaults.
        /// </summary>
        internal unsafe hkgLightCLR(hkgLight* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);

            m_light = toWrap;
            if (toWrap != null)
            {
                hkgLight_addReference(toWrap);
            }
        }

        private unsafe void Dispose_Helper()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    hkgLight_removeReference(ptrLocal);
                }
            }
            m_light = null;
            hkgSystemCLR.removeSystemReference(this);
        }

        /*
         *  Returns the desired enabled state of the light.  This is either on or off, not what stage of transition the light might be in.
         *  \return The desired enabled state, which if true, means the light is on, and if false, it is off.  
         */
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool getDesiredEnabledState()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getDesiredEnabledState(ptrLocal));
                }
            }
            // Returns false for an empty wrapper, the same answer as a light that is off, so this
            // call alone cannot tell the two apart.
            return (false);
        }

        /*
         *  Set the desired enabled state of the light.
         *  Set the desired enabled state of the light, which if true means that the light should be on, if false, off.
         *  \param on If true, set the light state to on, otherwise off.
         */
        public unsafe void setDesiredEnabledState([MarshalAs(UnmanagedType.I1)] bool on)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    hkgLight_setDesiredEnabledState(ptrLocal, on);
                }
            }
        }

        /*
          * Returns the enabled state of the light. This is the actual enabled state, including any transition state going on (i.e. the options are
          *  no frustum -> light is off
          *  partial frustum -> light is turning on
          *  full frustum -> light is fully on
          *  \return the enabled state, which if true, means the actual light contribution should be applied.
          */
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool getIsEnabled()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getIsEnabled(ptrLocal));
                }
            }
            return (false);
        }

        /*
         *  Return the light number for this light if it is enabled.  If it is not enabled this will return -1.
         *  \return Light number for this light.
         */
        public unsafe int getLightNumber()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getLightNumber(ptrLocal));
                }
            }
            // -1 for an empty wrapper matches the value for a light that is not enabled, so -1
            // covers both cases.
            return (-1);
        }

        /*
         *  Enable this light in the light manager, this is equivelent to
         *  setDesiredEnabledState( true );
         *  \param manager The light manager to enable this light in.
         *  \return Nothing
         */
        public unsafe void enable(hkgLightManagerCLR manager)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    // manager is dereferenced without a null check, so a null manager throws
                    // NullReferenceException, but only when this wrapper holds a light.
                    hkgLight_enable(ptrLocal, manager.m_lightManager);
                }
            }
        }

        /*
         *  Disable a light in a manager.
         *  This is equivalent to setDesiredEnabledState( false )
         *  \return Nothing.
         */
        public unsafe void disable(hkgLightManagerCLR manager)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    // Same rule as enable: a null manager throws only when m_light is non-null.
                    hkgLight_disable(ptrLocal, manager.m_lightManager);
                }
            }
        }

        /*
         *  Get the type of the light, being DIRECTIONAL, OMNI, or SPOT.
         *  \return Light type, DIRECTIONAL, OMNI, or SPOT, which determines which of the following methods are applicable.
         */
        public unsafe LightType getType()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    // This is an unchecked enum cast, so a native type value outside 0 to 2 comes
                    // back unnamed.
                    return ((LightType)hkgLight_getType(ptrLocal));
                }
            }
            // DIRECTIONAL is the enum's zero value, so an empty wrapper reports the same as
            // default(LightType).
            return (LightType.DIRECTIONAL);
        }

        public unsafe void setType(LightType t)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    // The value is narrowed to ushort; the three named values fit unchanged.
                    hkgLight_setType(ptrLocal, ((ushort)(t)));
                }
            }
        }

        /*
         *  Get the angle of the "full power" cone of a spot light
         *  \return The angle of the "full power" cone of a spot light. Relevant only if getType retuns SPOT.
         */
        public unsafe float getSpotInnerAngle()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    // The spot getters return 0 for an empty wrapper. Their values matter only
                    // when getType reports SPOT.
                    return (hkgLight_getSpotInnerAngle(ptrLocal));
                }
            }
            return (0);
        }

        /*
         *  Get the outer angle of the light, outside which the light contributes nothing.
         *  \return The angle of the "falloff edge" cone of a spot light. Relevant only if getType returns SPOT.
         */
        public unsafe float getSpotOuterAngle()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getSpotOuterAngle(ptrLocal));
                }
            }
            return (0);
        }

        /*
         *  Get the falloff exponent. This is the falloff from inside the cone to the outside of the cone.
         *  Relevent only if getType returns SPOT.
         *  \return The exponent for the fall off.
         */
        public unsafe float getSpotFalloffExponent()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getSpotFalloffExponent(ptrLocal));
                }
            }
            return (0);
        }

        /// <summary>
        /// Sets the full-power cone angle that getSpotInnerAngle reads back. Nothing here checks
        /// its range or its order against the outer angle.
        /// </summary>
        public unsafe void setSpotInnerAngle(float a)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    hkgLight_setSpotInnerAngle(ptrLocal, a);
                }
            }
        }

        /// <summary>
        /// Sets the angle read by getSpotOuterAngle; it is passed through unchecked.
        /// </summary>
        public unsafe void setSpotOuterAngle(float a)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    hkgLight_setSpotOuterAngle(ptrLocal, a);
                }
            }
        }

        /// <summary>
        /// Sets the exponent read by getSpotFalloffExponent; the value goes to native as given.
        /// </summary>
        public unsafe void setSpotFalloffExponent(float a)
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    hkgLight_setSpotFalloffExponent(ptrLocal, a);
                }
            }
        }

        /*
          *  Get the number of curently assigned shadow planes for this light.
          *  \return the number of assigned shadow planes.
          */
        public unsafe int getNumShadowPlanes()
        {
            {
                hkgLight* ptrLocal = m_light;
                if (ptrLocal != null)
                {
                    return (hkgLight_getNumShadowPlanes(ptrLocal));
                }
            }
            return (0);
        }
        /// <summary>
        /// As in the other wrappers, only the disposing path releases the native reference and the
        /// system registration.
        /// </summary>
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                this.Dispose_Helper();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
