/*
 * Holds which parts of a take are recorded: a face flag, an audio flag and one flag per human
 * bone, exposed to pose code through IPoseFrame. It converts to and from the serialized recording
 * settings and can copy itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brilemex
{
    public sealed class RecordingFlags : IPoseFrame
    {
        /// <summary>
        /// Shared instance with face, audio and all bones enabled.
        /// </summary>
        public static IPoseFrame Default { get; } = new RecordingFlags(true);

        public FixedList<bool> HumanBoneFlags => humanBones;

        public bool Audio
        {
            get => audio.Value;
            set => audio.Value = value;
        }

        public bool Face
        {
            get => face.Value;
            set => face.Value = value;
        }

        IReadOnlyList<bool> IPoseFrame.HumanBones => HumanBoneFlags;

        public static RecordingFlags FromSettings(Serialization.RecordingSettings settings)
        {
            return new RecordingFlags(settings.Facial, settings.Audio, settings.HumanBones);
        }

        public RecordingFlags(bool all)
            : this(all, all, all)
        {
        }

        private readonly StateCell<bool> audio = new StateCell<bool>(false, null, "Audio");
        private readonly StateCell<bool> face = new StateCell<bool>(false, null, "Face");

        /// <summary>
        /// The initializer gives 55 bone flags, but the private constructors replace this list, so
        /// a settings array of another length sets the count.
        /// </summary>
        private readonly FixedList<bool> humanBones = new FixedList<bool>(55);

        public RecordingFlags(bool face, bool audio, bool humanBonesValue)
        {
            Face = face;
            Audio = audio;
            // Every bone gets the same value, so with true all 55 bones are recorded.
            for (int i = 0; i < HumanBoneFlags.Count; i++)
            {
                HumanBoneFlags[i] = humanBonesValue;
            }
        }

        private RecordingFlags(bool face, bool audio, bool[] humanBones)
        {
            Face = face;
            Audio = audio;
            this.humanBones = new FixedList<bool>(humanBones);
        }

        private RecordingFlags(bool face, bool audio, FixedList<bool> humanBones)
        {
            Face = face;
            Audio = audio;
            this.humanBones = new FixedList<bool>(humanBones);
        }

        /// <summary>
        /// Builds the copy from the current flag values through the FixedList overload.
        /// </summary>
        public RecordingFlags DeepCopy() => new RecordingFlags(Face, Audio, new FixedList<bool>(HumanBoneFlags));

        public Serialization.RecordingSettings ToSettings() => new Serialization.RecordingSettings
        {
            Facial = Face,
            Audio = Audio,
            HumanBones = HumanBoneFlags.ToArray()
        };
    }
}
