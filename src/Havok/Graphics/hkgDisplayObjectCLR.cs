/*
 * Wraps a native display object pointer in a disposable .NET class and forwards each call to a
 * matching native function. Both constructors register the wrapper with hkgSystemCLR and add one
 * native reference when the pointer is not null. __dtor, reached through Dispose(true), drops that
 * reference and unregisters, so constructor and Dispose must stay paired. Most members first check
 * m_displayObject; when it is null they do nothing or return a neutral value such as 0, false,
 * null, UNKNOWN or NOFLAG. Geometry, camera, material and context wrappers are unwrapped to their
 * native pointers before each call, and the instanced and particle subclasses reuse the same field
 * after casting it.
 */
namespace Havok.Graphics
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Base class for all displayable geometry.
    /// All displayable geometry will subclass from this class.
    /// </summary>
    public partial class hkgDisplayObjectCLR : System.IDisposable
    {
		/// <summary>
		/// Native object this wrapper holds one reference to, or null, in which case most members
		/// fall back to defaults. Subclasses store their own native type here and cast it back on
		/// each call, so it must point at an object of the wrapper's actual type.
		/// </summary>
		internal unsafe hkgDisplayObject* m_displayObject;
        
        #region Constructors

		/// <summary>
		/// Registration with hkgSystemCLR happens before the null test, so even a wrapper around
		/// null is tracked and has to be disposed to be unregistered.
		/// </summary>
		internal unsafe hkgDisplayObjectCLR(hkgDisplayObject* toWrap)
		{
			// track it with our trace
			hkgSystemCLR.addSystemReference(this);
			m_displayObject = toWrap;
			// Only a real object gets a reference. __dtor repeats the same null test, so the add
			// and the later remove stay balanced.
			if (toWrap != null)
				WrapperSupport_addReferenceObject((hkReferencedObject*)toWrap);
		}

        /// <summary>
        /// Constructor.
		/// A new object is created and given displayObject.  displayObject is used internal to the new object; 
		/// that is no copy of displayObject is made.  The user should not free displayObject because it will be freed via the new object's
		/// memory management.
        /// </summary>
        /// <param name="displayObject">DisplayObject to wrap at the CLR layer</param>
        public unsafe hkgDisplayObjectCLR(System.IntPtr displayObject)
        {
            // track it with our trace
            hkgSystemCLR.addSystemReference(this);
            // IntPtr.Zero converts to a null pointer here, giving a wrapper that is registered but
            // holds no native reference.
            void* displayObjectPointer = displayObject.ToPointer();
			m_displayObject = (hkgDisplayObject*)displayObjectPointer;
			if (displayObjectPointer != null)
				WrapperSupport_addReferenceObject((hkReferencedObject*)displayObjectPointer);
        }
        #endregion
        
        /// <summary>
        /// Releases the native reference taken in the constructor first, then removes the tracking
        /// entry added there.
        /// </summary>
        private unsafe void __dtor()
        {
			if (m_displayObject != null)
				WrapperSupport_removeReferenceObject((hkReferencedObject*)m_displayObject);
			m_displayObject = null;
            // Runs whether or not a native object was held, matching the unconditional
            // registration in both constructors.
            hkgSystemCLR.removeSystemReference(this);
        }
        
        #region Functions
        /// <summary>
		/// Return the number of geometries in this object. 
		/// Many display objects are created from a single geometry so this would return 0.
		/// </summary>
        public unsafe int getNumGeometry()
        {
			// A missing native object reports 0, the same value as an object whose geometry list
			// is empty.
			if (m_displayObject != null)
				return hkgDisplayObject_getNumGeometryNative(m_displayObject);
			return 0;
		}
        
        /// <summary>
        /// Adds the supplied geometry reference to the display object.
        /// The reference count for the geometry is incremented so display objects can share the same geometry
        /// yet maintain a valid pointer via the ref counted garbage collector.
        /// </summary>
        /// <param name="g">Geometry to add</param>
        public unsafe void addGeometry(hkgGeometryCLR g)
        {
			// Nothing is added, and no error is raised, if either the wrapper or its native
			// geometry is null. Any reference counting on the geometry happens inside the native
			// call, not in this wrapper.
			if (m_displayObject != null && g != null)
            {
				hkgGeometry* g_geom = g.m_geometry;
				if (g_geom != null)
					hkgDisplayObject_addGeometryNative(m_displayObject, g_geom);
            }
        }

        /// <summary>
        /// Set the geometry at the supplied index with the supplied geometry reference.
		/// Note this does NOT alter the shape key info in the object, so if this function
		/// is to be used for geometry shape key animation, all relevant geometry reference trackers
		/// must be updated by the application side.  This function is intended to swap material 
		/// info via a geometry indirection.  Alternatively, update the shape key info in the object manually.
        /// </summary>
        /// <param name="index">Shape index to replace</param>
        /// <param name="g">Geometry to add</param>
        public unsafe void setGeometry(int index, hkgGeometryCLR g)
        {
			// Same null rules as addGeometry. The index is not checked here, so its valid range is
			// whatever the native call accepts.
			if (m_displayObject != null && g != null)
            {
				hkgGeometry* g_geom = g.m_geometry;
				if (g_geom != null)
					hkgDisplayObject_setGeometryNative(m_displayObject, index, g_geom);
            }
        }
        
        /// <summary>
        /// Sets the display state for this display object.
        /// Note this overrides per geometry settings! (see hkgGeometry)
        /// </summary>
        /// <param name="forceNoZRead">Forces the disabling of the Z read</param>
        /// <param name="forceNoZWrite">Forces the disabling of the Z write</param>
        /// <param name="forceWireframe">Forces wire frame drawing</param>
        /// <param name="forceBothSides">Forces both sides of triangles to be drawn</param>
        public unsafe void setSpecialState([MarshalAs(UnmanagedType.U1)] bool forceNoZRead, 
									       [MarshalAs(UnmanagedType.U1)] bool forceNoZWrite, 
									       [MarshalAs(UnmanagedType.U1)] bool forceWireframe, 
									       [MarshalAs(UnmanagedType.U1)] bool forceBothSides)
        {
			// When there is no native object the request is dropped, and a later getSpecialState
			// reports all four flags as false.
			if (m_displayObject != null)
				hkgDisplayObject_setSpecialStateNative(m_displayObject, forceNoZRead, forceNoZWrite, forceWireframe, forceBothSides);
        }
        
        /// <summary>
        /// Gets the display state for this display object.
        /// Note the presence of this state is hardware/API dependent.  This command may not function correctly if
        ///  this capability is removed from the implementation.
        /// </summary>
        /// <param name="forceNoZRead">Boolean Forces the disabling of the Z read</param>
        /// <param name="forceNoZWrite">Boolean Forces the disabling of the Z write</param>
        /// <param name="forceWireframe">Boolean Forces wire frame drawing</param>
        /// <param name="forceBothSides">Boolean Forces both sides of triangles to be drawn</param>
        public unsafe void getSpecialState(bool *forceNoZRead, 
										   bool* forceNoZWrite, 
										   bool* forceWireframe, 
										   bool* forceBothSides )
        {
			// All four pointers are written on both paths, so callers must pass valid storage even
			// when the object is unwrapped. With no native object each flag becomes false.
			if (m_displayObject != null)
				hkgDisplayObject_getSpecialStateNative(m_displayObject, forceNoZRead, forceNoZWrite, forceWireframe, forceBothSides);
			else
			{
				*forceBothSides = *forceWireframe = *forceNoZWrite = *forceNoZRead = false;
			}
        }
        
        /// <summary>
        /// Sets status flags for this display object
        /// </summary>
        /// <param name="f">Status flags to set.</param>
        public unsafe void setStatusFlags(ObjectStatus f)
        {
			// The enum is cast to its raw uint bits, so several flags can be combined with |
			// before the call; for example INSTANCED | NOT_CULLED passes 0x1040.
			if (m_displayObject != null)
				hkgDisplayObject_setStatusFlagsNative(m_displayObject, (uint)f);
        }
        
        /// <summary>
        /// Gets the current status flags for the object. 
        /// NOTE: This function will report geometry specific flags.
        /// 
        /// To get the object level status use the following.
        /// 
        /// if ( (getStatusFlags() &
        /// (hkgDisplayObject.HKG_OBJECT_BILLBOARD |
        /// hkgDisplayObject.HKG_OBJECT_PARTICLES |
        /// hkgDisplayObject.HKG_OBJECT_INSTANCED | 
        /// hkgDisplayObject.HKG_OBJECT_BAKED_SCALE | 
        /// hkgDisplayObject.HKG_OBJECT_NOT_CULLED ) ) 
        /// {
        ///    // This is an object level status query
        /// } 
        /// else 
        /// {
        ///    // This is a geometry status query
        /// }
        /// 
        /// </summary> 
        /// <returns>status flags</returns>
        public unsafe ObjectStatus getStatusFlags()
        {
			// The native uint is cast straight back to ObjectStatus, so combined or unnamed bits
			// survive the round trip. Test them with & rather than ==.
			if (m_displayObject != null)
				return (ObjectStatus)hkgDisplayObject_getStatusFlagsNative(m_displayObject);
			// NOFLAG here means only that no native object exists; it is also the value a native
			// object with no flags set would return.
			return ObjectStatus.NOFLAG;
        }
        
        /// <summary>
        /// Gets the geometry at the supplied index
        /// </summary>
        /// <param name="i">geometry index</param>
        /// <returns>drawable geometry</returns>
        public unsafe hkgGeometryCLR getGeometry(int i)
        {
			hkgGeometryCLR ret = null;
            if (m_displayObject != null)
            {
				// A new wrapper is built on every call, so two calls for the same index give
				// distinct .NET objects around the same native geometry. ret stays null only when
				// this object has no native pointer.
				ret = new hkgGeometryCLR(hkgDisplayObject_getGeometryNative(m_displayObject, i));
            }
            return ret;
        }
        
        /// <summary>
        /// Removes the geometry at the specified index. 
		/// Has the option to remap the indexed and shape matrix objects in the instance storage 
		/// to maintain proper ordering.  
        /// </summary>
        /// <param name="i">shape index</param>
        /// <param name="preserveOrder">
        /// This flag indicates the mapping behavior of object instance transforms and user data.
        /// With preserveOrder == false, the freed object transform will be taken by the last object in the array and
        /// the corresponding objects will be moved into the released slot.
        /// With preserveOrder == true, the slots remain contiguous and the following objects in the array
        /// receive its slot index.  This is a more efficient data movement option for static key frame
        /// data (shape matrices), while both options have the same performance impact for object transforms 
        /// with a dynamic data.  Data stored via hkgInstancedDisplayObject::setUserDataAtIndex()  is maintained for all options.
        /// </param>
        public unsafe hkgGeometryCLR removeGeometry(int i, [MarshalAs(UnmanagedType.U1)] bool preserveOrder)
        {
			hkgGeometryCLR ret = null;
			if (m_displayObject != null)
            {
				// The removed native geometry is wrapped first, and only afterwards is
				// WrapperSupport_removeReferenceObject called on it. The returned wrapper
				// therefore exists before that reference is released.
				ret = new hkgGeometryCLR(hkgDisplayObject_removeGeometryNative(m_displayObject, i, preserveOrder));
				WrapperSupport_removeReferenceObject((hkReferencedObject*)ret.m_geometry);
            }
			return ret;
        }

        /// <summary>
        /// Gets the name of the display object
        /// </summary>
        /// <returns>display object name</returns>
        public unsafe string getName()
        {
            string ret = null;
            if (m_displayObject != null)
            {
                // The native name is turned into a new managed string at the call. A missing
                // object yields null rather than an empty string.
                ret = new string(hkgDisplayObject_getObjectNameNative(m_displayObject)); 
            }
            return ret;
        }	

		/// <summary>
		/// Gets the overall transparency mode of a display object.
		/// This is a convenience function that determines if all material and geometry in the object are either opaque or transparent
		/// </summary>
        /// <returns>Transparency mode: TRANSPARENT or OPAQUE or MIXED or UNKNOWN</returns>
		public unsafe hkgGeometryCLR.TransparencyType getTransparencyType()
		{
			// UNKNOWN is also the unwrapped fallback, so the result alone cannot tell an unwrapped
			// object from one whose native type is unknown.
			if (m_displayObject != null)
				return (hkgGeometryCLR.TransparencyType)hkgDisplayObject_getTransparencyTypeNative(m_displayObject);
			return hkgGeometryCLR.TransparencyType.UNKNOWN;
		}

		/// <summary>
		/// Sets the given material on all current geometry in this object.
		/// All the geometry will share the material, so the referencing of the material
		/// is optimized.
		/// </summary>
		/// <param name="mat">Material</param>
		public unsafe void setMaterialOnAll(hkgMaterialCLR mat)
		{
			// Only the material's native pointer is forwarded; the single shared assignment across
			// all geometry is done by the native call.
			if (m_displayObject != null)
				hkgDisplayObject_setMaterialOnAllNative(m_displayObject, mat.m_material);
		}

        /// <summary>
        /// Compacts internally held geometry lists.
		/// Typically called when geometry has been added to a display object or removed.
		/// Saves internal space used for resizing.  Only purpose is to save
		/// memory, not needed for performance.
        /// </summary>
        public unsafe void optimize()
        {
			if (m_displayObject != null)
				hkgDisplayObject_optimizeNative(m_displayObject);
        }

        /// <summary>
        /// Returns whether this display object has an Axis-Aligned Bounding Box (AABB). 
		/// This routine will compute the AABB if it is not already present.
        /// </summary>
        /// <returns>return true if display object has a valid AABB</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool hasAABB()
        {
			// false covers both an object without a valid box and a wrapper with no native object
			// at all.
			if (m_displayObject != null)
				return hkgDisplayObject_hasAABBNative(m_displayObject);
			return false;
        }

        /// <summary>
        /// Compute the Axis-Aligned Bounding Box (AABB) based on the supplied geometry.
		/// This affects geometry nodes and children.  All geometry will receive a valid AABB once
		/// this function has been called.
        /// </summary>
        public unsafe void computeAABB()
        {
			// Ignored when unwrapped, so hasAABB and boundsVisibleInFrustum keep returning false
			// for such a wrapper.
			if (m_displayObject != null)
				hkgDisplayObject_computeAABBNative(m_displayObject);
        }

		/// <summary>
		/// Returns whether the supplied camera's projection and modelview matrices 
		/// cause this display object's AABB to intersect the camera's viewing volume.  In other words,
		/// the AABB is visible to the camera.
		/// </summary>
        /// <param name="camera">Camera</param>
        /// <returns>true if visible</returns>
		[return:MarshalAs(UnmanagedType.U1)]
		public unsafe bool boundsVisibleInFrustum(hkgCameraCLR camera)
		{ 
			// The object, the camera wrapper and the camera's native pointer must all be present.
			// Otherwise the object is reported as not visible.
			if ((m_displayObject != null) && (camera != null))
            {
				hkgCamera* cam = camera.m_camera;
				if (cam != null)
					return hkgDisplayObject_boundsVisibleInFrustumNative(m_displayObject, cam);
            }
            return false;
		}
 
		/// <summary>
		/// Returns info about the geometry textures for a display object
		/// </summary>
		/// <param name="numMatFaces">Number of (Material,FaceSet) pairs</param>
		/// <param name="numTexMatFaceSets">Number of facesets that have materials with textures</param>
		/// <param name="numTextures">Unique number of textures used </param>
		public unsafe void getTextureStats(int *numMatFaces,
										   int *numTexMatFaceSets,
										   int *numTextures )
		{
			// As with getSpecialState, all three outputs are written even without a native object,
			// where each becomes 0.
			if (m_displayObject != null)
				hkgDisplayObject_getTextureStatsNative(m_displayObject, numMatFaces, numTexMatFaceSets, numTextures);
			else
			{
				*numTextures = *numTexMatFaceSets = *numMatFaces = 0;
			}
		}
 
		/// <summary>
		/// Computes and sets the transparency mode on this display object. This routine
		/// will examine the constituent geometry's materials and transparency modes and sets the object
		/// accordingly. The choices are hkgDisplayObject_TransparencyType.OPAQUE, hkgDisplayObject_TransparencyType.TRANSPARENT, hkgDisplayObject_TransparencyType.MIXED, and hkgDisplayObject_TransparencyType.UNKNOWN. They all have obvious meanings except
		/// for MIXED which means that BOTH transparent and opaque geometry/materials are present in the object.
		/// </summary>
		public unsafe void computeTransparency()
		{
			// The result is kept on the native object and read back later through
			// getTransparencyType.
			if (m_displayObject != null)
				hkgDisplayObject_computeTransparencyNative(m_displayObject);
		}

		/// <summary>
		/// Bake the internal geometric transform into the raw geometry info. This is useful when the user
		/// needs all geometry lumped into one display object.
		/// </summary>
		/// <param name="context">Display Context</param>
		public unsafe void bake(hkgDisplayContextCLR context)
		{
			if (m_displayObject != null)
				hkgDisplayObject_bakeNative(m_displayObject, context.m_context);
		}

        /// <summary>
        /// Set a flag requesting the geometry local frames be drawn. 
		/// Turns off the drawing of local triad display.
        /// </summary>
        /// <param name="on">activator flag</param>
        public unsafe void setDrawLocalFrame([MarshalAs(UnmanagedType.U1)] bool on)
        {
			if (m_displayObject != null)
				hkgDisplayObject_setDrawLocalFrameNative(m_displayObject, on);
        }

        /// <summary>
        /// gets and returns the drawing state of the local frames
        /// </summary>
        /// <returns>drawing state of the local frames</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool getDrawLocalFrame()
        {
			// Returns false when unwrapped, the same value as the off state.
			if (m_displayObject != null)
				return hkgDisplayObject_getDrawLocalFrameNative(m_displayObject);
			return false;
        }

        /// <summary>
        /// Set the user pointer to the supplied value. 
        /// The user may want to attach blackbox info to the display object, like the original app geometry. 
        /// </summary>
        /// <param name="type">type of pointer</param>
        /// <param name="d">original data</param>
        public unsafe void setUserPointer(int type, System.IntPtr d)
        {
            // The IntPtr is reinterpreted as a raw pointer and forwarded as-is, together with
            // type. This wrapper never reads or frees the pointed data.
            if (m_displayObject != null)
                hkgDisplayObject_setUserPointerNative(m_displayObject, type, (void*)d);
        }

        /// <summary>
        /// get the user pointer for the object which was previously set by setUserPointer. 
        /// The user may want to attach blackbox info to the display object, like the original app geometry. 
        /// </summary>
        /// <returns>user pointer</returns>
        public unsafe System.IntPtr getUserPointer()
        {
            // IntPtr.Zero is returned when there is no native object, which looks the same as a
            // stored null pointer.
            System.IntPtr ret = new System.IntPtr(0);
            if (m_displayObject != null)
            {
                ret = new System.IntPtr(hkgDisplayObject_getUserPointerNative(m_displayObject));
            }
            return ret;
        }

        /// <summary>
        /// Return a System.IntPtr object holding the internal unsafe pointer.  Useful for other .NET languages that
        /// access native Havok on this level, c#, but need to initiate communication at other language levels.
        /// Do not use this function unless you are extending CLR messaging.
        /// </summary>
        /// <returns>Internal memory pointer</returns>
        public unsafe System.IntPtr getInternalPtr()
        {
            // No null check and no reference are taken here. The result is IntPtr.Zero for an
            // unwrapped object, and otherwise it is the same pointer this wrapper holds its
            // reference on.
            return new System.IntPtr(m_displayObject);
        }

        /// <summary>
        /// Temporary debugging method
        /// </summary>
        /// <param name="normals">Display normals flag</param>
        /// <param name="tangents">Display tangents flag</param>
        /// <param name="biTangents">Display bitangents flag</param>
        /// <param name="context">Display context</param>
        public unsafe void drawTangentSpace([MarshalAs(UnmanagedType.U1)] bool normals, 
											[MarshalAs(UnmanagedType.U1)] bool tangents, 
											[MarshalAs(UnmanagedType.U1)] bool biTangents, 
											hkgDisplayContextCLR context)
        {
            // The context's raw pointer is read through getInternalPtr. The three flags go first,
            // then the context, then this object, in that argument order for the native function.
            hkgDisplayContext* nativeContext = (hkgDisplayContext*)context.getInternalPtr().ToPointer();
            hkgDisplayObject_drawTangentSpaceNative(normals, tangents, biTangents, 
													nativeContext, m_displayObject);
        }

        /// <summary>
		/// Fetch the current frame key-frame info.  the transformIn must have the proper
		/// matrix count for the shaping key info, so please query this info via the hkgDisplayKeyFrame
		/// reference.
        /// </summary>
        public void getKeyFrame(ref hkgDisplayKeyFrameObjectTransformCLR transformOut, 
								hkgDisplayKeyFrameCLR kfBuffer)
        {
            // A temporary transform is built, and a new object made from it is assigned to
            // transformOut. The temporary is disposed when the using block ends, so only the new
            // object outlives this call.
            using (hkgDisplayKeyFrameObjectTransformCLR current = new hkgDisplayKeyFrameObjectTransformCLR())
            {
                transformOut = new hkgDisplayKeyFrameObjectTransformCLR(current);
            }
        }

        /// <summary>
		/// apply the current frame key-frame info.  the transformIn must have the proper
		/// matrix count for the shaping key info, so please query this info via the hkgDisplayKeyFrame
		/// reference.  the draw query in makeDrawableModel will set object key frame control automatically.
        /// </summary>
        public void setKeyFrame(hkgDisplayKeyFrameCLR kfBuffer, hkgDisplayKeyFrameObjectTransformCLR transformIn)
        {
        }
        
        #endregion        
        
        /// <summary>
        /// Display status information flags 
        /// </summary>
        public enum ObjectStatus
        {
            /// <summary>
            /// Each member is a single bit from 0x1 to 0x4000, so values combine with |; for
            /// example STATIC | SHADOWCASTER is 0x9.
            /// </summary>
            BILLBOARD   = 0x00004000, 
            PARTICLES   = 0x00002000,
            INSTANCED   = 0x00001000,
            BAKED_SCALE = 0x00000800,
            NO_AUTO_DRAW  = 0x00000400,
            NO_OVERDRAW   = 0x00000200,
            NOT_PICKABLE  = 0x00000100,
            USER_AABB   = 0x00000080,
            NOT_CULLED  = 0x00000040,
            UNLIT        = 0x00000020,
            SHADOWRECEIVER   = 0x00000010,
            SHADOWCASTER  = 0x00000008,
            MUTABLE     = 0x00000004,
            DYNAMIC     = 0x00000002,
            STATIC      = 0x00000001,
            NOFLAG      = 0x0
        }
        
        /// <summary>
        /// Only the disposing path runs __dtor; a call with false releases nothing. An override in
        /// a subclass has to call this to keep the native reference released.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
			if (disposing)
				__dtor();
        }

        public unsafe void Dispose()
        {
            // SuppressFinalize follows the release, so the runtime does not also finalize an
            // object whose native reference is already dropped.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        
        
        /// <summary>
        /// sharing filter for copyObject.
		/// Purpose: If individual display objects are shared at the mgr level this allows individual display object
		/// copies to be made where geometry, facesets, verts and materials can be shared.  This allows a
		/// render mode switch on display geometry per object without destroying the material assignments or any
		/// other data that cannot be regenerated on the fly.
		/// SHARE_MATERIALS: indicates this object can also use shared material copies.
		/// SHARE_VERTS: indicates geometry copies can share vertex buffers
		/// SHARE_FACESETS: indicates geometry copies can share faceset arrays
		/// SHARE_GEOM: indicates geometry copies will share vertex data and faceset data
		/// SHARE_MATFACESET: indicates geometry/faceset arrays/material pairs will be shared
		/// SHARE_WHOLEOBJECT: indicates all components except the main display object data structure (culling flags) will be shared.
		///
        /// </summary>
        public enum CopyFlags
        {
            /// <summary>
            /// Each level ORs in the bits of the levels below it, and members may refer to ones
            /// declared later. Worked out: SHARE_FACESETS is 6, which includes the SHARE_VERTS bit
            /// 2; SHARE_MATFACESET = 8|1|6 = 15; SHARE_GEOM = 16|15|2|6 = 31; SHARE_WHOLEOBJECT =
            /// 32|31 = 63. As a result, flags &amp; SHARE_VERTS is nonzero for every member except
            /// SHARE_MATERIALS and DEEP_COPY.
            /// </summary>
            SHARE_WHOLEOBJECT = (32 | SHARE_GEOM),
            SHARE_GEOM = (16 | SHARE_MATFACESET | SHARE_VERTS | SHARE_FACESETS),
            SHARE_MATFACESET = (8 | SHARE_MATERIALS | SHARE_FACESETS),
            SHARE_FACESETS = (4 + 2),
            SHARE_VERTS = 2,
            SHARE_MATERIALS = 1,
            /// <summary>
            /// DEEP_COPY is zero, so it cannot be detected with &amp;; compare with == instead.
            /// </summary>
            DEEP_COPY = 0
        }
    }
}
