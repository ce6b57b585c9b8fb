/*
 * Wraps native rendering objects (geometry, material face sets, face sets, materials, the display
 * context, rays and nested pick results) in disposable managed classes whose methods forward to
 * NativeMethods calls on a stored native pointer. The geometry, context, material, material face
 * set and face set wrappers register with hkgSystemCLR when constructed, and add one native
 * reference if the pointer is non-null. Dispose drops that reference and unregisters the wrapper.
 * Navigation methods on these classes, such as getMaterialFaceSet or getFaceSet, build a new
 * wrapper on every call, so each returned wrapper holds its own reference and needs its own
 * Dispose. Pick results nest from viewport to display object to geometry to face set, and the
 * inner pick wrappers free native memory only when marked as owning it.
 */
using System;

namespace Havok
{
	namespace Graphics
	{

		/// <summary>
		/// Every method checks m_geometry for null and returns a neutral value (0, false, null, -1
		/// or UNKNOWN) instead of calling native code, so a wrapper around a null geometry is
		/// harmless to query.
		/// </summary>
		public class hkgGeometryCLR : System.IDisposable
		{

			/// <summary>
			/// Set by the constructor and cleared by ReleaseNative, so after Dispose every method
			/// returns its neutral value.
			/// </summary>
			internal unsafe hkgGeometry* m_geometry;

			/// <summary>
			/// Registers with hkgSystemCLR before anything else, so even a wrapper around a null
			/// pointer is tracked and must be disposed to be unregistered. A non-null pointer gets
			/// one added reference, which ReleaseNative later balances.
			/// </summary>
			internal unsafe hkgGeometryCLR(hkgGeometry* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_geometry = toWrap;
				if (toWrap != null)
				{
					NativeMethods.AddReference((hkReferencedObject*)toWrap);
				}
			}

