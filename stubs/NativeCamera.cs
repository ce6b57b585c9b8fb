/*
 * Stand-in for the native renderer: the camera math of the native camera, in plain C#. It moves
 * the eye (from), the target (to) and the up vector, and derives sizes and ray directions from the
 * projection the wrappers set. No matrix is uploaded anywhere.
 */
using System;

internal static unsafe class NativeCamera
{
	public static void Sub(float* a, float* b, float* r) { for (int i = 0; i < 3; i++) r[i] = a[i] - b[i]; }

	public static float Length(float* v) { return (float)Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]); }

	public static void Normalize(float* v)
	{
		float l = Length(v);
		if (l > 0) for (int i = 0; i < 3; i++) v[i] /= l;
	}

	public static void Cross(float* a, float* b, float* r)
	{
		float x = a[1] * b[2] - a[2] * b[1], y = a[2] * b[0] - a[0] * b[2], z = a[0] * b[1] - a[1] * b[0];
		r[0] = x; r[1] = y; r[2] = z;
	}

	/// <summary>Unit view direction, right and true up vectors of the camera.</summary>
	public static void Basis(hkgCamera* c, float* dir, float* right, float* up)
	{
		Sub(c->m_to, c->m_from, dir);
		Normalize(dir);
		Cross(dir, c->m_up, right);
		Normalize(right);
		Cross(right, dir, up);
	}

	public static float Distance(hkgCamera* c)
	{
		float* d = stackalloc float[3];
		Sub(c->m_to, c->m_from, d);
		return Length(d);
	}

	public static void Move(hkgCamera* c, float* delta, bool moveFocus)
	{
		for (int i = 0; i < 3; i++)
		{
			c->m_from[i] += delta[i];
			if (moveFocus) c->m_to[i] += delta[i];
		}
		c->m_modelViewValid = false;
	}

	public static void Pan(hkgCamera* c, float x, float y, bool moveFocus, bool proportional)
	{
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3], delta = stackalloc float[3];
		Basis(c, dir, right, up);
		float scale = proportional ? Distance(c) * (float)Math.Tan(c->m_fov * 0.5f) : 1.0f;
		for (int i = 0; i < 3; i++) delta[i] = (right[i] * x + up[i] * y) * scale;
		Move(c, delta, moveFocus);
	}

	public static void Dolly(hkgCamera* c, float z, bool moveFocus, bool proportional)
	{
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3];
		Basis(c, dir, right, up);
		float amount = proportional ? z * Distance(c) : z;
		for (int i = 0; i < 3; i++) dir[i] *= amount;
		Move(c, dir, moveFocus);
	}

	/// <summary>
	/// Turns the eye about the target: a full window width of mouse travel is one turn about the
	/// up vector, a full height is half a turn about the right vector.
	/// </summary>
	public static void MoveTrackball(hkgCamera* c, uint w, uint h, int x, int y)
	{
		float yaw = w == 0 ? 0 : (float)(2 * Math.PI * (x - c->m_trackballX) / w);
		float pitch = h == 0 ? 0 : (float)(Math.PI * (y - c->m_trackballY) / h);
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3], offset = stackalloc float[3];
		Basis(c, dir, right, up);
		Sub(c->m_from, c->m_to, offset);
		Rotate(offset, c->m_up, yaw);
		Rotate(offset, right, pitch);
		for (int i = 0; i < 3; i++) c->m_from[i] = c->m_to[i] + offset[i];
		c->m_trackballX = x;
		c->m_trackballY = y;
		c->m_modelViewValid = false;
	}

	/// <summary>Rotates v about the axis by the angle (Rodrigues' formula).</summary>
	public static void Rotate(float* v, float* axisIn, float angle)
	{
		float* k = stackalloc float[3], kxv = stackalloc float[3];
		for (int i = 0; i < 3; i++) k[i] = axisIn[i];
		Normalize(k);
		Cross(k, v, kxv);
		float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
		float kv = k[0] * v[0] + k[1] * v[1] + k[2] * v[2];
		for (int i = 0; i < 3; i++) v[i] = v[i] * cos + kxv[i] * sin + k[i] * kv * (1 - cos);
	}

	public static void Orthogonalize(hkgCamera* c)
	{
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3];
		Basis(c, dir, right, up);
		for (int i = 0; i < 3; i++) c->m_up[i] = up[i];
	}

	/// <summary>Derives the orthographic box that the perspective view covers at the target.</summary>
	public static void ComputeOrthoParams(hkgCamera* c)
	{
		float halfH = Distance(c) * (float)Math.Tan(c->m_fov * 0.5f);
		float halfW = halfH * c->m_aspect;
		c->m_orthoLeft = -halfW; c->m_orthoRight = halfW;
		c->m_orthoBottom = -halfH; c->m_orthoTop = halfH;
		c->m_orthoNear = c->m_near; c->m_orthoFar = c->m_far;
	}

	public static float IconVerticalDrawSize(hkgCamera* c, float distance, int pixels, int viewportHeight)
	{
		if (viewportHeight <= 0) return 0;
		float height = c->m_projectionMode == 1
			? 2 * distance * (float)Math.Tan(c->m_fov * 0.5f)
			: c->m_orthoTop - c->m_orthoBottom;
		return height * pixels / viewportHeight;
	}

	/// <summary>
	/// Ray from the eye through a point of the view given in -1..1 on both axes (y up).
	/// </summary>
	public static void ViewRay(hkgCamera* c, float nx, float ny, float* from, float* dirOut)
	{
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3];
		Basis(c, dir, right, up);
		float t = (float)Math.Tan(c->m_fov * 0.5f);
		for (int i = 0; i < 3; i++)
		{
			from[i] = c->m_from[i];
			dirOut[i] = dir[i] + right[i] * nx * t * c->m_aspect + up[i] * ny * t;
		}
		Normalize(dirOut);
	}

	/// <summary>Slab test; returns the entry distance along the ray, or -1 for a miss.</summary>
	public static float RayBox(float* from, float* dir, hkgAabb* box)
	{
		float tmin = 0, tmax = float.MaxValue;
		for (int i = 0; i < 3; i++)
		{
			if (Math.Abs(dir[i]) < 1e-12f)
			{
				if (from[i] < box->m_min[i] || from[i] > box->m_max[i]) return -1;
				continue;
			}
			float t1 = (box->m_min[i] - from[i]) / dir[i], t2 = (box->m_max[i] - from[i]) / dir[i];
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
		}
		return tmin <= tmax ? tmin : -1;
	}

	/// <summary>True when the box lies at least partly inside the view cone of the camera.</summary>
	public static bool BoxVisible(hkgCamera* c, hkgAabb* box)
	{
		float* dir = stackalloc float[3], right = stackalloc float[3], up = stackalloc float[3], centre = stackalloc float[3];
		Basis(c, dir, right, up);
		float radius = 0;
		for (int i = 0; i < 3; i++)
		{
			centre[i] = (box->m_min[i] + box->m_max[i]) * 0.5f - c->m_from[i];
			float half = (box->m_max[i] - box->m_min[i]) * 0.5f;
			radius += half * half;
		}
		radius = (float)Math.Sqrt(radius);
		float z = centre[0] * dir[0] + centre[1] * dir[1] + centre[2] * dir[2];
		if (z + radius < c->m_near || z - radius > c->m_far) return false;
		float x = centre[0] * right[0] + centre[1] * right[1] + centre[2] * right[2];
		float y = centre[0] * up[0] + centre[1] * up[1] + centre[2] * up[2];
		float t = (float)Math.Tan(c->m_fov * 0.5f) * Math.Max(z, 0);
		return Math.Abs(y) <= t + radius && Math.Abs(x) <= t * c->m_aspect + radius;
	}
}
