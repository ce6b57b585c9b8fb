/*
 * Wraps a native display world, the list of objects it draws, and forwards list edits, sorting,
 * bounds queries and the per-frame render calls to it. Apart from Dispose_Helper, methods pass
 * m_displayWorld to native without a null test. The constructor takes no native reference while
 * Dispose_Helper releases one, so the pointer handed in must already carry a reference for this
 * wrapper to release. Object, light manager, camera, context and bounds arguments are unwrapped
 * through their internal pointer fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
namespace Havok.Graphics
{
    public partial class hkgDisplayWorldCLR : IDisposable
    {
        //----
        // FOR SERIALIZATION ONLY
        // the hkgDisplay context needs to have access to the actual wrapped obj
        // this should NEVER be used otherwise
        // there is an undesirably strong dependency on this file but since this is going away soon
        // its not the end of the world. safehome feature. yeah!
        //-----
        internal unsafe hkgDisplayWorld* m_displayWorld;

        /// <summary>
        /// Registers with hkgSystemCLR but adds no native reference, in contrast to Dispose_Helper,
        /// which releases one.
        /// </summary>
        internal unsafe hkgDisplayWorldCLR(hkgDisplayWorld* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);
            m_displayWorld = toWrap;
        }

        private unsafe void Dispose_Helper()
        {
            {
                hkgDisplayWorld* ptrLocal = m_displayWorld;
                if (ptrLocal != null)
                {
                    hkgDisplayWorld_removeReference(ptrLocal);
                }
            }

            hkgSystemCLR.removeSystemReference(this);
            // Clearing the pointer after the release means a second Dispose skips the native
            // release, and getInternalPtr then returns IntPtr.Zero.
            m_displayWorld = null;
        }

        /*
         *  Advance the world to a given frame.
         *  This updates the objects in the scene based on the timestamp.
         *  \param frameId The frame id or the time stamp.
         *  \param stepObjects Whether or not to have the objects advance(be updated) to this frame.
         *  \return Nothing.
         */
        public unsafe void advanceToFrame(int frameId, [MarshalAs(UnmanagedType.I1)] bool stepObjects, hkgWindowCLR mainWindow)
        {
            hkgWindow* win_ptr;
            // A null window is allowed and goes to native as a null pointer. Otherwise the
            // window's internal IntPtr is converted to a raw hkgWindow pointer.
            if (mainWindow != null)
            {
                win_ptr = (hkgWindow*) mainWindow.getInternalPtr().ToPointer();
            }
            else
            {
                win_ptr = null;
            }
            hkgDisplayWorld_advanceToFrame(m_displayWorld, frameId, stepObjects, win_ptr);
        }

        /*
         *  Append an display object to the world's display list.
         *  This adds a display object to the display world, which is used to manage a collection of display objects that need managing together.
         *  The display world manages its display list by adding objects to the end of the display list.
         *  \param d The display object to append to the display world's display list.
         *  \return Nothing.
         */
        public unsafe void addDisplayObject(hkgDisplayObjectCLR d)
        {
            // A null wrapper, or one holding a null object, is ignored silently; nothing tells the
            // caller that no object was added.
            if (d != null)
            {
                hkgDisplayObject* displayObject = d.m_displayObject;
                if (displayObject != null)
                {
                    hkgDisplayWorld_addDisplayObject(m_displayWorld, displayObject);
                }
            }
            //if this is null do nothing
        }

        /*
        *  Insert a display object into the world's display list.
        *  This inserts a display object into the display world, which is used to manage a collection of display objects that need managing together.
        *  The display world manages its display list it is possible to tell the display world which position in the display list you prefer the object to reside in.
        *  \param d The display object to append to the display world's display list.
        *  \param preferedIndex An integer value indicating which index position is preferred to have this object reside in.
        *  \return Nothing.
        */
        public unsafe void insertDisplayObject(hkgDisplayObjectCLR d, int preferedIndex)
        {
            if (d != null)
            {
                hkgDisplayObject* displayObject = d.m_displayObject;
                if (displayObject != null)
                {
                    // preferedIndex goes to native unchecked. As the name says it is a preference,
                    // and findDisplayObject reports where the object actually ended up.
                    hkgDisplayWorld_insertDisplayObject(m_displayWorld, displayObject, preferedIndex);
                }
            }
            //if this is null do nothing
        }

        /*
        *  Get the number of display objects.
        *  This returns the number of display objects in the display world list.
        *  Adding more display objects increments the number of objects in the list.
        *  Removing display objects decrement the number of objects in the list.
        *  \return The number of display objects in the list.
        */
        public unsafe int getNumDisplayObjects()
        {

            return (hkgDisplayWorld_getNumDisplayObjects(m_displayWorld));
        }

        /*
        *  Get a display object by index.
        *  This returns the display object from the display world list, specified by the given integer index.
        *  \param i The index of the display object to retrieve.
        *   You can remove a display object indirectly by calling hkgDisplayWorld::removeDisplayObject on it.
        *  \return The display object in the list at the given index position.
        */
        public unsafe hkgDisplayObjectCLR getDisplayObject(int i)
        {
            // A new wrapper is built on every call, so two calls for the same index give distinct
            // wrapper objects. i is not range-checked here.
            return new hkgDisplayObjectCLR(hkgDisplayWorld_getDisplayObject(m_displayWorld, i));
        }

        /*
         *  Remove a display object.
         *  This remove the display objects specified by the given integer index.
         *  You can search for an object in the list by calling hkgDisplayWorld::findDisplayObject on it.
         *  \param i The index of the display object to remove.
         *  \return The hkgDisplayObjectCLR that was removed from the display world's display list.
         */
        public unsafe hkgDisplayObjectCLR removeDisplayObject(int i)
        {
            hkgDisplayObject* dispObj;

            // The removed object is wrapped first, then one native reference on it is released.
            // The null check skips the release when removal yields no object.
            hkgDisplayObjectCLR ret = new hkgDisplayObjectCLR(hkgDisplayWorld_removeDisplayObject(m_displayWorld, i));

            dispObj = ret.m_displayObject;
            if (dispObj != null)
                hkgDisplayObject_removeReference(dispObj);

            return ret;
        }

        /*
        *  Find the specified display object in the display world.
        *  This returns the integer index of the specified display object.
        *  You can remove a display object indirectly by calling hkgDisplayWorld::removeDisplayObject on it.
        *  \param o The display object to search for.
        *  \return The integer index of the given display object.
        */
        public unsafe int findDisplayObject(hkgDisplayObjectCLR o)
        {
            // o is dereferenced without a null check, so a null argument throws
            // NullReferenceException.
            return (hkgDisplayWorld_findDisplayObject(m_displayWorld, o.m_displayObject));
        }

        /*
        *  Get the light manager.
        *  Gets the light manager that the display world is using presently. If it has no light manager, it will return a null hkgLightManagerCLR instance
        *  \return A hkgLightManagerCLR that the display world is currently using.
        */        
        public unsafe hkgLightManagerCLR getLightManager()
        {
            // Always returns a new, non-null wrapper, which holds its own reference when a manager
            // exists and must be disposed. With no manager the wrapper holds null and all its
            // methods fall back to defaults.
            return new hkgLightManagerCLR(hkgDisplayWorld_getLightManager(m_displayWorld));
        }

        /*
        *  Set the light manager.
        *  Sets the light manager that the display world is using.
        *  \param m A instance of hkgLightManagerCLR set for the display world to use.
        *  \return Nothing.
        */
        public unsafe void setLightManager(hkgLightManagerCLR m)
        {
            // m is dereferenced without a null check. A wrapper holding a null pointer passes a
            // null manager to native.
            hkgDisplayWorld_setLightManager(m_displayWorld, m.m_lightManager);
        }

        /*
        *  Sort display objects by material.
        *  This uses the built in quicksort algorithm to sort items in the display object list by their respective materials, using operator<().
        *  If the "keepSorted" flag is specified, operator<() will be modified to restore this ordering.
        *  \param keepSorted If true, will keep the sorted list value.
        *  \return Nothing.
        */
        public unsafe void sortByMaterial([MarshalAs(UnmanagedType.I1)] bool keepSorted)
        {
            hkgDisplayWorld_sortByMaterial(m_displayWorld, keepSorted);
        }

        /*
        *  Unsort the objects in the scene.
        *  This removes the sorting being done by operator<() and does not apply it to the list of display objects.
        *  \return Nothing.
        */
        public unsafe void unsort()
        {
            hkgDisplayWorld_unsort(m_displayWorld);
        }

        /*
        *  Turn alpha depth sorting on or off.
        *  When enabled, the renderer will sort via the distance from the center of the bounding box,
        *  for rendering items with alpha, instead of sorting by material only. This can fix issues
        *  with alpha objects being drawn in incorrect positions on top of other alpha objects.
        *  \param on Whether or not to enable alpha depth sorting.
        *  \return Nothing.
        */
        public unsafe void setAlphaDepthSortEnabled([MarshalAs(UnmanagedType.I1)] bool on)
        {
            // Passes 5 when on and 0 when off as the whole flags value. These are the only two
            // values this method sends.
            hkgDisplayWorld_setOptimizationFlags(m_displayWorld, on ? 5u : 0u);
        }

        /*
        *  Get the status indicating whether or not alpha objects are sorted by depth.
        *  \return True if alpha depth sorting is enabled.
        */
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe bool getAlphaDepthSortEnabled()
        {
            // Any nonzero native value maps to true and zero to false; for example, 5 becomes
            // true.
            return hkgDisplayWorld_getAlphaDepthSortEnabled(m_displayWorld) != 0U;
        }

        /*
        *  Optimize the display world.
        *  This is basically like the collapseStatics() call, except it can be called off-line.
        *  hkgDisplayWorld::collapseStatics() also modifies the display world itself.
        *  This is generally used as a preprocessor for optimizing the world and then running the world through one of our exporters.
        *  \return Nothing.
        */
        public unsafe void optimize()
        {
            hkgDisplayWorld_optimize(m_displayWorld);
        }

        /*
        *  Collapse all statics.
        *  This recursively examines the contents of the display world, looking for instances of hkgDwStatic.
        *  It then collapses them all together into a single instance of hkgDwStatic, kjust as if they all had been one instance to begin with.
        *  \param context An instance of the display context to use for the collapsed statics.
        *  \return Nothing.
        */
        public unsafe void collapseStatics(hkgDisplayContextCLR context)
        {
            hkgDisplayWorld_collapseStatics(m_displayWorld, context.m_context);
        }

        /*
         *  Recompute the bound information.
         *  This recomputes the bounds information of the display world.
         *  This assumes that the world is not changing positions at all.
         *  This requires that the world maintain a list of all its displayed objects in order for this function to work.
         *  \return Nothing.
         */
        public unsafe void recomputeBoundInfo()
        {
            hkgDisplayWorld_recomputeBoundInfo(m_displayWorld);
        }

        /*
         *  Get the world bounds.
         *  This returns the world bounds of the display world.
         *  The output bounds are put into an hkgAabbCLR instance.
         *  \return bounds The axis alinged bounding box of the display world.
         */
        public unsafe void getWorldBounds(hkgAabbCLR bounds)
        {
            hkgDisplayWorld_getWorldBounds(m_displayWorld, bounds.m_aabb);
        }

        /*
         *  Get the shadow world bounds.
         *  This returns the shadow world bounds of the display world.
         *  Because the intensity of the shadow is attenuated over distance, the function needs to know the location of the camera to determine how much shadow to return.
         *  The output bounds are put into an hkgAabb instance. The additional parameters are used for camera orientiation.
         *  \param bounds The axis aligned bounding box of the display world that makes up a shadow world.
         *  \param currentView An instance of the camera that will be used to get the shadow world bounds.
         *  \return Nothing.
         */
        public unsafe void getShadowWorldBounds(hkgAabbCLR bounds, hkgCameraCLR currentView)
        {
            // The last two native arguments are fixed at null and -1. Only the bounds and camera
            // come from the caller, and both are dereferenced without null checks.
            hkgDisplayWorld_getShadowWorldBounds_HkgAabb_HkgCamera_Vec4_Real(m_displayWorld, bounds.m_aabb, currentView.m_camera, null, -1);
        }

        /*
         *  Get the number of alpha objects.
         *  This returns the number of Alpha objects in the display world list.
         *  Adding or removing alpha objects will increment or decrement this respectively.
         *  \param Nothing.
         *  \return The number of Alpha objects in the list.
         */
        public unsafe int getNumAlphaObjects()
        {
            return (hkgDisplayWorld_getNumAlphaObjects(m_displayWorld));
        }

        /*
         *  Get the number of solid objects.
         *  This returns the number of Solid objects in the display world list.
         *  Adding or removing alpha objects will increment or decrement this respectively.
         *  \param Nothing.
         *  \return The number of Solid objects in the display world list.
         */
        public unsafe int getNumSolidObjects()
        {
            return (hkgDisplayWorld_getNumSolidObjects(m_displayWorld));
        }

        /*
         *  Get the number of mixed objects.
         *  This returns the number of mixed objects in the display world's list.
         *  Adding or removing mixed objects will increment or decrement this respectively.
         *  \param Nothing.
         *  \return The number of mixed objects in the display world list.
         */
        public unsafe int getNumMixedObjects()
        {
            return (hkgDisplayWorld_getNumMixedObjects(m_displayWorld));
        }

        /*
        *  Rendering function.
        *  This processes all the objects in the display world, performing sorting, optimization, shadow casting, decal backdrawing, decal casting and decal renders.
        *  \param context A pointer to the current display context.
        *  \return Nothing.
        */
        public unsafe void renderPrelude(hkgDisplayContextCLR context)
        {
            hkgDisplayWorld_renderPrelude(m_displayWorld, context.m_context);
        }

        /*
        *  Rendering function.
        *  This performs any additional rendering not handled in prepareMainRender() as specified in the given render option flags using the given camera view:
        *	- HKG_WORLD_RENDER_SOLIDS
        *	- HKG_WORLD_RENDER_ALPHA
        *	- HKG_WORLD_RENDER_DECAL_BACKDRAW
        *	- HKG_WORLD_RENDER_DECAL
        *	- HKG_WORLD_RENDER_SHADOW_CAST
        *	- HKG_WORLD_RENDER_SHADOW_DRAW
        *	- HKG_WORLD_RENDER_SKIP_SET_CAMERA
        *	- HKG_WORLD_RENDER_FORCE_DRAW_ALL
        *	- HKG_WORLD_RENDER_FORCE_NO_STATES
        *	- HKG_WORLD_RENDER_DRAW_WIREFRAME
        * \param camera The camera that the display objects will be rendered with.
        * \param context A pointer to the current display context.
        * \param enableFrustumCull Whether or not to enable frustum culling.
        * \param cullObjectFilterOnBits The display flags used for culling, as well as the bits used to control the rendering (HKG_WORLD_RENDER_SOLIDS|ALPHA|DECAL_BACKDRAW|DECAL|SHADOW_CAST|SHADOW_DRAW).
        * \param cullObjectFilterOffBits The display flags used for culling, as well as the bits used to control the rendering (HKG_WORLD_RENDER_SOLIDS|ALPHA|DECAL_BACKDRAW|DECAL|SHADOW_CAST|SHADOW_DRAW).
        * \return Nothing.
        */
        public unsafe void renderObjects(hkgCameraCLR camera, hkgDisplayContextCLR context, [MarshalAs(UnmanagedType.I1)] bool enableFrustumCull, uint cullObjectFilterOnBits, uint cullObjectFilterOffBits)
        {
            // The two trailing native arguments are fixed at true and not exposed. camera and
            // context are dereferenced directly, so neither may be null.
            hkgDisplayWorld_renderObjects(m_displayWorld, camera.m_camera, context.m_context, enableFrustumCull, cullObjectFilterOnBits, cullObjectFilterOffBits, true, true);
        }

        /*
         *  Clean up the frame render.
         *  Performs any calls necessary to clean up a frame as it is rendered.
         *  This ends any OpenGL immediate style rendering and takes any decal objects in the queue and tells them to render the decal 3D geometry that they have specified.
         *  This also tries to push its results to any attached compositors and since some compositors may call flush() internally, this can be an expensive call.
         *  \return Nothing.
         */
        public unsafe void frameEndCleanup()
        {
            hkgDisplayWorld_frameEndCleanup(m_displayWorld);
        }

        /// <summary>
        /// Forwards i to native as given, with no range check here.
        /// </summary>
        public unsafe void setMutableObjectsUpdatedPerFrame(int i)
        {
            hkgDisplayWorld_setMutableObjectsUpdatedPerFrame(m_displayWorld, i);
        }

        public unsafe void setHardwareSkinning([MarshalAs(UnmanagedType.I1)] bool enabled)
        {
            hkgDisplayWorld_setHardwareSkinning(m_displayWorld, enabled);
        }

        /// <summary>
        /// Nothing in the wrapper tracks whether the world is locked. Pairing lockWorld with
        /// unlockWorld on every path is left to callers.
        /// </summary>
        public unsafe void lockWorld()
        {
            hkgDisplayWorld_lockWorld(m_displayWorld);
        }

        public unsafe void unlockWorld()
        {
            hkgDisplayWorld_unlockWorld(m_displayWorld);
        }

        /// <summary>
        /// Exposes the raw world pointer as an IntPtr. After Dispose it returns IntPtr.Zero,
        /// because Dispose_Helper clears the field.
        /// </summary>
        public unsafe IntPtr getInternalPtr()
        {
            return new IntPtr(m_displayWorld);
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