			/// <summary>
			/// Reverses the constructor: one RemoveReference for the one AddReference (skipped for
			/// a null pointer), then unregistration. The pointer is cleared, so a second Dispose
			/// removes no further reference.
			/// </summary>
			private unsafe void ReleaseNative()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					NativeMethods.RemoveReference((hkReferencedObject*)geometry);
				}
				m_geometry = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			public unsafe int getNumMaterialFaceSets()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					return NativeMethods.GeometryGetNumMaterialFaceSets(geometry);
				}
				return 0;
			}

			/// <summary>
			/// Each call wraps the native face set at index i in a new wrapper with its own
			/// reference. Repeated calls therefore yield distinct wrappers that each need
			/// disposing. The index is passed to native code without a managed range check.
			/// </summary>
			public unsafe hkgMaterialFaceSetCLR getMaterialFaceSet(int i)
			{
				hkgMaterialFaceSetCLR result = null;
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					result = new hkgMaterialFaceSetCLR(NativeMethods.GeometryGetMaterialFaceSet(geometry, i));
				}
				return result;
			}

			/// <summary>
			/// Returns the native result, or 0 when the geometry, the wrapper or its native face
			/// set is null. A 0 therefore cannot, by itself, tell a skipped call from a native
			/// zero.
			/// </summary>
			public unsafe int addMaterialFaceSet(hkgMaterialFaceSetCLR ms)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null && ms != null)
				{
					hkgMaterialFaceSet* faceSet = ms.m_matFaceSet;
					if (faceSet != null)
					{
						return NativeMethods.GeometryAddMaterialFaceSet(geometry, faceSet);
					}
				}
				return 0;
			}

			/// <summary>
			/// Overload by wrapper: reports the native bool, and returns false when any pointer in
			/// the chain is null.
			/// </summary>
			public unsafe bool removeMaterialFaceSet(hkgMaterialFaceSetCLR ms)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null && ms != null)
				{
					hkgMaterialFaceSet* faceSet = ms.m_matFaceSet;
					if (faceSet != null)
					{
						return NativeMethods.GeometryRemoveMaterialFaceSet(geometry, faceSet);
					}
				}
				return false;
			}

			/// <summary>
			/// Overload by index. Wrapping the removed face set adds one reference, and the step
			/// below then drops one, so the net count equals what the native removal left. The
			/// caller still owns the returned wrapper, and its Dispose removes one more reference.
			/// </summary>
			public unsafe hkgMaterialFaceSetCLR removeMaterialFaceSet(int i)
			{
				hkgMaterialFaceSetCLR removed = null;
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					removed = new hkgMaterialFaceSetCLR(NativeMethods.GeometryRemoveMaterialFaceSet(geometry, i));
				}
				// Null only when the geometry pointer was null, because new never yields null. A
				// null native result still gives a wrapper, whose null m_matFaceSet is skipped
				// here.
				if (removed != null)
				{
					hkgMaterialFaceSet* faceSet = removed.m_matFaceSet;
					if (faceSet != null)
					{
						NativeMethods.RemoveReference((hkReferencedObject*)faceSet);
					}
				}
				return removed;
			}

			/// <summary>
			/// Casts the native integer straight onto TransparencyType. UNKNOWN (0) is also the
			/// answer when there is no geometry.
			/// </summary>
			public unsafe hkgGeometryCLR.TransparencyType getTransparencyType()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					return (hkgGeometryCLR.TransparencyType)NativeMethods.GeometryGetTransparencyType(geometry);
				}
				return hkgGeometryCLR.TransparencyType.UNKNOWN;
			}

			/// <summary>
			/// Does nothing when mat is null. A wrapper around a null material still passes its
			/// null pointer through.
			/// </summary>
			public unsafe void setMaterialOnAll(hkgMaterialCLR mat)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null && mat != null)
				{
					NativeMethods.GeometrySetMaterialOnAll(geometry, mat.m_material);
				}
			}

			/// <summary>
			/// context is dereferenced without a null check, so callers must pass a live display
			/// context. -1 signals that no geometry is wrapped.
			/// </summary>
			public unsafe int makeSingleFaceSet(hkgDisplayContextCLR context)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					return NativeMethods.GeometryMakeSingleFaceSet(geometry, context.m_context);
				}
				return -1;
			}

			public unsafe void optimize()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					NativeMethods.GeometryOptimize(geometry);
				}
			}

			/// <summary>
			/// Tests the ray against the geometry and writes hits into the caller's pick-data
			/// block. Every link (geometry, ray wrapper, native ray, data wrapper, native data)
			/// must be non-null, or 0 is returned without any native call. The native result is
			/// cast to int, and the last argument is always null.
			/// </summary>
			public unsafe int intersect(Ray ray, bool ignoreBackfaces, hkgGeometryPickDataCLR data)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null && ray != null)
				{
					global::Ray* nativeRay = ray.NativeRay;
					if (nativeRay != null && data != null)
					{
						hkgGeometryPickData* pickData = data.m_data;
						if (pickData != null)
						{
							return (int)NativeMethods.GeometryIntersect(geometry, nativeRay, ignoreBackfaces, pickData, null);
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// false both when the native flag is false and when no geometry is wrapped.
			/// </summary>
			public unsafe bool hasAABB()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					return NativeMethods.GeometryHasAabb(geometry);
				}
				return false;
			}

			public unsafe void computeAABB()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					NativeMethods.GeometryComputeAabb(geometry);
				}
			}

			/// <summary>
			/// Asks the native context for its current render argument on every call, so the
			/// argument reflects the context's state at render time. context must be non-null.
			/// </summary>
			public unsafe void render(hkgDisplayContextCLR context)
			{
				if (m_geometry != null)
				{
					NativeMethods.GeometryRender(m_geometry, context.m_context, NativeMethods.DisplayContextGetRenderArgument(context.m_context));
				}
			}

			/// <summary>
			/// Like render, needs a non-null context and does nothing without geometry.
			/// </summary>
			public unsafe void bake(hkgDisplayContextCLR context)
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					NativeMethods.GeometryBake(geometry, context.m_context);
				}
			}

			public unsafe void recomputeAlphaSets()
			{
				hkgGeometry* geometry = m_geometry;
				if (geometry != null)
				{
					NativeMethods.GeometryRecomputeAlphaSets(geometry);
				}
			}

			/// <summary>
			/// getTransparencyType casts native codes directly onto these values, so they must keep
			/// their numbers.
			/// </summary>
			public enum TransparencyType : int
			{
				MIXED = 3,
				TRANSPARENT = 2,
				OPAQUE = 1,
				UNKNOWN = 0
			}

			/// <summary>
			/// Native release happens only when disposing is true. A call with false releases
			/// nothing, so an undisposed wrapper keeps its native reference and registry entry.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// Unlike the other wrappers, most accessors here call native code on m_context without a
		/// null check, so the wrapper must be built from a live context. Enum values are cast
		/// directly to ushort or uint and back, so they must match the native codes.
		/// </summary>
		public class hkgDisplayContextCLR : System.IDisposable
		{

			/// <summary>
			/// The other wrappers read this pointer when they render, bake, make a single face set,
			/// or unbind against this context.
			/// </summary>
			internal unsafe hkgDisplayContext* m_context;

			public enum ImmGroup : int
			{
				POINTS = 8,
				STRIP = 4,
				LIST = 2,
				LINES = 1
			}

			public enum DebugFlags : int
			{
				PRIMITIVES = 1,
				NONE = 0
			}

			/// <summary>
			/// Sequential codes, not bits: UNLOCKED is 0 and texture stage n maps to n + 1, so
			/// TEXTURE3 is 4.
			/// </summary>
			public enum TextureStageLockMode : int
			{
				TEXTURE7 = 8,
				TEXTURE6 = 7,
				TEXTURE5 = 6,
				TEXTURE4 = 5,
				TEXTURE3 = 4,
				TEXTURE2 = 3,
				TEXTURE1 = 2,
				TEXTURE0 = 1,
				UNLOCKED = 0
			}

			public enum RenderPassInfo : int
			{
				USING_DEPTHMAP = 4,
				TO_DEPTHMAP = 2,
				NORMAL = 1
			}

			public enum MaterialVertexHint : int
			{
				BLENDING = 4,
				TANGENTS = 2,
				VCOLOR = 1,
				NONE = 0
			}

			public enum VertexOptions : int
			{
				DISABLE_COLOR = 4,
				DISABLE_TEXTURE2D = 2,
				USE_STREAMS = 1
			}

			public enum ColorMode : int
			{
				GLOBAL_SHADER_COLLECTION = 8,
				GLOBAL_SHADER = 4,
				GLOBAL = 2,
				MATERIAL = 1
			}

			public enum TextureMode : int
			{
				DECAL = 2,
				MODULATE = 1
			}

			/// <summary>
			/// Values are distinct bits (1 through 64, plus 2048), so states combine with bitwise
			/// OR. For example, LIGHTING | ZREAD | ZWRITE is 1 + 8 + 16 = 25, which matchState
			/// passes to native code as a ushort.
			/// </summary>
			public enum EnabledState : int
			{
				WIREFRAME = 64,
				CULLFACE = 32,
				ZWRITE = 16,
				ZREAD = 8,
				ALPHABLEND = 4,
				MATERIALOVERRIDE = 2048,
				TEXTURE2D = 2,
				LIGHTING = 1,
				NONE = 0
			}

			public enum CullFaceMode : int
			{
				CCW = 2,
				CW = 1
			}

			public enum BlendMode : int
			{
				ADD = 2,
				MODULATE = 1
			}

			/// <summary>
			/// Same registration and reference rule as the other reference-holding wrappers.
			/// </summary>
			internal unsafe hkgDisplayContextCLR(hkgDisplayContext* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_context = toWrap;
				if (toWrap != null)
				{
					NativeMethods.AddReference((hkReferencedObject*)toWrap);
				}
			}

			private unsafe void ReleaseNative()
			{
				hkgDisplayContext* context = m_context;
				if (context != null)
				{
					NativeMethods.RemoveReference((hkReferencedObject*)context);
				}
				m_context = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Returns -1 when no context is wrapped. This is the only accessor here that tests
			/// m_context itself.
			/// </summary>
			public unsafe int getCurrentFrameId()
			{
				hkgDisplayContext* context = m_context;
				if (context != null)
				{
					return NativeMethods.DisplayContextGetCurrentFrameId(context);
				}
				return -1;
			}

			public unsafe hkgDisplayContextCLR.VertexOptions getVertexOptions()
			{
				return (hkgDisplayContextCLR.VertexOptions)NativeMethods.DisplayContextGetVertexOptions(m_context);
			}

			/// <summary>
			/// Narrows the flags to ushort. All defined VertexOptions bits fit, for example
			/// USE_STREAMS | DISABLE_COLOR is 5.
			/// </summary>
			public unsafe void setVertexOptions(hkgDisplayContextCLR.VertexOptions o)
			{
				NativeMethods.DisplayContextSetVertexOptions(m_context, (ushort)o);
			}

			/// <summary>
			/// v is dereferenced unchecked, so it must be non-null.
			/// </summary>
			public unsafe void setCurrentViewport(hkgViewportCLR v)
			{
				NativeMethods.DisplayContextSetCurrentViewport(m_context, v.m_viewport);
			}

			/// <summary>
			/// Builds a new wrapper around whatever pointer the native call returns, null included.
			/// The other current-state getters that return wrappers do the same, unlike
			/// getDefaultMaterial.
			/// </summary>
			public unsafe hkgViewportCLR getCurrentViewport()
			{
				return new hkgViewportCLR(NativeMethods.DisplayContextGetCurrentViewport(m_context));
			}

			public unsafe hkgMaterialCLR getCurrentMaterial()
			{
				return new hkgMaterialCLR(NativeMethods.DisplayContextGetCurrentMaterial(m_context));
			}

			public unsafe hkgDisplayContextCLR.MaterialVertexHint getCurrentMaterialHints()
			{
				return (hkgDisplayContextCLR.MaterialVertexHint)NativeMethods.DisplayContextGetCurrentMaterialHints(m_context);
			}

			public unsafe hkgShaderEffectCLR getCurrentShaderEffect()
			{
				return new hkgShaderEffectCLR(NativeMethods.DisplayContextGetCurrentShaderEffect(m_context));
			}

			public unsafe hkgBlendMatrixSetCLR getCurrentBlendMatrices()
			{
				return new hkgBlendMatrixSetCLR(NativeMethods.DisplayContextGetCurrentBlendMatrices(m_context));
			}

			/// <summary>
			/// A null argument clears the global collection by passing a null pointer, rather than
			/// skipping the call.
			/// </summary>
			public unsafe void setCurrentGlobalShaderEffectCollection(hkgShaderEffectCollectionCLR gs)
			{
				if (gs != null)
				{
					NativeMethods.DisplayContextSetCurrentGlobalShaderEffectCollection(m_context, gs.m_collection);
				}
				else
				{
					NativeMethods.DisplayContextSetCurrentGlobalShaderEffectCollection(m_context, null);
				}
			}

			public unsafe hkgWindowCLR getOwner()
			{
				return new hkgWindowCLR(NativeMethods.DisplayContextGetOwner(m_context));
			}

			public unsafe hkgDisplayContextCLR.EnabledState getEnabledState()
			{
				return (hkgDisplayContextCLR.EnabledState)NativeMethods.DisplayContextGetEnabledState(m_context);
			}

			/// <summary>
			/// Reads the context's current state option back and passes it as the fifth argument.
			/// Callers therefore supply only the three enums, and the option always comes from the
			/// context at call time.
			/// </summary>
			public unsafe void matchState(hkgDisplayContextCLR.EnabledState desiredState, hkgDisplayContextCLR.CullFaceMode desiredCullfaceMode, hkgDisplayContextCLR.BlendMode desiredBlendMode)
			{
				NativeMethods.DisplayContextMatchState(m_context, (ushort)desiredState, (ushort)desiredCullfaceMode, (ushort)desiredBlendMode, NativeMethods.DisplayContextGetCurrentStateOption(m_context));
			}

			public unsafe void syncState()
			{
				NativeMethods.DisplayContextSyncState(m_context);
			}

			public unsafe hkgDisplayContextCLR.CullFaceMode getCullfaceMode()
			{
				return (hkgDisplayContextCLR.CullFaceMode)NativeMethods.DisplayContextGetCullfaceMode(m_context);
			}

			public unsafe void setCullfaceMode(hkgDisplayContextCLR.CullFaceMode m)
			{
				NativeMethods.DisplayContextSetCullfaceMode(m_context, (ushort)m);
			}

			public unsafe hkgDisplayContextCLR.BlendMode getBlendMode()
			{
				return (hkgDisplayContextCLR.BlendMode)NativeMethods.DisplayContextGetBlendMode(m_context);
			}

			public unsafe void setBlendMode(hkgDisplayContextCLR.BlendMode m)
			{
				NativeMethods.DisplayContextSetBlendMode(m_context, (ushort)m);
			}

			public unsafe hkgDisplayContextCLR.ColorMode getColorMode()
			{
				return (hkgDisplayContextCLR.ColorMode)NativeMethods.DisplayContextGetColorMode(m_context);
			}

			public unsafe void setColorMode(hkgDisplayContextCLR.ColorMode c)
			{
				NativeMethods.DisplayContextSetColorMode(m_context, (uint)c);
			}

			public unsafe hkgDisplayContextCLR.DebugFlags getDebugFlags()
			{
				return (hkgDisplayContextCLR.DebugFlags)NativeMethods.DisplayContextGetDebugFlags(m_context);
			}

			public unsafe void setDebugFlags(hkgDisplayContextCLR.DebugFlags c)
			{
				NativeMethods.DisplayContextSetDebugFlags(m_context, (ushort)c);
			}

			public unsafe hkgDisplayContextCLR.RenderPassInfo getRenderPassInfo()
			{
				return (hkgDisplayContextCLR.RenderPassInfo)NativeMethods.DisplayContextGetRenderPassInfo(m_context);
			}

			public unsafe void setRenderPassInfo(hkgDisplayContextCLR.RenderPassInfo p)
			{
				NativeMethods.DisplayContextSetRenderPassInfo(m_context, (ushort)p);
			}

			public unsafe hkgDisplayContextCLR.TextureStageLockMode getTextureStageLockMode()
			{
				return (hkgDisplayContextCLR.TextureStageLockMode)NativeMethods.DisplayContextGetTextureStageLockMode(m_context);
			}

			public unsafe void setTextureStageLockMode(hkgDisplayContextCLR.TextureStageLockMode l)
			{
				NativeMethods.DisplayContextSetTextureStageLockMode(m_context, (uint)l);
			}

			public unsafe void drawUnitAxis(bool setState)
			{
				NativeMethods.DisplayContextDrawUnitAxis(m_context, setState);
			}

			/// <summary>
			/// A null vhints is allowed and becomes a null vertex set.
			/// </summary>
			public unsafe void feedShaders(bool onlyFeedDirty, hkgVertexSetCLR vhints)
			{
				hkgVertexSet* vertexSet;
				if (vhints != null)
				{
					vertexSet = vhints.m_verts;
				}
				else
				{
					vertexSet = null;
				}
				NativeMethods.DisplayContextFeedShaders(m_context, onlyFeedDirty, vertexSet);
			}

			/// <summary>
			/// Calls the native getter twice, once to test for null and once to wrap, so a missing
			/// default gives null rather than a wrapper around null.
			/// </summary>
			public unsafe hkgMaterialCLR getDefaultMaterial()
			{
				hkgMaterialCLR result = null;
				if (NativeMethods.DisplayContextGetDefaultMaterial(m_context) != null)
				{
					result = new hkgMaterialCLR(NativeMethods.DisplayContextGetDefaultMaterial(m_context));
				}
				return result;
			}

			/// <summary>
			/// Passing null removes the override by sending a null pointer.
			/// </summary>
			public unsafe void setMaterialOverride(hkgMaterialCLR mtlOverride)
			{
				if (mtlOverride != null)
				{
					NativeMethods.DisplayContextSetMaterialOverride(m_context, mtlOverride.m_material);
				}
				else
				{
					NativeMethods.DisplayContextSetMaterialOverride(m_context, null);
				}
			}

			public unsafe hkgMaterialCLR getDefaultMaterialOverride()
			{
				hkgMaterialCLR result = null;
				if (NativeMethods.DisplayContextGetDefaultMaterialOverride(m_context) != null)
				{
					result = new hkgMaterialCLR(NativeMethods.DisplayContextGetDefaultMaterialOverride(m_context));
				}
				return result;
			}

			public unsafe int getNumCurrentTextures()
			{
				return NativeMethods.DisplayContextGetNumCurrentTextures(m_context);
			}

			public void setMaxAnisotropy(int i)
			{
			}

			/// <summary>
			/// The returned IntPtr holds no reference of its own. Only wrappers or native owners
			/// keep the context alive.
			/// </summary>
			public unsafe System.IntPtr getInternalPtr()
			{
				return new System.IntPtr((void*)m_context);
			}

		}

		/// <summary>
		/// Null-guarded like the geometry wrapper. Without a native material, getters return 0,
		/// false, null, IntPtr.Zero, MODULATE or BOTH, and setters do nothing.
		/// </summary>
		public class hkgMaterialCLR : System.IDisposable
		{

			internal unsafe hkgMaterial* m_material;

			internal unsafe hkgMaterialCLR(hkgMaterial* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_material = toWrap;
				if (toWrap != null)
				{
					NativeMethods.AddReference((hkReferencedObject*)toWrap);
				}
			}

			private unsafe void ReleaseNative()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					NativeMethods.RemoveReference((hkReferencedObject*)material);
				}
				m_material = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			public enum TransSource : int
			{
				BOTH = 3,
				TEXTURE = 2,
				COLOR = 1
			}

			/// <summary>
			/// Skips the call when no material is wrapped, but reads t.m_texture before testing
			/// anything about t, so t itself must be non-null. A wrapper around a null texture is
			/// ignored.
			/// </summary>
			public unsafe void setTexture(int i, hkgTextureCLR t)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					hkgTexture* texture = t.m_texture;
					if (texture != null)
					{
						NativeMethods.MaterialSetTexture(material, i, texture, -1);
					}
				}
			}

			/// <summary>
			/// Same preconditions as setTexture: t must be non-null, and a null native texture is
			/// skipped.
			/// </summary>
			public unsafe void addTexture(hkgTextureCLR t)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					hkgTexture* texture = t.m_texture;
					if (texture != null)
					{
						NativeMethods.MaterialAddTexture(material, texture, -1);
					}
				}
			}

			/// <summary>
			/// Wraps whatever the stage holds, null included, in a new texture wrapper.
			/// </summary>
			public unsafe hkgTextureCLR getTexture(int stage)
			{
				hkgTextureCLR result = null;
				hkgMaterial* material = m_material;
				if (material != null)
				{
					result = new hkgTextureCLR(NativeMethods.MaterialGetTexture(material, stage));
				}
				return result;
			}

			public unsafe hkgDisplayContextCLR.TextureMode getTextureMode(int stage)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					return (hkgDisplayContextCLR.TextureMode)NativeMethods.MaterialGetTextureMode(material, stage);
				}
				return hkgDisplayContextCLR.TextureMode.MODULATE;
			}

			public unsafe void setTextureMode(int stage, hkgDisplayContextCLR.TextureMode m)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					NativeMethods.MaterialSetTextureMode(material, stage, (ushort)m);
				}
			}

			/// <summary>
			/// s must be non-null, because its collection pointer is read without a check.
			/// </summary>
			public unsafe void setShaderCollection(hkgShaderEffectCollectionCLR s)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					NativeMethods.MaterialSetShaderCollection(material, s.m_collection);
				}
			}

			public unsafe hkgShaderEffectCollectionCLR getShaderCollection()
			{
				hkgShaderEffectCollectionCLR result = null;
				hkgMaterial* material = m_material;
				if (material != null)
				{
					result = new hkgShaderEffectCollectionCLR(NativeMethods.MaterialGetShaderCollection(material));
				}
				return result;
			}

			public unsafe void setSpecularPower(float p)
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					NativeMethods.MaterialSetSpecularPower(material, p);
				}
			}

			public unsafe float getSpecularPower()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					return NativeMethods.MaterialGetSpecularPower(material);
				}
				return 0f;
			}

			/// <summary>
			/// IntPtr.Zero when no material is wrapped. Otherwise returns the native user-data
			/// pointer, which this code treats as opaque.
			/// </summary>
			public unsafe System.IntPtr getUserData()
			{
				System.IntPtr result = new System.IntPtr(0);
				hkgMaterial* material = m_material;
				if (material != null)
				{
					result = new System.IntPtr(NativeMethods.MaterialGetUserData(material));
				}
				return result;
			}

			public unsafe void setUserData(System.IntPtr t)
			{
				if (m_material != null)
				{
					NativeMethods.MaterialSetUserData(m_material, t.ToPointer());
				}
			}

			public unsafe void realizeTextures()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					NativeMethods.MaterialRealizeTextures(material);
				}
			}

			/// <summary>
			/// Guards on m_material, yet passes only the context to native code, so the material
			/// pointer takes no part in the call. context must be non-null.
			/// </summary>
			public unsafe void unbind(hkgDisplayContextCLR context)
			{
				if (m_material != null)
				{
					NativeMethods.MaterialUnbind(context.m_context);
				}
			}

			public unsafe bool isTransparent()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					return NativeMethods.MaterialIsTransparent(material);
				}
				return false;
			}

			/// <summary>
			/// BOTH (3) is the fallback when no material is wrapped.
			/// </summary>
			public unsafe hkgMaterialCLR.TransSource getTransparentSource()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					return (hkgMaterialCLR.TransSource)NativeMethods.MaterialGetTransparentSource(material);
				}
				return hkgMaterialCLR.TransSource.BOTH;
			}

			public unsafe bool isDefaultMaterial()
			{
				hkgMaterial* material = m_material;
				if (material != null)
				{
					return NativeMethods.MaterialIsDefault(material);
				}
				return false;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// getFaceSet and getMaterial each return a new wrapper with its own reference, so every
		/// result needs its own Dispose.
		/// </summary>
		public class hkgMaterialFaceSetCLR : System.IDisposable
		{

			internal unsafe hkgMaterialFaceSet* m_matFaceSet;

			internal unsafe hkgMaterialFaceSetCLR(hkgMaterialFaceSet* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_matFaceSet = toWrap;
				if (toWrap != null)
				{
					NativeMethods.AddReference((hkReferencedObject*)toWrap);
				}
			}

			private unsafe void ReleaseNative()
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					NativeMethods.RemoveReference((hkReferencedObject*)matFaceSet);
				}
				m_matFaceSet = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			public unsafe void reserve(int estimateNum)
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					NativeMethods.MaterialFaceSetReserve(matFaceSet, estimateNum);
				}
			}

			/// <summary>
			/// A null wrapper, or one around a null face set, is ignored silently.
			/// </summary>
			public unsafe void addFaceSet(hkgFaceSetCLR faceSet)
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null && faceSet != null)
				{
					hkgFaceSet* nativeFaceSet = faceSet.m_faceSet;
					if (nativeFaceSet != null)
					{
						NativeMethods.MaterialFaceSetAddFaceSet(matFaceSet, nativeFaceSet);
					}
				}
			}

			public unsafe int getNumFaceSets()
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					return NativeMethods.MaterialFaceSetGetNumFaceSets(matFaceSet);
				}
				return 0;
			}

			public unsafe hkgFaceSetCLR getFaceSet(int i)
			{
				hkgFaceSetCLR result = null;
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					result = new hkgFaceSetCLR(NativeMethods.MaterialFaceSetGetFaceSet(matFaceSet, i));
				}
				return result;
			}

			public unsafe hkgMaterialCLR getMaterial()
			{
				hkgMaterialCLR result = null;
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					result = new hkgMaterialCLR(NativeMethods.MaterialFaceSetGetMaterial(matFaceSet));
				}
				return result;
			}

			/// <summary>
			/// A null m is ignored, so this method cannot clear the material.
			/// </summary>
			public unsafe void setMaterial(hkgMaterialCLR m)
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null && m != null)
				{
					NativeMethods.MaterialFaceSetSetMaterial(matFaceSet, m.m_material);
				}
			}

			public unsafe void optimize()
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					NativeMethods.MaterialFaceSetOptimize(matFaceSet);
				}
			}

			/// <summary>
			/// Unlike the geometry's render, this passes null as the third argument instead of the
			/// context's render argument. context must be non-null.
			/// </summary>
			public unsafe void render(hkgDisplayContextCLR context)
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					NativeMethods.MaterialFaceSetRender(matFaceSet, context.m_context, null);
				}
			}

			public unsafe void bake(hkgDisplayContextCLR context)
			{
				hkgMaterialFaceSet* matFaceSet = m_matFaceSet;
				if (matFaceSet != null)
				{
					NativeMethods.MaterialFaceSetBake(matFaceSet, context.m_context);
				}
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// The intersect methods on geometry and face sets read the native ray through NativeRay.
		/// Disposal frees the native storage instead of dropping a reference.
		/// </summary>
		public class Ray : System.IDisposable
		{

			internal unsafe global::Ray* NativeRay;

			/// <summary>
			/// Hands NativeRay to DeallocateRay with a fixed size, clears it, then unregisters.
			/// </summary>
			private unsafe void ReleaseNative()
			{
				NativeMethods.DeallocateRay((void*)NativeRay, 24ul);
				NativeRay = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// One face-set hit record. Wrappers built from a pointer do not own the native block.
		/// </summary>
		public class hkgFaceSetPickDataCLR : System.IDisposable
		{

			internal unsafe hkgFaceSetPickData* m_data;

			/// <summary>
			/// When true, disposal frees the native block. The constructor sets it false, so
			/// wrappers returned by getFacePickData free nothing.
			/// </summary>
			internal bool m_ownData;

			internal unsafe hkgFaceSetPickDataCLR(hkgFaceSetPickData* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_data = toWrap;
				m_ownData = false;
			}

			private unsafe void ReleaseNative()
			{
				if (m_ownData)
				{
					NativeMethods.DeallocateFaceSetPickData((void*)m_data, 44ul);
					m_ownData = false;
				}
				hkgSystemCLR.removeSystemReference(this);
			}

			/// <summary>
			/// Reads the float at the start of the native block, with no null check. A wrapper
			/// around a null pointer must not call this.
			/// </summary>
			public unsafe float getDist()
			{
				return *(float*)m_data;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// hkgGeometryCLR.intersect fills this block, and the face-set hits inside it are reached
		/// through getFacePickData.
		/// </summary>
		public class hkgGeometryPickDataCLR : System.IDisposable
		{

			internal unsafe hkgGeometryPickData* m_data;

			internal bool m_ownData;

			internal unsafe hkgGeometryPickDataCLR(hkgGeometryPickData* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_data = toWrap;
				m_ownData = false;
			}

			private unsafe void ReleaseNative()
			{
				if (m_ownData)
				{
					hkgGeometryPickData* data = m_data;
					if (data != null)
					{
						// Deletes the block only when this wrapper owns it and the pointer is
						// non-null. Non-owning wrappers just unregister.
						NativeMethods.DeleteGeometryPickData(data, 1u);
					}
					m_data = null;
				}
				hkgSystemCLR.removeSystemReference(this);
			}

			/// <summary>
			/// Reinterprets the pick data as FacePickDataList for the count and element helpers, so
			/// m_data must be non-null.
			/// </summary>
			public unsafe int getNumFacePickDatas()
			{
				return NativeMethods.GetNumFacePickDatas((FacePickDataList*)m_data);
			}

			/// <summary>
			/// The element wrapper does not own its block, so this geometry pick data must stay
			/// alive while the element is in use.
			/// </summary>
			public unsafe hkgFaceSetPickDataCLR getFacePickData(int idx)
			{
				return new hkgFaceSetPickDataCLR(NativeMethods.GetFacePickData((FacePickDataList*)m_data, idx));
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// Middle layer of the pick hierarchy: each display-object pick holds geometry picks.
		/// </summary>
		public class hkgDisplayObjectPickDataCLR : System.IDisposable
		{

			internal unsafe hkgDisplayObjectPickData* m_data;

			internal bool m_ownData;

			internal unsafe hkgDisplayObjectPickDataCLR(hkgDisplayObjectPickData* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_data = toWrap;
				m_ownData = false;
			}

			private unsafe void ReleaseNative()
			{
				if (m_ownData)
				{
					hkgDisplayObjectPickData* data = m_data;
					if (data != null)
					{
						NativeMethods.DeleteDisplayObjectPickData(data, 1u);
					}
					m_data = null;
				}
				hkgSystemCLR.removeSystemReference(this);
			}

			public unsafe int getNumGeomPickDatas()
			{
				return NativeMethods.GetNumGeomPickDatas((GeomPickDataList*)m_data);
			}

			/// <summary>
			/// Returns a non-owning wrapper, so disposing it leaves the element in this block
			/// untouched.
			/// </summary>
			public unsafe hkgGeometryPickDataCLR getGeomPickData(int idx)
			{
				return new hkgGeometryPickDataCLR(NativeMethods.GetGeomPickData((GeomPickDataList*)m_data, idx));
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// Top of the pick hierarchy. Unlike the inner pick wrappers it has no ownership flag, and
		/// disposal deletes a non-null native block unconditionally.
		/// </summary>
		public class hkgViewportPickDataCLR : System.IDisposable
		{

			internal unsafe hkgViewportPickData* m_data;

			public unsafe hkgViewportPickDataCLR()
			{
				hkgSystemCLR.addSystemReference(this);
				m_data = NativeMethods.CreateViewportPickData();
			}

			private unsafe void ReleaseNative()
			{
				hkgViewportPickData* data = m_data;
				if (data != null)
				{
					NativeMethods.DeleteViewportPickData(data, 1u);
				}
				m_data = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			public unsafe int getNumObjectPickDatas()
			{
				return NativeMethods.GetNumObjectPickDatas((ObjectPickDataList*)m_data);
			}

			/// <summary>
			/// Returns a non-owning display-object wrapper, so this viewport pick data must stay
			/// alive while the element is in use.
			/// </summary>
			public unsafe hkgDisplayObjectPickDataCLR getObjectPickData(int idx)
			{
				return new hkgDisplayObjectPickDataCLR(NativeMethods.GetObjectPickData((ObjectPickDataList*)m_data, idx));
			}

			/// <summary>
			/// The closest distance and indices are read straight from native data, and m_data must
			/// be non-null.
			/// </summary>
			public unsafe float getClosestDistance()
			{
				return NativeMethods.ViewportPickDataGetClosestDistance(m_data);
			}

			public unsafe int getClosestObjectIndex()
			{
				return NativeMethods.ViewportPickDataGetClosestObjectIndex(m_data);
			}

			public unsafe int getClosestGeometryIndex()
			{
				return NativeMethods.ViewportPickDataGetClosestGeometryIndex(m_data);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

		/// <summary>
		/// Null-guarded like the geometry wrapper. getVertexSet and getPrimitive each return a new
		/// wrapper.
		/// </summary>
		public class hkgFaceSetCLR : System.IDisposable
		{

			internal unsafe hkgFaceSet* m_faceSet;

			internal unsafe hkgFaceSetCLR(hkgFaceSet* toWrap)
			{
				hkgSystemCLR.addSystemReference(this);
				m_faceSet = toWrap;
				if (toWrap != null)
				{
					NativeMethods.AddReference((hkReferencedObject*)toWrap);
				}
			}

			private unsafe void ReleaseNative()
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.RemoveReference((hkReferencedObject*)faceSet);
				}
				m_faceSet = null;
				hkgSystemCLR.removeSystemReference(this);
			}

			public unsafe hkgVertexSetCLR getVertexSet()
			{
				hkgVertexSetCLR result = null;
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					result = new hkgVertexSetCLR(NativeMethods.FaceSetGetVertexSet(faceSet));
				}
				return result;
			}

			/// <summary>
			/// v must be non-null, because its vertex pointer is read without a check.
			/// </summary>
			public unsafe void setVertexSet(hkgVertexSetCLR v)
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.FaceSetSetVertexSet(faceSet, v.m_verts);
				}
			}

			/// <summary>
			/// After a successful add, clears p.m_ownPrim so the primitive wrapper no longer claims
			/// the native primitive once the face set holds it. A null wrapper or null native
			/// primitive leaves the flag unchanged.
			/// </summary>
			public unsafe void addPrimitive(hkgFaceSetPrimitiveCLR p)
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null && p != null)
				{
					hkgFaceSetPrimitive* primitive = p.m_prim;
					if (primitive != null)
					{
						NativeMethods.FaceSetAddPrimitive(faceSet, primitive);
						p.m_ownPrim = false;
					}
				}
			}

			public unsafe int getNumPrimitives()
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					return NativeMethods.FaceSetGetNumPrimitives(faceSet);
				}
				return 0;
			}

			public unsafe hkgFaceSetPrimitiveCLR getPrimitive(int i)
			{
				hkgFaceSetPrimitiveCLR result = null;
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					result = new hkgFaceSetPrimitiveCLR(NativeMethods.FaceSetGetPrimitive(faceSet, i));
				}
				return result;
			}

			public unsafe void reorderVertexSet()
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.FaceSetReorderVertexSet(faceSet);
				}
			}

			public unsafe void computeTangents(int textureStage)
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.FaceSetComputeTangents(faceSet, textureStage);
				}
			}

			public unsafe void weld(float tolerance)
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.FaceSetWeld(faceSet, tolerance);
				}
			}

			/// <summary>
			/// Same guard chain as hkgGeometryCLR.intersect, but the native uint is returned
			/// unchanged. Returns 0 when any link is null.
			/// </summary>
			public unsafe uint intersect(Ray ray, bool ignoreBackfaces, hkgFaceSetPickDataCLR data)
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null && ray != null)
				{
					global::Ray* nativeRay = ray.NativeRay;
					if (nativeRay != null && data != null)
					{
						hkgFaceSetPickData* pickData = data.m_data;
						if (pickData != null)
						{
							return NativeMethods.FaceSetIntersect(faceSet, nativeRay, ignoreBackfaces, pickData, null);
						}
					}
				}
				return 0u;
			}

			public unsafe void collapse()
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					NativeMethods.FaceSetCollapse(faceSet);
				}
			}

			/// <summary>
			/// 0 when no face set is wrapped, which reads the same as a native zero.
			/// </summary>
			public unsafe int getMaxPrimitiveBones()
			{
				hkgFaceSet* faceSet = m_faceSet;
				if (faceSet != null)
				{
					return NativeMethods.FaceSetGetMaxPrimitiveBones(faceSet);
				}
				return 0;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					ReleaseNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

		}

}

}
