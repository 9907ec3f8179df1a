/*
 * Keeps the application's persistent settings as static typed objects, all backed by one lazily
 * created SettingsStore. The store reads an INI-style Settings.ini from Unity's persistent data
 * folder, falling back to Settings.txt, and rewrites the whole file after each change to a saved
 * value. Each setting's constructor registers its key and a change callback with the store, then
 * computes a cached value. Reads come from that cache; writes go to the store as text, and the
 * store's callback re-parses the text and raises Changed. A value resolves from a locked value,
 * then the saved value, then an applied default, then the setting's own factory default.
 */
using System.Text;
using JetBrains.Annotations;

namespace Brilemex;

public static class Settings
{
	/// <summary>
	/// Stays null until Store is first read; the first setting constructed triggers that read, so
	/// the file is loaded before any setting computes its value.
	/// </summary>
	[CanBeNull]
	private static SettingsStore store;

	/// <summary>
	/// Properties are created in declaration order when the class is first used, and each
	/// constructor registers its key. The string key, not the property name, is saved and looked
	/// up: CameraFov is stored as CameraFOV. Keys must be unique across all sections, because the
	/// store indexes callbacks by key alone and a second setting with the same key would replace
	/// the first one's callback.
	/// </summary>
	public static BoolSetting AskToRunSegmentation { get; } = new(SettingSection.Layout, "AskToRunSegmentation", true);
	public static FloatSetting BadJointDetectionMaxDevianceFromMedian { get; } = new(SettingSection.Calibration, "BadJointDetectionMaxDevianceFromMedian", 0.3f);
	public static FloatSetting BadJointDetectionMaxDevianceFromMedianHands { get; } = new(SettingSection.Calibration, "BadJointDetectionMaxDevianceFromMedianHands", 0.1f);
	public static BoolSetting BakeExportedKeys { get; } = new(SettingSection.Export, "BakeExportedKeys", false);
	/// <summary>
	/// A constant true; it reads nothing from the store.
	/// </summary>
	public static bool IsAvailable => true;
	public static FloatSetting CameraFov { get; } = new(SettingSection.Layout, "CameraFOV", 60f);
	public static BoolSetting WarnAboutFrameRate { get; } = new(SettingSection.Runtime, "WarnAboutFrameRate", false);
	public static BoolSetting ForceLiftHipsOnFootPenetration { get; } = new(SettingSection.Runtime, "ForceLiftHipsOnFootPenetration", true);
	public static BoolSetting ForceRotateToesAboveGround { get; } = new(SettingSection.Runtime, "ForceRotateToesAboveGround", true);
	public static BoolSetting CopyWristRotationFromHandTracking { get; } = new(SettingSection.Runtime, "CopyWristRotationFromHandTracking", false);
	public static BoolSetting DeleteModulesAfterInstallation { get; } = new(SettingSection.Runtime, "DeleteModulesAfterInstallation", true);
	public static BoolSetting EnableRealTime { get; } = new(SettingSection.Runtime, "EnableRealTime", true);
	public static BoolSetting EnableTimelineSmooth { get; } = new(SettingSection.Runtime, "EnableTimelineSmooth", false);
	public static FloatSetting TimelineSmoothMinCutoff { get; } = new(SettingSection.Runtime, "TimelineSmoothMinCutoff", 0f);
	public static FloatSetting TimelineSmoothBeta { get; } = new(SettingSection.Runtime, "TimelineSmoothBeta", 1f);
	public static IntSetting CountdownSeconds { get; } = new(SettingSection.Calibration, "CountdownSeconds", 3);
	public static BoolSetting EnableAutoGrowTimeline { get; } = new(SettingSection.Layout, "EnableAutoGrowTimeline", true);
	public static BoolSetting EnableAutoShrinkTimeline { get; } = new(SettingSection.Layout, "EnableAutoShrinkTimeline", true);
	public static BoolSetting EnableDebugUI { get; } = new(SettingSection.Debug, "EnableDebugUI", false);
	public static BoolSetting EnableRealtimeDebugVisualization { get; } = new(SettingSection.Debug, "EnableRealtimeDebugVisualization", false);
	public static BoolSetting EnableFistFilter { get; } = new(SettingSection.Tracking, "EnableFistFilter", false);
	public static BoolSetting EnableAnchorFilter { get; } = new(SettingSection.Tracking, "EnableAnchorFilter", false);
	public static FloatSetting AnchorFilterMinCutoff { get; } = new(SettingSection.Tracking, "AnchorFilterMinCutoff", 0f);
	public static FloatSetting AnchorFilterBeta { get; } = new(SettingSection.Tracking, "AnchorFilterBeta", 1f);
	public static BoolSetting LockFootTwist { get; } = new(SettingSection.Tracking, "LockFootTwist", true);
	public static BoolSetting EnableGreenScreen { get; } = new(SettingSection.Layout, "EnableGreenScreen", false);
	public static BoolSetting EnableGripDebugVisualizations { get; } = new(SettingSection.Runtime, "EnableGripDebugVisualizations", false);
	public static BoolSetting EnableMocapVisualization { get; } = new(SettingSection.Tracking, "EnableMocapVisualization", true);
	public static BoolSetting ExportClipsAsSeparateAnimations { get; } = new(SettingSection.Export, "ExportClipsAsSeparateAnimations", false);
	public static BoolSetting ExportOnlyPoses { get; } = new(SettingSection.Export, "ExportOnlyPoses", false);
	public static BoolSetting ExportStartWithTPose { get; } = new(SettingSection.Export, "ExportStartWithTPose", true);
	public static BoolSetting ExportWithOriginBasedOnFirstFrame { get; } = new(SettingSection.Export, "ExportWithOriginBasedOnFirstFrame", false);
	public static BoolSetting FaceTracking { get; } = new(SettingSection.Tracking, "FaceTracking", false);
	public static BoolSetting FilterFingers { get; } = new(SettingSection.Tracking, "FilterFingers", true);
	public static BoolSetting FilterWrists { get; } = new(SettingSection.Tracking, "FilterWrists", true);
	public static BoolSetting FingerTracking { get; } = new(SettingSection.Tracking, "FingerTracking", false);
	public static BoolSetting DraftTracking { get; } = new(SettingSection.Tracking, "DraftTracking", true);
	public static BoolSetting HarmonyCleanup { get; } = new(SettingSection.Tracking, "HarmonyCleanup", true);
	public static BoolSetting MotionOnly { get; } = new(SettingSection.Tracking, "MotionOnly", false);
	public static FloatSetting FistFilterFactor { get; } = new(SettingSection.Tracking, "FistFilterFactor", 4f);
	public static FloatSetting FistFilterThreshold { get; } = new(SettingSection.Tracking, "FistFilterThreshold", 0.161f);
	public static BoolSetting ForceFeetFlat { get; } = new(SettingSection.Tracking, "ForceFeetFlat", true);
	public static BoolSetting LerpGroundOffset { get; } = new(SettingSection.Tracking, "LerpGroundOffset", false);
	public static BoolSetting ForceVisemesFromAppleBlendShapes { get; } = new(SettingSection.Runtime, "ForceVisemesFromAppleBlendShapes", false);
	public static BoolSetting HasRunCleanOnce { get; } = new(SettingSection.Cleanup, "HasRunCleanOnce", false);
	public static BoolSetting IncludeMeshOnExport { get; } = new(SettingSection.Export, "IncludeMeshOnExport", true);
	public static IntSetting InitialCountdownSeconds { get; } = new(SettingSection.Calibration, "InitialCountdownSeconds", 15);
	public static BoolSetting InterpolatePoses { get; } = new(SettingSection.Pose, "InterpolatePoses", true);
	public static BoolSetting KeyframeReductionOnExport { get; } = new(SettingSection.Export, "KeyframeReductionOnExport", true);
	public static FloatSetting KeyframeReductionThresholdOnExport { get; } = new(SettingSection.Export, "KeyframeReductionThresholdOnExport", 0.0001f);
	public static BoolSetting LipSync { get; } = new(SettingSection.Tracking, "LipSync", false);
	public static BoolSetting LogLoadingBarTime { get; } = new(SettingSection.Runtime, "LogLoadingBarTime", false);
	public static FloatSetting MaxFingerMovementPerSecond { get; } = new(SettingSection.Tracking, "MaxFingerMovementPerSecond", 90f);
	public static FloatSetting MaxWristMovementPerSecond { get; } = new(SettingSection.Tracking, "MaxWristMovementPerSecond", 90f);
	public static FloatSetting MinimumLandmarkVisibilityForHumanBasedCalibration { get; } = new(SettingSection.Calibration, "MinimumLandmarkVisibilityForHumanBasedCalibration", 0.6f);
	public static BoolSetting OnlyUseUpperBodyForPoseBasedCalibration { get; } = new(SettingSection.Calibration, "OnlyUseUpperBodyForPoseBasedCalibration", true);
	public static BoolSetting RememberExtrinsics { get; } = new(SettingSection.Runtime, "RememberExtrinsics", false);
	public static BoolSetting RunFootIKPass { get; } = new(SettingSection.Runtime, "RunFootIKPass", true);
	public static BoolSetting RunFootLockAfterClean { get; } = new(SettingSection.Tracking, "RunFootLockAfterClean", true);
	public static BoolSetting RunSalientPoseAfterClean { get; } = new(SettingSection.Tracking, "RunSalientPoseAfterClean", true);
	public static BoolSetting ShowMocapPositions { get; } = new(SettingSection.Runtime, "ShowMocapPositions", false);
	public static BoolSetting SimulateFaceCapture { get; } = new(SettingSection.Runtime, "SimulateFaceCapture", false);
	public static BoolSetting SmoothBody { get; } = new(SettingSection.Tracking, "SmoothBody", true);
	public static BoolSetting SmoothFingers { get; } = new(SettingSection.Tracking, "SmoothFingers", true);
	public static FloatSetting SmoothFingersBeta { get; } = new(SettingSection.Tracking, "SmoothFingersBeta", 2f);
	public static FloatSetting SmoothFingersDcutoff { get; } = new(SettingSection.Tracking, "SmoothFingersDcutoff", 1f);
	public static FloatSetting SmoothFingersMinCutoff { get; } = new(SettingSection.Tracking, "SmoothFingersMinCutoff", 0.4f);
	public static BoolSetting SmoothWrists { get; } = new(SettingSection.Tracking, "SmoothWrists", true);
	public static FloatSetting SmoothWristsBeta { get; } = new(SettingSection.Tracking, "SmoothWristsBeta", 2f);
	public static FloatSetting SmoothWristsDcutoff { get; } = new(SettingSection.Tracking, "SmoothWristsDcutoff", 1f);
	public static FloatSetting SmoothWristsMinCutoff { get; } = new(SettingSection.Tracking, "SmoothWristsMinCutoff", 0.4f);
	public static BoolSetting TimelineAutoSizeIsRelative { get; } = new(SettingSection.Layout, "TimelineAutoSizeIsRelative", true);
	public static FloatSetting ContextPanelWidth { get; } = new(SettingSection.Layout, "ContextPanelWidth", 480f);
	public static FloatSetting TakePanelSplit { get; } = new(SettingSection.Layout, "TakePanelSplit", 0.5f);
	public static FloatSetting TimelineHeight { get; } = new(SettingSection.Layout, "TimelineHeight", 0f);
	public static FloatSetting TimelinePreviewSplit { get; } = new(SettingSection.Layout, "TimelinePreviewSplit", 0.5f);
	public static BoolSetting TakePlaybackRealTime { get; } = new(SettingSection.Playback, "TakePlaybackRealTime", false);
	public static FloatSetting TimelineTimeScale { get; } = new(SettingSection.Playback, "TimelineTimeScale", 1f);
	public static BoolSetting UseOverlappingAngler { get; } = new(SettingSection.Tracking, "UseOverlappingAngler", true);
	public static BoolSetting VisualizeManus { get; } = new(SettingSection.Runtime, "VisualizeManus", false);
	public static BoolSetting VTuberMode { get; } = new(SettingSection.Layout, "VTuberMode", false);
	public static BoolSetting ShowMeshes { get; } = new(SettingSection.Runtime, "ShowMeshes", false);
	/// <summary>
	/// Saved as the enum's integer value, not its name; see EnumSetting.SerializeEnum.
	/// </summary>
	public static EnumSetting<MocapTools.MocapVersion> CurrentPipeline { get; } = new(SettingSection.Tracking, "CurrentPipeline", MocapTools.MocapVersion.Third);

