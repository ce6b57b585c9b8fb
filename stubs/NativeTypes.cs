/*
 * Stand-in for the native renderer, which is not part of this repository. The native types are
 * plain structs that hold the state the wrappers write and read back; nothing is drawn and no
 * device is touched. Every reference-counted type starts with hkReferencedObject, so the wrappers'
 * casts to hkReferencedObject* reach the count. Memory comes from the process heap and is not
 * freed when a count reaches zero, so a stale pointer stays readable. The create functions are
 * what the host program does before it hands objects to the wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class NativeHeap
{
	public static T* New<T>() where T : unmanaged
	{
		T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
		*p = default(T);
		return p;
	}

	public static T* NewReferenced<T>() where T : unmanaged
	{
		T* p = New<T>();
		((hkReferencedObject*)p)->m_referenceCount = 1;
		return p;
	}

	/// <summary>A list of native pointers, kept behind a handle field of a native struct.</summary>
	public static List<IntPtr> List(ref IntPtr handle)
	{
		if (handle == IntPtr.Zero)
			handle = GCHandle.ToIntPtr(GCHandle.Alloc(new List<IntPtr>()));
		return (List<IntPtr>)GCHandle.FromIntPtr(handle).Target;
	}

	public static void* At(ref IntPtr handle, int i)
	{
		List<IntPtr> l = List(ref handle);
		return i >= 0 && i < l.Count ? (void*)l[i] : null;
	}

	public static void* RemoveAt(ref IntPtr handle, int i)
	{
		void* p = At(ref handle, i);
		if (p != null)
			List(ref handle).RemoveAt(i);
		return p;
	}

	public static sbyte* String(string s)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(s);
	}

	public static void AddReference(void* o)
	{
		((hkReferencedObject*)o)->m_referenceCount++;
	}

	public static void RemoveReference(void* o)
	{
		((hkReferencedObject*)o)->m_referenceCount--;
	}

	/// <summary>Stores value in a reference-holding field: the new object gains a reference, the old one loses one.</summary>
	public static void Assign<T>(ref T* field, T* value) where T : unmanaged
	{
		if (value != null) AddReference(value);
		if (field != null) RemoveReference(field);
		field = value;
	}
}

/// <summary>
/// Only the count is held here, so a cast to this struct reaches the count at offset zero; Havok's
/// hkReferencedObject is a polymorphic class with a virtual table and a memory-size field as well.
/// </summary>
internal struct hkReferencedObject
{
	public int m_referenceCount;
}

internal unsafe struct hkgAabb
{
	public fixed float m_min[3];
	public fixed float m_max[3];

	public static hkgAabb* create()
	{
		hkgAabb* a = NativeHeap.New<hkgAabb>();
		a->setEmpty();
		return a;
	}

	public static void destroy(hkgAabb* a)
	{
		Marshal.FreeHGlobal((IntPtr)a);
	}

	/// <summary>Sets the box to empty (min above max), so the first point included fixes it.</summary>
	public void setEmpty()
	{
		for (int i = 0; i < 3; i++) { m_min[i] = float.MaxValue; m_max[i] = -float.MaxValue; }
	}

	public bool isEmpty()
	{
		return m_min[0] > m_max[0];
	}

	public void include(hkgAabb* o)
	{
		if (o->isEmpty()) return;
		for (int i = 0; i < 3; i++)
		{
			m_min[i] = Math.Min(m_min[i], o->m_min[i]);
			m_max[i] = Math.Max(m_max[i], o->m_max[i]);
		}
	}
}

internal unsafe struct hkgCamera
{
	public hkReferencedObject m_base;
	public int m_frameId;
	public ushort m_projectionMode, m_handedness;
	public float m_fov, m_near, m_far, m_aspect;
	public float m_orthoLeft, m_orthoRight, m_orthoTop, m_orthoBottom, m_orthoNear, m_orthoFar;
	public fixed float m_from[3];
	public fixed float m_to[3];
	public fixed float m_up[3];
	public int m_trackballX, m_trackballY;
	public bool m_projectionValid, m_modelViewValid, m_frustumValid, m_inverseValid;

	public static hkgCamera* create()
	{
		hkgCamera* c = NativeHeap.NewReferenced<hkgCamera>();
		c->m_frameId = -1;
		c->m_projectionMode = 1;
		c->m_handedness = 1;
		c->m_fov = 0.7853982f;
		c->m_near = 0.01f;
		c->m_far = 10000.0f;
		c->m_aspect = 1.3333334f;
		c->m_from[2] = 10.0f;
		c->m_up[1] = 1.0f;
		return c;
	}
}

internal unsafe struct hkgLight
{
	public hkReferencedObject m_base;
	public bool m_desiredEnabled;
	public int m_lightNumber;
	public ushort m_type;
	public float m_spotInner, m_spotOuter, m_spotFalloff;

	public static hkgLight* create()
	{
		hkgLight* l = NativeHeap.NewReferenced<hkgLight>();
		l->m_lightNumber = -1;
		l->m_desiredEnabled = true;
		return l;
	}
}

internal unsafe struct hkgLightManager
{
	public hkReferencedObject m_base;
	public IntPtr m_lights;
	public int m_maxActive;
	public int m_lockCount;
	public bool m_useSceneLights;

	public static hkgLightManager* create()
	{
		hkgLightManager* m = NativeHeap.NewReferenced<hkgLightManager>();
		m->m_maxActive = 8;
		return m;
	}
}

internal unsafe struct hkgDisplayObject
{
	public hkReferencedObject m_base;
	public IntPtr m_geometry;
	public bool m_noZRead, m_noZWrite, m_wireframe, m_bothSides, m_drawLocalFrame, m_hasAabb;
	public uint m_statusFlags;
	public sbyte* m_name;
	public int m_userPointerType;
	public void* m_userPointer;
	public int m_transparency;
	public hkgAabb m_aabb;

	public static hkgDisplayObject* create(string name)
	{
		hkgDisplayObject* d = NativeHeap.NewReferenced<hkgDisplayObject>();
		d->m_name = NativeHeap.String(name);
		return d;
	}
}

internal unsafe struct hkgInstancedDisplayObject
{
	public hkgDisplayObject m_object;
	public ushort m_renderMode;
	public int m_numObjects, m_startTransformIndex;
	public void* m_userShapeId;
	public IntPtr m_userData;

	public static hkgInstancedDisplayObject* create(int numObjects)
	{
		hkgInstancedDisplayObject* d = NativeHeap.NewReferenced<hkgInstancedDisplayObject>();
		d->m_numObjects = numObjects;
		d->m_renderMode = 1;
		List<IntPtr> data = NativeHeap.List(ref d->m_userData);
		for (int i = 0; i < numObjects; i++) data.Add(IntPtr.Zero);
		return d;
	}
}

internal unsafe struct hkgParticleDisplayObject
{
	public hkgDisplayObject m_object;
	public int m_numParticles, m_startIndex;
	public hkgMaterial* m_material;
	public byte m_renderMode, m_blendMode;
	public float m_pointSize, m_time, m_lifeTime;
	public void* m_userId;

	public static hkgParticleDisplayObject* create(int numParticles)
	{
		hkgParticleDisplayObject* p = NativeHeap.NewReferenced<hkgParticleDisplayObject>();
		p->m_numParticles = numParticles;
		p->m_renderMode = 1;
		return p;
	}
}

internal unsafe struct hkgDisplayWorld
{
	public hkReferencedObject m_base;
	public IntPtr m_objects;
	public hkgLightManager* m_lightManager;
	public int m_frameId, m_lockCount, m_mutablePerFrame, m_renderedObjects;
	public uint m_optimizationFlags;
	public bool m_sorted, m_keepSorted, m_hardwareSkinning;
	public hkgAabb m_bounds;

	public static hkgDisplayWorld* create()
	{
		hkgDisplayWorld* w = NativeHeap.NewReferenced<hkgDisplayWorld>();
		w->m_bounds.setEmpty();
		return w;
	}
}

internal unsafe struct hkgGeometry
{
	public hkReferencedObject m_base;
	public IntPtr m_materialFaceSets;
	public bool m_hasAabb;
	public hkgAabb m_aabb;
	public int m_bakeCount, m_renderCount;

	public static hkgGeometry* create()
	{
		return NativeHeap.NewReferenced<hkgGeometry>();
	}
}

internal unsafe struct hkgMaterialFaceSet
{
	public hkReferencedObject m_base;
	public hkgMaterial* m_material;
	public IntPtr m_faceSets;
	public int m_reserved, m_renderCount;

	public static hkgMaterialFaceSet* create()
	{
		return NativeHeap.NewReferenced<hkgMaterialFaceSet>();
	}
}

internal unsafe struct hkgFaceSet
{
	public hkReferencedObject m_base;
	public hkgVertexSet* m_vertexSet;
	public IntPtr m_primitives;

	public static hkgFaceSet* create()
	{
		return NativeHeap.NewReferenced<hkgFaceSet>();
	}
}

internal unsafe struct hkgFaceSetPrimitive
{
	public ushort m_type, m_indexSize;
	public int m_length, m_vertexBufferStart;
	public void* m_indices;
	public bool m_hasData;
	public hkgBlendMatrixSet* m_blendMatrices;

	public static hkgFaceSetPrimitive* create(ushort type)
	{
		hkgFaceSetPrimitive* p = NativeHeap.New<hkgFaceSetPrimitive>();
		p->m_type = type;
		return p;
	}
}

/// <summary>
/// Vertices are kept position-only, three floats each, in one block of m_numVertices entries.
/// </summary>
internal unsafe struct hkgVertexSet
{
	public hkReferencedObject m_base;
	public int m_numVertices;
	public uint m_format;
	public uint m_materialHints;
	public hkgDisplayContext* m_context;
	public float* m_positions;

	public static hkgVertexSet* create(hkgDisplayContext* context, int numVertices, uint format)
	{
		hkgVertexSet* v = NativeHeap.NewReferenced<hkgVertexSet>();
		v->m_context = context;
		v->m_numVertices = numVertices;
		v->m_format = format;
		v->m_positions = (float*)Marshal.AllocHGlobal(numVertices * 12);
		for (int i = 0; i < numVertices * 3; i++) v->m_positions[i] = 0;
		return v;
	}
}

internal unsafe struct hkgBlendMatrixSet
{
	public hkReferencedObject m_base;
	public int m_numMatrices;

	public static hkgBlendMatrixSet* create()
	{
		return NativeHeap.NewReferenced<hkgBlendMatrixSet>();
	}
}

internal unsafe struct hkgMaterial
{
	public const int MAX_TEXTURES = 8;
	public hkReferencedObject m_base;
	public IntPtr m_textures;
	public fixed ushort m_textureModes[MAX_TEXTURES];
	public hkgShaderEffectCollection* m_shaderCollection;
	public float m_specularPower;
	public void* m_userData;
	public float m_alpha;
	public bool m_isDefault;

	public static hkgMaterial* create()
	{
		hkgMaterial* m = NativeHeap.NewReferenced<hkgMaterial>();
		m->m_alpha = 1.0f;
		m->m_specularPower = 1.0f;
		return m;
	}
}

internal unsafe struct hkgTexture
{
	public hkReferencedObject m_base;
	public uint m_width, m_height, m_bpp;
	public byte* m_data;
	public bool m_hasAlpha, m_autoMipMaps, m_autoCompression;
	public ushort m_wrapU, m_wrapV, m_wrapW, m_filter, m_coordGen, m_mapType;
	public void* m_userData;

	public static hkgTexture* create()
	{
		hkgTexture* t = NativeHeap.NewReferenced<hkgTexture>();
		t->m_mapType = 1;
		t->m_wrapU = t->m_wrapV = t->m_wrapW = 2;
		t->m_filter = 2;
		return t;
	}
}

internal unsafe struct hkgCubemapTexture
{
	public hkgTexture m_texture;

	public static hkgCubemapTexture* create()
	{
		hkgCubemapTexture* t = (hkgCubemapTexture*)hkgTexture.create();
		t->m_texture.m_mapType = 2;
		return t;
	}
}

internal unsafe struct hkgShader
{
	public hkReferencedObject m_base;
	public uint m_style;
	public bool m_isPixelShader;

	public static hkgShader* create(uint style, bool pixel)
	{
		hkgShader* s = NativeHeap.NewReferenced<hkgShader>();
		s->m_style = style;
		s->m_isPixelShader = pixel;
		return s;
	}
}

/// <summary>Shader sets are kept as (vertex, pixel) pairs: entries 2i and 2i+1 of m_sets.</summary>
internal unsafe struct hkgShaderCollection
{
	public hkReferencedObject m_base;
	public IntPtr m_sets;

	public static hkgShaderCollection* create()
	{
		return NativeHeap.NewReferenced<hkgShaderCollection>();
	}
}

internal unsafe struct hkgShaderEffect
{
	public hkReferencedObject m_base;
	public hkgShader* m_vertexShader, m_pixelShader;

	public static hkgShaderEffect* create()
	{
		return NativeHeap.NewReferenced<hkgShaderEffect>();
	}
}

internal unsafe struct hkgShaderEffectCollection
{
	public hkReferencedObject m_base;
	public IntPtr m_effects;

	public static hkgShaderEffectCollection* create()
	{
		return NativeHeap.NewReferenced<hkgShaderEffectCollection>();
	}
}

internal unsafe struct hkgPostEffect
{
	public hkReferencedObject m_base;
	public sbyte* m_name;

	public static hkgPostEffect* create(string name)
	{
		hkgPostEffect* e = NativeHeap.NewReferenced<hkgPostEffect>();
		e->m_name = NativeHeap.String(name);
		return e;
	}
}

internal unsafe struct hkgSkyBox
{
	public hkReferencedObject m_base;
	public IntPtr m_faces;
	public fixed uint m_colors[6];
	public int m_renderCount;

	public static hkgSkyBox* create()
	{
		hkgSkyBox* s = NativeHeap.NewReferenced<hkgSkyBox>();
		List<IntPtr> faces = NativeHeap.List(ref s->m_faces);
		for (int i = 0; i < 6; i++) faces.Add(IntPtr.Zero);
		return s;
	}
}

/// <summary>
/// A fixed-pitch font: 16 by 16 glyph cells of one texture, in character-code order.
/// </summary>
internal unsafe struct hkgFont
{
	public hkReferencedObject m_base;
	public hkgTexture* m_texture;
	public float m_charWidth, m_charHeight;
	public bool m_thick;

	public static hkgFont* create()
	{
		hkgFont* f = NativeHeap.NewReferenced<hkgFont>();
		f->m_charWidth = 8;
		f->m_charHeight = 16;
		return f;
	}
}

internal unsafe struct hkgMouse
{
	public bool m_connected;
	public uint m_buttons, m_prevButtons;
	public int m_x, m_y, m_prevX, m_prevY;
}

internal unsafe struct hkgKeyboard
{
	public bool m_connected;
	public fixed bool m_keys[256];
	public fixed bool m_prevKeys[256];
}

internal unsafe struct Gamepad
{
	public bool m_connected;
	public uint m_buttons, m_prevButtons;
	public fixed float m_stick[4];
	public fixed float m_prevStick[4];
}

internal unsafe struct HWND__
{
	public int m_unused;
}

internal unsafe struct hkgDisplayContext
{
	public hkReferencedObject m_base;
	public hkgWindow* m_owner;
	public hkgViewport* m_currentViewport;
	public hkgMaterial* m_currentMaterial, m_defaultMaterial, m_materialOverride;
	public hkgShaderEffect* m_currentShaderEffect;
	public hkgShaderEffectCollection* m_globalShaderEffects;
	public hkgBlendMatrixSet* m_currentBlendMatrices;
	public int m_frameId, m_videoMemSize, m_numCurrentTextures, m_shaderFeeds;
	public ushort m_vertexOptions, m_enabledState, m_cullfaceMode, m_blendMode, m_debugFlags, m_renderPass;
	public uint m_colorMode, m_textureStageLock, m_stateOption, m_materialHints;
	public int m_unitAxisDraws;

	public static hkgDisplayContext* create(hkgWindow* owner)
	{
		hkgDisplayContext* c = NativeHeap.NewReferenced<hkgDisplayContext>();
		c->m_owner = owner;
		c->m_defaultMaterial = hkgMaterial.create();
		c->m_defaultMaterial->m_isDefault = true;
		c->m_videoMemSize = 256;
		return c;
	}
}

internal unsafe struct hkgViewport
{
	public hkReferencedObject m_base;
	public hkgWindow* m_owner;
	public hkgCamera* m_camera;
	public hkgSkyBox* m_skyBox;
	public float m_llx, m_lly, m_urx, m_ury;
	public uint m_navigationMode, m_mouseConvention;
	public bool m_invertLook, m_acceptsMouse, m_acceptsPad, m_absoluteMouseSpeed, m_absolutePadSpeed;
	public ushort m_desiredState, m_desiredCullFace, m_desiredBlend;
	public int m_mousePan, m_mouseWheelZoom, m_mouseButtonZoom, m_flyStrafe, m_flyMove, m_padPan, m_padZoom;
	public uint m_buttons;
	public int m_mouseX, m_mouseY;

	public static hkgViewport* create(hkgWindow* owner)
	{
		hkgViewport* v = NativeHeap.NewReferenced<hkgViewport>();
		v->m_owner = owner;
		v->m_urx = 1;
		v->m_ury = 1;
		v->m_acceptsMouse = true;
		v->m_acceptsPad = true;
		v->m_navigationMode = 1;
		v->m_mousePan = v->m_mouseWheelZoom = v->m_mouseButtonZoom = 100;
		v->m_flyStrafe = v->m_flyMove = v->m_padPan = v->m_padZoom = 100;
		v->m_camera = hkgCamera.create();
		return v;
	}
}

internal unsafe struct hkgWindow
{
	public const int MAX_PADS = 2;
	public hkReferencedObject m_base;
	public uint m_width, m_height;
	public IntPtr m_viewports;
	public int m_currentViewport;
	public hkgDisplayContext* m_context;
	public hkgViewport* m_orthoView;
	public hkgMouse* m_mouse;
	public hkgKeyboard* m_keyboard;
	public IntPtr m_pads;
	public HWND__* m_handle;
	public bool m_wantBorders, m_wantThickBorders, m_wantResizeByMouse, m_wantMousePointer, m_wantLogo, m_wantVirtualMouse;
	public bool m_fullscreen, m_inResize;
	public int m_virtualX, m_virtualY, m_frames, m_resizeDraws;

	public static hkgWindow* create(uint width, uint height)
	{
		hkgWindow* w = NativeHeap.NewReferenced<hkgWindow>();
		w->m_width = width;
		w->m_height = height;
		w->m_context = hkgDisplayContext.create(w);
		w->m_orthoView = hkgViewport.create(w);
		w->m_mouse = NativeHeap.New<hkgMouse>();
		w->m_mouse->m_connected = true;
		w->m_keyboard = NativeHeap.New<hkgKeyboard>();
		w->m_keyboard->m_connected = true;
		List<IntPtr> pads = NativeHeap.List(ref w->m_pads);
		for (int i = 0; i < MAX_PADS; i++)
		{
			Gamepad* p = NativeHeap.New<Gamepad>();
			p->m_connected = true;
			pads.Add((IntPtr)p);
		}
		w->m_handle = NativeHeap.New<HWND__>();
		w->m_wantMousePointer = true;
		return w;
	}
}

internal unsafe struct Ray
{
	public fixed float m_from[3];
	public fixed float m_dir[3];
}

/// <summary>Hit on one face set: distance along the ray, then the face and the hit point.</summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
internal unsafe struct hkgFaceSetPickData
{
	public float m_dist;
	public int m_primitive, m_face;
	public fixed float m_hit[3];
}

/// <summary>The list header that opens each pick record with hits inside it.</summary>
internal unsafe struct ObjectPickDataList
{
	public IntPtr m_items;
}

internal struct FacePickDataList
{
	public IntPtr m_items;
}

internal struct GeomPickDataList
{
	public IntPtr m_items;
}

internal unsafe struct hkgGeometryPickData
{
	public FacePickDataList m_facePickDatas;
	public int m_geometryIndex;
}

internal unsafe struct hkgDisplayObjectPickData
{
	public GeomPickDataList m_geomPickDatas;
	public hkgDisplayObject* m_object;
}

internal unsafe struct hkgViewportPickData
{
	public ObjectPickDataList m_objectPickDatas;
	public float m_closestDistance;
	public int m_closestObject, m_closestGeometry;
}
