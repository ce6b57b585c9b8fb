/*
 * Stand-in for the native renderer: the camera and light calls that hkgCameraCLR, hkgLightCLR and
 * hkgLightManagerCLR make, in plain C#, on the stand-in's structs.
 */
using System;
using System.Collections.Generic;

namespace Havok.Graphics
{
	public partial class hkgCameraCLR
	{
		static unsafe void hkgCamera_addReference(hkgCamera* c) { NativeHeap.AddReference(c); }
		static unsafe void hkgCamera_removeReference(hkgCamera* c) { NativeHeap.RemoveReference(c); }
		static unsafe void hkgCamera_advanceToFrame(hkgCamera* c, int frameId) { c->m_frameId = frameId; }
		static unsafe int hkgCamera_getCurrentFrameId(hkgCamera* c) { return c->m_frameId; }
		static unsafe void hkgCamera_Orthogonalize(hkgCamera* c) { NativeCamera.Orthogonalize(c); }
		/// <summary>
		/// This stub only marks the projection as valid and builds no matrix, whereas the library's
		/// computeProjection builds the projection matrix from the camera's settings.
		/// </summary>
		static unsafe void hkgCamera_ComputeProjection(hkgCamera* c) { c->m_projectionValid = true; }

		/// <summary>
		/// This stub builds no view matrix, unlike the library, which computes one from the from,
		/// to and up vectors. With forceIdentity, the stub instead resets those vectors to the
		/// origin, looking along -z with +y up.
		/// </summary>
		static unsafe void hkgCamera_ComputeModelView(hkgCamera* c, bool forceIdentity)
		{
			if (forceIdentity)
			{
				for (int i = 0; i < 3; i++) { c->m_from[i] = 0; c->m_to[i] = 0; c->m_up[i] = 0; }
				c->m_to[2] = -1;
				c->m_up[1] = 1;
			}
			c->m_modelViewValid = true;
		}

		static unsafe ushort hkgCamera_getProjectionMode(hkgCamera* c) { return c->m_projectionMode; }
		static unsafe void hkgCamera_setProjectionMode(hkgCamera* c, ushort m) { c->m_projectionMode = m; c->m_projectionValid = false; }
		static unsafe ushort hkgCamera_getHandednessMode(hkgCamera* c) { return c->m_handedness; }
		static unsafe void hkgCamera_setHandednessMode(hkgCamera* c, ushort m) { c->m_handedness = m; }
		static unsafe void hkgCamera_pan(hkgCamera* c, float x, float y, bool moveFocus, bool proportional) { NativeCamera.Pan(c, x, y, moveFocus, proportional); }
		static unsafe void hkgCamera_dolly(hkgCamera* c, float z, bool moveFocus, bool proportional) { NativeCamera.Dolly(c, z, moveFocus, proportional); }

		static unsafe void hkgCamera_startTrackball(hkgCamera* c, uint w, uint h, int x, int y)
		{
			c->m_trackballX = x;
			c->m_trackballY = y;
		}

		static unsafe void hkgCamera_moveTrackball(hkgCamera* c, uint w, uint h, int x, int y) { NativeCamera.MoveTrackball(c, w, h, x, y); }
		static unsafe float hkgCamera_getFOV(hkgCamera* c) { return c->m_fov; }
		static unsafe float hkgCamera_getNear(hkgCamera* c) { return c->m_near; }
		static unsafe float hkgCamera_getFar(hkgCamera* c) { return c->m_far; }
		static unsafe float hkgCamera_getAspect(hkgCamera* c) { return c->m_aspect; }
		static unsafe void hkgCamera_setFOV(hkgCamera* c, float f) { c->m_fov = f; }
		static unsafe void hkgCamera_setNear(hkgCamera* c, float f) { c->m_near = f; }
		static unsafe void hkgCamera_setFar(hkgCamera* c, float f) { c->m_far = f; }
		static unsafe void hkgCamera_setAspect(hkgCamera* c, float f) { c->m_aspect = f; }
		static unsafe float hkgCamera_getOrthoLeft(hkgCamera* c) { return c->m_orthoLeft; }
		static unsafe float hkgCamera_getOrthoRight(hkgCamera* c) { return c->m_orthoRight; }
		static unsafe float hkgCamera_getOrthoTop(hkgCamera* c) { return c->m_orthoTop; }
		static unsafe float hkgCamera_getOrthoBottom(hkgCamera* c) { return c->m_orthoBottom; }
		static unsafe float hkgCamera_getOrthoNear(hkgCamera* c) { return c->m_orthoNear; }
		static unsafe float hkgCamera_getOrthoFar(hkgCamera* c) { return c->m_orthoFar; }
		static unsafe void hkgCamera_setOrthoLeft(hkgCamera* c, float f) { c->m_orthoLeft = f; }
		static unsafe void hkgCamera_setOrthoRight(hkgCamera* c, float f) { c->m_orthoRight = f; }
		static unsafe void hkgCamera_setOrthoTop(hkgCamera* c, float f) { c->m_orthoTop = f; }
		static unsafe void hkgCamera_setOrthoBottom(hkgCamera* c, float f) { c->m_orthoBottom = f; }
		static unsafe void hkgCamera_setOrthoNear(hkgCamera* c, float f) { c->m_orthoNear = f; }
		static unsafe void hkgCamera_setOrthoFar(hkgCamera* c, float f) { c->m_orthoFar = f; }

