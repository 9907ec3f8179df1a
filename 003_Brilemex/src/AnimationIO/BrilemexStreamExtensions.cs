/*
 * Extension methods on SocketBinaryChannel that write and read a binary message exchange with a
 * DCC application. A session starts with WriteHeader, then ReadSkeletonRig checks the protocol
 * version, reads the bone list and converts it to Unity meters and degrees. It also turns the rig
 * to face a fixed direction and ends with a text confirmation. Later calls read per-frame poses in
 * the rig's bone order and write curves, clips and poses back; most writes begin with a
 * MessageType tag. Both ends must use the same field order, because only counts and tags mark
 * where data starts and ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex.AnimationIO {
    public static class BrilemexStreamExtensions {
        /// <summary>
        /// Wire tags sent as ints; the peer reads these numeric values, so the declaration order
        /// does not matter but the numbers do.
        /// </summary>
        enum MessageType {
            Handshake = 1,
            Animation = 4,
            Frame = 5,
            LiveLink = 10,
            End = 6,
            CurveSet = 2,
            Ack = 12
        }

        enum PacketHint {
            Unknown,
            Topology,
            LocatorAnimation
        }

        /// <summary>
        /// Opening message: the Handshake tag, then the caller's int and bool with no further
        /// framing.
        /// </summary>
        public static void WriteHeader(this SocketBinaryChannel readWriter, int headerValue, bool headerFlag) {
            readWriter.WriteInt((int)MessageType.Handshake);
            readWriter.WriteInt(headerValue);
            readWriter.WriteBool(headerFlag);
        }

        /// <summary>
        /// Sets the channel timeouts to 100 first, then sends only the End tag with no payload.
        /// </summary>
        public static void WriteTrailer(this SocketBinaryChannel readWriter) {
            readWriter.SetTimeouts(100);
            readWriter.WriteInt((int)MessageType.End);
        }

        /// <summary>
        /// The version is written first and the peer must echo the same int; any other reply aborts
        /// with ConnectionFatalException before any rig data is read.
        /// </summary>
        public static DccRig ReadSkeletonRig(this SocketBinaryChannel readWriter, int protocolVersion) {
            readWriter.WriteInt(protocolVersion);
            if (readWriter.ReadInt() != protocolVersion) {
                throw new ConnectionFatalException();
            }

            string name = readWriter.ReadString();

            // A true value here is rejected as not supported, so the peer must send false for the
            // read to continue.
            if (readWriter.ReadBool()) {
                throw new System.NotSupportedException();
            }

            // The three conventions are cast straight from ints without range checks; they drive
            // every conversion below and are stored on the returned rig.
            CoordinateSystem coordinateSystem = (CoordinateSystem)readWriter.ReadInt();
            PositionUnit positionUnit = (PositionUnit)readWriter.ReadInt();
            RotationUnit rotationUnit = (RotationUnit)readWriter.ReadInt();

            // Zero bones and counts above 59 are rejected before anything is allocated.
            int boneCount = readWriter.ReadInt();
            if (boneCount == 0) {
                throw new ProtocolException("Invalid bone count");
            }

            if (boneCount > 59) {
                throw new ProtocolException("Invalid bone count.");
            }

            List<DccRig.DccBone> boneData = new List<DccRig.DccBone>();
            List<DccBoneName> boneNames = new List<DccBoneName>();
            List<string> originalNames = new List<string>();
            List<PositionVector> positions = new List<PositionVector>();
            List<RotationOrder> rotationOrders = new List<RotationOrder>();
            List<Rotation> rotations = new List<Rotation>();
            for (int i = 0; i < boneCount; i++) {
                // Per bone the fields arrive as bone name, source name, three position floats, an
                // order string and three rotation floats. The bone name must match a DccBoneName
                // member exactly, or Enum.Parse throws.
                boneNames.Add(System.Enum.Parse<DccBoneName>(readWriter.ReadString()));
                originalNames.Add(readWriter.ReadString());
                // Positions are stored in meters in Unity coordinates, whatever units the peer
                // used.
                positions.Add(
                    new PositionVector(
                        readWriter.ReadFloat(),
                        readWriter.ReadFloat(),
                        readWriter.ReadFloat(),
                        positionUnit,
                        coordinateSystem
                    ).ConvertUnit(PositionUnit.Meter).ChangeCoordinateSystem(CoordinateSystem.Unity)
                );

                // Upper-casing lets an order such as "zyx" parse as ZYX.
                RotationOrder order = System.Enum.Parse<RotationOrder>(readWriter.ReadString().ToUpper());
                rotationOrders.Add(order);

                rotations.Add(
                    new Rotation(
                        readWriter.ReadFloat(),
                        readWriter.ReadFloat(),
                        readWriter.ReadFloat(),
                        order,
                        rotationUnit,
                        coordinateSystem
                    ).ChangeUnit(RotationUnit.Degrees).ChangeCoordinateSystem(CoordinateSystem.Unity)
                );
            }

            // Uses the already converted positions, so the offset is measured on Unity's
            // horizontal X/Z plane.
            float facingOffset = GetFacingDegreeOffset(boneNames, positions);

            // Temporary GameObjects: every bone after the first is parented to the first with
            // worldPositionStays true, so each keeps its world pose but moves with the first bone.
            List<GameObject> hierarchy = new List<GameObject>();
            for (int i = 0; i < boneCount; i++) {
                GameObject go = new GameObject();
                go.transform.position = positions[i].ToVector3();
                go.transform.rotation = rotations[i].ToQuaternion();
                GameObject parentObject = go;
                if (i > 0) {
                    parentObject.transform.SetParent(hierarchy[0].transform, true);
                }

                hierarchy.Add(parentObject);
            }

            // Rotating only the first object about Y also turns every child around it. For
            // example, an offset of 90 with a root yaw of 90 leaves the root at yaw 0 and the
            // whole rig turned by -90 degrees.
            Vector3 topologyGroupEulers = hierarchy[0].transform.eulerAngles - new Vector3(0.0f, facingOffset, 0.0f);
            hierarchy[0].transform.rotation = Quaternion.Euler(topologyGroupEulers);

            // World positions and rotations are read back after the turn, so the stored bones
            // include the facing correction.
            for (int i = 0; i < boneCount; i++) {
                boneData.Add(
                    new DccRig.DccBone(
                        boneNames[i],
                        originalNames[i],
                        hierarchy[i].transform.position,
                        rotationOrders[i],
                        hierarchy[i].transform.rotation
                    )
                );
            }

            DccRig returnVal = new DccRig(
                new CoordinateConvention(
                    coordinateSystem,
                    positionUnit,
                    rotationUnit
                ),
                boneData,
                name
            );

            // The rig already holds copies of the transform values, so the helper objects can be
            // destroyed; Unity carries out Object.Destroy at the end of the frame.
            foreach (GameObject go in hierarchy) {
                Object.Destroy(go);
            }

            hierarchy.Clear();

            // The closing text exchange must get the exact reply "ROGER", or the handshake counts
            // as failed.
            readWriter.WriteString("HANDSHAKE COMPLETED");
            if (readWriter.ReadString() != "ROGER") {
                throw new ProtocolException("Handshake failed.");
            }

            return returnVal;
        }

        /// <summary>
        /// Sends the Ack tag and blocks for one bool; false from the peer raises DccException.
        /// </summary>
        public static void ExpectAcknowledge(this SocketBinaryChannel readWriter) {
            readWriter.WriteInt((int)MessageType.Ack);
            if (!readWriter.ReadBool()) {
                throw new DccException();
            }
        }

        /// <summary>
        /// Reads six floats per bone in SourceBones order, with no tag or count. Unlike
        /// ReadSkeletonRig, the values keep the rig's source units and coordinate system. Slots for
        /// bones missing from the rig keep their default values.
        /// </summary>
        public static CurveFitting.BoneTrackBuffer ToAnimationAsset(this SocketBinaryChannel readWriter, DccRig rig) {
            CurveFitting.BoneTrackBuffer animation = new CurveFitting.BoneTrackBuffer();
            foreach (DccRig.DccBone boneData in rig.SourceBones) {
                PositionVector position = new PositionVector(
                    readWriter.ReadFloat(),
                    readWriter.ReadFloat(),
                    readWriter.ReadFloat(),
                    rig.CoordinateConfig.PositionUnit,
                    rig.CoordinateConfig.CoordinateSystem
                );

                Rotation rotation = new Rotation(
                    readWriter.ReadFloat(),
                    readWriter.ReadFloat(),
                    readWriter.ReadFloat(),
                    boneData.EulerOrder,
                    rig.CoordinateConfig.RotationUnit,
                    rig.CoordinateConfig.CoordinateSystem
                );

                // Slots are indexed by the numeric value of the bone's DccBoneName, not by its
                // position in the rig.
                animation.EnabledBones[(int)boneData.DccName] = true;
                animation.PositionKeys[(int)boneData.DccName] = position;
                animation.RotationKeys[(int)boneData.DccName] = rotation;
            }

            return animation;
        }

        public static void WriteFrameIndex(this SocketBinaryChannel readWriter, int frameIndex) {
            readWriter.WriteInt((int)MessageType.Frame);
            readWriter.WriteInt(frameIndex);
        }

        /// <summary>
        /// Layout: tag, set name, curve count, then for each curve its name, key count and seven
        /// values per key.
        /// </summary>
        public static void WriteCurveSet(
            this SocketBinaryChannel readWriter,
            string name,
            IReadOnlyList<(string, Keyframe[])> curves
        ) {
            readWriter.WriteInt((int)MessageType.CurveSet);
            readWriter.WriteString(name);
            readWriter.WriteInt(curves.Count);
            for (int i = 0; i < curves.Count; i++) {
                readWriter.WriteString(curves[i].Item1);
                readWriter.WriteInt(curves[i].Item2.Length);
                foreach (Keyframe keyframe in curves[i].Item2) {
                    readWriter.WriteFloat(keyframe.time);
                    // The weighted mode goes out as its int value between the time and the
                    // in-tangent.
                    readWriter.WriteInt((int)keyframe.weightedMode);
                    readWriter.WriteFloat(keyframe.inTangent);
                    readWriter.WriteFloat(keyframe.inWeight);
                    readWriter.WriteFloat(keyframe.value);
                    readWriter.WriteFloat(keyframe.outTangent);
                    readWriter.WriteFloat(keyframe.outWeight);
                }
            }
        }

        public static void WriteAnimationClip(
            this SocketBinaryChannel readWriter,
            DccRig rig,
            string clipName,
            CurveRetargeter retargeter
        ) {
            // The literal 2 is the number of tracks per key (position, then rotation) and matches
            // the bound of the track loop below.
            readWriter.WriteInt((int)MessageType.Animation);
            readWriter.WriteString(clipName);
            readWriter.WriteInt(2);
            foreach (DccRig.DccBone boneData in rig.SourceBones) {
                int boneIndex = (int)boneData.DccName;
                // A disabled bone still sends a count, just 0. The count comes from the X position
                // curve, so all six curves of an enabled bone need at least that many keys, or the
                // indexers throw.
                int keyCount = retargeter.EnabledBones[boneIndex] ? retargeter.BoneTracks[boneIndex].X.length : 0;
                readWriter.WriteInt(keyCount);
                for (int key = 0; key < keyCount; key++) {
                    // Each key sends position X/Y/Z and then rotation X/Y/Z, six floats each. For
                    // example, a bone with 10 keys writes 10 × 2 × 3 × 6 = 360 floats.
                    for (int track = 0; track < 2; track++) {
                        for (int axis = 0; axis < 3; axis++) {
                            Keyframe keyframe;
                            switch (track) {
                                case 0:
                                    keyframe = retargeter.BoneTracks[boneIndex][axis][key];
                                    break;
                                case 1:
                                    keyframe = retargeter.RotationTracks[boneIndex][axis][key];
                                    break;
                                default:
                                    throw new UnreachableCodeException();
                            }

                            // This field order differs from WriteCurveSet: value comes second,
                            // both tangents come before the weights, and no weighted mode is sent.
                            readWriter.WriteFloat(keyframe.time);
                            readWriter.WriteFloat(keyframe.value);
                            readWriter.WriteFloat(keyframe.inTangent);
                            readWriter.WriteFloat(keyframe.outTangent);
                            readWriter.WriteFloat(keyframe.inWeight);
                            readWriter.WriteFloat(keyframe.outWeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends no tag, only six floats per bone in SourceBones order. Each Unity world transform
        /// goes back to the rig's own units and axes, which reverses the conversion used when the
        /// rig was read.
        /// </summary>
        public static void WriteRigPose(this SocketBinaryChannel readWriter, DccRig rig) {
            foreach (DccRig.DccBone boneData in rig.SourceBones) {
                PositionVector myPosition = new PositionVector(
                        boneData.BoneObject.transform.position,
                        PositionUnit.Meter,
                        CoordinateSystem.Unity
                )
                    .ConvertUnit(rig.CoordinateConfig.PositionUnit)
                    .ChangeCoordinateSystem(rig.CoordinateConfig.CoordinateSystem);

                for (int i = 0; i < 3; i++) {
                    readWriter.WriteFloat(myPosition[i]);
                }

                // The quaternion is first read as XYZ degrees and then reordered to the bone's own
                // Euler order, so the peer gets angles in the order it declared for that bone.
                Rotation myRotation = Rotation
                .FromQuaternion(
                    boneData.BoneObject.transform.rotation,
                    RotationOrder.XYZ,
                    RotationUnit.Degrees,
                    CoordinateSystem.Unity
                )
                .ChangeOrder(boneData.EulerOrder)
                .ChangeUnit(rig.CoordinateConfig.RotationUnit)
                .ChangeCoordinateSystem(rig.CoordinateConfig.CoordinateSystem);

                for (int i = 0; i < 3; i++) {
                    readWriter.WriteFloat(myRotation[i]);
                }
            }
        }

        /// <summary>
        /// LiveLink tag and the caller's flag, then the same pose payload WriteRigPose sends.
        /// </summary>
        public static void WriteFlaggedRigPose(
            this SocketBinaryChannel readWriter,
            DccRig rig,
            bool isTopologyMessage
        ) {
            readWriter.WriteInt((int)MessageType.LiveLink);
            readWriter.WriteBool(isTopologyMessage);
            readWriter.WriteRigPose(rig);
        }

        /// <summary>
        /// Strips a word-initial Left or Right from each bone name, so LeftHand becomes Hand. For
        /// each distinct result, in first-seen order, it looks up LeftX and RightX, and the first
        /// name with both wins. Without any pair it logs a warning and returns 0.
        /// </summary>
        static float GetFacingDegreeOffset(
            List<DccBoneName> boneNames,
            List<PositionVector> boneTranslations
        ) {
            IEnumerable<string> cleanBoneNames = boneNames
            .ConvertAll(
                bone => Regex.Replace(bone.ToString(), @"(\bLeft)|(\bRight)", "")
            ).Distinct();

            int leftBoneIndex = -1;
            int rightBoneIndex = -1;

            foreach (string bone in cleanBoneNames) {
                leftBoneIndex = boneNames.FindIndex(b => b.ToString() == "Left" + bone);
                rightBoneIndex = boneNames.FindIndex(b => b.ToString() == "Right" + bone);
                if (leftBoneIndex != -1 && rightBoneIndex != -1) {
                    break;
                }
            }

            if (leftBoneIndex == -1 || rightBoneIndex == -1) {
                UnityEngine.Debug.LogWarning("No matching left/right bone pair, unable to find facing axis.");
                return 0.0f;
            }

            PositionVector myLeftBoneTranslation = boneTranslations[leftBoneIndex];
            PositionVector myRightBoneTranslation = boneTranslations[rightBoneIndex];

            // Left-minus-right on the horizontal plane, and the larger axis picks the answer. For
            // example, left at x = -0.2 and right at x = 0.2 gives x = -0.4, so 0; the mirrored
            // layout gives 180.
            float x = myLeftBoneTranslation.X - myRightBoneTranslation.X;
            float z = myLeftBoneTranslation.Z - myRightBoneTranslation.Z;

            if (System.Math.Abs(x) > System.Math.Abs(z)) {
                return x < 0.0f ? 0.0f : 180.0f;
            } else {
                // Ties, including both differences being zero, land here: 270 when z is negative,
                // otherwise 90.
                return z < 0.0f ? 270.0f : 90.0f;
            }
        }
    }
}
