/*
 * Extends the display object wrapper to a native instanced display object, which holds several
 * shapes sharing a transform buffer. The constructor hands its pointer to the base class, so
 * reference counting, tracking and disposal all come from hkgDisplayObjectCLR. Each method here
 * casts m_displayObject back to hkgInstancedDisplayObject* before calling its native function.
 * When the wrapper holds no native object, getters return CPU, 0 or IntPtr.Zero and setters do
 * nothing.
 */
using System;

namespace Havok.Graphics
{
    /// <summary>
    /// Instanced display object interface
    /// </summary>
    public partial class hkgInstancedDisplayObjectCLR : hkgDisplayObjectCLR
    {
        /// <summary>
        /// Upcasts to the base pointer type; the base constructor registers the wrapper and takes
        /// the native reference.
        /// </summary>
        internal unsafe hkgInstancedDisplayObjectCLR(hkgInstancedDisplayObject* toWrap) : base((hkgDisplayObject*)toWrap)
        {
        }

        #region Functions
        /// <summary>
        /// gets the instanced display object render mode, either using instanced hardware which supports shape key animation
        /// or HSC using normal hardware, which supports key frame and transform animation, but not both
        /// simultaneously, and in the case of shape key animation, is CPU bound. 
		/// Note: HSC (hkgDisplayObject_InstancedDisplayObject_CPU) was previously known as
		/// the HKG_INSTANCE_DEFAULT mode.
        /// </summary>
        /// <returns>Tthe instanced display object render mode HKG_INSTANCE_CPU or HKG_INSTANCE_TCOORD_123</returns>
        public unsafe DisplayMode getRenderMode()
        {
			// CPU is also the fallback when unwrapped, so the result alone does not show whether a
			// native object exists.
			if (m_displayObject != null)
				return (DisplayMode)hkgInstancedDisplayObject_getRenderModeNative((hkgInstancedDisplayObject*)m_displayObject);
			return DisplayMode.CPU;
		}

        /// <summary>
        /// Gets the number of shapes in the instanced display object. 
        /// Each shape has a unique set of geometry which can be animated.
        /// </summary>
        /// <returns>number of object shapes</returns>
        public unsafe int getNumObjects()
        {
			// Returns 0 when there is no native object, the same as an object holding no shapes.
			if (m_displayObject != null)
				return hkgInstancedDisplayObject_getNumObjectsNative((hkgInstancedDisplayObject*)m_displayObject);
			return 0;
		}

        /// <summary>
        /// Sets the starting location in the shareable transform buffer.
        /// </summary>
        /// <param name="index">shareable transform buffer index</param>
        public unsafe void setStartTransformIndex( int index)
        {
			// The index is forwarded unchecked. With no native object the call is ignored, and
			// getStartTransformIndex later reports 0.
			if (m_displayObject != null)
				hkgInstancedDisplayObject_setStartTransformIndexNative((hkgInstancedDisplayObject*)m_displayObject, index);
		}

        /// <summary>
        ///  Gets the starting location in the attribute buffer.
        /// </summary>
        /// <returns>shareable transform buffer start index</returns>
        public unsafe int getStartTransformIndex()
        {
			if (m_displayObject != null)
				return hkgInstancedDisplayObject_getStartTransformIndexNative((hkgInstancedDisplayObject*)m_displayObject);
			return 0;
		}

        /// <summary>
        /// Gets the user shape ID which applies for the whole object.  This ID is useful for
        /// an extra shaping key frame index or a shaping index of sorts, and paired with the keyonscreen
        /// will aid in global animation and optimization management.
        /// </summary>
        /// <returns>user index supplied always supplied as an index</returns>
        public unsafe System.IntPtr getUserShapeId()
        {
            System.IntPtr ret = new System.IntPtr(0);
            if (m_displayObject != null)
            {
                // The native pointer is wrapped in an IntPtr as a plain value and never
                // dereferenced here. IntPtr.Zero stands both for a zero ID and for no native
                // object.
                ret = new System.IntPtr(hkgInstancedDisplayObject_getUserShapeIdNative((hkgInstancedDisplayObject*)m_displayObject));
            }
            return ret;
        }

        /// <summary>
        /// Sets the user shape ID for the entire display object.
        /// </summary>
        /// <param name="id">Shape ID</param>
        public unsafe void setUserShapeId(System.IntPtr id)
        {
            // The IntPtr is passed as a raw pointer value, so any integer ID that fits in a
            // pointer can be used.
            if (m_displayObject != null)
                hkgInstancedDisplayObject_setUserShapeIdNative((hkgInstancedDisplayObject*)m_displayObject, (void*)id);
        }

        /// <summary>
        /// Sets the user data pointer at a particular index.
        /// This is useful for object name, any user data being held for a particular data shape, etc.
        /// Also useful for matching up transform ids to user data for collision detection or similar use cases.
        /// Note the data is not deleted on remove or replace actions, so the user must delete it on shape removal/replacement.
        /// </summary>
        /// <param name="index">Index in instance array for user pointer</param>
        /// <param name="d">Data pointer</param>
        public unsafe void setUserDataAtIndex(int index, System.IntPtr d)
        {
            // The index is passed without a range check here, and this wrapper never frees the
            // pointed data.
            if (m_displayObject != null)
                hkgInstancedDisplayObject_setUserDataAtIndexNative((hkgInstancedDisplayObject*)m_displayObject, index, (void*)d);
        }

        /// <summary>
        /// Gets an instance shape user data pointer from an index in the display object.
        /// </summary>
        /// <param name="index">Instance index</param>
        /// <returns>user data pointer, null on error</returns>
        public unsafe System.IntPtr getUserDataFromIndex(int index)
        {
            System.IntPtr ret = new System.IntPtr(0);
            if (m_displayObject != null)
            {
                // Returns IntPtr.Zero when there is no native object, the same value as an index
                // with no data set.
                ret = new System.IntPtr(hkgInstancedDisplayObject_getUserDataFromIndexNative((hkgInstancedDisplayObject*)m_displayObject, index));
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Render on CPU with multiple geometry or with hardware instanced shading and a shared geometry source.
        /// </summary>
        public enum DisplayMode
        {
            /// <summary>
            /// getRenderMode casts the native result straight to this enum. There is no zero
            /// member, so default(DisplayMode) is not a named mode.
            /// </summary>
            CPU = 1,
            TCOORD123 = 2
        }
    }
}
