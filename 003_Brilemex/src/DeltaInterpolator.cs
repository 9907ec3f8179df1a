using System.IO;
using System.Text;
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;
using Brilemex;

namespace Brilemex
{
    /// <summary>
    /// Interface between the Brilemex system and the MantisV2 deltaInterpolator. 
    /// <para>
    /// Allows the user to generate interpolated poses and to speed them up.
    /// </para>
    /// </summary>
    public sealed class DeltaInterpolator : MonoBehaviour
    {
        /// <summary>
        /// The animator of the puppet. This is not the original animator of the user's character, 
        /// but a copy created to facilitate easy computation of the human local and global bone 
        /// positions and rotations, as well as updating the character's bones.
        /// </summary>
        [SerializeField] private Animator characterAnimator;

        /// <summary>
        /// The reader of the standard output of the MantisV2 subprocess used for computing 
        /// interpolated poses. This is necessary for all communication between the Brilemex 
        /// process and the MantisV2 subprocess.
        /// <para><see cref="ChildProcess"/></para>
        /// </summary>
        BinaryReader outputReader;

        /// <summary>
        /// The MantisV2 subprocess used for computing interpolated poses.
        /// </summary>
        private ChildProcess process;

        /// <summary>
        /// The file path to the csv file used for storing frame data. The deltaInterpolator
        /// uses this to communicate between the main Brilemex app, and the subprocess.
        /// </summary>
        readonly string framesCsvPath = System.IO.Path.Combine(new[] {
    Application.streamingAssetsPath,
    "deltaInterpolator",
    "datasets",
    "custom_dataset",
    "custom",
    "frames_from_unity.csv"
});

        /// <summary>
        /// The names of the bones of the deltaInterpolator. Used for reading and writing csv files.
        /// </summary>
        readonly string[] csvBoneNames = new[] {
    "Hips",
    "Spine",
    "Spine1",
    "Spine2",
    "Neck",
    "Head",
    "HeadEnd",
    "LeftShoulder",
    "LeftArm",
    "LeftForeArm",
    "LeftHand",
    "LeftHandEnd",
    "RightShoulder",
    "RightArm",
    "RightForeArm",
    "RightHand",
    "RightHandEnd",
    "LeftUpLeg",
    "LeftLeg",
    "LeftFoot",
    "LeftToe",
    "LeftToeEnd",
    "RightUpLeg",
    "RightLeg",
    "RightFoot",
    "RightToe",
    "RightToeEnd"
};

        /// <summary>
        /// One of two bone name sets used by the Deltainterpolator, which determines the order of the elements of the computed poses.
        /// </summary>
        readonly string[] outputBoneNames = new[] {
    "Hips",
    "LeftUpLeg",
    "LeftLeg",
    "LeftFoot",
    "LeftToe",
    "RightUpLeg",
    "RightLeg",
    "RightFoot",
    "RightToe",
    "Spine",
    "Spine1",
    "Spine2",
    "LeftShoulder",
    "LeftArm",
    "LeftForeArm",
    "LeftHand",
    "Neck",
    "Head",
    "RightShoulder",
    "RightArm",
    "RightForeArm",
    "RightHand"
};
        /// <summary>
        /// The file path to the JSON file containing skeleton data used by deltaInterpolator
        /// </summary>
        readonly string skeletonDataPath = System.IO.Path.Combine(
          Application.streamingAssetsPath,
          "deltaInterpolator",
          "skeleton_data.json");

        /// <summary>
        /// The number of poses to compute with the DeltaInterpolator.
        /// </summary>
        int posesToCompute = 1;
        /// <summary>
        /// A class storing information of a single frame: a map of all bone names to their positions and rotations, a recorded interpolation value, and the frame index of that pose in the original animation clip.
        /// </summary>
        public sealed class PoseFrame
        {
            /// <summary>
            /// The frame index of that pose in the original animation clip.
            /// </summary>
            public int FrameIndex;
            /// <summary>
            /// Map of all bone names to their positions and rotations.
            /// </summary>
            public Dictionary<string, BoneTransform> Bones;
            /// <summary>
            /// A determined interpolation value. At the moment this represents what the DeltaInterpolator's timestamp is for that interpolated pose.
            /// </summary>
            public float Timestamp;
            /// <summary>
            /// Bones is created here so that CapturePose and ReadPoses can add to it straight away.
            /// </summary>
            public PoseFrame()
            {
                // Instantiate dict on object creation    
                Bones = new Dictionary<string, BoneTransform>();
            }
        }

        /// <summary>
        /// A class combining a Vector3 location with a quaternion rotation.
        /// </summary>
        public sealed class BoneTransform
        {
            public Vector3 Position;
            public Quaternion Rotation;
        }

        /// <summary>
        /// A copy of the animator containing all ground truth animation data.
        /// <para>
        /// This is not the original animator of the user's character, 
        /// but a copy created to facilitate easy computation of the human local and global bone 
        /// positions and rotations, as well as updating the character's bones.
        /// </para>
        /// </summary>
        public Animator CharacterAnimator
        {
            get
            {
                return characterAnimator;
            }
            private set
            {
                characterAnimator = value;
            }
        }