	/// <summary>
	/// The first access creates the store, which loads the settings file and immediately rewrites
	/// it.
	/// </summary>
	[NotNull]
	private static SettingsStore Store => store ??= new SettingsStore();

	/// <summary>
	/// Replaces the whole set of locked values. Keys missing from values become unlocked and fall
	/// back to their saved or default value. Each key whose locked text changed has its setting
	/// recomputed and its Changed raised. Locked values are not written to the file.
	/// </summary>
	internal static void ApplyLockedValues(System.Collections.Generic.IReadOnlyDictionary<string, string> values)
	{
		Store.ApplyLockedValues(values);
	}

	/// <summary>
	/// Replaces the whole set of applied defaults used when a key has no saved value; as with
	/// locked values, only keys whose text differs are notified, and nothing is saved.
	/// </summary>
	internal static void ApplyDefaultValues(System.Collections.Generic.IReadOnlyDictionary<string, string> values)
	{
		Store.ApplyDefaultValues(values);
	}

	/// <summary>
	/// True once a setting with this key has been constructed, in any section.
	/// </summary>
	internal static bool IsRegistered(string key)
	{
		return Store.IsRegistered(key);
	}

	/// <summary>
	/// Member names are written as section headers and matched back by name on load, and they also
	/// form the PlayerPrefs key used for migration. Renaming a member therefore makes its saved
	/// values load as an unknown section that no setting reads.
	/// </summary>
	public enum SettingSection
	{
		Runtime,
		Legacy,
		Reserved1,
		Layout,
		Reserved2,
		Tracking,
		Export,
		Pose,
		Debug,
		Calibration,
		Playback,
		Reserved3,
		Cleanup,
	}

