// Stand-in for the Unity engine: Animator, Avatar and the humanoid description; the pose handler carries the body pose without a muscle solver.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct HumanLimit
    {
        public bool useDefaultValues { get; set; }
        public Vector3 min { get; set; }
        public Vector3 max { get; set; }
        public Vector3 center { get; set; }
        public float axisLength { get; set; }
    }

    public struct HumanBone
    {
        public string boneName { get; set; }
        public string humanName { get; set; }
        public HumanLimit limit;
    }

    public struct SkeletonBone
    {
        public string name;
        public string parentName;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }

    public struct HumanDescription
    {
        public HumanBone[] human;
        public SkeletonBone[] skeleton;
        public float upperArmTwist { get; set; }
        public float lowerArmTwist { get; set; }
        public float upperLegTwist { get; set; }
        public float lowerLegTwist { get; set; }
        public float armStretch { get; set; }
        public float legStretch { get; set; }
        public float feetSpacing { get; set; }
        public bool hasTranslationDoF { get; set; }
    }

    public class Avatar : Object
    {
        internal Avatar() { }
        internal bool m_IsHuman, m_IsValid;
        internal HumanDescription m_Description;
        public bool isHuman => m_IsHuman;
        public bool isValid => m_IsValid;
        public HumanDescription humanDescription => m_Description;

        // Unity's non-public muscle-frame queries (the program reads them by reflection). No muscle solver here: a bone's
        // own frame is its muscle frame, so the pre/post rotations are identity and the limit signs positive.
        Quaternion GetPreRotation(int humanId) => Quaternion.identity;
        Quaternion GetPostRotation(int humanId) => Quaternion.identity;
        Vector3 GetLimitSign(int humanId) => Vector3.one;
        Quaternion GetZYPostQ(int humanId, Quaternion parentQ, Quaternion q) => q;
        Quaternion GetZYRoll(int humanId, Vector3 uvw) => Quaternion.identity;

        /// <summary>The bone's length: the rest offset of its first child human bone, e.g. the foot's to the toes.</summary>
        float GetAxisLength(int humanId)
        {
            var human = m_Description.human ?? new HumanBone[0];
            for (int child = 0; child < HumanTrait.BoneCount; child++)
            {
                if (HumanTrait.GetParentBone(child) != humanId) continue;
                var name = Array.Find(human, hb => hb.humanName == HumanTrait.BoneName[child]).boneName;
                var bone = Array.Find(m_Description.skeleton ?? new SkeletonBone[0], b => name != null && b.name == name);
                if (bone.name != null) return bone.position.magnitude;
            }
            return 0f;
        }
    }

    public static class AvatarBuilder
    {
        /// <summary>A humanoid avatar from the description: valid when every required human bone names a transform under the root.</summary>
        public static Avatar BuildHumanAvatar(GameObject go, HumanDescription humanDescription)
        {
            var names = HumanTrait.BoneName;
            var mapped = new HashSet<int>();
            foreach (var hb in humanDescription.human ?? new HumanBone[0])
            {
                int i = Array.IndexOf(names, hb.humanName);
                if (i >= 0 && hb.boneName != null && Animator.FindByName(go.transform, hb.boneName) != null) mapped.Add(i);
            }
            bool valid = true;
            for (int i = 0; i < names.Length; i++) if (HumanTrait.RequiredBone(i) && !mapped.Contains(i)) valid = false;
            if (!valid) Debug.LogError("AvatarBuilder: the human description lacks required bones.");
            return new Avatar { m_IsHuman = true, m_IsValid = valid, m_Description = humanDescription, name = go.name + "Avatar" };
        }

        public static Avatar BuildGenericAvatar(GameObject go, string rootMotionTransformName)
            => new Avatar { m_IsHuman = false, m_IsValid = true, name = go.name + "Avatar" };
    }

    public class RuntimeAnimatorController : Object { }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    /// <summary>Maps human bones to the transforms the avatar names; plays no animation.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] Avatar m_Avatar;
        Transform[] m_Bones;

        public Avatar avatar { get => m_Avatar; set { m_Avatar = value; m_Bones = null; } }
        [field: SerializeField] public bool applyRootMotion { get; set; }
        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        [field: SerializeField] public AnimatorCullingMode cullingMode { get; set; }
        [field: SerializeField] public AnimatorUpdateMode updateMode { get; set; }
        [field: SerializeField] public float speed { get; set; } = 1f;
        public bool isHuman => m_Avatar != null && m_Avatar.isHuman;
        /// <summary>
        /// Fixed at false in this stub, as no playable graph exists here.
        /// </summary>
        public bool hasBoundPlayables => false;

        /// <summary>The hips' height over the root in the avatar's pose, as Unity scales humanoid motion by it.</summary>
        public float humanScale
        {
            get
            {
                var hips = GetBoneTransform(HumanBodyBones.Hips);
                if (!isHuman || hips == null) return 1f;
                float h = transform.InverseTransformPoint(hips.position).y;
                return h > 0f ? h : 1f;
            }
        }

        /// <summary>The foot bone's height over the root, as the sole lies below the ankle by it.</summary>
        public float leftFeetBottomHeight => FootHeight(HumanBodyBones.LeftFoot);
        public float rightFeetBottomHeight => FootHeight(HumanBodyBones.RightFoot);

        float FootHeight(HumanBodyBones foot)
        {
            var t = GetBoneTransform(foot);
            return t == null ? 0f : Mathf.Max(0f, transform.InverseTransformPoint(t.position).y);
        }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (!isHuman) return null;
            if (m_Bones == null)
            {
                m_Bones = new Transform[(int)HumanBodyBones.LastBone];
                var names = HumanTrait.BoneName;
                foreach (var hb in m_Avatar.humanDescription.human ?? new HumanBone[0])
                {
                    int i = Array.IndexOf(names, hb.humanName);
                    if (i >= 0 && i < m_Bones.Length) m_Bones[i] = FindByName(transform, hb.boneName);
                }
            }
            int index = (int)humanBoneId;
            if (index < 0 || index >= m_Bones.Length) throw new IndexOutOfRangeException("Invalid human bone " + humanBoneId);
            var t = m_Bones[index];
            return t != null ? t : null;
        }

        internal static Transform FindByName(Transform root, string name)
        {
            if (root == null || string.IsNullOrEmpty(name)) return null;
            if (root.name == name) return root;
            foreach (Transform child in root)
            {
                var found = FindByName(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public void Rebind() { m_Bones = null; }
        /// <summary>
        /// These bodies are empty: no state or animation changes here, whereas Unity evaluates the
        /// controller and sets its parameters.
        /// </summary>
        public void Update(float deltaTime) { }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    /// <summary>
    /// Carries a pose between the body's bones and the HumanPose it is given, with no muscle solver: the body position and
    /// rotation are the hips' relative to the root; the muscle values are those last set for this body (zero at first).
    /// </summary>
    public sealed class HumanPoseHandler : IDisposable
    {
        static readonly ConditionalWeakTable<Transform, float[]> s_Muscles = new ConditionalWeakTable<Transform, float[]>();
        readonly Avatar m_Avatar;
        readonly Transform m_Root;
        readonly Transform m_Hips;

        public HumanPoseHandler(Avatar avatar, Transform root)
        {
            if (avatar == null || !avatar.isHuman) throw new ArgumentException("HumanPoseHandler needs a human avatar.");
            if (root == null) throw new ArgumentNullException(nameof(root));
            m_Avatar = avatar;
            m_Root = root;
            foreach (var hb in avatar.humanDescription.human ?? new HumanBone[0])
                if (hb.humanName == HumanTrait.BoneName[(int)HumanBodyBones.Hips]) m_Hips = Animator.FindByName(root, hb.boneName);
        }

        float[] Muscles => s_Muscles.GetValue(m_Root, _ => new float[HumanTrait.MuscleCount]);

        public void GetHumanPose(ref HumanPose humanPose)
        {
            humanPose.muscles = (float[])Muscles.Clone();
            if (m_Hips != null)
            {
                humanPose.bodyPosition = m_Root.InverseTransformPoint(m_Hips.position);
                humanPose.bodyRotation = Quaternion.Inverse(m_Root.rotation) * m_Hips.rotation;
            }
            else
            {
                humanPose.bodyPosition = Vector3.zero;
                humanPose.bodyRotation = Quaternion.identity;
            }
        }

        public void SetHumanPose(ref HumanPose humanPose)
        {
            // Only the stored muscle values and the hips change here; the other bones are never
            // moved, unlike Unity, which poses every mapped bone from the muscles.
            if (humanPose.muscles != null) Array.Copy(humanPose.muscles, Muscles, Math.Min(humanPose.muscles.Length, Muscles.Length));
            if (m_Hips != null)
            {
                m_Hips.position = m_Root.TransformPoint(humanPose.bodyPosition);
                m_Hips.rotation = m_Root.rotation * humanPose.bodyRotation;
            }
        }

        /// <summary>
        /// Nothing is released here, unlike Unity, which frees the handler's native data.
        /// </summary>
        public void Dispose() { }
    }
}