		static unsafe void hkgCamera_computeOrtho(hkgCamera* c, float left, float right, float bottom, float top, float znear, float zfar)
		{
			c->m_orthoLeft = left; c->m_orthoRight = right; c->m_orthoBottom = bottom; c->m_orthoTop = top;
			c->m_orthoNear = znear; c->m_orthoFar = zfar;
			c->m_projectionValid = true;
		}

		static unsafe void hkgCamera_computeOrthoParams(hkgCamera* c) { NativeCamera.ComputeOrthoParams(c); }

		static unsafe void hkgCamera_computePerspective(hkgCamera* c, float fov, float aspect, float znear, float zfar)
		{
			c->m_fov = fov; c->m_aspect = aspect; c->m_near = znear; c->m_far = zfar;
			c->m_projectionValid = true;
		}

		/// <summary>
		/// This stub only sets the flag, whereas the library computes the frustum planes from the
		/// camera's matrices.
		/// </summary>
		static unsafe void hkgCamera_computeFrustumPlanes(hkgCamera* c) { c->m_frustumValid = true; }
		/// <summary>
		/// This stub only sets the flag, whereas the library computes the inverse of the camera's
		/// view matrix.
		/// </summary>
		static unsafe void hkgCamera_computeCameraInverse(hkgCamera* c) { c->m_inverseValid = true; }
		static unsafe float hkgCamera_computeIconVerticalDrawSize(hkgCamera* c, float distance, int pixels, int viewportHeight) { return NativeCamera.IconVerticalDrawSize(c, distance, pixels, viewportHeight); }

		/// <summary>
		/// An orthographic camera above the box looking down onto its centre. A tight projection
		/// fits the box's own sides, otherwise a square around its bounding sphere; the extra
		/// distances widen the depth range.
		/// </summary>
		static unsafe hkgCamera* hkgCamera_createFixedShadowFrustumCamera(hkgLight* light, hkgAabb* box, bool tight, float extraNear, float extraFar, int unused)
		{
			hkgCamera* c = hkgCamera.create();
			float hx = (box->m_max[0] - box->m_min[0]) * 0.5f, hy = (box->m_max[1] - box->m_min[1]) * 0.5f, hz = (box->m_max[2] - box->m_min[2]) * 0.5f;
			if (!tight) hx = hz = (float)Math.Sqrt(hx * hx + hy * hy + hz * hz);
			for (int i = 0; i < 3; i++) c->m_to[i] = (box->m_min[i] + box->m_max[i]) * 0.5f;
			for (int i = 0; i < 3; i++) c->m_from[i] = c->m_to[i];
			c->m_from[1] += hy;
			c->m_up[0] = 0; c->m_up[1] = 0; c->m_up[2] = -1;
			c->m_projectionMode = 2;
			hkgCamera_computeOrtho(c, -hx, hx, -hz, hz, -extraNear, 2 * hy + extraFar);
			return c;
		}
	}

	public partial class hkgLightCLR
	{
		static unsafe void hkgLight_addReference(hkgLight* l) { NativeHeap.AddReference(l); }
		internal static unsafe void hkgLight_removeReference(hkgLight* l) { NativeHeap.RemoveReference(l); }
		static unsafe bool hkgLight_getDesiredEnabledState(hkgLight* l) { return l->m_desiredEnabled; }
		static unsafe void hkgLight_setDesiredEnabledState(hkgLight* l, bool on) { l->m_desiredEnabled = on; }
		static unsafe bool hkgLight_getIsEnabled(hkgLight* l) { return l->m_lightNumber >= 0; }
		static unsafe int hkgLight_getLightNumber(hkgLight* l) { return l->m_lightNumber; }

		/// <summary>Takes the lowest light number no other enabled light of the manager holds.</summary>
		internal static unsafe void hkgLight_enable(hkgLight* l, hkgLightManager* m)
		{
			if (l->m_lightNumber >= 0) return;
			List<IntPtr> lights = NativeHeap.List(ref m->m_lights);
			for (int n = 0; n < m->m_maxActive; n++)
			{
				bool taken = false;
				foreach (IntPtr o in lights) taken |= ((hkgLight*)o)->m_lightNumber == n;
				if (!taken) { l->m_lightNumber = n; return; }
			}
		}

		internal static unsafe void hkgLight_disable(hkgLight* l, hkgLightManager* m) { l->m_lightNumber = -1; }
		static unsafe ushort hkgLight_getType(hkgLight* l) { return l->m_type; }
		static unsafe void hkgLight_setType(hkgLight* l, ushort t) { l->m_type = t; }
		static unsafe float hkgLight_getSpotInnerAngle(hkgLight* l) { return l->m_spotInner; }
		static unsafe float hkgLight_getSpotOuterAngle(hkgLight* l) { return l->m_spotOuter; }
		static unsafe float hkgLight_getSpotFalloffExponent(hkgLight* l) { return l->m_spotFalloff; }
		static unsafe void hkgLight_setSpotInnerAngle(hkgLight* l, float a) { l->m_spotInner = a; }
		static unsafe void hkgLight_setSpotOuterAngle(hkgLight* l, float a) { l->m_spotOuter = a; }
		static unsafe void hkgLight_setSpotFalloffExponent(hkgLight* l, float a) { l->m_spotFalloff = a; }