	/// <summary>
	/// Type-independent view of a setting; Section is the section's enum name as text, the same
	/// text used as its header in the file.
	/// </summary>
	public interface ISetting
	{
		[NotNull]
		string Section { get; }
		[NotNull]
		string Key { get; }
		bool IsDefault { get; }
		bool IsLocked { get; }
		void Reset();
	}

	/// <summary>
	/// Stored as the text of bool.ToString(), "True" or "False"; bool.TryParse accepts either
	/// letter case when reading it back.
	/// </summary>
	public sealed class BoolSetting : ISetting
	{
		/// <summary>
		/// Used whenever the store has no parsable text for the key, including when an applied
		/// default fails to parse.
		/// </summary>
		private readonly bool factoryDefault;

		[NotNull]
		private readonly SettingSection section;
		private readonly string key;
		/// <summary>
		/// Cached parsed value; Value reads only this field, and only Recompute writes it.
		/// </summary>
		private readonly StateCell<bool> refValue = new(false, null, "Value");

		/// <summary>
		/// Registers before recomputing so that a value migrated from PlayerPrefs during Register
		/// is already in the store when the first value is computed.
		/// </summary>
		public BoolSetting(SettingSection section, string key, bool factoryDefault)
		{
			this.section = section;
			this.key = key;
			this.factoryDefault = factoryDefault;
			Store.Register(section, key, OnStoreChanged);
			Recompute();
		}

		/// <summary>
		/// Raised after the cached value is recomputed, whenever the store reports a change to this
		/// key, including changes to locked or default values. It can fire without the value
		/// differing, for example when a lock whose text equals the saved text is removed.
		/// </summary>
		public event System.Action Changed;