        /// <summary>
        /// The buffer holding the past, future and computed pose frames.
        /// </summary>
        public PoseBuffer Buffer { get; set; }

        /// <summary>
        /// A container for the positions and rotations of the DeltaInterpolator puppet. Holds the past and future ground-truth frames
        /// and the poses computed by the subprocess.
        /// </summary>
        public sealed class PoseBuffer
        {
            /// <summary>
            /// A list of pose frames. Holds future ground truth poses.
            /// </summary>
            public List<PoseFrame> FutureFrames;
            /// <summary>
            /// A list of pose frames. Holds the interpolated poses computed by the subprocess.
            /// </summary>
            public List<PoseFrame> ComputedFrames;
            /// <summary>
            /// A list of pose frames. Holds past ground truth poses.
            /// </summary>
            public List<PoseFrame> PastFrames;

            /// <summary>
            /// Default constructor
            /// </summary>
            public PoseBuffer()
            {
                PastFrames = new List<PoseFrame>();
                ComputedFrames = new List<PoseFrame>();
                FutureFrames = new List<PoseFrame>();
            }

            /// <summary>
            /// Clears all lists of past, computed and future frames.
            /// </summary>
            public void Clear()
            {
                PastFrames.Clear();
                ComputedFrames.Clear();
                FutureFrames.Clear();
            }
        }
        /// <summary>
        /// A HumanPoseHandler for the DeltaInterpolator's rendered puppet.
        /// </summary>
        public HumanPoseHandler PoseHandler { get; private set; }

        /// <summary>
        /// Initializes a new Interpolator object and assigns a rendering puppet to it.
        /// </summary>
        /// <returns>A new interpolator object, with the puppet animator at <see cref="CharacterAnimator"/>.</returns>
        public static DeltaInterpolator Create()
        {
            // The prefab must contain an Animator and "boneGeo" and "jointGeo" children; otherwise
            // the lines below throw on a null reference.
            DeltaInterpolator q = (Instantiate(Resources.Load("puppet/Biped_Puppet_LaFan2_Tweaks")) as GameObject).AddComponent<DeltaInterpolator>();
            // Offsets are applied before the HumanPoseHandler is built so the handler sees the
            // adjusted skeleton.
            q.ApplySkeletonOffsets();
            q.CharacterAnimator = q.gameObject.GetComponent<Animator>();
            q.PoseHandler = new HumanPoseHandler(q.CharacterAnimator.avatar, q.CharacterAnimator.transform);
            q.Buffer = new PoseBuffer();

            // Disable the default rendered bone geometry of the DeltaInterpolator puppet.
            q.transform.Find("boneGeo").gameObject.SetActive(false);
            q.transform.Find("jointGeo").gameObject.SetActive(false);

            return q;
        }
        /// <summary>
        /// Before interpolated poses are computed by the deltaInterpolator, the overall structure of the deltaInterpolator's skeleton needs to match the overall structure of the user's rig's skeleton.
        /// <para>
        /// This method takes care of that.
        /// </para>
        /// </summary>
        public void BuildJointObjects()
        {
            // The previous skeleton is removed first so rebuilding does not leave a second "Hips"
            // tree that the name searches could find.
            DestroySkeleton();

            JsonElement q = JsonDocument
                                .Parse(
                                    System.IO.File.ReadAllText(skeletonDataPath))
                                .RootElement
                                .GetProperty("joints");

            // The hips are placed at the origin under the "Hero" object, which must exist in the
            // scene, and every other joint is created under a parent looked up by name on this
            // puppet.
            CreateJoint("Hips", GameObject.Find("Hero").name, new Vector3(0, 0, 0));
            TransformExtensions.FindChildRecursive(transform, "Hips").gameObject.AddComponent<SkeletonVisualization>();
            // Joints are created in file order, so each proximal joint must appear in the array
            // before its distal joints; otherwise the parent lookup finds nothing and the joint is
            // left at the scene root.
            foreach (JsonElement property in q.EnumerateArray())
            {
                string distal = property.GetProperty("distal").GetString();
                JsonElement jsonElement = property.GetProperty("localOffset");
                string proximal = property.GetProperty("proximal").GetString();
                Vector3 translation = new Vector3(
                    jsonElement.GetProperty("x").GetSingle(),
                    jsonElement.GetProperty("y").GetSingle(),
                    jsonElement.GetProperty("z").GetSingle()
                );
                // Any joint whose name contains "End" is skipped, so end joints from the file
                // never get a game object.
                if (!distal.Contains("End"))
                    CreateJoint(distal, proximal, translation);
            }
        }
        /// <summary>
        /// Writes the past frames, padded with copies of the first past frame, followed by the future frames to the csv file read by the deltaInterpolator.
        /// </summary>
        /// <param name="paddingCount">
        /// The number of times the first past frame is repeated between the past and the future frames.
        /// </param>
        /// <param name="convertCoordinates">
        /// Passed on to the csv serialization; if set to <b>true</b> (default value), bone positions are converted to the deltaInterpolator's coordinate system.
        /// </param>
        public void SaveFramesToCsv(int paddingCount, bool convertCoordinates = true)
        {
            // Row order is past frames, then padding, then future frames; the subprocess reads the
            // file by row position, so this order must be kept.
            var q = new List<PoseFrame>();

            foreach (var i in Buffer.PastFrames)
            {
                q.Add(i);
            }
            // Padding repeats PastFrames[0], so a call with paddingCount above zero and no past
            // frames throws ArgumentOutOfRangeException; with zero padding an empty past list is
            // allowed.
            for (int i = 0; i < paddingCount; i++)
            {
                q.Add(Buffer.PastFrames[0]);
            }
            foreach (var i in Buffer.FutureFrames)
            {
                q.Add(i);
            }

            string w = FramesToCsv(q, convertCoordinates);

            // The file is overwritten on every call, so only the most recent set of frames is
            // visible to the subprocess.
            using (StreamWriter outputFile = new StreamWriter(framesCsvPath))
            {
                outputFile.Write(w);
            };
        }