		/// <summary>A point light casts onto the six faces of a cube map, the others onto one plane.</summary>
		static unsafe int hkgLight_getNumShadowPlanes(hkgLight* l) { return l->m_type == 1 ? 6 : 1; }
	}

	public partial class hkgLightManagerCLR
	{
		static unsafe List<IntPtr> Lights(hkgLightManager* m) { return NativeHeap.List(ref m->m_lights); }
		static unsafe void hkgLight_removeReference(hkgLight* l) { hkgLightCLR.hkgLight_removeReference(l); }
		static unsafe void hkgLightManager_addReference(hkgLightManager* m) { NativeHeap.AddReference(m); }
		static unsafe void hkgLightManager_removeReference(hkgLightManager* m) { NativeHeap.RemoveReference(m); }
		static unsafe int hkgLightManager_getNumLights(hkgLightManager* m) { return Lights(m).Count; }
		static unsafe hkgLight* hkgLightManager_getLight(hkgLightManager* m, int i) { return (hkgLight*)NativeHeap.At(ref m->m_lights, i); }

		static unsafe int hkgLightManager_addLight(hkgLightManager* m, hkgLight* l)
		{
			NativeHeap.AddReference(l);
			Lights(m).Add((IntPtr)l);
			return Lights(m).Count - 1;
		}

		static unsafe int hkgLightManager_findLight(hkgLightManager* m, hkgLight* l) { return Lights(m).IndexOf((IntPtr)l); }

		/// <summary>The manager's reference passes to the caller with the light.</summary>
		static unsafe hkgLight* hkgLightManager_removeLight(hkgLightManager* m, int i)
		{
			hkgLight* l = (hkgLight*)NativeHeap.RemoveAt(ref m->m_lights, i);
			if (l != null) l->m_lightNumber = -1;
			return l;
		}

		static unsafe int hkgLightManager_getActiveSetSize(hkgLightManager* m)
		{
			int n = 0;
			foreach (IntPtr l in Lights(m)) if (((hkgLight*)l)->m_lightNumber >= 0) n++;
			return n;
		}

		static unsafe hkgLight* hkgLightManager_getActiveSetLight(hkgLightManager* m, int i)
		{
			foreach (IntPtr l in Lights(m))
				if (((hkgLight*)l)->m_lightNumber >= 0 && i-- == 0) return (hkgLight*)l;
			return null;
		}

		static unsafe void hkgLightManager_setMaxActiveSetSize(hkgLightManager* m, int i) { m->m_maxActive = i; }

		/// <summary>Enables, in list order, the lights that want to be on, up to the active set size.</summary>
		static unsafe void hkgLightManager_realizeActiveLights(hkgLightManager* m, hkgDisplayContext* context)
		{
			foreach (IntPtr l in Lights(m))
				if (!((hkgLight*)l)->m_desiredEnabled) hkgLightCLR.hkgLight_disable((hkgLight*)l, m);
			foreach (IntPtr l in Lights(m))
				if (((hkgLight*)l)->m_desiredEnabled) hkgLightCLR.hkgLight_enable((hkgLight*)l, m);
		}

		static unsafe void hkgLightManager_enable(hkgLightManager* m, hkgLight* l) { hkgLightCLR.hkgLight_enable(l, m); }

		static unsafe void hkgLightManager_enable(hkgLightManager* m, int i)
		{
			hkgLight* l = hkgLightManager_getLight(m, i);
			if (l != null) hkgLightCLR.hkgLight_enable(l, m);
		}

		static unsafe void hkgLightManager_disable(hkgLightManager* m, hkgLight* l) { hkgLightCLR.hkgLight_disable(l, m); }

		static unsafe void hkgLightManager_disable(hkgLightManager* m, int i)
		{
			hkgLight* l = hkgLightManager_getLight(m, i);
			if (l != null) hkgLightCLR.hkgLight_disable(l, m);
		}

		/// <summary>The first enabled directional or spot light: point lights cast no fixed shadow frustum.</summary>
		static unsafe hkgLight* hkgLightManager_getBestShadowCaster(hkgLightManager* m)
		{
			foreach (IntPtr l in Lights(m))
				if (((hkgLight*)l)->m_lightNumber >= 0 && ((hkgLight*)l)->m_type != 1) return (hkgLight*)l;
			return null;
		}

		static unsafe void hkgLightManager_lock(hkgLightManager* m) { m->m_lockCount++; }
		static unsafe void hkgLightManager_unlock(hkgLightManager* m) { m->m_lockCount--; }
		static unsafe void hkgLightManager_setUseSceneLights(hkgLightManager* m, bool on) { m->m_useSceneLights = on; }
	}
}