		[NotNull]
		public SettingSection Section => section;
		/// <summary>
		/// Exposed through ISetting as Key.
		/// </summary>
		[NotNull]
		public string Key3 => key;
		string ISetting.Section => Section.ToString();
		string ISetting.Key => Key3;
		bool ISetting.IsLocked => IsLocked;
		bool ISetting.IsDefault => IsDefault;
		public bool IsLocked => Store.IsLocked(Key3);
		/// <summary>
		/// True when nothing is saved for the key, or when the cached value equals the effective
		/// default. A saved value identical to the default therefore counts as default, and a
		/// differing locked value still counts as default when nothing is saved.
		/// </summary>
		public bool IsDefault => !Store.HasStoredValue(Key3) || refValue.Value == EffectiveDefault();

		public bool Value
		{
			get => refValue.Value;
			// Writes are ignored while the key is locked. Otherwise the store saves the text and
			// calls back into OnStoreChanged before this setter returns, so the next read sees the
			// new value. Setting the value already saved does nothing and raises no event.
			set
			{
				if (Store.IsLocked(Key3))
					return;
				Store.SetValue(Key3, value.ToString());
			}
		}

		/// <summary>
		/// Removes the saved value so the key falls back to its default; does nothing when the key
		/// is locked or nothing was saved.
		/// </summary>
		public void Reset()
		{
			Store.ResetValue(Key3);
		}

		/// <summary>
		/// Lets the setting be used wherever a bool is expected, reading the cached value.
		/// </summary>
		public static implicit operator bool(BoolSetting setting) => setting.Value;

		/// <summary>
		/// Returns the applied default when it is present and parsable, otherwise the factory
		/// default; the locked value is not considered.
		/// </summary>
		private bool EffectiveDefault()
		{
			string value = Store.GetDefaultValue(Key3);
			if (value != null && bool.TryParse(value, out bool parsed))
				return parsed;
			return factoryDefault;
		}

		/// <summary>
		/// Callback handed to the store. Recompute runs first so that Changed handlers read the new
		/// value.
		/// </summary>
		private void OnStoreChanged()
		{
			Recompute();
			Changed?.Invoke();
		}

		/// <summary>
		/// Parses the text from GetRawValue: locked, then saved, then default. Missing text quietly
		/// yields the factory default. Text that fails to parse, such as "yes", logs a warning and
		/// also yields the factory default, while the bad text stays in the store.
		/// </summary>
		private void Recompute()
		{
			string value = Store.GetRawValue(Key3);
			if (value != null && bool.TryParse(value, out bool result))
			{
				refValue.Value = result;
			}
			else
			{
				if (value != null)
					UnityEngine.Debug.LogWarning($"PersistentSettings: '{Key3}' = '{value}' did not parse; using factory default.");
				refValue.Value = factoryDefault;
			}
		}
	}

	/// <summary>
	/// Works like BoolSetting but stores the enum's numeric value as invariant-culture text.
	/// Renaming enum members keeps saved values valid; renumbering them does not.
	/// </summary>
	public sealed class EnumSetting<T> : ISetting where T : System.Enum
	{
		private readonly T factoryDefault;
		private readonly StateCell<T> refValue = new(default, null, "Value");

		public EnumSetting(SettingSection section, string key, T factoryDefault)
		{
			Section = section;
			Key = key;
			this.factoryDefault = factoryDefault;
			Store.Register(section, key, OnStoreChanged);
			Recompute();
		}

		public event System.Action Changed;

		[NotNull]
		public SettingSection Section { get; }
		[NotNull]
		public string Key { get; }
		string ISetting.Section => Section.ToString();

		public bool IsLocked => Store.IsLocked(Key);
		/// <summary>
		/// Uses EqualityComparer because == is not available on a generic enum type parameter.
		/// </summary>
		public bool IsDefault => !Store.HasStoredValue(Key) || System.Collections.Generic.EqualityComparer<T>.Default.Equals(refValue.Value, EffectiveDefault());

		public T Value
		{
			get => refValue.Value;
			set
			{
				if (Store.IsLocked(Key))
					return;
				Store.SetValue(Key, SerializeEnum(value));
			}
		}

		public void Reset() => Store.ResetValue(Key);

		public static implicit operator T(EnumSetting<T> setting) => setting.Value;

		[Pure]
		private T EffectiveDefault()
		{
			string effective = Store.GetDefaultValue(Key);
			return effective != null && TryDeserializeEnum(effective, out T deserialized) ? deserialized : factoryDefault;
		}

		private void OnStoreChanged()
		{
			Recompute();
			Changed?.Invoke();
		}

		private void Recompute()
		{
			string value = Store.GetRawValue(Key);
			if (value != null && TryDeserializeEnum(value, out T parsed))
			{
				refValue.Value = parsed;
			}
			else
			{
				if (value != null)
					UnityEngine.Debug.LogWarning($"PersistentSettings: '{Key}' = '{value}' did not parse; using factory default.");
				refValue.Value = factoryDefault;
			}
		}