        /// <summary>
        /// Captures the current pose of the puppet into a new <see cref="PoseFrame"/> object and adds it to the list of past or future frames of <see cref="Buffer"/>.
        /// </summary>
        /// <param name="a">
        /// Index of the pose frame, required by the MantisV2 system.
        /// </param>
        /// <param name="b">
        /// A string value, either "future" or "past". This will add the pose frame to the appropriate list.
        /// <br></br>
        /// If "future", the pose frame is added to the list holding future poses.
        /// <br></br>
        /// If "past", the pose frame is added to the list holding past poses.
        /// </param>
        public void CapturePose(int a, string b)
        {
            GameObject puppet = base.gameObject;
            PoseFrame q = new PoseFrame();
            foreach (string p in csvBoneNames)
            {
                BoneTransform x = new BoneTransform();
                Transform po = TransformExtensions.FindChildRecursive(puppet.transform, p);
                // Bones missing from the puppet are still written, as a zero position and identity
                // rotation, so every frame always has all 27 csvBoneNames keys that FramesToCsv
                // indexes.
                if (po != null)
                {
                    Vector3 translation;
                    Quaternion rotation;
                    // Only the hips keep a world rotation; the other bones store localRotation,
                    // while every bone, hips included, stores a world position.
                    if (p == "Hips")
                    {
                        translation = po.position;
                        rotation = po.rotation;
                    }
                    else
                    {
                        translation = po.position; ;
                        rotation = po.localRotation;
                    }
                    x.Position = new Vector3(translation.x, translation.y, translation.z);
                    x.Rotation = rotation;
                }
                else
                {
                    x.Position = Vector3.zero;
                    x.Rotation = Quaternion.identity;
                }
                q.Bones.Add(p, x);
            }
            q.FrameIndex = a;
            // Any value other than "past" or "future" builds the frame and then discards it
            // without error.
            switch (b)
            {
                case "past":
                    Buffer.PastFrames.Add(q);
                    break;
                case "future":
                    Buffer.FutureFrames.Add(q);
                    break;
            }
        }
        /// <summary>
        /// Manually add a pose frame to deltaInterpolator's list of past/future frames. This is useful for increasing computation speed when all past frames are available a priori, the interpolated frames don't rely on feedback from the runtime avatar, and the original animation clip is long.
        /// </summary>
        /// <param name="frame">Pose frame to add to deltaInterpolator's list of past/future frames.</param>
        /// <param name="which_side"> A string value, either <b>past</b> or <b>future</b>. This will add the pose frame to the appropriate list.
        /// <br></br>
        /// If <b>future</b>, the pose frame is added to the list holding future poses.
        /// <br></br>
        /// If <b>past</b>, the pose frame is added to the list holding past poses.</param>
        public void QueueFrame(PoseFrame frame, string which_side)
        {
            switch (which_side)
            {
                case "past":
                    Buffer.PastFrames.Add(frame);
                    break;
                case "future":
                    Buffer.FutureFrames.Add(frame);
                    break;
            }
        }

        /// <summary>
        /// Clears all lists of frames stored in <see cref="Buffer"/>.
        /// <para>
        /// See <see cref="PoseBuffer.Clear"/>.
        /// </para>
        /// </summary>
        public void ClearPoseBuffer()
        {
            Buffer.Clear();
        }

