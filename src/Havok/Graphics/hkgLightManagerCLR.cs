/*
 * Wraps a native light manager: a list of lights addressed by index, an active subset capped by
 * setMaxActiveSetSize, and enable, disable, lock and shadow-caster calls. Methods that return
 * lights build a fresh hkgLightCLR on each call, and each such wrapper holds its own native
 * reference when the light exists. Results must therefore be disposed one by one, and two calls
 * for the same index give two distinct wrappers. A null manager pointer makes every method a no-op
 * or a default. Light and context arguments are dereferenced only after that check.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
namespace Havok.Graphics
{
    public partial class hkgLightManagerCLR : IDisposable
    {
        //----
        // FOR SERIALIZATION ONLY
        // the hkgDisplay context needs to have access to the actual wrapped obj
        // this should NEVER be used otherwise
        // there is an undesirably strong dependency on this file but since this is going away soon
        // its not the end of the world. safehome feature. yeah!
        //-----

        internal unsafe hkgLightManager* m_lightManager;

        /// <summary>
        /// A null pointer is accepted, for example from a display world with no light manager. The
        /// wrapper then answers 0, -1 or null.
        /// </summary>
        internal unsafe hkgLightManagerCLR(hkgLightManager* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);

            m_lightManager = toWrap;
            if (toWrap != null)
            {
                hkgLightManager_addReference(toWrap);
            }
        }

        private unsafe void Dispose_Helper()
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_removeReference(ptrLocal);
                }
            }
            m_lightManager = null;
            hkgSystemCLR.removeSystemReference(this);
        }

        /*
         * Get the number of lights currently held by this light manager.
         * \return The number of lights held by the light manager.
         */
        public unsafe int getNumLights()
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    return (hkgLightManager_getNumLights(ptrLocal));
                }
            }
            // Returns 0 lights for an empty wrapper, so a loop from 0 to getNumLights() does not
            // run.
            return (0);
        }

        /*
        * Get a light in the given index.
        * \param i The index for the light.
        * \return The light at the specified index.
        */
        public unsafe hkgLightCLR getLight(int i)
        {
            // This stays null only when the manager pointer is null. Otherwise a wrapper is
            // returned even if the native lookup yields no light, and that wrapper then reports
            // defaults.
            hkgLightCLR ret = null;
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // i goes to the native lookup as given, with no bounds check here.
                    ret = new hkgLightCLR(hkgLightManager_getLight(ptrLocal, i));
                }
            }

            return ret;
        }

        /*
        * Add a light to the light manager.
        * \param l The new light to add to the manager.
        * \return The index of the newly added light.
        */
        public unsafe int addLight(hkgLightCLR l)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // l is dereferenced without a null check, so a null argument throws
                    // NullReferenceException when the manager exists. An empty wrapper returns -1,
                    // the same value findLight uses for not found.
                    return (hkgLightManager_addLight(ptrLocal, l.m_light));
                }
            }
            return (-1);
        }

        /*
        * Find the index of a light in this manager.
        * \param l The light to lookup the index of.
        * \return The index of the specified light, or -1 if it was not in the manager.
        */
        public unsafe int findLight(hkgLightCLR l)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // -1 for an empty wrapper is also the not-found result, so the two cases look
                    // alike to callers.
                    return (hkgLightManager_findLight(ptrLocal, l.m_light));
                }
            }
            return (-1);
        }

        /*
        * Remove the light at the given index.
        * \param i The index of the light to remove from the light manager.
        * \return The light removed from the manager.
        */
        public unsafe hkgLightCLR removeLight(int i)
        {
            hkgLightCLR ret = null;
            hkgLight* ret_orig;
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    ret_orig = hkgLightManager_removeLight(ptrLocal, i);
                    // The constructor adds a reference if ret_orig is non-null.
                    ret = new hkgLightCLR(ret_orig);
                    // This call then drops one reference. The light's count ends where the removal
                    // left it, and the returned wrapper becomes the holder that Dispose releases.
                    hkgLight_removeReference(ret_orig);
                }
            }
            return ret;
        }

        /*
        * Return the number of items in the current active set.
        * The active set is the current lights affecting the world at this moment. Typically these would be the N lights closest to the camera.
        * \return The number of lights in the scene's active set.
        */
        public unsafe int getActiveSetSize()
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    return (hkgLightManager_getActiveSetSize(ptrLocal));
                }
            }
            return (0);
        }

        /*
        * Get an item in the active set by index.
        * This returns the i'th light in the active set.
        * \param i The index in the active set for which to search.
        * \return The i'th light in the active set.
        */
        public unsafe hkgLightCLR getActiveSetLight(int i)
        {
            hkgLightCLR ret = null;
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // A new wrapper is built on each call. Whether index k names the same light
                    // each time depends on the manager being locked, as described on @lock.
                    ret = new hkgLightCLR(hkgLightManager_getActiveSetLight(ptrLocal, i));
                }
            }
            return ret;
        }

        /*
        * Set the maximum number of lights to include in the active set.
        * \param i The new maximum size for the active set.
        * \return Nothing.
        */
        public unsafe void setMaxActiveSetSize(int i)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_setMaxActiveSetSize(ptrLocal, i);
                }
            }
        }

        /*
        * Realize the currently active scene lights in the given display context.
        * This takes all the current active scene lights and enables the lights on the given display context.
        * \param context The display context in which to enable the active set of lights.
        * \return Nothing.
        */
        public unsafe void realizeActiveLights(hkgDisplayContextCLR context)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // context is dereferenced before the call, so a null context throws
                    // NullReferenceException when the manager exists.
                    hkgLightManager_realizeActiveLights(ptrLocal, context.m_context);
                }
            }
        }

        /*
        * Enable a light by light.
        * \param light Enable the given light.
        * \return Nothing.
        */
        public unsafe void enable(hkgLightCLR light)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // The overloads differ only in the argument. This one passes the light's
                    // native pointer, while the int overload passes an index into the manager's
                    // list.
                    hkgLightManager_enable(ptrLocal, light.m_light);
                }
            }
        }

        /*
        * Enable a light by index.
        * \param light Enable the light at the given index
        * \return Nothing.
        */
        public unsafe void enable(int light)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_enable(ptrLocal, light);
                }
            }
        }

        /*
        * Disable a light by light.
        * \param light Disable the given light.
        * \return Nothing.
        */
        public unsafe void disable(hkgLightCLR light)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_disable(ptrLocal, light.m_light);
                }
            }
        }

        /*
        * Disable a light by index.
        * \param light Disable the light at the given index.
        * \return Nothing.
        */
        public unsafe void disable(int light)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_disable(ptrLocal, light);
                }
            }
        }

        /*
        * Get the best shadow cast.
        * \return The light that is the best to use for shadow casting.
        * This takes no parameters as they are assumed from the current scene.
        * It will return NULL if no light was found.
        */
        public unsafe hkgLightCLR getBestShadowCaster()
        {
            hkgLightCLR ret = null;
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // When the manager exists the result is never null. A missing shadow caster
                    // shows up as a wrapper holding a null pointer whose getters return defaults.
                    ret = new hkgLightCLR(hkgLightManager_getBestShadowCaster(ptrLocal));
                }
            }
            return ret;
        }

        /* lock the light manager
		 * A LightManager that is locked does not allow changing its Number of lights.
		 * This prevents unused lights from being prepared, and it also makes getActiveSetLight(k) return the
		 * identical light for the same k.
         * Be sure that the LightManager is locked most of the time.
         */
        public unsafe void @lock()
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_lock(ptrLocal);
                }
            }
        }

        /* unlock the light manager.
		 * Don't forget to lock it afterwards,
		 */
        public unsafe void unlock()
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    // Pairs with @lock. Nothing in this wrapper counts or checks the pairing, so
                    // an unmatched call goes straight to native.
                    hkgLightManager_unlock(ptrLocal);
                }
            }
        }

        /*
        * Set whether this light manager should use or ignore the lights specified by the scene.
        * \param on If true, use the scene lights, otherwise use just the lights added to this manager.
        */
        public unsafe void setUseSceneLights([MarshalAs(UnmanagedType.I1)] bool on)
        {
            {
                hkgLightManager* ptrLocal = m_lightManager;
                if (ptrLocal != null)
                {
                    hkgLightManager_setUseSceneLights(ptrLocal, on);
                }
            }
        }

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