		/// <summary>
		/// Switches on the enum's underlying type. Every signed type and each narrower unsigned
		/// type fits in long, while UInt64 needs ulong to keep values above long.MaxValue. For
		/// example, a member with value 2 is saved as "2".
		/// </summary>
		private static string SerializeEnum(T value)
		{
			switch (value.GetTypeCode())
			{
			case System.TypeCode.Boolean:
			case System.TypeCode.Char:
			case System.TypeCode.SByte:
			case System.TypeCode.Byte:
			case System.TypeCode.Int16:
			case System.TypeCode.UInt16:
			case System.TypeCode.Int32:
			case System.TypeCode.UInt32:
			case System.TypeCode.Int64:
				return System.Convert.ToInt64(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			case System.TypeCode.UInt64:
				return System.Convert.ToUInt64(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			default:
				throw new UnreachableCodeException();
			}
		}

		/// <summary>
		/// Accepts only integer text that names a defined member. A number with no matching member,
		/// including an OR of flag members, is rejected, and Recompute then falls back to the
		/// factory default with a warning. Member names such as "Third" fail the integer parse and
		/// are rejected too.
		/// </summary>
		private static bool TryDeserializeEnum(string value, out T deserialized)
		{
			switch (System.Type.GetTypeCode(typeof(T)))
			{
			case System.TypeCode.Boolean:
			case System.TypeCode.Char:
			case System.TypeCode.SByte:
			case System.TypeCode.Byte:
			case System.TypeCode.Int16:
			case System.TypeCode.UInt16:
			case System.TypeCode.Int32:
			case System.TypeCode.UInt32:
			case System.TypeCode.Int64:
			{
				if (long.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long asLong) && System.Enum.IsDefined(typeof(T), (T)System.Enum.ToObject(typeof(T), asLong)))
				{
					deserialized = (T)System.Enum.ToObject(typeof(T), asLong);
					return true;
				}

				break;
			}
			case System.TypeCode.UInt64:
			{
				if (ulong.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out ulong asUlong) && System.Enum.IsDefined(typeof(T), (T)System.Enum.ToObject(typeof(T), asUlong)))
				{
					deserialized = (T)System.Enum.ToObject(typeof(T), asUlong);
					return true;
				}

				break;
			}
			default:
				throw new UnreachableCodeException();
			}

			// Reached only after a failed parse or an undefined value; callers ignore the out
			// value when false is returned.
			deserialized = default;
			return false;
		}
	}

	/// <summary>
	/// Stored and parsed with the invariant culture, so "0.3" reads the same on machines whose
	/// locale uses a decimal comma.
	/// </summary>
	public sealed class FloatSetting : ISetting
	{
		private readonly float factoryDefault;

		[NotNull]
		private readonly SettingSection section;
		private readonly string key;
		private readonly StateCell<float> refValue = new(0f, null, "Value");

		public FloatSetting(SettingSection section, string key, float factoryDefault)
		{
			this.section = section;
			this.key = key;
			this.factoryDefault = factoryDefault;
			Store.Register(section, key, OnStoreChanged);
			Recompute();
		}

		public event System.Action Changed;

		[NotNull]
		public SettingSection Section => section;
		[NotNull]
		public string Key => key;
		string ISetting.Section => Section.ToString();
		string ISetting.Key => Key;
		bool ISetting.IsLocked => IsLocked;
		bool ISetting.IsDefault => IsDefault;
		public bool IsLocked => Store.IsLocked(Key);
		/// <summary>
		/// Uses exact float equality: a saved value counts as default only if it parses to the very
		/// same float as the effective default.
		/// </summary>
		public bool IsDefault => !Store.HasStoredValue(Key) || refValue.Value == EffectiveDefault();

