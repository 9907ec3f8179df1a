// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): animation stacks, layers, curves and FBX time.
using System;
using System.Collections.Generic;

namespace Autodesk.Fbx
{
	/// <summary>FBX time: a count of 1/46186158000 seconds.</summary>
	public class FbxTime
	{
		internal const long TicksPerSecond = 46186158000;

		public enum EMode
		{
			eDefaultMode, eFrames120, eFrames100, eFrames60, eFrames50, eFrames48, eFrames30, eFrames30Drop,
			eNTSCDropFrame, eNTSCFullFrame, ePAL, eFrames24, eFrames1000, eFilmFullFrame, eCustom, eFrames96,
			eFrames72, eFrames59dot94, eFrames119dot88
		}

		internal readonly long Ticks;

		internal FbxTime(long ticks) => Ticks = ticks;

		public static FbxTime FromSecondDouble(double seconds) => new FbxTime((long)Math.Round(seconds * TicksPerSecond));

		private static readonly (EMode mode, double rate)[] Rates =
		{
			(EMode.eFrames120, 120), (EMode.eFrames100, 100), (EMode.eFrames60, 60), (EMode.eFrames50, 50),
			(EMode.eFrames48, 48), (EMode.eFrames30, 30), (EMode.eNTSCFullFrame, 30000 / 1001.0), (EMode.ePAL, 25),
			(EMode.eFrames24, 24), (EMode.eFrames1000, 1000), (EMode.eFilmFullFrame, 24000 / 1001.0),
			(EMode.eFrames96, 96), (EMode.eFrames72, 72), (EMode.eFrames59dot94, 60000 / 1001.0),
			(EMode.eFrames119dot88, 120000 / 1001.0)
		};

		/// <summary>The standard mode whose rate lies within precision of the frame rate (the nearest one), else eCustom.</summary>
		public static EMode ConvertFrameRateToTimeMode(double frameRate, double precision = 0.00000001)
		{
			var best = EMode.eCustom;
			var bestDistance = double.MaxValue;
			foreach (var (mode, rate) in Rates)
			{
				var distance = Math.Abs(rate - frameRate);
				if (distance <= precision && distance < bestDistance)
				{
					best = mode;
					bestDistance = distance;
				}
			}
			return best;
		}
	}

	public class FbxTimeSpan
	{
		internal readonly FbxTime Start, Stop;

		public FbxTimeSpan(FbxTime start, FbxTime stop)
		{
			Start = start;
			Stop = stop;
		}
	}

	public class FbxAnimStack : FbxObject
	{
		internal FbxTimeSpan LocalTimeSpan = new FbxTimeSpan(new FbxTime(0), new FbxTime(0));
		internal readonly List<FbxAnimLayer> Layers = new List<FbxAnimLayer>();

		private FbxAnimStack(string name) : base(name) { }

		public static FbxAnimStack Create(FbxScene scene, string name)
		{
			var stack = new FbxAnimStack(name);
			scene.AnimStacks.Add(stack);
			return stack;
		}

		public void SetLocalTimeSpan(FbxTimeSpan timeSpan) => LocalTimeSpan = timeSpan;

		public bool AddMember(FbxAnimLayer layer)
		{
			if (!Layers.Contains(layer)) Layers.Add(layer);
			return true;
		}
	}

	public class FbxAnimLayer : FbxObject
	{
		private FbxAnimLayer(string name) : base(name) { }

		/// <summary>
		/// This stub ignores the scene argument, so the new layer is not connected to the scene.
		/// The SDK's Create connects the new object to the container it is given.
		/// </summary>
		public static FbxAnimLayer Create(FbxScene scene, string name) => new FbxAnimLayer(name);
	}

	public class FbxAnimCurveDef
	{
		[Flags]
		public enum ETangentMode
		{
			eTangentAuto = 0x100, eTangentTCB = 0x200, eTangentUser = 0x400, eTangentGenericBreak = 0x800,
			eTangentBreak = eTangentGenericBreak | eTangentUser, eTangentGenericClamp = 0x1000,
			eTangentGenericTimeIndependent = 0x2000, eTangentGenericClampProgressive = 0x4000 | eTangentGenericTimeIndependent
		}

		public enum EInterpolationType { eInterpolationConstant = 0x2, eInterpolationLinear = 0x4, eInterpolationCubic = 0x8 }

