/*
 * Wraps a native camera in a managed class whose methods each forward one call to native code. The
 * constructor takes a raw pointer, adds a native reference when it is non-null and registers the
 * wrapper with hkgSystemCLR. Dispose releases that reference and unregisters. Each instance method
 * that calls native first copies m_camera to a local and tests it for null. A wrapper around a
 * null pointer therefore turns setters into no-ops and makes getters return fixed defaults: 0 for
 * floats, -1 for the frame id, PERSPECTIVE and RIGHT for the modes. Projection state comes as a
 * perspective set (field of view, aspect, near, far) and an orthographic set (left, right, top,
 * bottom, near, far).
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Havok.Graphics
{
    public partial class hkgCameraCLR : IDisposable
    {
        //----
        // FOR SERIALIZATION ONLY
        // the hkgDisplay context needs to have access to the actual wrapped obj
        // this should NEVER be used otherwise
        // there is an undesirably strong dependency on this file but since this is going away soon
        // its not the end of the world. safehome feature. yeah!
        //-----

        public enum HandednessMode
        {
            /// <summary>
            /// Both handedness methods cast between this enum and ushort, so these numbers have to
            /// match the numbering the native camera uses.
            /// </summary>
            LEFT = 2,
            RIGHT = 1
        }

        /// <summary>
        /// The values are 1, 2 and 4. getProjectionMode casts the native value straight back
        /// without validation, so any other native value comes back as an unnamed enum value.
        /// </summary>
        public enum ProjectionMode
        {
            COMPUTE_ORTHOGRAPHIC = 4,
            ORTHOGRAPHIC = 2,
            PERSPECTIVE = 1
        }

        /// <summary>
        /// This is the native camera this wrapper holds a reference on. It is internal rather than
        /// private because hkgDisplayWorldCLR reads it directly when passing cameras to render and
        /// bounds calls.
        /// </summary>
        internal unsafe hkgCamera* m_camera;

        /// <summary>
        /// Registration happens before the pointer is stored, and a null pointer is accepted. In
        /// that case no reference is taken and the wrapper answers every call with its defaults.
        /// </summary>
        internal unsafe hkgCameraCLR(hkgCamera* toWrap)
        {
            hkgSystemCLR.addSystemReference(this);

            m_camera = toWrap;
            if (toWrap != null)
            {
                // Each wrapper takes its own reference. Two wrappers over one camera add two
                // references, and each must be disposed for both to be released.
                hkgCamera_addReference(toWrap);
            }
        }

        /// <summary>
        /// Reached only through Dispose(true). It undoes the constructor in reverse: the native
        /// reference goes first, then the system registration.
        /// </summary>
        private unsafe void Dispose_Helper()
    {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_removeReference(ptrLocal);
				}
			}
			m_camera = null;
			// Unregistering runs even when the camera pointer is null, which mirrors the
			// constructor's unconditional registration.
			hkgSystemCLR.removeSystemReference(this);
      }
		
        /*
         *  Makes camera go to a particular frame. If v-sync is enabled, this call will block until the current frame
         *  and that frame are visible.
         *  \param frameId The ID of the frame to set the camera to.
         */
        public unsafe void advanceToFrame(int frameId)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// The frame id is passed unchanged. Without a camera the method returns at
					// once, so it cannot block.
					hkgCamera_advanceToFrame(ptrLocal, frameId);
				}
			}
		}
		
        /*
         *  Query the current frame's frame ID.
         *  \return The frame Id for the most recent frame setup on the camera.
         */
        public unsafe int getCurrentFrameId()
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return hkgCamera_getCurrentFrameId(ptrLocal);
				}
			}
            // -1 here means the wrapper has no camera. It is the only non-native value this getter
            // can return.
            return -1;
		}
		
        /*
         *  Make the camera's axes orthogonal.
         *  Guaranteeing that the camera defines an orthogonal axis frame means that the inverse of the frame matrix is
         *  its transpose.  In particular this means that v x (h cross v) = h(!).  
         *  orthogonalize() trusts the h axis and stomps on the other two.  Beware that Quake 3 users may get confused
         *  because Quake 3 trusts the v (w) axis.
         */
        public unsafe void orthogonalize()
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_Orthogonalize(ptrLocal);
				}
			}
		}
		
        /// <summary>
        /// Forwards to the native projection computation. It does nothing when the wrapper holds no
        /// camera.
        /// </summary>
        public unsafe void computeProjection()
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_ComputeProjection(ptrLocal);
				}
			}
		}
		
        /*
         *  Compute the model-view matrix from the eye-look-up vectors.
         *  \param forceIdentity Ignore the camera's eye-look-up vectors and just set the model view to the identity
         *  \return Nothing.
         *  
         */
        public unsafe void computeModelView([MarshalAs(UnmanagedType.I1)] bool forceIdentity)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_ComputeModelView(ptrLocal, forceIdentity);
				}
			}
		}
		
        /*
         *  Current projection mode for this camera.
         *  By default the camera is set to a standard PERSPECTIVE projection. Other possible projection modes are
         *  ORTHOGRAPHIC or COMPUTE_ORTHOGRAPHIC. In ORTHOGRAPHIC projection mode you are responsible for manually
         *  setting the ortho parameters themselves via the getOrthoParams() methods. In COMPUTE_ORTHOGRAPHIC mode those
         *  parameters will be computed for you every frame based on the area of interest.
         *  \return The current projection mode.
         */
        public unsafe ProjectionMode getProjectionMode()
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return ((ProjectionMode)hkgCamera_getProjectionMode(ptrLocal));
				}
			}
			// An empty wrapper reports PERSPECTIVE, the same mode the description gives as the
			// camera's default.
			return ProjectionMode.PERSPECTIVE;
		}
		
        /*
         *  Sets the current projection mode for this camera.
         *  \param m The new projection mode.
         *  \return Nothing.
         */
        public unsafe void setProjectionMode(ProjectionMode m)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// The enum is narrowed to ushort in an unchecked cast. All three named values
					// fit unchanged, while an arbitrary int cast to the enum would keep only its
					// low 16 bits.
					hkgCamera_setProjectionMode(ptrLocal, ((ushort)(m)));
				}
			}
		}
		
        /*
         *  Current Handedness (Right/Left) for this camera.
         *  The camera is set to RIGHT-handed mode by default.
         *  \return The current handedness mode.
         */
        public unsafe HandednessMode getHandednessMode()
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return ((HandednessMode)hkgCamera_getHandednessMode(ptrLocal));
				}
			}
			// An empty wrapper reports RIGHT, matching the stated default handedness.
			return HandednessMode.RIGHT;
		}
		
        /*
         *  Set the handedness (Right/Left) for this camera.
         *  \param m The new handedness mode.
         *  \return Nothing.
         */
        public unsafe void setHandednessMode(HandednessMode m)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// Uses the same ushort narrowing as setProjectionMode.
					hkgCamera_setHandednessMode(ptrLocal, ((ushort)(m)));
				}
			}
		}
		
		/*
         *  Pan the camera.
         *  Panning the camera shifts the camera's translation along one or both axes of the view plane. One can optionally
         *  shift the camera's focus as well, to maintain a direction of view in addition to a position of view.
         *  you may choose to apply the pan proportionally or in absolute measures (meters).
         *  \param x_amount Degree to move along the view plane's "x" axis.
         *  \param y_amount Degree to move along the view plane's "y" axis.
         *  \param move_focus If true, the shift is also applied to the camera's focus.
         *  \param proportional If true, the x_amount and y_amount parameters are treated as a percentage of the camera's
         *                          current field of view.
         */
        public unsafe void pan(float x_amount, float y_amount, [MarshalAs(UnmanagedType.I1)] bool move_focus, [MarshalAs(UnmanagedType.I1)] bool proportional)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_pan(ptrLocal, x_amount, y_amount, move_focus, proportional);
				}
			}
		}
		
        /*
         *  Dolly the camera.
         *  Dollying the camera shifts the camera forward or backward along the direction view vector.
         *  One can optionally dolly the camera's focus and up direction vector as well.
         *  \param z_amount Degree to move along the view vector.
         *  \param move_focus If true, the shift is also applied to the camera's focus.
         *  \param proportional If true, the z_amount parameter is treated as a percentage of the camera's
         *                          current field of view.
         */
        public unsafe void dolly(float z_amount, [MarshalAs(UnmanagedType.I1)] bool move_focus, [MarshalAs(UnmanagedType.I1)] bool proportional)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_dolly(ptrLocal, z_amount, move_focus, proportional);
				}
			}
		}
		
        /*
         *  Start trackball motion.
         *  Using trackball motion is an easy way to rotate the camera's orientation about either its tragetted coi or
         *  an arbitrary focus point. Call \c startTrackball() to begin saving a start orientation, then call
         *  moveTrackball() with the current mouse position to compute and set the new orientation. pass in the
         *  window size since we need it to compute the trackball geometry. a good place to call startTrackball is
         *  on mouseLeftDown(), and moveTrackball on mouseMove().
         *  \param winWidth The window's width.
         *  \param winHeight The window's height.
         *  \param mouseX The mouse position X on the window.
         *  \param mouseY The mouse position Y on the window.
         */
        public unsafe void startTrackball(uint winWidth, uint winHeight, int mouseX, int mouseY)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// The window size given here should match the one given to the following
					// moveTrackball calls, since both use it for the trackball geometry.
					hkgCamera_startTrackball(ptrLocal, winWidth, winHeight, mouseX, mouseY);
				}
			}
		}
		
        /*
         *  Move trackball motion.
         *  Using trackball motion is an easy way to rotate the camera's orientation about either its tragetted coi or
         *  an arbitrary focus point. Call \c startTrackball() to begin saving a start orientation, then call
         *  moveTrackball() with the current mouse position to compute and set the new orientation. pass in the
         *  window size since we need it to compute the trackball geometry. a good place to call startTrackball is
         *  on mouseLeftDown(), and moveTrackball on mouseMove().
         *  \param winWidth The window's width.
         *  \param winHeight The window's height.
         *  \param mouseX The mouse position X on the window.
         *  \param mouseY The mouse position Y on the window.
         */
        public unsafe void moveTrackball(uint winWidth, uint winHeight, int mouseX, int mouseY)
        {
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// Width and height are unsigned but the mouse coordinates are signed.
					// Positions left of or above the window can therefore be passed as negative
					// numbers.
					hkgCamera_moveTrackball(ptrLocal, winWidth, winHeight, mouseX, mouseY);
				}
			}
		}


		/*
		 *  Get the field of view for this camera.
		 *  \return The perspective projection vertical field of view, [given in radians].
		 */
		public unsafe float getFOV()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getFOV(ptrLocal));
				}
			}
			// Returns 0 for an empty wrapper; every float getter in this class uses the same
			// default.
			return (0);
		}

        /// <summary>
        /// These defaults are mutable public statics, neither const nor readonly, so any code can
        /// change them at run time. The near value 0.01 against the far value 10000 gives a
        /// far-to-near ratio of 1,000,000.
        /// </summary>
        public static float DEFAULT_NEAR_PLANE = 0.010000000f;
		
        public static float DEFAULT_FAR_PLANE = 10000.0f; 
		
        /// <summary>
        /// 1.3333334 is the float nearest 4/3 and 1.7777778 the float nearest 16/9, both as width
        /// over height. For example, 1920 / 1080 = 1.7777…
        /// </summary>
        public static float STANDARD_ASPECT = 1.3333334f;

        public static float WIDESCREEN_ASPECT = 1.7777778f;

        /// <summary>
        /// This starts equal to STANDARD_ASPECT but is a separate field, so changing one leaves the
        /// other as it was.
        /// </summary>
        public static float DEFAULT_ASPECT = 1.3333334f;

		/*
		 *  Get the near plane for this camera.
		 *  \return The perspective projection's near plane distance.
		 */
		public unsafe float getNear()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getNear(ptrLocal));
				}
			}
			return (0);
		}
		
		/*
		 *  Get the far plane for this camera.
		 *  \return The perspective projection's far plane distance.
		 */
		public unsafe float getFar()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getFar(ptrLocal));
				}
			}
			return (0);
		}
		
		/*
		 *  Get the aspect ratio for this camera.
		 *  \return The perspective projection's aspect ratio.
		 */
		public unsafe float getAspect()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getAspect(ptrLocal));
				}
			}
			return (0);
		}
		
		/*
		 *  Set the field of view for this camera.
		 *  \param f The perspective projection vertical field of view, [given in radians].
		 *  \return Nothing.
		 */
		public unsafe void setFOV(float f)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// Takes radians. A 60 degree view is about 1.0472 (60 × π / 180).
					hkgCamera_setFOV(ptrLocal, f);
				}
			}
		}
		
		/*
		 *  Set the near for this camera.
		 *  \param f The perspective projection near plane distance.
		 *  \return Nothing.
		 */
		public unsafe void setNear(float f)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// Near and far are set separately and nothing here checks them against each
					// other. DEFAULT_NEAR_PLANE and DEFAULT_FAR_PLANE supply 0.01 and 10000.
					hkgCamera_setNear(ptrLocal, f);
				}
			}
		}
		
		/*
		 *  Set the far for this camera.
		 *  \param f The perspective projection far plane distance.
		 *  \return Nothing.
		 */
		public unsafe void setFar(float f)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setFar(ptrLocal, f);
				}
			}
		}
		
		/*
		 *  Set the aspect for this camera.
		 *  \param f The desired perspective projection aspect.
		 *  \return Nothing.
		 */
		public unsafe void setAspect(float f)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// No range check is made here. For example, setAspect(WIDESCREEN_ASPECT)
					// passes 1.7777778.
					hkgCamera_setAspect(ptrLocal, f);
				}
			}
		}

		/*
		 *  Get the orthographic left side for this camera.
		 *  \return The orthographic projection's left side distance.
		 */
		public unsafe float getOrthoLeft()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoLeft(ptrLocal));
				}
			}
			// All six ortho getters fall back to 0 for an empty wrapper, so left and right then
			// read as equal.
			return (0);
		}
		/*
		 *  Get the orthographic right side for this camera.
		 *  \return The orthographic projection's right side distance.
		 */
		public unsafe float getOrthoRight()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoRight(ptrLocal));
				}
			}
			return (0);
		}
		/*
		 *  Get the orthographic top side for this camera.
		 *  \return The orthographic projection's top side distance.
		 */
		public unsafe float getOrthoTop()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoTop(ptrLocal));
				}
			}
			return (0);
		}
		/*
		 *  Get the orthographic bottom side for this camera.
		 *  \return The orthographic projection's bottom side distance.
		 */
		public unsafe float getOrthoBottom()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoBottom(ptrLocal));
				}
			}
			return (0);
		}
		/*
		 *  Get the orthographic near plane for this camera.
		 *  \return The orthographic projection's near plane distance.
		 */
		public unsafe float getOrthoNear()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoNear(ptrLocal));
				}
			}
			return (0);
		}
		/*
		 *  Get the orthographic far plane for this camera.
		 *  \return The orthographic projection's far plane distance.
		 */
		public unsafe float getOrthoFar()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					return (hkgCamera_getOrthoFar(ptrLocal));
				}
			}
			return (0);
		}

		/*
		 *  Set the orthographic left for this camera.
		 *  \param l The orthographic projection's left side distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoLeft(float l)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// Each ortho setter changes one bound and passes it through unchecked. Setting
					// left greater than right, for instance, is not rejected here.
					hkgCamera_setOrthoLeft(ptrLocal, l);
				}
			}
		}
		/*
		 *  Set the orthographic right for this camera.
		 *  \param r The orthographic projection's right side distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoRight(float r)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setOrthoRight(ptrLocal, r);
				}
			}
		}
		
		/*
		 *  Set the orthographic top for this camera.
		 *  \param t The orthographic projection's top side distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoTop(float t)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setOrthoTop(ptrLocal, t);
				}
			}
		}
		/*
		 *  Set the orthographic bottom for this camera.
		 *  \param b The orthographic projection's bottom side distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoBottom(float b)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setOrthoBottom(ptrLocal, b);
				}
			}
		}
		/*
		 *  Set the orthographic near for this camera.
		 *  \param n The orthographic projection's near plane distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoNear(float n)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setOrthoNear(ptrLocal, n);
				}
			}
		}
		/*
		 *  Set the orthographic far for this camera.
		 *  \param f The orthographic projection's far plane distance.
		 *  \return Nothing.
		 */
		public unsafe void setOrthoFar(float f)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_setOrthoFar(ptrLocal, f);
				}
			}
		}
		/*
		 *  Compute the orthogonal params for this camera.
		 *  \param left The distance from the current camera position to the left side of the frustum.
		 *  \param right The distance from the current camera position to the right side of the frustum.
		 *  \param bottom The distance from the current camera position to the bottom of the frustum.
		 *  \param top The distance from the current camera position to the top of the frustum.
		 *  \param znear The distance from the current camera position to the znear side of the frustum.
		 *  \param zfar The distance from the current camera position to the zfar side of the frustum.
		 *  \return Nothing.
		 */
		public unsafe void computeOrtho(float left, float right, float bottom, float top, float znear, float zfar)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// The argument order is left, right, bottom, top, near, far, with bottom
					// before top, unlike the order of the getters. Swapping bottom and top passes
					// the vertical bounds reversed.
					hkgCamera_computeOrtho(ptrLocal, left, right, bottom, top, znear, zfar);
				}
			}
		}
		/*
		 *  Update the ortho params for this camera.
		 *  This recomputes the ortho params that was set by the computeOrtho function.
		 *  \return Nothing.
		 */
		public unsafe void computeOrthoParams()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_computeOrthoParams(ptrLocal);
				}
			}
		}
        /*
         *  Compute the perspective parameters for the camera.
         *  This computes the camera projection matrix using the provided parameters.
         *  \param fov The field of view to apply to the projection matrix.
         *  \param aspect The aspect ratio to apply to the projection matrix.
         *  \param znear The near plane distance to apply to the projection matrix.
         *  \param zfar The far plane distance to apply to the projection matrix.
         *  \return Nothing.
         */
		public unsafe void computePerspective(float fov, float aspect, float znear, float zfar)
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					// All four values come from the arguments. For example,
					// computePerspective(getFOV(), WIDESCREEN_ASPECT, DEFAULT_NEAR_PLANE,
					// DEFAULT_FAR_PLANE) combines the stored field of view with 16:9 and the
					// default planes.
					hkgCamera_computePerspective(ptrLocal, fov, aspect, znear, zfar);
				}
			}
		}
        /*
         *  Compute the frustum view planes.
         *  This computes the camera's frustum view planes based on the projection matrix of the camera.
         *  For perspective projection, all the planes are computed. But for orthogonal projection, the front and back
         *  planes are not computed, due to all the rays through the orthogonal camera is parallel to the view plane.
         *  \return Nothing.
         */
		public unsafe void computeFrustumPlanes()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_computeFrustumPlanes(ptrLocal);
				}
			}
		}
        /*
         *  Compute the inverse projection matrices.
         *  This computes the inverse of the camera projection matrix, and the inverse of the world to clip matrix for
         *  the camera.
         *  The inverse projection matrices computed is for converting between clip space and camera space.
         *  \return Nothing.
         */
		public unsafe void computeCameraInverse()
		{
			{
				hkgCamera* ptrLocal = m_camera;
				if (ptrLocal != null)
				{
					hkgCamera_computeCameraInverse(ptrLocal);
				}
			}
		}
        /// <summary>
        /// Forwards the distance from the camera, the desired pixel coverage and the viewport
        /// height to the native camera and returns its result. It returns 0 for an empty wrapper,
        /// so a zero result does not by itself show that a camera was present.
        /// </summary>
        public unsafe float computeIconVerticalDrawSize(float distanceFromCam, int desiredPixelCoverage, int viewportHeight)
        {
            {
                hkgCamera* ptrLocal = m_camera;
                if (ptrLocal != null)
                {
                    return (hkgCamera_computeIconVerticalDrawSize(ptrLocal, distanceFromCam, desiredPixelCoverage, viewportHeight));
                }
            }
            return (0);
        }

        /// <summary>
        /// Builds a new native camera from a light and an area of interest. light and
        /// areaOfInterest are dereferenced without a null check, so a null argument throws
        /// NullReferenceException. A wrapper holding a null light pointer passes that null on to
        /// native.
        /// </summary>
        public static unsafe hkgCameraCLR createFixedShadowFrustumCamera(hkgLightCLR light, hkgAabbCLR areaOfInterest, [MarshalAs(UnmanagedType.I1)] bool tightProjection, float extraNear, float extraFar)
        {
			// The last native argument is fixed at -1 and is not exposed to callers.
			hkgCamera* created = hkgCamera_createFixedShadowFrustumCamera(light.m_light, areaOfInterest.m_aabb, tightProjection, extraNear, extraFar, -1);
			hkgCameraCLR camera = new hkgCameraCLR(created);
			// The constructor has just added its own reference and this call drops one. The
			// camera's count therefore ends where the creation call left it, and that reference is
			// what the returned wrapper releases on Dispose.
			hkgCamera_removeReference(created);
			return (camera);
		}

		/// <summary>
		/// Only the disposing path releases anything; a call with false does nothing. Native
		/// references are therefore dropped only through an explicit Dispose.
		/// </summary>
		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
		{
			if (disposing)
			{
				this.Dispose_Helper();
			}
		}

		/// <summary>
		/// This is the public entry point. It routes through the virtual Dispose(true) so a
		/// subclass override runs, then tells the runtime not to finalize the object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
    }
}
