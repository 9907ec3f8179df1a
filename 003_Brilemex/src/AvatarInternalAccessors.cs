/*
 * Exposes non-public Avatar instance methods as extension methods. Each method casts the
 * HumanBodyBones value to int and forwards it, along with any other arguments, to a static invoker
 * built from the method name and the NonPublic plus Instance binding flags. AvatarIKPoseUtility
 * uses GetAxisLength and GetPostRotation to convert between bone transforms and IK goal poses.
 */
using System.Reflection;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public static class AvatarInternalAccessors
    {
        /// <summary>
        /// The axis length is the distance that AvatarIKPoseUtility shifts feet along their local X
        /// axis.
        /// </summary>
        public static float GetAxisLength([NotNull] this Avatar avatar, HumanBodyBones humanId)
        {
            return AxisLengthInvoker.Invoke(avatar, (int)humanId);
        }

        public static Vector3 GetLimitSign([NotNull] this Avatar avatar, HumanBodyBones humanId)
        {
            return LimitSignInvoker.Invoke(avatar, (int)humanId);
        }

        public static Quaternion GetPostRotation([NotNull] this Avatar avatar, HumanBodyBones humanId)
        {
            return PostRotationInvoker.Invoke(avatar, (int)humanId);
        }

        public static Quaternion GetPreRotation([NotNull] this Avatar avatar, HumanBodyBones humanId)
        {
            return PreRotationInvoker.Invoke(avatar, (int)humanId);
        }

        public static Quaternion GetZYPostQ([NotNull] this Avatar avatar, HumanBodyBones humanId, Quaternion parentQ, Quaternion q)
        {
            return ZYPostQInvoker.Invoke(avatar, (int)humanId, parentQ, q);
        }

        public static Quaternion GetZYRoll([NotNull] this Avatar avatar, HumanBodyBones humanId, Vector3 uvw)
        {
            return ZYRollInvoker.Invoke(avatar, (int)humanId, uvw);
        }

        /// <summary>
        /// The invokers are static readonly fields, so each one is created once with the class and
        /// then shared by every call.
        /// </summary>
        [NotNull]
        private static readonly OneArgMethodInvoker<Avatar, int, float> AxisLengthInvoker =
            new OneArgMethodInvoker<Avatar, int, float>("GetAxisLength", BindingFlags.Instance | BindingFlags.NonPublic);

        [NotNull]
        private static readonly OneArgMethodInvoker<Avatar, int, Vector3> LimitSignInvoker =
            new OneArgMethodInvoker<Avatar, int, Vector3>("GetLimitSign", BindingFlags.Instance | BindingFlags.NonPublic);

        [NotNull]
        private static readonly OneArgMethodInvoker<Avatar, int, Quaternion> PostRotationInvoker =
            new OneArgMethodInvoker<Avatar, int, Quaternion>("GetPostRotation", BindingFlags.Instance | BindingFlags.NonPublic);

        [NotNull]
        private static readonly OneArgMethodInvoker<Avatar, int, Quaternion> PreRotationInvoker =
            new OneArgMethodInvoker<Avatar, int, Quaternion>("GetPreRotation", BindingFlags.Instance | BindingFlags.NonPublic);

        private static readonly ThreeArgMethodInvoker<Avatar, int, Quaternion, Quaternion, Quaternion> ZYPostQInvoker =
            new ThreeArgMethodInvoker<Avatar, int, Quaternion, Quaternion, Quaternion>("GetZYPostQ", BindingFlags.Instance | BindingFlags.NonPublic);

        [NotNull]
        private static readonly TwoArgMethodInvoker<Avatar, int, Vector3, Quaternion> ZYRollInvoker =
            new TwoArgMethodInvoker<Avatar, int, Vector3, Quaternion>("GetZYRoll", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