		public enum EWeightedMode { eWeightedNone = 0, eWeightedRight = 0x1000000, eWeightedNextLeft = 0x2000000, eWeightedAll = eWeightedRight | eWeightedNextLeft }
	}

	/// <summary>A key of a curve, with its attributes as FBX stores them.</summary>
	internal struct FbxAnimCurveKey
	{
		public long Time;
		public float Value;
		public int Flags;
		public float RightSlope, NextLeftSlope, RightWeight, NextLeftWeight;
	}

	/// <summary>A curve of keys, kept in time order.</summary>
	public class FbxAnimCurve : FbxObject
	{
		internal readonly List<FbxAnimCurveKey> Keys = new List<FbxAnimCurveKey>();

		internal FbxAnimCurve() : base("") { }

		/// <summary>
		/// Both bodies are empty in this stub, so these calls do nothing. In the FBX SDK they
		/// bracket a batch of key changes on the curve.
		/// </summary>
		public void KeyModifyBegin() { }

		public void KeyModifyEnd() { }

		/// <summary>Adds a key at the time (or finds the one already there) and returns its index.</summary>
		public int KeyAdd(FbxTime time)
		{
			var index = Keys.FindIndex(k => k.Time >= time.Ticks);
			if (index >= 0 && Keys[index].Time == time.Ticks) return index;
			if (index < 0) index = Keys.Count;
			Keys.Insert(index, new FbxAnimCurveKey { Time = time.Ticks, Flags = (int)FbxAnimCurveDef.EInterpolationType.eInterpolationCubic | (int)FbxAnimCurveDef.ETangentMode.eTangentAuto });
			return index;
		}

		public void KeySet(int keyIndex, FbxTime time, float value,
			FbxAnimCurveDef.EInterpolationType interpolation = FbxAnimCurveDef.EInterpolationType.eInterpolationCubic,
			FbxAnimCurveDef.ETangentMode tangentMode = FbxAnimCurveDef.ETangentMode.eTangentAuto,
			float data0 = 0, float data1 = 0,
			FbxAnimCurveDef.EWeightedMode tangentWeightMode = FbxAnimCurveDef.EWeightedMode.eWeightedNone,
			float weight0 = 0.333333f, float weight1 = 0.333333f)
		{
			Keys[keyIndex] = new FbxAnimCurveKey
			{
				Time = time.Ticks,
				Value = value,
				Flags = (int)interpolation | (int)tangentMode | (int)tangentWeightMode,
				RightSlope = data0,
				NextLeftSlope = data1,
				RightWeight = weight0,
				NextLeftWeight = weight1
			};
		}
	}

	/// <summary>An animatable number property; its curves are kept per layer.</summary>
	public class FbxPropertyDouble
	{
		internal readonly string Name;
		internal double Value;
		internal readonly Dictionary<FbxAnimLayer, FbxAnimCurve> Curves = new Dictionary<FbxAnimLayer, FbxAnimCurve>();

		internal FbxPropertyDouble(string name) => Name = name;

		public FbxAnimCurve GetCurve(FbxAnimLayer layer, bool create = false)
		{
			if (!Curves.TryGetValue(layer, out var curve) && create) Curves[layer] = curve = new FbxAnimCurve();
			return curve;
		}
	}

	/// <summary>An animatable three-number property (X, Y, Z); its curves are kept per layer and component.</summary>
	public class FbxPropertyDouble3
	{
		internal readonly string Name;
		internal readonly double[] Value;
		internal readonly Dictionary<FbxAnimLayer, Dictionary<string, FbxAnimCurve>> Curves = new Dictionary<FbxAnimLayer, Dictionary<string, FbxAnimCurve>>();

		internal FbxPropertyDouble3(string name, double value)
		{
			Name = name;
			Value = new[] { value, value, value };
		}

		public FbxAnimCurve GetCurve(FbxAnimLayer layer, string channel, bool create = false)
		{
			if (!Curves.TryGetValue(layer, out var curves))
			{
				if (!create) return null;
				Curves[layer] = curves = new Dictionary<string, FbxAnimCurve>();
			}
			if (!curves.TryGetValue(channel, out var curve) && create) curves[channel] = curve = new FbxAnimCurve();
			return curve;
		}
	}
}