        /// <summary>
        /// Applies a pose generated by the interpolator to the avatar.
        /// </summary>
        /// <param name="frameIndex">
        /// The index of the interpolated pose frame to apply. 
        /// The pose is selected from the list of computed frames 
        /// stored in <see cref="Buffer"/>.
        /// </param>
        public void ApplyPose(int frameIndex = 0)
        {
            GameObject puppet = base.gameObject;
            // An index outside ComputedFrames yields null and falls through to the log message
            // instead of throwing.
            PoseFrame frame = frameIndex >= 0 && frameIndex < Buffer.ComputedFrames.Count ? Buffer.ComputedFrames[frameIndex] : null;
            if (puppet != null && frame != null)
            {
                // ApplyPose walks csvBoneNames but computed frames only hold outputBoneNames, so
                // the lookups below require every "End" bone in the list to be absent from the
                // puppet hierarchy; a found End bone throws KeyNotFoundException.
                foreach (string bn in csvBoneNames)
                {
                    Transform po = TransformExtensions.FindChildRecursive(puppet.transform, bn);
                    if (po != null)
                    {
                        if (bn == "Hips")
                        {
                            // Set only the hip's translation.
                            po.transform.position =
                                        frame.Bones[bn].Position;
                        }
                        // Set the rotation of each bone
                        po.transform.rotation =
                                    frame.Bones[bn].Rotation;
                    }
                }
            }
            else
            {
                UnityEngine.Debug.Log("Error. Interpolated Pose not existing or trying to apply interpolated pose to nonexistent avatar. Check avatar object and/or Frame index");
            }
        }
        /// <summary>
        /// Reads the skeleton data file and sets the local offsets of the puppet's bones accordingly.
        /// Also attaches a skeleton visualization to the hips.
        /// </summary>
        public void ApplySkeletonOffsets()
        {
            JsonElement joints = JsonDocument
                                .Parse(
                                    System.IO.File.ReadAllText(skeletonDataPath))
                                .RootElement
                                .GetProperty("joints");

            // Each call adds another SkeletonVisualization to the hips, since no existing one is
            // checked for.
            TransformExtensions.FindChildRecursive(transform, "Hips").gameObject.AddComponent<SkeletonVisualization>();
            foreach (JsonElement joint in joints.EnumerateArray())
            {
                string distal = joint.GetProperty("distal").GetString();
                JsonElement localOffset = joint.GetProperty("localOffset");
                joint.GetProperty("proximal").GetString();
                Vector3 translation = new Vector3(
                    localOffset.GetProperty("x").GetSingle(),
                    localOffset.GetProperty("y").GetSingle(),
                    localOffset.GetProperty("z").GetSingle()
                );
                // Only local positions come from the file; rotations are left as they are, and a
                // named joint missing from the puppet throws a null reference.
                if (!distal.Contains("End"))
                    TransformExtensions.FindChildRecursive(transform, distal).localPosition = translation;
            }
        }
        /// <summary>
        /// Sets the skeleton's transform locations and rotations to a canonical T-pose.
        /// <para>
        /// Differs from DeltaInterpolator constructor/initializer setup Tpose because DeltaInterpolator has many small and inconsistent offsets for some bones (i.e. LeftUpLeg Y value of -0.0010278).
        /// </para>
        /// 
        /// </summary>
        public void ApplyRestPose()
        {
            // These fixed local positions and rotations restore a T-pose independent of
            // skeleton_data.json, covering the hips, legs, spine, neck, head and arms but not the
            // "End" bones.
            TransformExtensions.FindChildRecursive(transform, "Hips").localPosition
                = new Vector3(0.0f, 0.00090075f, 0.969499f);
            TransformExtensions.FindChildRecursive(transform, "Hips").localRotation
                = new Quaternion(-0.474662f, -0.520565f, 0.450676f, 0.54827f);

            TransformExtensions.FindChildRecursive(transform, "LeftUpLeg").localPosition
                = new Vector3(-0.0197656f, -0.00256144f, 0.1061185f);
            TransformExtensions.FindChildRecursive(transform, "LeftUpLeg").localRotation
                = new Quaternion(0.993048f, 0.114828f, 0.025728f, 0.00299f);

            TransformExtensions.FindChildRecursive(transform, "LeftLeg").localPosition
                = new Vector3(0.0f, -0.4349014f, 0.0f);
            TransformExtensions.FindChildRecursive(transform, "LeftLeg").localRotation
                = new Quaternion(0.000016f, 0.000014f, 0.138828f, 0.990317f);

            TransformExtensions.FindChildRecursive(transform, "LeftFoot").localPosition
                = new Vector3(0f, -0.4237023f, 0f);
            TransformExtensions.FindChildRecursive(transform, "LeftFoot").localRotation
                = new Quaternion(-0.000037f, -0.000033f, -0.617545f, 0.786536f);

            TransformExtensions.FindChildRecursive(transform, "LeftToe").localPosition
                = new Vector3(-0.00000016f, -0.1738672f, 0f);
            TransformExtensions.FindChildRecursive(transform, "LeftToe").localRotation
                = new Quaternion(-0.000379f, -0.001907f, -0.1877f, 0.982225f);

            TransformExtensions.FindChildRecursive(transform, "RightUpLeg").localPosition
                = new Vector3(-0.00867918f, -0.00256133f, -0.1075941f);
            TransformExtensions.FindChildRecursive(transform, "RightUpLeg").localRotation
                = new Quaternion(0.993047f, 0.114829f, 0.025752f, 0.002963f);

            TransformExtensions.FindChildRecursive(transform, "RightLeg").localPosition
                = new Vector3(-0.00000001f, -0.4349014f, 0f);
            TransformExtensions.FindChildRecursive(transform, "RightLeg").localRotation
                = new Quaternion(-0.000016f, -0.000014f, 0.138828f, 0.990317f);

            TransformExtensions.FindChildRecursive(transform, "RightFoot").localPosition
                = new Vector3(-0.00000001f, -0.4237022f, 0.0f);
            TransformExtensions.FindChildRecursive(transform, "RightFoot").localRotation
                = new Quaternion(0.000037f, 0.000033f, -0.617545f, 0.786536f);

            TransformExtensions.FindChildRecursive(transform, "RightToe").localPosition
                = new Vector3(-0.00000007f, -0.1738673f, -0.0000001f);
            TransformExtensions.FindChildRecursive(transform, "RightToe").localRotation
                = new Quaternion(0.000051f, 0.000191f, -0.1877f, 0.982226f);

            TransformExtensions.FindChildRecursive(transform, "Spine").localPosition
                = new Vector3(0.03631568f, -0.06417891f, 0.0018839f);
            TransformExtensions.FindChildRecursive(transform, "Spine").localRotation
                = new Quaternion(-0.001534f, -0.000109f, 0.029636f, 0.99956f);

            TransformExtensions.FindChildRecursive(transform, "Spine1").localPosition
                = new Vector3(-0.00000001f, -0.1258786f, 0f);
            TransformExtensions.FindChildRecursive(transform, "Spine1").localRotation
                = new Quaternion(0.000457f, 0.002775f, -0.008397f, 0.999961f);

            TransformExtensions.FindChildRecursive(transform, "Spine2").localPosition
                = new Vector3(-0.00000001f, -0.123432f, 0f);
            TransformExtensions.FindChildRecursive(transform, "Spine2").localRotation
                = new Quaternion(-0.000979f, 0.000826f, 0.016866f, 0.999857f);

            TransformExtensions.FindChildRecursive(transform, "Neck").localPosition
                = new Vector3(-0.01164513f, -0.2580544f, -0.00068546f);
            TransformExtensions.FindChildRecursive(transform, "Neck").localRotation
                = new Quaternion(-0.000591f, -0.029347f, 0.020068f, 0.999368f);

            TransformExtensions.FindChildRecursive(transform, "Head").localPosition
                = new Vector3(0f, -0.1176597f, 0f);
            TransformExtensions.FindChildRecursive(transform, "Head").localRotation
                = new Quaternion(0.004847f, 0.004884f, -0.004084f, 0.999968f);

            TransformExtensions.FindChildRecursive(transform, "LeftShoulder").localPosition
                = new Vector3(0.00670666f, -0.198649f, 0.05887356f);
            TransformExtensions.FindChildRecursive(transform, "LeftShoulder").localRotation
                = new Quaternion(0.002311f, 0.709582f, -0.703318f, 0.042793f);

            TransformExtensions.FindChildRecursive(transform, "LeftArm").localPosition
                = new Vector3(0f, -0.1128412f, -0.00000009f);
            TransformExtensions.FindChildRecursive(transform, "LeftArm").localRotation
                = new Quaternion(0.010753f, -0.010779f, -0.003035f, 0.99988f);

            TransformExtensions.FindChildRecursive(transform, "LeftForeArm").localPosition
                = new Vector3(0f, -0.3300005f, 0.00000005f);
            TransformExtensions.FindChildRecursive(transform, "LeftForeArm").localRotation
                = new Quaternion(-0.004355f, 0.004321f, -0.002803f, 0.999977f);

            TransformExtensions.FindChildRecursive(transform, "LeftHand").localPosition
                = new Vector3(0f, -0.2520005f, 0f);
            TransformExtensions.FindChildRecursive(transform, "LeftHand").localRotation
                = new Quaternion(0.005782f, -0.005729f, 0.006671f, 0.999945f);

            TransformExtensions.FindChildRecursive(transform, "RightShoulder").localPosition
                = new Vector3(0.0135695f, -0.1986493f, -0.05767921f);
            TransformExtensions.FindChildRecursive(transform, "RightShoulder").localRotation
                = new Quaternion(-0.039034f, 0.710871f, 0.702238f, -0.00101f);

            TransformExtensions.FindChildRecursive(transform, "RightArm").localPosition
                = new Vector3(0f, -0.1128412f, 0.00000009f);
            TransformExtensions.FindChildRecursive(transform, "RightArm").localRotation
                = new Quaternion(-0.010753f, 0.010779f, -0.003035f, 0.99988f);

            TransformExtensions.FindChildRecursive(transform, "RightForeArm").localPosition
                = new Vector3(0f, -0.3300006f, -0.00000004f);
            TransformExtensions.FindChildRecursive(transform, "RightForeArm").localRotation
                = new Quaternion(0.004355f, -0.004321f, -0.002803f, 0.999977f);

            TransformExtensions.FindChildRecursive(transform, "RightHand").localPosition
                = new Vector3(0f, -0.2520005f, 0.0000001f);
            TransformExtensions.FindChildRecursive(transform, "RightHand").localRotation
                = new Quaternion(-0.005782f, 0.005729f, 0.006671f, 0.999945f);
        }

