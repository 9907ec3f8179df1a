using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex {
    /// <summary>
    /// Same as the regular dropdown, but adds `flags = true` to enable bitmask selection.
    /// </summary>
    public sealed class FlagsPropertyAttribute : PropertyAttribute {
        /// <summary>
        /// When true, the dropdown allows picking several enum values as a bitmask; false keeps
        /// single selection.
        /// </summary>
        public bool Flags;
        public FlagsPropertyAttribute(bool flags = false) => this.Flags = flags;
    }

    /// <summary>Like UnreachableException, but an exception instead of an error.</summary>
    [SuppressMessage("ReSharper", "IntroduceOptionalParameters.Global")]
    public sealed class UnreachableCodeException : Exception {
        /// <summary>
        /// Parameterless form supplies a fixed default message, so a throw site needs no text of
        /// its own.
        /// </summary>
        public UnreachableCodeException() : base("The program executed an instruction that was thought to be unreachable.") { }
        public UnreachableCodeException([CanBeNull] string message) : base(message) { }
        public UnreachableCodeException([CanBeNull] string message, [CanBeNull] Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Marks a method with the step it is available at and the level used for prefabs.</summary>
    [AttributeUsage(AttributeTargets.Method), MeansImplicitUse]
    public sealed class AvailabilityAttribute : Attribute {
        readonly StepKind _availability;
        readonly LogLevel _prefabAvailability;

        /// <summary>
        /// Explicit parameterless constructor keeps the same defaults as the optional-parameter
        /// overload below, Step0 and Warning.
        /// </summary>
        public AvailabilityAttribute() {
            _availability = StepKind.Step0;
            _prefabAvailability = LogLevel.Warning;
        }

        /// <summary>
        /// Both constructors must keep matching defaults, or an attribute without arguments would
        /// behave differently from one with named defaults.
        /// </summary>
        public AvailabilityAttribute(StepKind availability = StepKind.Step0, LogLevel prefabAvailability = LogLevel.Warning) {
            _availability = availability;
            _prefabAvailability = prefabAvailability;
        }

        public StepKind Availability => _availability;
        public LogLevel PrefabAvailability => _prefabAvailability;
    }

    /// <summary>Marks a field or property with the step it is editable at, its access, and the level used for prefabs.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class EditAvailabilityAttribute : Attribute {
        readonly StepKind _availability;
        readonly LogLevel _prefabAvailability;
        readonly DetectionMode _access;

        /// <summary>
        /// Defaults here match those of both overloads below: Enabled access, Step0, Warning.
        /// </summary>
        public EditAvailabilityAttribute() {
            _access = DetectionMode.Enabled;
            _availability = StepKind.Step0;
            _prefabAvailability = LogLevel.Warning;
        }

        /// <summary>
        /// Takes the step first; the overload below takes access first, so either may be given
        /// positionally.
        /// </summary>
        public EditAvailabilityAttribute(StepKind availability = StepKind.Step0, DetectionMode writable = DetectionMode.Enabled, LogLevel prefabAvailability = LogLevel.Warning) {
            _access = writable;
            _availability = availability;
            _prefabAvailability = prefabAvailability;
        }

        /// <summary>
        /// Same fields as the overload above with the first two parameters swapped; both assign
        /// identically.
        /// </summary>
        public EditAvailabilityAttribute(DetectionMode writable = DetectionMode.Enabled, StepKind availability = StepKind.Step0, LogLevel prefabAvailability = LogLevel.Warning) {
            _access = writable;
            _availability = availability;
            _prefabAvailability = prefabAvailability;
        }

        public StepKind Availability => _availability;
        public LogLevel PrefabAvailability => _prefabAvailability;
        public DetectionMode Access => _access;
    }
}