		public float Value
		{
			get => refValue.Value;
			set
			{
				if (Store.IsLocked(Key))
					return;
				Store.SetValue(Key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		public void Reset()
		{
			Store.ResetValue(Key);
		}

		public static implicit operator float(FloatSetting setting) => setting.Value;

		[Pure]
		private static bool TryParseFloat(string text, out float result)
		{
			// NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point
			// and an exponent, but no thousands separators, so "1e-4" parses while "1,000" fails.
			return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
		}

		private float EffectiveDefault()
		{
			string value = Store.GetDefaultValue(Key);
			if (value != null && TryParseFloat(value, out float parsed))
				return parsed;
			return factoryDefault;
		}

		private void OnStoreChanged()
		{
			Recompute();
			Changed?.Invoke();
		}

		private void Recompute()
		{
			string value = Store.GetRawValue(Key);
			if (value != null && TryParseFloat(value, out float result))
			{
				refValue.Value = result;
			}
			else
			{
				if (value != null)
					UnityEngine.Debug.LogWarning($"PersistentSettings: '{Key}' = '{value}' did not parse; using factory default.");
				refValue.Value = factoryDefault;
			}
		}
	}

	/// <summary>
	/// Same pattern as FloatSetting, using invariant-culture integer text.
	/// </summary>
	public sealed class IntSetting : ISetting
	{
		private readonly int factoryDefault;

		[NotNull]
		private readonly SettingSection section;
		private readonly string key;
		private readonly StateCell<int> refValue = new(0, null, "Value");

		public IntSetting(SettingSection section, string key, int factoryDefault)
		{
			this.section = section;
			this.key = key;
			this.factoryDefault = factoryDefault;
			Store.Register(section, key, OnStoreChanged);
			Recompute();
		}

		public event System.Action Changed;

		[NotNull]
		public SettingSection Section => section;
		[NotNull]
		public string Key => key;
		string ISetting.Section => Section.ToString();
		string ISetting.Key => Key;
		bool ISetting.IsLocked => IsLocked;
		bool ISetting.IsDefault => IsDefault;
		public bool IsLocked => Store.IsLocked(Key);
		public bool IsDefault => !Store.HasStoredValue(Key) || refValue.Value == EffectiveDefault();

		public int Value
		{
			get => refValue.Value;
			set
			{
				if (Store.IsLocked(Key))
					return;
				Store.SetValue(Key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		public void Reset()
		{
			Store.ResetValue(Key);
		}

		public static implicit operator int(IntSetting setting) => setting.Value;

		[Pure]
		private static bool TryParseInt([NotNull] string text, out int result)
		{
			// NumberStyles.Integer allows only whitespace, a leading sign and digits, so "3.0"
			// fails and Recompute falls back to the factory default with a warning.
			return int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result);
		}

		private int EffectiveDefault()
		{
			string value = Store.GetDefaultValue(Key);
			if (value != null && TryParseInt(value, out int parsed))
				return parsed;
			return factoryDefault;
		}

		private void OnStoreChanged()
		{
			Recompute();
			Changed?.Invoke();
		}

		private void Recompute()
		{
			string value = Store.GetRawValue(Key);
			if (value != null && TryParseInt(value, out int result))
			{
				refValue.Value = result;
			}
			else
			{
				if (value != null)
					UnityEngine.Debug.LogWarning($"PersistentSettings: '{Key}' = '{value}' did not parse; using factory default.");
				refValue.Value = factoryDefault;
			}
		}
	}

	/// <summary>
	/// Owns all settings text. Saved values live per section. File sections that match no
	/// SettingSection are kept in foreignSections. Locked and default values are held separately
	/// and are never saved. sectionsByKey and changeCallbacks are filled by Register and decide
	/// where a key's saved value lives and which callback runs.
	/// </summary>
	internal sealed class SettingsStore
	{
		private readonly System.Collections.Generic.Dictionary<SettingSection, System.Collections.Generic.Dictionary<string, string>> valuesBySection = new();
		/// <summary>
		/// Filled only by Load; no setting reads these, and Save writes them back so unknown
		/// sections survive a rewrite.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> foreignSections = new();
		private readonly System.Collections.Generic.Dictionary<string, string> lockedValues = new();
		private readonly System.Collections.Generic.Dictionary<string, string> defaultValues = new();
		private readonly System.Collections.Generic.Dictionary<string, SettingSection> sectionsByKey = new();
		private readonly System.Collections.Generic.Dictionary<string, System.Action> changeCallbacks = new();

		[NotNull]
		private static readonly string SettingsFilePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Settings.ini");
		[NotNull]
		private static readonly string LegacySettingsFilePath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Settings.txt");

		/// <summary>
		/// Creates an empty dictionary for every SettingSection before loading, so Load, Register
		/// and Save can index any section without checks. The immediate Save writes Settings.ini,
		/// which also moves content read from the legacy path into the new file.
		/// </summary>
		public SettingsStore()
		{
			foreach (SettingSection section in System.Enum.GetValues(typeof(SettingSection)))
				valuesBySection[section] = new();

			Load();
			Save();
		}

		/// <summary>
		/// Records the key's section and callback, replacing any earlier registration of the same
		/// key. Only the registered section is searched, so a value saved under another header is
		/// not found. If the file held no value, a PlayerPrefs entry named "Section/Key", such as
		/// "Layout/CameraFOV", is copied in and the file is saved; the PlayerPrefs entry itself
		/// stays in place.
		/// </summary>
		public void Register([NotNull] SettingSection section, string key, System.Action onChanged)
		{
			sectionsByKey[key] = section;
			changeCallbacks[key] = onChanged;
			if (!valuesBySection[section].ContainsKey(key) && TryGetLegacyValue(section.ToString(), key, out string value))
			{
				valuesBySection[section][key] = value;
				Save();
			}
		}

		[Pure]
		public bool IsRegistered(string key)
		{
			return sectionsByKey.ContainsKey(key);
		}

		[Pure]
		public string? GetRawValue(string key)
		{
			if (lockedValues.TryGetValue(key, out string locked))
				return locked;
			if (sectionsByKey.TryGetValue(key, out SettingSection section) && valuesBySection[section].TryGetValue(key, out string stored))
				return stored;
			if (defaultValues.TryGetValue(key, out string defaultValue))
				return defaultValue;
			return null;
		}

		[Pure]
		public string? GetDefaultValue(string key)
		{
			if (defaultValues.TryGetValue(key, out string defaultValue))
				return defaultValue;
			return null;
		}

		[Pure]
		public bool HasStoredValue(string key)
		{
			return sectionsByKey.TryGetValue(key, out SettingSection section) && valuesBySection[section].ContainsKey(key);
		}

		[Pure]
		public bool IsLocked(string key)
		{
			return lockedValues.ContainsKey(key);
		}

		/// <summary>
		/// Ignores locked keys, unregistered keys and text equal to what is already saved; in those
		/// cases there is no file write and no notification. Otherwise the new text is stored, the
		/// whole file is rewritten, and only then is the key's callback run.
		/// </summary>
		public void SetValue(string key, string value)
		{
			if (lockedValues.ContainsKey(key))
				return;
			if (!sectionsByKey.TryGetValue(key, out SettingSection section))
				return;
			if (valuesBySection[section].TryGetValue(key, out string current) && current == value)
				return;

			OnValueChanging(key, value);

			valuesBySection[section][key] = value;
			Save();
			NotifyChanged(key);
		}

		/// <summary>
		/// When nothing was removed there is no save and no notification; after a removal, the
		/// recompute resolves the key to its default.
		/// </summary>
		public void ResetValue(string key)
		{
			if (lockedValues.ContainsKey(key))
				return;
			if (!sectionsByKey.TryGetValue(key, out SettingSection section))
				return;
			if (!valuesBySection[section].Remove(key))
				return;
			Save();
			NotifyChanged(key);
		}

		public void ApplyLockedValues([NotNull] System.Collections.Generic.IReadOnlyDictionary<string, string> values)
		{
			ReplaceValues(lockedValues, values);
		}

		public void ApplyDefaultValues(System.Collections.Generic.IReadOnlyDictionary<string, string> values)
		{
			ReplaceValues(defaultValues, values);
		}

		/// <summary>
		/// Makes target equal to source in two passes and collects each key that was removed, added
		/// or given new text. Notifications run only after both passes, so callbacks see the final
		/// state. For example, target {A=1, B=2} with source {B=3, C=4} removes A, changes B, adds
		/// C, then notifies A, B and C; an unchanged key is not notified.
		/// </summary>
		private void ReplaceValues([NotNull] System.Collections.Generic.Dictionary<string, string> target, [NotNull] System.Collections.Generic.IReadOnlyDictionary<string, string> source)
		{
			var alteredLocators = new System.Collections.Generic.HashSet<string>();
			// Copies the keys to a list first, because target is modified inside the loop and
			// enumerating it directly would fail.
			foreach (string key in System.Linq.Enumerable.ToList(target.Keys))
			{
				if (!source.ContainsKey(key))
				{
					target.Remove(key);
					alteredLocators.Add(key);
				}
			}

			foreach ((string key, string value) in source)
			{
				if (!target.TryGetValue(key, out string? existing) || existing != value)
				{
					target[key] = value;
					alteredLocators.Add(key);
				}
			}

			foreach (string key in alteredLocators)
				NotifyChanged(key);
		}

		/// <summary>
		/// Runs the callback registered for key, if there is one; keys with no registered setting
		/// are ignored.
		/// </summary>
		private void NotifyChanged(string key)
		{
			if (changeCallbacks.TryGetValue(key, out System.Action? callback) && callback != null!)
				callback();
		}

		private static void OnValueChanging([NotNull] string key, [NotNull] string value)
		{
		}

		/// <summary>
		/// Looks up the combined "section/key" PlayerPrefs entry; only Register uses it, to migrate
		/// older values.
		/// </summary>
		[Pure]
		private static bool TryGetLegacyValue([NotNull] string section, string key, out string? value)
		{
			string prefsKey = $"{section}/{key}";
			if (UnityEngine.PlayerPrefs.HasKey(prefsKey))
			{
				value = UnityEngine.PlayerPrefs.GetString(prefsKey);
				return true;
			}

			value = null;
			return false;
		}

		/// <summary>
		/// Reads Settings.ini, or Settings.txt when Settings.ini is missing, or nothing when both
		/// are missing; other I/O errors propagate. Once Settings.ini opens, the legacy file is
		/// deleted, and any error doing so is ignored.
		/// </summary>
		private void Load()
		{
			System.IO.Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
			SettingSection? section = null;
			string? factoryDefaultSectionName = null;
			System.Collections.Generic.IEnumerable<string> lines;
			try
			{
				lines = System.IO.File.ReadLines(SettingsFilePath, System.Text.Encoding.UTF8);
				try
				{
					System.IO.File.Delete(LegacySettingsFilePath);
				}
				catch (System.Exception)
				{
					// ignored
				}
			}
			catch (System.IO.FileNotFoundException)
			{
				try
				{
					lines = System.IO.File.ReadLines(LegacySettingsFilePath, System.Text.Encoding.UTF8);
				}
				catch (System.IO.FileNotFoundException)
				{
					lines = System.Array.Empty<string>();
				}
			}

			// Parses line by line. A line starting with '[' and containing ']' switches section,
			// taking the text up to the first ']', so "[Tracking] note" selects Tracking. Other
			// lines split at the first '=' into a trimmed key and value, so "Key = a=b" stores
			// "a=b". Lines without '=' and key lines before any header are dropped; a later
			// duplicate key overwrites an earlier one.
			foreach (string line in lines)
			{
				int textEnd = line.IndexOf(']');
				if (line.StartsWith('[') && textEnd != -1)
				{
					string sectionName = line.Substring(1, textEnd - 1);
					// The name must match a SettingSection member in exact letter case. Any other
					// header becomes a foreign section, and the lines under it are collected
					// there.
					if (System.Enum.TryParse(sectionName, out SettingSection sectionId))
					{
						section = sectionId;
						factoryDefaultSectionName = null;
					}
					else
					{
						section = null;
						factoryDefaultSectionName = sectionName;

						if (!foreignSections.ContainsKey(sectionName))
							foreignSections[sectionName] = new();
					}
				}
				else
				{
					int keyValueSeparatorIndex = line.IndexOf('=');
					if (keyValueSeparatorIndex != -1)
					{
						string key = line.Substring(0, keyValueSeparatorIndex).Trim();
						string value = line[(keyValueSeparatorIndex + 1) ..].Trim();
						if (section != null)
						{
							var sectionDictionary = valuesBySection[section.Value];
							sectionDictionary[key] = value;
						}

						if (factoryDefaultSectionName != null)
						{
							var sectionDictionary = foreignSections[factoryDefaultSectionName];
							sectionDictionary[key] = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rewrites the whole file on each call. Each SettingSection header is written even when
		/// empty, followed by its key=value lines, then each foreign section. Values are written as
		/// they are, one per line, which is why StringSetting escapes newlines before storing.
		/// </summary>
		private void Save()
		{
			System.IO.Directory.CreateDirectory(Paths.PersistentDataPath);

			// OpenOrCreate does not truncate by itself, so SetLength(0) clears the old contents
			// before a possibly shorter file is written.
			using var fs = new System.IO.FileStream(SettingsFilePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
			fs.SetLength(0);
			using var sw = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8);
			foreach (SettingSection sectionName in valuesBySection.Keys)
			{
				sw.Write($"[{sectionName}]\n");

				foreach (string locatorKey in valuesBySection[sectionName].Keys)
					sw.Write($"{locatorKey}={valuesBySection[sectionName][locatorKey]}\n");
			}

			foreach (string sectionName in foreignSections.Keys)
			{
				sw.Write("[" + sectionName + "]\n");

				foreach (string locatorKey in foreignSections[sectionName].Keys)
					sw.Write(locatorKey + "=" + foreignSections[sectionName][locatorKey] + "\n");
			}
		}
	}

	/// <summary>
	/// Stores its text quoted and escaped, so Load's trimming cannot strip leading or trailing
	/// spaces and an embedded newline cannot split the value across lines.
	/// </summary>
	public sealed class StringSetting : ISetting
	{
		private readonly string factoryDefault;

		[NotNull]
		private readonly SettingSection section;
		private readonly string key;
		private readonly StateCell<string> refValue = new(null, null, "Value");

		public StringSetting(SettingSection section, string key, string factoryDefault)
		{
			this.section = section;
			this.key = key;
			this.factoryDefault = factoryDefault;
			Store.Register(section, key, OnStoreChanged);
			Recompute();
		}

		public event System.Action Changed;

		[NotNull]
		public SettingSection Section => section;
		[NotNull]
		public string Key => key;
		string ISetting.Section => Section.ToString();
		string ISetting.Key => Key;
		bool ISetting.IsLocked => IsLocked;
		bool ISetting.IsDefault => IsDefault;
		public bool IsLocked => Store.IsLocked(Key);
		public bool IsDefault => !Store.HasStoredValue(Key) || refValue.Value == EffectiveDefault();

		public string Value
		{
			get => refValue.Value;
			set
			{
				if (Store.IsLocked(Key))
					return;
				Store.SetValue(Key, Quote(value));
			}
		}

		public void Reset()
		{
			Store.ResetValue(Key);
		}

		public static implicit operator string(StringSetting setting) => setting.Value;

		[Pure]
		private string EffectiveDefault()
		{
			string value = Store.GetDefaultValue(Key);
			return value != null && TryUnquote(value, out string? deserialized)
				? deserialized
				: factoryDefault;
		}

		private void OnStoreChanged()
		{
			Recompute();
			Changed?.Invoke();
		}

		private void Recompute()
		{
			string value = Store.GetRawValue(Key);
			if (value != null && TryUnquote(value, out string result))
			{
				refValue.Value = result;
			}
			else
			{
				if (value != null)
					UnityEngine.Debug.LogWarning($"PersistentSettings: '{Key}' = '{value}' did not parse; using factory default.");
				refValue.Value = factoryDefault;
			}
		}

		/// <summary>
		/// Backslashes are doubled first, so the backslashes added for newlines and quotes are not
		/// doubled again. For example, a"b becomes a\"b inside surrounding quotes, and a line break
		/// becomes the two characters \n.
		/// </summary>
		[Pure]
		private static string Quote([NotNull] string text)
		{
			return $"\"{text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"")}\"";
		}

		/// <summary>
		/// Returns the character at index and advances past it, or returns false once index reaches
		/// the end of text.
		/// </summary>
		private static bool TryReadChar(ref int index, string text, out char character)
		{
			if (index <= text.Length - 1)
			{
				character = text[index++];
				return true;
			}

			character = default;
			return false;
		}

		/// <summary>
		/// Inverse of Quote. The text must start with a quote; characters are copied until the
		/// first unescaped quote, and anything after it is ignored, so "ab"xy yields ab. The
		/// escapes \\, \" and \n are decoded, while any other escape such as \t is kept as two
		/// characters. Text without a closing quote fails with an empty result.
		/// </summary>
		[Pure]
		private static bool TryUnquote([NotNull] string text, [NotNull] out string? result)
		{
			var builder = new StringBuilder();
			int index = 0;
			if (TryReadChar(ref index, text, out char character) && character == '"')
			{
				while (TryReadChar(ref index, text, out character))
				{
					switch (character)
					{
						case '"':
							result = builder.ToString();
							return true;
						case '\\':
						{
							if (TryReadChar(ref index, text, out character))
							{
								switch (character)
								{
									case '\\':
										builder.Append('\\');
										break;
									case '"':
										builder.Append('"');
										break;
									case 'n':
										builder.Append('\n');
										break;
									default:
										builder.Append('\\');
										builder.Append(character);
										break;
								}
							}

							// A backslash at the very end reads nothing further; the outer loop
							// then ends without a closing quote, and the parse fails.
							break;
						}
						default:
							builder.Append(character);
							break;
					}
				}
			}

			result = "";
			return false;
		}
	}
}