        /// <summary>
        /// Starts the MantisV2 subprocess, reads the requested number of interpolated poses into <see cref="Buffer"/>, and stops the subprocess again.
        /// </summary>
        /// <param name="count">The number of poses to compute.</param>
        public void LoadMotion(int count)
        {
            // The count is also passed on the command line in StartProcess, so it must be set
            // before the process starts for the subprocess and ReadPoses to agree on how many
            // frames are sent.
            posesToCompute = count;
            // The order is fixed: ReadPoses needs the reader that StartProcess creates, and
            // StopProcess clears it, so a process lives for one LoadMotion call only.
            StartProcess();
            ReadPoses();
            StopProcess();
        }
        /// <summary>
        /// Creates a new joint game object with the given name and local offset. The hips are parented to the "Hero" object,
        /// every other joint to the puppet's child with the given parent name.
        /// </summary>
        private void CreateJoint(string jointName, string parentName, Vector3 localOffset)
        {
            GameObject joint = new GameObject(jointName);
            if (jointName != "Hips")
            {
                // Because the parent is searched on this puppet while the hips hang under "Hero",
                // the lookup relies on "Hero" being this puppet or one of its children.
                joint.transform.parent = TransformExtensions.FindChildRecursive(gameObject.transform, parentName);
            }
            else
            {
                joint.transform.parent = GameObject.Find("Hero").transform;
            }
            joint.transform.localPosition = localOffset;
        }
        /// <summary>
        /// Destroys the puppet's existing skeleton, if any, by removing its "Hips" game object.
        /// </summary>
        private void DestroySkeleton()
        {
            // DestroyImmediate is used so the old "Hips" is gone before the search in
            // BuildJointObjects runs again within the same frame.
            if (TransformExtensions.FindChildRecursive(transform, "Hips") != null)
            {
                DestroyImmediate(TransformExtensions.FindChildRecursive(transform, "Hips").gameObject);
            }
        }

