// Stand-in for the Unity engine: UnityEngine.Rendering and UnityEngine.Experimental.Rendering; nothing is rendered, so no render event is raised.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	/// <summary>
	/// No members in this stub; Unity's struct schedules and submits rendering commands.
	/// </summary>
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
	public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
	public enum TextureDimension { Unknown = -1, None = 0, Any = 1, Tex2D = 2, Tex3D = 3, Cube = 4, Tex2DArray = 5, CubeArray = 6 }

	public struct ScriptableRenderContext { }

	public static class RenderPipelineManager
	{
		public static event Action<ScriptableRenderContext, List<Camera>> beginContextRendering;
	}

	public static class OnDemandRendering
	{
		private static int s_RenderFrameInterval = 1;
		public static int renderFrameInterval { get => s_RenderFrameInterval; set => s_RenderFrameInterval = Math.Max(1, value); }
	}
}

namespace UnityEngine.Experimental.Rendering
{
	public enum GraphicsFormat { None = 0, R8G8B8A8_UNorm = 8, B10G11R11_UFloatPack32 = 74 }
}