        /// <summary>
        /// Reads the interpolated poses from the deltaInterpolator's standard output and adds them to the computed frames of <see cref="Buffer"/>.
        /// </summary>
        private void ReadPoses()
        {
            try
            {
                // Exactly posesToCompute frames are read; if the subprocess writes fewer,
                // ReadSingle throws at end of stream and the catch below logs stderr and rethrows.
                for (int difference = 0; difference < posesToCompute; difference += 1)
                {
                    PoseFrame frame = new PoseFrame();

                    // read the data of every output bone
                    foreach (string boneName in outputBoneNames)
                    {

                        BoneTransform boneData = new BoneTransform();
                        float translation_x = outputReader.ReadSingle();
                        float translation_y = outputReader.ReadSingle();
                        float translation_z = outputReader.ReadSingle();
                        // The subprocess sends each bone as three floats for position then four
                        // for rotation in w, x, y, z order; changing the read order here shifts
                        // every later value in the stream.
                        boneData.Position
                        = new Vector3(translation_y, -1 * translation_z, -1 * translation_x);

                        // Read quat data
                        float quaternion_w = outputReader.ReadSingle();
                        // The position locals are reused to hold the quaternion's x, y and z; w
                        // arrives first in the stream but is the last argument of Unity's
                        // Quaternion constructor.
                        translation_x = outputReader.ReadSingle();
                        translation_y = outputReader.ReadSingle();
                        translation_z = outputReader.ReadSingle();
                        boneData.Rotation
                        = new Quaternion(translation_x, translation_y, translation_z, quaternion_w);
                        frame.Bones.Add(boneName, boneData);
                    }
                    // FrameIndex of a computed frame is its position in the output sequence, not a
                    // frame of the original clip, and Timestamp is left at zero.
                    frame.FrameIndex = difference;
                    Buffer.ComputedFrames.Add(frame);
                }
            }
            catch (System.Exception)
            {
                // Stderr is dumped before rethrowing so the subprocess's own error message reaches
                // the Unity console; the null-conditional covers a failure before the process was
                // started.
                UnityEngine.Debug.LogError(process?.StandardError.ReadToEnd());
                throw;
            }
        }
        /// <summary>
        /// Initializes a separate subprocess running the MantisV2 system, with an associated BinaryReader to read its ouput.
        /// </summary>
        private void StartProcess()
        {
            string executable = System.IO.Path.Combine(Application.streamingAssetsPath, "Force", "Force.exe");
            string[] arguments = new string[] { "deltaInterpolator", System.IO.Path.Combine(Application.streamingAssetsPath, "deltaInterpolator"), posesToCompute.ToString() };
            // Standard output is wrapped in a BinaryReader below, so the subprocess is expected to
            // write raw floats there rather than text.
            process = ChildProcess.Start(executable, arguments, null, true, true, true, null);
            outputReader = new BinaryReader(process.StandardOutput.BaseStream);
        }
        /// <summary>
        /// If the MantisV2 subprocess is still running, it is terminated. All required resources (the subprocess and the Binaryreader) are disposed of.
        /// </summary>
        private void StopProcess()
        {
            // A subprocess still running after the expected frames were read is killed rather than
            // waited on.
            if (!process.HasExited())
            {
                process.Kill();
            }
            // Fields are nulled so that a later read without a new StartProcess fails immediately
            // instead of reading a closed stream.
            outputReader.Close();
            process = null;
            outputReader = null;
        }
        /// <summary>
        /// Serialize a list of <see cref="PoseFrame"/> objects into a csv string.
        /// <para>The csv string can be read/interpreted by the deltaInterpolator.</para>
        /// </summary>
        /// <param name="frames">
        /// List of <see cref="PoseFrame"/> objects to serialize.
        /// </param>
        /// <param name="convertCoordinates">
        /// If set to <b>true</b>, unity game object transforms are interpreted as left-handed coordinate systems for all bones.
        /// <br></br>
        /// <b>Important</b>: this can cause inaccuracies in rendered puppets, and should be used only for reconstructing and visualizing poses predicted by MantisV2.
        /// </param>
        /// <returns> A string of rows and columns in csv format.
        /// </returns>
        private string FramesToCsv(List<PoseFrame> frames, bool convertCoordinates = true)
        {
            // The header columns must match the csvBoneNames order in the loops below: 27 bones
            // times three position columns, 27 times four rotation columns, then one timestamp,
            // 190 columns in all.
            StringBuilder csvContent = new StringBuilder("BonePositions_Hips_X,BonePositions_Hips_Y,BonePositions_Hips_Z,BonePositions_Spine_X,BonePositions_Spine_Y,BonePositions_Spine_Z,BonePositions_Spine1_X,BonePositions_Spine1_Y,BonePositions_Spine1_Z,BonePositions_Spine2_X,BonePositions_Spine2_Y,BonePositions_Spine2_Z,BonePositions_Neck_X,BonePositions_Neck_Y,BonePositions_Neck_Z,BonePositions_Head_X,BonePositions_Head_Y,BonePositions_Head_Z,BonePositions_HeadEnd_X,BonePositions_HeadEnd_Y,BonePositions_HeadEnd_Z,BonePositions_LeftShoulder_X,BonePositions_LeftShoulder_Y,BonePositions_LeftShoulder_Z,BonePositions_LeftArm_X,BonePositions_LeftArm_Y,BonePositions_LeftArm_Z,BonePositions_LeftForeArm_X,BonePositions_LeftForeArm_Y,BonePositions_LeftForeArm_Z,BonePositions_LeftHand_X,BonePositions_LeftHand_Y,BonePositions_LeftHand_Z,BonePositions_LeftHandEnd_X,BonePositions_LeftHandEnd_Y,BonePositions_LeftHandEnd_Z,BonePositions_RightShoulder_X,BonePositions_RightShoulder_Y,BonePositions_RightShoulder_Z,BonePositions_RightArm_X,BonePositions_RightArm_Y,BonePositions_RightArm_Z,BonePositions_RightForeArm_X,BonePositions_RightForeArm_Y,BonePositions_RightForeArm_Z,BonePositions_RightHand_X,BonePositions_RightHand_Y,BonePositions_RightHand_Z,BonePositions_RightHandEnd_X,BonePositions_RightHandEnd_Y,BonePositions_RightHandEnd_Z,BonePositions_LeftUpLeg_X,BonePositions_LeftUpLeg_Y,BonePositions_LeftUpLeg_Z,BonePositions_LeftLeg_X,BonePositions_LeftLeg_Y,BonePositions_LeftLeg_Z,BonePositions_LeftFoot_X,BonePositions_LeftFoot_Y,BonePositions_LeftFoot_Z,BonePositions_LeftToe_X,BonePositions_LeftToe_Y,BonePositions_LeftToe_Z,BonePositions_LeftToeEnd_X,BonePositions_LeftToeEnd_Y,BonePositions_LeftToeEnd_Z,BonePositions_RightUpLeg_X,BonePositions_RightUpLeg_Y,BonePositions_RightUpLeg_Z,BonePositions_RightLeg_X,BonePositions_RightLeg_Y,BonePositions_RightLeg_Z,BonePositions_RightFoot_X,BonePositions_RightFoot_Y,BonePositions_RightFoot_Z,BonePositions_RightToe_X,BonePositions_RightToe_Y,BonePositions_RightToe_Z,BonePositions_RightToeEnd_X,BonePositions_RightToeEnd_Y,BonePositions_RightToeEnd_Z,BoneRotations_Hips_X,BoneRotations_Hips_Y,BoneRotations_Hips_Z,BoneRotations_Hips_W,BoneRotations_Spine_X,BoneRotations_Spine_Y,BoneRotations_Spine_Z,BoneRotations_Spine_W,BoneRotations_Spine1_X,BoneRotations_Spine1_Y,BoneRotations_Spine1_Z,BoneRotations_Spine1_W,BoneRotations_Spine2_X,BoneRotations_Spine2_Y,BoneRotations_Spine2_Z,BoneRotations_Spine2_W,BoneRotations_Neck_X,BoneRotations_Neck_Y,BoneRotations_Neck_Z,BoneRotations_Neck_W,BoneRotations_Head_X,BoneRotations_Head_Y,BoneRotations_Head_Z,BoneRotations_Head_W,BoneRotations_HeadEnd_X,BoneRotations_HeadEnd_Y,BoneRotations_HeadEnd_Z,BoneRotations_HeadEnd_W,BoneRotations_LeftShoulder_X,BoneRotations_LeftShoulder_Y,BoneRotations_LeftShoulder_Z,BoneRotations_LeftShoulder_W,BoneRotations_LeftArm_X,BoneRotations_LeftArm_Y,BoneRotations_LeftArm_Z,BoneRotations_LeftArm_W,BoneRotations_LeftForeArm_X,BoneRotations_LeftForeArm_Y,BoneRotations_LeftForeArm_Z,BoneRotations_LeftForeArm_W,BoneRotations_LeftHand_X,BoneRotations_LeftHand_Y,BoneRotations_LeftHand_Z,BoneRotations_LeftHand_W,BoneRotations_LeftHandEnd_X,BoneRotations_LeftHandEnd_Y,BoneRotations_LeftHandEnd_Z,BoneRotations_LeftHandEnd_W,BoneRotations_RightShoulder_X,BoneRotations_RightShoulder_Y,BoneRotations_RightShoulder_Z,BoneRotations_RightShoulder_W,BoneRotations_RightArm_X,BoneRotations_RightArm_Y,BoneRotations_RightArm_Z,BoneRotations_RightArm_W,BoneRotations_RightForeArm_X,BoneRotations_RightForeArm_Y,BoneRotations_RightForeArm_Z,BoneRotations_RightForeArm_W,BoneRotations_RightHand_X,BoneRotations_RightHand_Y,BoneRotations_RightHand_Z,BoneRotations_RightHand_W,BoneRotations_RightHandEnd_X,BoneRotations_RightHandEnd_Y,BoneRotations_RightHandEnd_Z,BoneRotations_RightHandEnd_W,BoneRotations_LeftUpLeg_X,BoneRotations_LeftUpLeg_Y,BoneRotations_LeftUpLeg_Z,BoneRotations_LeftUpLeg_W,BoneRotations_LeftLeg_X,BoneRotations_LeftLeg_Y,BoneRotations_LeftLeg_Z,BoneRotations_LeftLeg_W,BoneRotations_LeftFoot_X,BoneRotations_LeftFoot_Y,BoneRotations_LeftFoot_Z,BoneRotations_LeftFoot_W,BoneRotations_LeftToe_X,BoneRotations_LeftToe_Y,BoneRotations_LeftToe_Z,BoneRotations_LeftToe_W,BoneRotations_LeftToeEnd_X,BoneRotations_LeftToeEnd_Y,BoneRotations_LeftToeEnd_Z,BoneRotations_LeftToeEnd_W,BoneRotations_RightUpLeg_X,BoneRotations_RightUpLeg_Y,BoneRotations_RightUpLeg_Z,BoneRotations_RightUpLeg_W,BoneRotations_RightLeg_X,BoneRotations_RightLeg_Y,BoneRotations_RightLeg_Z,BoneRotations_RightLeg_W,BoneRotations_RightFoot_X,BoneRotations_RightFoot_Y,BoneRotations_RightFoot_Z,BoneRotations_RightFoot_W,BoneRotations_RightToe_X,BoneRotations_RightToe_Y,BoneRotations_RightToe_Z,BoneRotations_RightToe_W,BoneRotations_RightToeEnd_X,BoneRotations_RightToeEnd_Y,BoneRotations_RightToeEnd_Z,BoneRotations_RightToeEnd_W,TimeStamp_Time");
            csvContent.Append('\n');
            foreach (var f in frames)
            {
                foreach (string bone in csvBoneNames)
                {
                    // Flip sign of bone X position when reconstructing poses for Unity game objects with left-handed coordinates (the case of MantisV2 rendered poses)
                    if (convertCoordinates)
                    {
                        // This is the inverse of the remap in ReadPoses: Unity (x, y, z) is
                        // written as (-z, x, -y), so a Unity position of (2, -3, -1) goes out as
                        // (1, 2, 3) and a round trip returns the same vector.
                        csvContent.Append((-1 * f.Bones[bone].Position.z).ToString(CultureInfo.InvariantCulture)).Append(',');
                        csvContent.Append(f.Bones[bone].Position.x.ToString(CultureInfo.InvariantCulture)).Append(',');
                        csvContent.Append((-1 * f.Bones[bone].Position.y).ToString(CultureInfo.InvariantCulture)).Append(',');
                    }
                    else
                    {
                        csvContent.Append(f.Bones[bone].Position.x.ToString(CultureInfo.InvariantCulture)).Append(',');
                        csvContent.Append(f.Bones[bone].Position.y.ToString(CultureInfo.InvariantCulture)).Append(',');
                        csvContent.Append(f.Bones[bone].Position.z.ToString(CultureInfo.InvariantCulture)).Append(',');
                    }
                }
                foreach (string bone in csvBoneNames)
                {
                    for (int dim = 0; dim < 4; dim++)
                    {
                        // Unity's Quaternion indexer gives x, y, z, w for 0 to 3, which matches
                        // the _X, _Y, _Z, _W header order; rotations are written unconverted even
                        // when positions are converted.
                        csvContent.Append(f.Bones[bone].Rotation[dim].ToString(CultureInfo.InvariantCulture)).Append(',');
                    }
                }
                // The timestamp ends the row instead of a trailing comma, keeping each row at the
                // header's column count.
                csvContent.Append(f.Timestamp.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            return csvContent.ToString();
        }
    }
}
