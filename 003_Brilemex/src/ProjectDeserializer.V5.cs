using System;
using System.Collections.Generic;
using Brilemex.Serialization.V5;
using UnityEngine;

namespace Brilemex {
    public static partial class ProjectDeserializer {
        private static unsafe SerializedProject ReadProject2(System.IO.BinaryReader bf) {
            int sizeOfKeyframe = System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>();
            if (!Application.isEditor && sizeOfKeyframe != 28) {
                Debug.LogWarning($"Keyframe size is {sizeOfKeyframe} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            SerializedProject m = new SerializedProject();
            ulong v24_HumanAnimations_ElementCnt = bf.ReadUInt64();
            List<HumanAnimation> v24_HumanAnimations_Obj = new List<HumanAnimation>();

            for (ulong i25 = 0; i25 < v24_HumanAnimations_ElementCnt; ++i25) {
                HumanAnimation v24_HumanAnimations_ElementValue;
                HumanAnimation v24_HumanAnimations_Obj_ = new HumanAnimation();
                v24_HumanAnimations_Obj_.Id = bf.ReadInt32();
                ulong v0_Muscles_ElementCnt = bf.ReadUInt64();

                UnityEngine.AnimationCurve[] v0_Muscles_Obj = new UnityEngine.AnimationCurve[v0_Muscles_ElementCnt];
                for (ulong i1 = 0; i1 < v0_Muscles_ElementCnt; ++i1) {
                    v0_Muscles_Obj[i1] = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v0_Muscles_Obj_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v0_Muscles_Obj_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v0_Muscles_Obj_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v0_Muscles_Obj_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v0_Muscles_Obj_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v0_Muscles_Obj[i1].keys = v0_Muscles_Obj_keys;
                    } else {
                        ulong v1 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v0_Muscles_Obj_keys = new UnityEngine.Keyframe[v1];
                        for (ulong i2 = 0; i2 < v1; i2++) {
                            UnityEngine.Keyframe  v0_Curvec = default;
                            v0_Curvec.time = bf.ReadSingle();
                            v0_Curvec.value = bf.ReadSingle();
                            v0_Curvec.inTangent = bf.ReadSingle();
                            v0_Curvec.outTangent = bf.ReadSingle();
                            v0_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v0_Curvec.inWeight = bf.ReadSingle();
                            v0_Curvec.outWeight = bf.ReadSingle();
                            v0_Muscles_Obj_keys[i2] = v0_Curvec;
                        }
                        v0_Muscles_Obj[i1].keys = v0_Muscles_Obj_keys;
                    }
                    v0_Muscles_Obj[i1].preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v0_Muscles_Obj[i1].postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                }
                v24_HumanAnimations_Obj_.Muscles = v0_Muscles_Obj;
                PoseAnimation v2 = new PoseAnimation();
                PositionAnimation v3 = new PositionAnimation();
                v3.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v3_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v3_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v3_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v3_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v3.X.keys = v3_keys;
                } else {
                    ulong v4 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[v4];
                    for (ulong i5 = 0; i5 < v4; i5++) {
                        UnityEngine.Keyframe  v3_Curvec = default;
                        v3_Curvec.time = bf.ReadSingle();
                        v3_Curvec.value = bf.ReadSingle();
                        v3_Curvec.inTangent = bf.ReadSingle();
                        v3_Curvec.outTangent = bf.ReadSingle();
                        v3_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v3_Curvec.inWeight = bf.ReadSingle();
                        v3_Curvec.outWeight = bf.ReadSingle();
                        v3_keys[i5] = v3_Curvec;
                    }
                    v3.X.keys = v3_keys;
                }
                v3.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v3.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v3.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v3_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v3_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v3_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v3_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v3.Y.keys = v3_keys;
                } else {
                    ulong v6 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[v6];
                    for (ulong i7 = 0; i7 < v6; i7++) {
                        UnityEngine.Keyframe  v3_Curvec = default;
                        v3_Curvec.time = bf.ReadSingle();
                        v3_Curvec.value = bf.ReadSingle();
                        v3_Curvec.inTangent = bf.ReadSingle();
                        v3_Curvec.outTangent = bf.ReadSingle();
                        v3_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v3_Curvec.inWeight = bf.ReadSingle();
                        v3_Curvec.outWeight = bf.ReadSingle();
                        v3_keys[i7] = v3_Curvec;
                    }
                    v3.Y.keys = v3_keys;
                }
                v3.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v3.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v3.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v3_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v3_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v3_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v3_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v3.Z.keys = v3_keys;
                } else {
                    ulong v8 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v3_keys = new UnityEngine.Keyframe[v8];
                    for (ulong i9 = 0; i9 < v8; i9++) {
                        UnityEngine.Keyframe  v3_Curvec = default;
                        v3_Curvec.time = bf.ReadSingle();
                        v3_Curvec.value = bf.ReadSingle();
                        v3_Curvec.inTangent = bf.ReadSingle();
                        v3_Curvec.outTangent = bf.ReadSingle();
                        v3_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v3_Curvec.inWeight = bf.ReadSingle();
                        v3_Curvec.outWeight = bf.ReadSingle();
                        v3_keys[i9] = v3_Curvec;
                    }
                    v3.Z.keys = v3_keys;
                }
                v3.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v3.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v2.Position = v3;
                RotationAnimation v9 = new RotationAnimation();
                v9.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v9_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v9_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v9_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v9_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v9.X.keys = v9_keys;
                } else {
                    ulong v10 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[v10];
                    for (ulong i11 = 0; i11 < v10; i11++) {
                        UnityEngine.Keyframe  v9_Curvec = default;
                        v9_Curvec.time = bf.ReadSingle();
                        v9_Curvec.value = bf.ReadSingle();
                        v9_Curvec.inTangent = bf.ReadSingle();
                        v9_Curvec.outTangent = bf.ReadSingle();
                        v9_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v9_Curvec.inWeight = bf.ReadSingle();
                        v9_Curvec.outWeight = bf.ReadSingle();
                        v9_keys[i11] = v9_Curvec;
                    }
                    v9.X.keys = v9_keys;
                }
                v9.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v9_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v9_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v9_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v9_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v9.Y.keys = v9_keys;
                } else {
                    ulong v12 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[v12];
                    for (ulong i13 = 0; i13 < v12; i13++) {
                        UnityEngine.Keyframe  v9_Curvec = default;
                        v9_Curvec.time = bf.ReadSingle();
                        v9_Curvec.value = bf.ReadSingle();
                        v9_Curvec.inTangent = bf.ReadSingle();
                        v9_Curvec.outTangent = bf.ReadSingle();
                        v9_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v9_Curvec.inWeight = bf.ReadSingle();
                        v9_Curvec.outWeight = bf.ReadSingle();
                        v9_keys[i13] = v9_Curvec;
                    }
                    v9.Y.keys = v9_keys;
                }
                v9.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v9_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v9_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v9_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v9_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v9.Z.keys = v9_keys;
                } else {
                    ulong v14 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[v14];
                    for (ulong i15 = 0; i15 < v14; i15++) {
                        UnityEngine.Keyframe  v9_Curvec = default;
                        v9_Curvec.time = bf.ReadSingle();
                        v9_Curvec.value = bf.ReadSingle();
                        v9_Curvec.inTangent = bf.ReadSingle();
                        v9_Curvec.outTangent = bf.ReadSingle();
                        v9_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v9_Curvec.inWeight = bf.ReadSingle();
                        v9_Curvec.outWeight = bf.ReadSingle();
                        v9_keys[i15] = v9_Curvec;
                    }
                    v9.Z.keys = v9_keys;
                }
                v9.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v9_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v9_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v9_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v9_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v9.W.keys = v9_keys;
                } else {
                    ulong v16 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v9_keys = new UnityEngine.Keyframe[v16];
                    for (ulong i17 = 0; i17 < v16; i17++) {
                        UnityEngine.Keyframe  v9_Curvec = default;
                        v9_Curvec.time = bf.ReadSingle();
                        v9_Curvec.value = bf.ReadSingle();
                        v9_Curvec.inTangent = bf.ReadSingle();
                        v9_Curvec.outTangent = bf.ReadSingle();
                        v9_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v9_Curvec.inWeight = bf.ReadSingle();
                        v9_Curvec.outWeight = bf.ReadSingle();
                        v9_keys[i17] = v9_Curvec;
                    }
                    v9.W.keys = v9_keys;
                }
                v9.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v9.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v2.Rotation = v9;
                v24_HumanAnimations_Obj_.Body = v2;
                PoseAnimation v17 = new PoseAnimation();
                PositionAnimation v18 = new PositionAnimation();
                v18.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v18_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v18_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v18_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v18_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v18.X.keys = v18_keys;
                } else {
                    ulong v19 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[v19];
                    for (ulong i20 = 0; i20 < v19; i20++) {
                        UnityEngine.Keyframe  v18_Curvec = default;
                        v18_Curvec.time = bf.ReadSingle();
                        v18_Curvec.value = bf.ReadSingle();
                        v18_Curvec.inTangent = bf.ReadSingle();
                        v18_Curvec.outTangent = bf.ReadSingle();
                        v18_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v18_Curvec.inWeight = bf.ReadSingle();
                        v18_Curvec.outWeight = bf.ReadSingle();
                        v18_keys[i20] = v18_Curvec;
                    }
                    v18.X.keys = v18_keys;
                }
                v18.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v18.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v18.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v18_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v18_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v18_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v18_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v18.Y.keys = v18_keys;
                } else {
                    ulong v21 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[v21];
                    for (ulong i22 = 0; i22 < v21; i22++) {
                        UnityEngine.Keyframe  v18_Curvec = default;
                        v18_Curvec.time = bf.ReadSingle();
                        v18_Curvec.value = bf.ReadSingle();
                        v18_Curvec.inTangent = bf.ReadSingle();
                        v18_Curvec.outTangent = bf.ReadSingle();
                        v18_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v18_Curvec.inWeight = bf.ReadSingle();
                        v18_Curvec.outWeight = bf.ReadSingle();
                        v18_keys[i22] = v18_Curvec;
                    }
                    v18.Y.keys = v18_keys;
                }
                v18.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v18.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v18.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v18_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v18_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v18_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v18_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v18.Z.keys = v18_keys;
                } else {
                    ulong v23 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v18_keys = new UnityEngine.Keyframe[v23];
                    for (ulong i24 = 0; i24 < v23; i24++) {
                        UnityEngine.Keyframe  v18_Curvec = default;
                        v18_Curvec.time = bf.ReadSingle();
                        v18_Curvec.value = bf.ReadSingle();
                        v18_Curvec.inTangent = bf.ReadSingle();
                        v18_Curvec.outTangent = bf.ReadSingle();
                        v18_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v18_Curvec.inWeight = bf.ReadSingle();
                        v18_Curvec.outWeight = bf.ReadSingle();
                        v18_keys[i24] = v18_Curvec;
                    }
                    v18.Z.keys = v18_keys;
                }
                v18.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v18.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v17.Position = v18;
                RotationAnimation v25 = new RotationAnimation();
                v25.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v25_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v25_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v25_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v25_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v25.X.keys = v25_keys;
                } else {
                    ulong v26 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[v26];
                    for (ulong i27 = 0; i27 < v26; i27++) {
                        UnityEngine.Keyframe  v25_Curvec = default;
                        v25_Curvec.time = bf.ReadSingle();
                        v25_Curvec.value = bf.ReadSingle();
                        v25_Curvec.inTangent = bf.ReadSingle();
                        v25_Curvec.outTangent = bf.ReadSingle();
                        v25_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v25_Curvec.inWeight = bf.ReadSingle();
                        v25_Curvec.outWeight = bf.ReadSingle();
                        v25_keys[i27] = v25_Curvec;
                    }
                    v25.X.keys = v25_keys;
                }
                v25.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v25_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v25_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v25_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v25_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v25.Y.keys = v25_keys;
                } else {
                    ulong v28 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[v28];
                    for (ulong i29 = 0; i29 < v28; i29++) {
                        UnityEngine.Keyframe  v25_Curvec = default;
                        v25_Curvec.time = bf.ReadSingle();
                        v25_Curvec.value = bf.ReadSingle();
                        v25_Curvec.inTangent = bf.ReadSingle();
                        v25_Curvec.outTangent = bf.ReadSingle();
                        v25_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v25_Curvec.inWeight = bf.ReadSingle();
                        v25_Curvec.outWeight = bf.ReadSingle();
                        v25_keys[i29] = v25_Curvec;
                    }
                    v25.Y.keys = v25_keys;
                }
                v25.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v25_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v25_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v25_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v25_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v25.Z.keys = v25_keys;
                } else {
                    ulong v30 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[v30];
                    for (ulong i31 = 0; i31 < v30; i31++) {
                        UnityEngine.Keyframe  v25_Curvec = default;
                        v25_Curvec.time = bf.ReadSingle();
                        v25_Curvec.value = bf.ReadSingle();
                        v25_Curvec.inTangent = bf.ReadSingle();
                        v25_Curvec.outTangent = bf.ReadSingle();
                        v25_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v25_Curvec.inWeight = bf.ReadSingle();
                        v25_Curvec.outWeight = bf.ReadSingle();
                        v25_keys[i31] = v25_Curvec;
                    }
                    v25.Z.keys = v25_keys;
                }
                v25.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v25_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v25_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v25_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v25_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v25.W.keys = v25_keys;
                } else {
                    ulong v32 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v25_keys = new UnityEngine.Keyframe[v32];
                    for (ulong i33 = 0; i33 < v32; i33++) {
                        UnityEngine.Keyframe  v25_Curvec = default;
                        v25_Curvec.time = bf.ReadSingle();
                        v25_Curvec.value = bf.ReadSingle();
                        v25_Curvec.inTangent = bf.ReadSingle();
                        v25_Curvec.outTangent = bf.ReadSingle();
                        v25_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v25_Curvec.inWeight = bf.ReadSingle();
                        v25_Curvec.outWeight = bf.ReadSingle();
                        v25_keys[i33] = v25_Curvec;
                    }
                    v25.W.keys = v25_keys;
                }
                v25.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v25.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v17.Rotation = v25;
                v24_HumanAnimations_Obj_.LeftFoot = v17;
                PoseAnimation v34 = new PoseAnimation();
                PositionAnimation v35 = new PositionAnimation();
                v35.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v35_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v35_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v35_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v35_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v35.X.keys = v35_keys;
                } else {
                    ulong v36 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[v36];
                    for (ulong i37 = 0; i37 < v36; i37++) {
                        UnityEngine.Keyframe  v35_Curvec = default;
                        v35_Curvec.time = bf.ReadSingle();
                        v35_Curvec.value = bf.ReadSingle();
                        v35_Curvec.inTangent = bf.ReadSingle();
                        v35_Curvec.outTangent = bf.ReadSingle();
                        v35_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v35_Curvec.inWeight = bf.ReadSingle();
                        v35_Curvec.outWeight = bf.ReadSingle();
                        v35_keys[i37] = v35_Curvec;
                    }
                    v35.X.keys = v35_keys;
                }
                v35.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v35.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v35.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v35_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v35_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v35_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v35_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v35.Y.keys = v35_keys;
                } else {
                    ulong v38 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[v38];
                    for (ulong i39 = 0; i39 < v38; i39++) {
                        UnityEngine.Keyframe  v35_Curvec = default;
                        v35_Curvec.time = bf.ReadSingle();
                        v35_Curvec.value = bf.ReadSingle();
                        v35_Curvec.inTangent = bf.ReadSingle();
                        v35_Curvec.outTangent = bf.ReadSingle();
                        v35_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v35_Curvec.inWeight = bf.ReadSingle();
                        v35_Curvec.outWeight = bf.ReadSingle();
                        v35_keys[i39] = v35_Curvec;
                    }
                    v35.Y.keys = v35_keys;
                }
                v35.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v35.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v35.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v35_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v35_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v35_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v35_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v35.Z.keys = v35_keys;
                } else {
                    ulong v40 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v35_keys = new UnityEngine.Keyframe[v40];
                    for (ulong i41 = 0; i41 < v40; i41++) {
                        UnityEngine.Keyframe  v35_Curvec = default;
                        v35_Curvec.time = bf.ReadSingle();
                        v35_Curvec.value = bf.ReadSingle();
                        v35_Curvec.inTangent = bf.ReadSingle();
                        v35_Curvec.outTangent = bf.ReadSingle();
                        v35_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v35_Curvec.inWeight = bf.ReadSingle();
                        v35_Curvec.outWeight = bf.ReadSingle();
                        v35_keys[i41] = v35_Curvec;
                    }
                    v35.Z.keys = v35_keys;
                }
                v35.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v35.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v34.Position = v35;
                RotationAnimation v42 = new RotationAnimation();
                v42.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v42_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v42_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v42_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v42_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v42.X.keys = v42_keys;
                } else {
                    ulong v43 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[v43];
                    for (ulong i44 = 0; i44 < v43; i44++) {
                        UnityEngine.Keyframe  v42_Curvec = default;
                        v42_Curvec.time = bf.ReadSingle();
                        v42_Curvec.value = bf.ReadSingle();
                        v42_Curvec.inTangent = bf.ReadSingle();
                        v42_Curvec.outTangent = bf.ReadSingle();
                        v42_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v42_Curvec.inWeight = bf.ReadSingle();
                        v42_Curvec.outWeight = bf.ReadSingle();
                        v42_keys[i44] = v42_Curvec;
                    }
                    v42.X.keys = v42_keys;
                }
                v42.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v42_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v42_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v42_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v42_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v42.Y.keys = v42_keys;
                } else {
                    ulong v45 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[v45];
                    for (ulong i46 = 0; i46 < v45; i46++) {
                        UnityEngine.Keyframe  v42_Curvec = default;
                        v42_Curvec.time = bf.ReadSingle();
                        v42_Curvec.value = bf.ReadSingle();
                        v42_Curvec.inTangent = bf.ReadSingle();
                        v42_Curvec.outTangent = bf.ReadSingle();
                        v42_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v42_Curvec.inWeight = bf.ReadSingle();
                        v42_Curvec.outWeight = bf.ReadSingle();
                        v42_keys[i46] = v42_Curvec;
                    }
                    v42.Y.keys = v42_keys;
                }
                v42.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v42_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v42_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v42_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v42_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v42.Z.keys = v42_keys;
                } else {
                    ulong v47 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[v47];
                    for (ulong i48 = 0; i48 < v47; i48++) {
                        UnityEngine.Keyframe  v42_Curvec = default;
                        v42_Curvec.time = bf.ReadSingle();
                        v42_Curvec.value = bf.ReadSingle();
                        v42_Curvec.inTangent = bf.ReadSingle();
                        v42_Curvec.outTangent = bf.ReadSingle();
                        v42_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v42_Curvec.inWeight = bf.ReadSingle();
                        v42_Curvec.outWeight = bf.ReadSingle();
                        v42_keys[i48] = v42_Curvec;
                    }
                    v42.Z.keys = v42_keys;
                }
                v42.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v42_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v42_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v42_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v42_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v42.W.keys = v42_keys;
                } else {
                    ulong v49 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v42_keys = new UnityEngine.Keyframe[v49];
                    for (ulong i50 = 0; i50 < v49; i50++) {
                        UnityEngine.Keyframe  v42_Curvec = default;
                        v42_Curvec.time = bf.ReadSingle();
                        v42_Curvec.value = bf.ReadSingle();
                        v42_Curvec.inTangent = bf.ReadSingle();
                        v42_Curvec.outTangent = bf.ReadSingle();
                        v42_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v42_Curvec.inWeight = bf.ReadSingle();
                        v42_Curvec.outWeight = bf.ReadSingle();
                        v42_keys[i50] = v42_Curvec;
                    }
                    v42.W.keys = v42_keys;
                }
                v42.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v42.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v34.Rotation = v42;
                v24_HumanAnimations_Obj_.RightFoot = v34;
                PoseAnimation v51 = new PoseAnimation();
                PositionAnimation v52 = new PositionAnimation();
                v52.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v52_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v52_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v52_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v52_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v52.X.keys = v52_keys;
                } else {
                    ulong v53 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[v53];
                    for (ulong i54 = 0; i54 < v53; i54++) {
                        UnityEngine.Keyframe  v52_Curvec = default;
                        v52_Curvec.time = bf.ReadSingle();
                        v52_Curvec.value = bf.ReadSingle();
                        v52_Curvec.inTangent = bf.ReadSingle();
                        v52_Curvec.outTangent = bf.ReadSingle();
                        v52_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v52_Curvec.inWeight = bf.ReadSingle();
                        v52_Curvec.outWeight = bf.ReadSingle();
                        v52_keys[i54] = v52_Curvec;
                    }
                    v52.X.keys = v52_keys;
                }
                v52.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v52.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v52.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v52_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v52_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v52_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v52_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v52.Y.keys = v52_keys;
                } else {
                    ulong v55 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[v55];
                    for (ulong i56 = 0; i56 < v55; i56++) {
                        UnityEngine.Keyframe  v52_Curvec = default;
                        v52_Curvec.time = bf.ReadSingle();
                        v52_Curvec.value = bf.ReadSingle();
                        v52_Curvec.inTangent = bf.ReadSingle();
                        v52_Curvec.outTangent = bf.ReadSingle();
                        v52_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v52_Curvec.inWeight = bf.ReadSingle();
                        v52_Curvec.outWeight = bf.ReadSingle();
                        v52_keys[i56] = v52_Curvec;
                    }
                    v52.Y.keys = v52_keys;
                }
                v52.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v52.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v52.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v52_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v52_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v52_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v52_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v52.Z.keys = v52_keys;
                } else {
                    ulong v57 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v52_keys = new UnityEngine.Keyframe[v57];
                    for (ulong i58 = 0; i58 < v57; i58++) {
                        UnityEngine.Keyframe  v52_Curvec = default;
                        v52_Curvec.time = bf.ReadSingle();
                        v52_Curvec.value = bf.ReadSingle();
                        v52_Curvec.inTangent = bf.ReadSingle();
                        v52_Curvec.outTangent = bf.ReadSingle();
                        v52_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v52_Curvec.inWeight = bf.ReadSingle();
                        v52_Curvec.outWeight = bf.ReadSingle();
                        v52_keys[i58] = v52_Curvec;
                    }
                    v52.Z.keys = v52_keys;
                }
                v52.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v52.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v51.Position = v52;
                RotationAnimation v59 = new RotationAnimation();
                v59.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v59_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v59_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v59_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v59_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v59.X.keys = v59_keys;
                } else {
                    ulong v60 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[v60];
                    for (ulong i61 = 0; i61 < v60; i61++) {
                        UnityEngine.Keyframe  v59_Curvec = default;
                        v59_Curvec.time = bf.ReadSingle();
                        v59_Curvec.value = bf.ReadSingle();
                        v59_Curvec.inTangent = bf.ReadSingle();
                        v59_Curvec.outTangent = bf.ReadSingle();
                        v59_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v59_Curvec.inWeight = bf.ReadSingle();
                        v59_Curvec.outWeight = bf.ReadSingle();
                        v59_keys[i61] = v59_Curvec;
                    }
                    v59.X.keys = v59_keys;
                }
                v59.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v59_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v59_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v59_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v59_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v59.Y.keys = v59_keys;
                } else {
                    ulong v62 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[v62];
                    for (ulong i63 = 0; i63 < v62; i63++) {
                        UnityEngine.Keyframe  v59_Curvec = default;
                        v59_Curvec.time = bf.ReadSingle();
                        v59_Curvec.value = bf.ReadSingle();
                        v59_Curvec.inTangent = bf.ReadSingle();
                        v59_Curvec.outTangent = bf.ReadSingle();
                        v59_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v59_Curvec.inWeight = bf.ReadSingle();
                        v59_Curvec.outWeight = bf.ReadSingle();
                        v59_keys[i63] = v59_Curvec;
                    }
                    v59.Y.keys = v59_keys;
                }
                v59.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v59_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v59_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v59_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v59_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v59.Z.keys = v59_keys;
                } else {
                    ulong v64 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[v64];
                    for (ulong i65 = 0; i65 < v64; i65++) {
                        UnityEngine.Keyframe  v59_Curvec = default;
                        v59_Curvec.time = bf.ReadSingle();
                        v59_Curvec.value = bf.ReadSingle();
                        v59_Curvec.inTangent = bf.ReadSingle();
                        v59_Curvec.outTangent = bf.ReadSingle();
                        v59_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v59_Curvec.inWeight = bf.ReadSingle();
                        v59_Curvec.outWeight = bf.ReadSingle();
                        v59_keys[i65] = v59_Curvec;
                    }
                    v59.Z.keys = v59_keys;
                }
                v59.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v59_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v59_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v59_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v59_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v59.W.keys = v59_keys;
                } else {
                    ulong v66 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v59_keys = new UnityEngine.Keyframe[v66];
                    for (ulong i67 = 0; i67 < v66; i67++) {
                        UnityEngine.Keyframe  v59_Curvec = default;
                        v59_Curvec.time = bf.ReadSingle();
                        v59_Curvec.value = bf.ReadSingle();
                        v59_Curvec.inTangent = bf.ReadSingle();
                        v59_Curvec.outTangent = bf.ReadSingle();
                        v59_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v59_Curvec.inWeight = bf.ReadSingle();
                        v59_Curvec.outWeight = bf.ReadSingle();
                        v59_keys[i67] = v59_Curvec;
                    }
                    v59.W.keys = v59_keys;
                }
                v59.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v59.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v51.Rotation = v59;
                v24_HumanAnimations_Obj_.LeftHand = v51;
                PoseAnimation v68 = new PoseAnimation();
                PositionAnimation v69 = new PositionAnimation();
                v69.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v69_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v69_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v69_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v69_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v69.X.keys = v69_keys;
                } else {
                    ulong v70 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[v70];
                    for (ulong i71 = 0; i71 < v70; i71++) {
                        UnityEngine.Keyframe  v69_Curvec = default;
                        v69_Curvec.time = bf.ReadSingle();
                        v69_Curvec.value = bf.ReadSingle();
                        v69_Curvec.inTangent = bf.ReadSingle();
                        v69_Curvec.outTangent = bf.ReadSingle();
                        v69_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v69_Curvec.inWeight = bf.ReadSingle();
                        v69_Curvec.outWeight = bf.ReadSingle();
                        v69_keys[i71] = v69_Curvec;
                    }
                    v69.X.keys = v69_keys;
                }
                v69.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v69.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v69.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v69_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v69_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v69_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v69_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v69.Y.keys = v69_keys;
                } else {
                    ulong v72 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[v72];
                    for (ulong i73 = 0; i73 < v72; i73++) {
                        UnityEngine.Keyframe  v69_Curvec = default;
                        v69_Curvec.time = bf.ReadSingle();
                        v69_Curvec.value = bf.ReadSingle();
                        v69_Curvec.inTangent = bf.ReadSingle();
                        v69_Curvec.outTangent = bf.ReadSingle();
                        v69_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v69_Curvec.inWeight = bf.ReadSingle();
                        v69_Curvec.outWeight = bf.ReadSingle();
                        v69_keys[i73] = v69_Curvec;
                    }
                    v69.Y.keys = v69_keys;
                }
                v69.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v69.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v69.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v69_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v69_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v69_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v69_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v69.Z.keys = v69_keys;
                } else {
                    ulong v74 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v69_keys = new UnityEngine.Keyframe[v74];
                    for (ulong i75 = 0; i75 < v74; i75++) {
                        UnityEngine.Keyframe  v69_Curvec = default;
                        v69_Curvec.time = bf.ReadSingle();
                        v69_Curvec.value = bf.ReadSingle();
                        v69_Curvec.inTangent = bf.ReadSingle();
                        v69_Curvec.outTangent = bf.ReadSingle();
                        v69_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v69_Curvec.inWeight = bf.ReadSingle();
                        v69_Curvec.outWeight = bf.ReadSingle();
                        v69_keys[i75] = v69_Curvec;
                    }
                    v69.Z.keys = v69_keys;
                }
                v69.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v69.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v68.Position = v69;
                RotationAnimation v76 = new RotationAnimation();
                v76.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v76_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v76_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v76_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v76_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v76.X.keys = v76_keys;
                } else {
                    ulong v77 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[v77];
                    for (ulong i78 = 0; i78 < v77; i78++) {
                        UnityEngine.Keyframe  v76_Curvec = default;
                        v76_Curvec.time = bf.ReadSingle();
                        v76_Curvec.value = bf.ReadSingle();
                        v76_Curvec.inTangent = bf.ReadSingle();
                        v76_Curvec.outTangent = bf.ReadSingle();
                        v76_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v76_Curvec.inWeight = bf.ReadSingle();
                        v76_Curvec.outWeight = bf.ReadSingle();
                        v76_keys[i78] = v76_Curvec;
                    }
                    v76.X.keys = v76_keys;
                }
                v76.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v76_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v76_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v76_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v76_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v76.Y.keys = v76_keys;
                } else {
                    ulong v79 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[v79];
                    for (ulong i80 = 0; i80 < v79; i80++) {
                        UnityEngine.Keyframe  v76_Curvec = default;
                        v76_Curvec.time = bf.ReadSingle();
                        v76_Curvec.value = bf.ReadSingle();
                        v76_Curvec.inTangent = bf.ReadSingle();
                        v76_Curvec.outTangent = bf.ReadSingle();
                        v76_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v76_Curvec.inWeight = bf.ReadSingle();
                        v76_Curvec.outWeight = bf.ReadSingle();
                        v76_keys[i80] = v76_Curvec;
                    }
                    v76.Y.keys = v76_keys;
                }
                v76.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v76_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v76_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v76_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v76_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v76.Z.keys = v76_keys;
                } else {
                    ulong v81 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[v81];
                    for (ulong i82 = 0; i82 < v81; i82++) {
                        UnityEngine.Keyframe  v76_Curvec = default;
                        v76_Curvec.time = bf.ReadSingle();
                        v76_Curvec.value = bf.ReadSingle();
                        v76_Curvec.inTangent = bf.ReadSingle();
                        v76_Curvec.outTangent = bf.ReadSingle();
                        v76_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v76_Curvec.inWeight = bf.ReadSingle();
                        v76_Curvec.outWeight = bf.ReadSingle();
                        v76_keys[i82] = v76_Curvec;
                    }
                    v76.Z.keys = v76_keys;
                }
                v76.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (v76_keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &v76_keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v76_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v76_keys.Length * sizeOfKeyframe);
                        }
                    }
                    v76.W.keys = v76_keys;
                } else {
                    ulong v83 = bf.ReadUInt64();
                    UnityEngine.Keyframe[] v76_keys = new UnityEngine.Keyframe[v83];
                    for (ulong i84 = 0; i84 < v83; i84++) {
                        UnityEngine.Keyframe  v76_Curvec = default;
                        v76_Curvec.time = bf.ReadSingle();
                        v76_Curvec.value = bf.ReadSingle();
                        v76_Curvec.inTangent = bf.ReadSingle();
                        v76_Curvec.outTangent = bf.ReadSingle();
                        v76_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        v76_Curvec.inWeight = bf.ReadSingle();
                        v76_Curvec.outWeight = bf.ReadSingle();
                        v76_keys[i84] = v76_Curvec;
                    }
                    v76.W.keys = v76_keys;
                }
                v76.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v76.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                v68.Rotation = v76;
                v24_HumanAnimations_Obj_.RightHand = v68;
                v24_HumanAnimations_ElementValue = v24_HumanAnimations_Obj_;
                v24_HumanAnimations_Obj.Add(v24_HumanAnimations_ElementValue);
            }

            m.HumanAnimations = v24_HumanAnimations_Obj;
            ulong v85_FacialAnimations_ElementCnt = bf.ReadUInt64();
            {
                List<FacialAnimation> v85_FacialAnimations_Obj = new List<FacialAnimation>();

                for (ulong i86 = 0; i86 < v85_FacialAnimations_ElementCnt; ++i86) {
                    FacialAnimation v85_FacialAnimations_ElementValue;
                    FacialAnimation v85_FacialAnimations_Obj_ = new FacialAnimation();
                    v85_FacialAnimations_Obj_.Id = bf.ReadInt32();
                    ulong v87 = bf.ReadUInt64();
                    {
                        List<(string, UnityEngine.AnimationCurve)> v87_Obj = new List<(string, UnityEngine.AnimationCurve)>();

                        for (ulong i88 = 0; i88 < v87; ++i88) {
                            (string, UnityEngine.AnimationCurve) v87_ElementValue, v87_Obj_;
                            v87_Obj_.Item1 = bf.ReadString();
                            v87_Obj_.Item2 = new UnityEngine.AnimationCurve();
                            if (sizeOfKeyframe == 28) {
                                UnityEngine.Keyframe[] v87_Obj_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                if (v87_Obj_keys.Length > 0)
                                {
                                    fixed (void* curveKeyframesPtr = &v87_Obj_keys[0])
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v87_Obj_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v87_Obj_keys.Length * sizeOfKeyframe);
                                    }
                                }
                                v87_Obj_.Item2.keys = v87_Obj_keys;
                            } else {
                                ulong v89 = bf.ReadUInt64();
                                UnityEngine.Keyframe[] v87_Obj_keys = new UnityEngine.Keyframe[v89];
                                for (ulong i90 = 0; i90 < v89; i90++) {
                                    UnityEngine.Keyframe  v87_Curvec = default;
                                    v87_Curvec.time = bf.ReadSingle();
                                    v87_Curvec.value = bf.ReadSingle();
                                    v87_Curvec.inTangent = bf.ReadSingle();
                                    v87_Curvec.outTangent = bf.ReadSingle();
                                    v87_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                    v87_Curvec.inWeight = bf.ReadSingle();
                                    v87_Curvec.outWeight = bf.ReadSingle();
                                    v87_Obj_keys[i90] = v87_Curvec;
                                }
                                v87_Obj_.Item2.keys = v87_Obj_keys;
                            }
                            v87_Obj_.Item2.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            v87_Obj_.Item2.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            v87_ElementValue = v87_Obj_;
                            v87_Obj.Add(v87_ElementValue);
                        }

                        v85_FacialAnimations_Obj_.BlendShapes = v87_Obj;
                    }
                    PoseAnimation v91 = new PoseAnimation();
                    PositionAnimation v92 = new PositionAnimation();
                    v92.X = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v92_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v92_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v92_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v92_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v92.X.keys = v92_keys;
                    } else {
                        ulong v93 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[v93];
                        for (ulong i94 = 0; i94 < v93; i94++) {
                            UnityEngine.Keyframe  v92_Curvec = default;
                            v92_Curvec.time = bf.ReadSingle();
                            v92_Curvec.value = bf.ReadSingle();
                            v92_Curvec.inTangent = bf.ReadSingle();
                            v92_Curvec.outTangent = bf.ReadSingle();
                            v92_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v92_Curvec.inWeight = bf.ReadSingle();
                            v92_Curvec.outWeight = bf.ReadSingle();
                            v92_keys[i94] = v92_Curvec;
                        }
                        v92.X.keys = v92_keys;
                    }
                    v92.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v92.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v92.Y = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v92_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v92_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v92_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v92_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v92.Y.keys = v92_keys;
                    } else {
                        ulong v95 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[v95];
                        for (ulong i96 = 0; i96 < v95; i96++) {
                            UnityEngine.Keyframe  v92_Curvec = default;
                            v92_Curvec.time = bf.ReadSingle();
                            v92_Curvec.value = bf.ReadSingle();
                            v92_Curvec.inTangent = bf.ReadSingle();
                            v92_Curvec.outTangent = bf.ReadSingle();
                            v92_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v92_Curvec.inWeight = bf.ReadSingle();
                            v92_Curvec.outWeight = bf.ReadSingle();
                            v92_keys[i96] = v92_Curvec;
                        }
                        v92.Y.keys = v92_keys;
                    }
                    v92.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v92.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v92.Z = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v92_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v92_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v92_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v92_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v92.Z.keys = v92_keys;
                    } else {
                        ulong v97 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v92_keys = new UnityEngine.Keyframe[v97];
                        for (ulong i98 = 0; i98 < v97; i98++) {
                            UnityEngine.Keyframe  v92_Curvec = default;
                            v92_Curvec.time = bf.ReadSingle();
                            v92_Curvec.value = bf.ReadSingle();
                            v92_Curvec.inTangent = bf.ReadSingle();
                            v92_Curvec.outTangent = bf.ReadSingle();
                            v92_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v92_Curvec.inWeight = bf.ReadSingle();
                            v92_Curvec.outWeight = bf.ReadSingle();
                            v92_keys[i98] = v92_Curvec;
                        }
                        v92.Z.keys = v92_keys;
                    }
                    v92.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v92.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v91.Position = v92;
                    RotationAnimation v99 = new RotationAnimation();
                    v99.X = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v99_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v99_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v99_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v99_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v99.X.keys = v99_keys;
                    } else {
                        ulong v100 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[v100];
                        for (ulong i101 = 0; i101 < v100; i101++) {
                            UnityEngine.Keyframe  v99_Curvec = default;
                            v99_Curvec.time = bf.ReadSingle();
                            v99_Curvec.value = bf.ReadSingle();
                            v99_Curvec.inTangent = bf.ReadSingle();
                            v99_Curvec.outTangent = bf.ReadSingle();
                            v99_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v99_Curvec.inWeight = bf.ReadSingle();
                            v99_Curvec.outWeight = bf.ReadSingle();
                            v99_keys[i101] = v99_Curvec;
                        }
                        v99.X.keys = v99_keys;
                    }
                    v99.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.Y = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v99_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v99_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v99_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v99_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v99.Y.keys = v99_keys;
                    } else {
                        ulong v102 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[v102];
                        for (ulong i103 = 0; i103 < v102; i103++) {
                            UnityEngine.Keyframe  v99_Curvec = default;
                            v99_Curvec.time = bf.ReadSingle();
                            v99_Curvec.value = bf.ReadSingle();
                            v99_Curvec.inTangent = bf.ReadSingle();
                            v99_Curvec.outTangent = bf.ReadSingle();
                            v99_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v99_Curvec.inWeight = bf.ReadSingle();
                            v99_Curvec.outWeight = bf.ReadSingle();
                            v99_keys[i103] = v99_Curvec;
                        }
                        v99.Y.keys = v99_keys;
                    }
                    v99.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.Z = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v99_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v99_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v99_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v99_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v99.Z.keys = v99_keys;
                    } else {
                        ulong v104 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[v104];
                        for (ulong i105 = 0; i105 < v104; i105++) {
                            UnityEngine.Keyframe  v99_Curvec = default;
                            v99_Curvec.time = bf.ReadSingle();
                            v99_Curvec.value = bf.ReadSingle();
                            v99_Curvec.inTangent = bf.ReadSingle();
                            v99_Curvec.outTangent = bf.ReadSingle();
                            v99_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v99_Curvec.inWeight = bf.ReadSingle();
                            v99_Curvec.outWeight = bf.ReadSingle();
                            v99_keys[i105] = v99_Curvec;
                        }
                        v99.Z.keys = v99_keys;
                    }
                    v99.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.W = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (v99_keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &v99_keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v99_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v99_keys.Length * sizeOfKeyframe);
                            }
                        }
                        v99.W.keys = v99_keys;
                    } else {
                        ulong v106 = bf.ReadUInt64();
                        UnityEngine.Keyframe[] v99_keys = new UnityEngine.Keyframe[v106];
                        for (ulong i107 = 0; i107 < v106; i107++) {
                            UnityEngine.Keyframe  v99_Curvec = default;
                            v99_Curvec.time = bf.ReadSingle();
                            v99_Curvec.value = bf.ReadSingle();
                            v99_Curvec.inTangent = bf.ReadSingle();
                            v99_Curvec.outTangent = bf.ReadSingle();
                            v99_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            v99_Curvec.inWeight = bf.ReadSingle();
                            v99_Curvec.outWeight = bf.ReadSingle();
                            v99_keys[i107] = v99_Curvec;
                        }
                        v99.W.keys = v99_keys;
                    }
                    v99.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v99.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    v91.Rotation = v99;
                    v85_FacialAnimations_Obj_.HeadTransform = v91;
                    v85_FacialAnimations_Obj_.Duration = bf.ReadSingle();
                    ulong v108 = bf.ReadUInt64();
                    {
                        UnityEngine.AnimationCurve[] v108_Obj = new UnityEngine.AnimationCurve[v108];
                        for (ulong i109 = 0; i109 < v108; ++i109) {
                            v108_Obj[i109] = new UnityEngine.AnimationCurve();
                            if (sizeOfKeyframe == 28) {
                                UnityEngine.Keyframe[] v108_Obj_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                if (v108_Obj_keys.Length > 0)
                                {
                                    fixed (void* curveKeyframesPtr = &v108_Obj_keys[0])
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v108_Obj_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v108_Obj_keys.Length * sizeOfKeyframe);
                                    }
                                }
                                v108_Obj[i109].keys = v108_Obj_keys;
                            } else {
                                ulong v110 = bf.ReadUInt64();
                                UnityEngine.Keyframe[] v108_Obj_keys = new UnityEngine.Keyframe[v110];
                                for (ulong i111 = 0; i111 < v110; i111++) {
                                    UnityEngine.Keyframe  v108_Curvec = default;
                                    v108_Curvec.time = bf.ReadSingle();
                                    v108_Curvec.value = bf.ReadSingle();
                                    v108_Curvec.inTangent = bf.ReadSingle();
                                    v108_Curvec.outTangent = bf.ReadSingle();
                                    v108_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                    v108_Curvec.inWeight = bf.ReadSingle();
                                    v108_Curvec.outWeight = bf.ReadSingle();
                                    v108_Obj_keys[i111] = v108_Curvec;
                                }
                                v108_Obj[i109].keys = v108_Obj_keys;
                            }
                            v108_Obj[i109].preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            v108_Obj[i109].postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        }
                        v85_FacialAnimations_Obj_.Muscles = v108_Obj;
                        PoseAnimation v112 = new PoseAnimation();
                        PositionAnimation v113 = new PositionAnimation();
                        v113.X = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v113_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v113_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v113_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v113_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v113.X.keys = v113_keys;
                        } else {
                            ulong v114 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[v114];
                            for (ulong i115 = 0; i115 < v114; i115++) {
                                UnityEngine.Keyframe  v113_Curvec = default;
                                v113_Curvec.time = bf.ReadSingle();
                                v113_Curvec.value = bf.ReadSingle();
                                v113_Curvec.inTangent = bf.ReadSingle();
                                v113_Curvec.outTangent = bf.ReadSingle();
                                v113_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v113_Curvec.inWeight = bf.ReadSingle();
                                v113_Curvec.outWeight = bf.ReadSingle();
                                v113_keys[i115] = v113_Curvec;
                            }
                            v113.X.keys = v113_keys;
                        }
                        v113.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v113.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v113.Y = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v113_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v113_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v113_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v113_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v113.Y.keys = v113_keys;
                        } else {
                            ulong v116 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[v116];
                            for (ulong i117 = 0; i117 < v116; i117++) {
                                UnityEngine.Keyframe  v113_Curvec = default;
                                v113_Curvec.time = bf.ReadSingle();
                                v113_Curvec.value = bf.ReadSingle();
                                v113_Curvec.inTangent = bf.ReadSingle();
                                v113_Curvec.outTangent = bf.ReadSingle();
                                v113_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v113_Curvec.inWeight = bf.ReadSingle();
                                v113_Curvec.outWeight = bf.ReadSingle();
                                v113_keys[i117] = v113_Curvec;
                            }
                            v113.Y.keys = v113_keys;
                        }
                        v113.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v113.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v113.Z = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v113_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v113_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v113_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v113_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v113.Z.keys = v113_keys;
                        } else {
                            ulong v118 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v113_keys = new UnityEngine.Keyframe[v118];
                            for (ulong i119 = 0; i119 < v118; i119++) {
                                UnityEngine.Keyframe  v113_Curvec = default;
                                v113_Curvec.time = bf.ReadSingle();
                                v113_Curvec.value = bf.ReadSingle();
                                v113_Curvec.inTangent = bf.ReadSingle();
                                v113_Curvec.outTangent = bf.ReadSingle();
                                v113_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v113_Curvec.inWeight = bf.ReadSingle();
                                v113_Curvec.outWeight = bf.ReadSingle();
                                v113_keys[i119] = v113_Curvec;
                            }
                            v113.Z.keys = v113_keys;
                        }
                        v113.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v113.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v112.Position = v113;
                        RotationAnimation v120 = new RotationAnimation();
                        v120.X = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v120_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v120_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v120_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v120_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v120.X.keys = v120_keys;
                        } else {
                            ulong v121 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[v121];
                            for (ulong i122 = 0; i122 < v121; i122++) {
                                UnityEngine.Keyframe  v120_Curvec = default;
                                v120_Curvec.time = bf.ReadSingle();
                                v120_Curvec.value = bf.ReadSingle();
                                v120_Curvec.inTangent = bf.ReadSingle();
                                v120_Curvec.outTangent = bf.ReadSingle();
                                v120_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v120_Curvec.inWeight = bf.ReadSingle();
                                v120_Curvec.outWeight = bf.ReadSingle();
                                v120_keys[i122] = v120_Curvec;
                            }
                            v120.X.keys = v120_keys;
                        }
                        v120.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.Y = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v120_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v120_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v120_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v120_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v120.Y.keys = v120_keys;
                        } else {
                            ulong v123 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[v123];
                            for (ulong i124 = 0; i124 < v123; i124++) {
                                UnityEngine.Keyframe  v120_Curvec = default;
                                v120_Curvec.time = bf.ReadSingle();
                                v120_Curvec.value = bf.ReadSingle();
                                v120_Curvec.inTangent = bf.ReadSingle();
                                v120_Curvec.outTangent = bf.ReadSingle();
                                v120_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v120_Curvec.inWeight = bf.ReadSingle();
                                v120_Curvec.outWeight = bf.ReadSingle();
                                v120_keys[i124] = v120_Curvec;
                            }
                            v120.Y.keys = v120_keys;
                        }
                        v120.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.Z = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v120_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v120_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v120_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v120_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v120.Z.keys = v120_keys;
                        } else {
                            ulong v125 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[v125];
                            for (ulong i126 = 0; i126 < v125; i126++) {
                                UnityEngine.Keyframe  v120_Curvec = default;
                                v120_Curvec.time = bf.ReadSingle();
                                v120_Curvec.value = bf.ReadSingle();
                                v120_Curvec.inTangent = bf.ReadSingle();
                                v120_Curvec.outTangent = bf.ReadSingle();
                                v120_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v120_Curvec.inWeight = bf.ReadSingle();
                                v120_Curvec.outWeight = bf.ReadSingle();
                                v120_keys[i126] = v120_Curvec;
                            }
                            v120.Z.keys = v120_keys;
                        }
                        v120.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.W = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (v120_keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &v120_keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v120_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v120_keys.Length * sizeOfKeyframe);
                                }
                            }
                            v120.W.keys = v120_keys;
                        } else {
                            ulong v127 = bf.ReadUInt64();
                            UnityEngine.Keyframe[] v120_keys = new UnityEngine.Keyframe[v127];
                            for (ulong i128 = 0; i128 < v127; i128++) {
                                UnityEngine.Keyframe  v120_Curvec = default;
                                v120_Curvec.time = bf.ReadSingle();
                                v120_Curvec.value = bf.ReadSingle();
                                v120_Curvec.inTangent = bf.ReadSingle();
                                v120_Curvec.outTangent = bf.ReadSingle();
                                v120_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                v120_Curvec.inWeight = bf.ReadSingle();
                                v120_Curvec.outWeight = bf.ReadSingle();
                                v120_keys[i128] = v120_Curvec;
                            }
                            v120.W.keys = v120_keys;
                        }
                        v120.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v120.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        v112.Rotation = v120;
                        v85_FacialAnimations_Obj_.Body = v112;
                        v85_FacialAnimations_ElementValue = v85_FacialAnimations_Obj_;
                        v85_FacialAnimations_Obj.Add(v85_FacialAnimations_ElementValue);
                    }
                }
                m.FacialAnimations = v85_FacialAnimations_Obj;
                ulong v129_LipSyncAnimations_ElementCnt = bf.ReadUInt64();
                {
                    List<LipSyncAnimation> v129_LipSyncAnimations_Obj = new List<LipSyncAnimation>();

                    for (ulong i130 = 0; i130 < v129_LipSyncAnimations_ElementCnt; ++i130) {
                        LipSyncAnimation v129_LipSyncAnimations_ElementValue;
                        LipSyncAnimation v129_LipSyncAnimations_Obj_ = new LipSyncAnimation();
                        v129_LipSyncAnimations_Obj_.Id = bf.ReadInt32();
                        ulong v131 = bf.ReadUInt64();
                        {
                            List<(string, UnityEngine.AnimationCurve)> v131_Obj = new List<(string, UnityEngine.AnimationCurve)>();

                            for (ulong i132 = 0; i132 < v131; ++i132) {
                                (string, UnityEngine.AnimationCurve) v131_ElementValue, v131_Obj_;
                                v131_Obj_.Item1 = bf.ReadString();
                                v131_Obj_.Item2 = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v131_Obj_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v131_Obj_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v131_Obj_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v131_Obj_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v131_Obj_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v131_Obj_.Item2.keys = v131_Obj_keys;
                                } else {
                                    ulong v133 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v131_Obj_keys = new UnityEngine.Keyframe[v133];
                                    for (ulong i134 = 0; i134 < v133; i134++) {
                                        UnityEngine.Keyframe  v131_Curvec = default;
                                        v131_Curvec.time = bf.ReadSingle();
                                        v131_Curvec.value = bf.ReadSingle();
                                        v131_Curvec.inTangent = bf.ReadSingle();
                                        v131_Curvec.outTangent = bf.ReadSingle();
                                        v131_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v131_Curvec.inWeight = bf.ReadSingle();
                                        v131_Curvec.outWeight = bf.ReadSingle();
                                        v131_Obj_keys[i134] = v131_Curvec;
                                    }
                                    v131_Obj_.Item2.keys = v131_Obj_keys;
                                }
                                v131_Obj_.Item2.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v131_Obj_.Item2.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v131_ElementValue = v131_Obj_;
                                v131_Obj.Add(v131_ElementValue);
                            }

                            v129_LipSyncAnimations_Obj_.BlendShapes = v131_Obj;
                        }
                        v129_LipSyncAnimations_Obj_.Duration = bf.ReadSingle();
                        v129_LipSyncAnimations_ElementValue = v129_LipSyncAnimations_Obj_;
                        v129_LipSyncAnimations_Obj.Add(v129_LipSyncAnimations_ElementValue);
                    }

                    m.LipSyncAnimations = v129_LipSyncAnimations_Obj;
                    ulong v135_AudioClipAnimations_ElementCnt = bf.ReadUInt64();
                    {
                        List<AudioClipAnimation> v135_AudioClipAnimations_Obj = new List<AudioClipAnimation>();

                        for (ulong i136 = 0; i136 < v135_AudioClipAnimations_ElementCnt; ++i136) {
                            AudioClipAnimation v135_AudioClipAnimations_ElementValue;
                            AudioClipAnimation v135_AudioClipAnimations_Obj_ = new AudioClipAnimation { Id = bf.ReadInt32() };
                            string v137 = bf.ReadString();
                            int v138 = bf.ReadInt32();
                            int v139 = bf.ReadInt32();
                            int v140;
                            {
                                ulong v141_ElementCnt_Prim = bf.ReadUInt64();
                                float[] v141_ObjValue = new float[v141_ElementCnt_Prim];
                                Buffer.BlockCopy(bf.ReadBytes((int)(v141_ElementCnt_Prim * sizeof(float))), 0, v141_ObjValue, 0, (int)(v141_ElementCnt_Prim * sizeof(float)));
                                System.Collections.Generic.List<float> v140_arraylistcon = new List<float>();
                                v140_arraylistcon.AddRange(v141_ObjValue);
                                v140 = v140_arraylistcon.Count / v138;
                                v135_AudioClipAnimations_Obj_.AudioClip = UnityEngine.AudioClip.Create(v137, v140, v138, v139, false);
                                v135_AudioClipAnimations_Obj_.AudioClip.SetData(v140_arraylistcon.ToArray(), 0);
                            }
                            v135_AudioClipAnimations_ElementValue = v135_AudioClipAnimations_Obj_;
                            v135_AudioClipAnimations_Obj.Add(v135_AudioClipAnimations_ElementValue);
                        }

                        m.AudioClipAnimations = v135_AudioClipAnimations_Obj;
                        ulong v142_TransformAnimations_ElementCnt = bf.ReadUInt64();
                        {
                            List<TransformAnimation> v142_TransformAnimations_Obj = new List<TransformAnimation>();

                            for (ulong i143 = 0; i143 < v142_TransformAnimations_ElementCnt; ++i143) {
                                TransformAnimation v142_TransformAnimations_ElementValue;
                                TransformAnimation v142_TransformAnimations_Obj_ = new TransformAnimation();
                                v142_TransformAnimations_Obj_.Id = bf.ReadInt32();
                                PoseAnimation v144 = new PoseAnimation();
                                PositionAnimation v145 = new PositionAnimation();
                                v145.X = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v145_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v145_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v145_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v145_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v145.X.keys = v145_keys;
                                } else {
                                    ulong v146 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[v146];
                                    for (ulong i147 = 0; i147 < v146; i147++) {
                                        UnityEngine.Keyframe  v145_Curvec = default;
                                        v145_Curvec.time = bf.ReadSingle();
                                        v145_Curvec.value = bf.ReadSingle();
                                        v145_Curvec.inTangent = bf.ReadSingle();
                                        v145_Curvec.outTangent = bf.ReadSingle();
                                        v145_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v145_Curvec.inWeight = bf.ReadSingle();
                                        v145_Curvec.outWeight = bf.ReadSingle();
                                        v145_keys[i147] = v145_Curvec;
                                    }
                                    v145.X.keys = v145_keys;
                                }
                                v145.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v145.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v145.Y = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v145_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v145_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v145_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v145_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v145.Y.keys = v145_keys;
                                } else {
                                    ulong v148 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[v148];
                                    for (ulong i149 = 0; i149 < v148; i149++) {
                                        UnityEngine.Keyframe  v145_Curvec = default;
                                        v145_Curvec.time = bf.ReadSingle();
                                        v145_Curvec.value = bf.ReadSingle();
                                        v145_Curvec.inTangent = bf.ReadSingle();
                                        v145_Curvec.outTangent = bf.ReadSingle();
                                        v145_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v145_Curvec.inWeight = bf.ReadSingle();
                                        v145_Curvec.outWeight = bf.ReadSingle();
                                        v145_keys[i149] = v145_Curvec;
                                    }
                                    v145.Y.keys = v145_keys;
                                }
                                v145.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v145.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v145.Z = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v145_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v145_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v145_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v145_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v145.Z.keys = v145_keys;
                                } else {
                                    ulong v150 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v145_keys = new UnityEngine.Keyframe[v150];
                                    for (ulong i151 = 0; i151 < v150; i151++) {
                                        UnityEngine.Keyframe  v145_Curvec = default;
                                        v145_Curvec.time = bf.ReadSingle();
                                        v145_Curvec.value = bf.ReadSingle();
                                        v145_Curvec.inTangent = bf.ReadSingle();
                                        v145_Curvec.outTangent = bf.ReadSingle();
                                        v145_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v145_Curvec.inWeight = bf.ReadSingle();
                                        v145_Curvec.outWeight = bf.ReadSingle();
                                        v145_keys[i151] = v145_Curvec;
                                    }
                                    v145.Z.keys = v145_keys;
                                }
                                v145.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v145.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v144.Position = v145;
                                RotationAnimation v152 = new RotationAnimation();
                                v152.X = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v152_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v152_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v152_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v152_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v152.X.keys = v152_keys;
                                } else {
                                    ulong v153 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[v153];
                                    for (ulong i154 = 0; i154 < v153; i154++) {
                                        UnityEngine.Keyframe  v152_Curvec = default;
                                        v152_Curvec.time = bf.ReadSingle();
                                        v152_Curvec.value = bf.ReadSingle();
                                        v152_Curvec.inTangent = bf.ReadSingle();
                                        v152_Curvec.outTangent = bf.ReadSingle();
                                        v152_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v152_Curvec.inWeight = bf.ReadSingle();
                                        v152_Curvec.outWeight = bf.ReadSingle();
                                        v152_keys[i154] = v152_Curvec;
                                    }
                                    v152.X.keys = v152_keys;
                                }
                                v152.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.Y = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v152_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v152_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v152_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v152_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v152.Y.keys = v152_keys;
                                } else {
                                    ulong v155 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[v155];
                                    for (ulong i156 = 0; i156 < v155; i156++) {
                                        UnityEngine.Keyframe  v152_Curvec = default;
                                        v152_Curvec.time = bf.ReadSingle();
                                        v152_Curvec.value = bf.ReadSingle();
                                        v152_Curvec.inTangent = bf.ReadSingle();
                                        v152_Curvec.outTangent = bf.ReadSingle();
                                        v152_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v152_Curvec.inWeight = bf.ReadSingle();
                                        v152_Curvec.outWeight = bf.ReadSingle();
                                        v152_keys[i156] = v152_Curvec;
                                    }
                                    v152.Y.keys = v152_keys;
                                }
                                v152.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.Z = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v152_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v152_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v152_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v152_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v152.Z.keys = v152_keys;
                                } else {
                                    ulong v157 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[v157];
                                    for (ulong i158 = 0; i158 < v157; i158++) {
                                        UnityEngine.Keyframe  v152_Curvec = default;
                                        v152_Curvec.time = bf.ReadSingle();
                                        v152_Curvec.value = bf.ReadSingle();
                                        v152_Curvec.inTangent = bf.ReadSingle();
                                        v152_Curvec.outTangent = bf.ReadSingle();
                                        v152_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v152_Curvec.inWeight = bf.ReadSingle();
                                        v152_Curvec.outWeight = bf.ReadSingle();
                                        v152_keys[i158] = v152_Curvec;
                                    }
                                    v152.Z.keys = v152_keys;
                                }
                                v152.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.W = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (v152_keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &v152_keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(v152_keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, v152_keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    v152.W.keys = v152_keys;
                                } else {
                                    ulong v159 = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] v152_keys = new UnityEngine.Keyframe[v159];
                                    for (ulong i160 = 0; i160 < v159; i160++) {
                                        UnityEngine.Keyframe  v152_Curvec = default;
                                        v152_Curvec.time = bf.ReadSingle();
                                        v152_Curvec.value = bf.ReadSingle();
                                        v152_Curvec.inTangent = bf.ReadSingle();
                                        v152_Curvec.outTangent = bf.ReadSingle();
                                        v152_Curvec.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        v152_Curvec.inWeight = bf.ReadSingle();
                                        v152_Curvec.outWeight = bf.ReadSingle();
                                        v152_keys[i160] = v152_Curvec;
                                    }
                                    v152.W.keys = v152_keys;
                                }
                                v152.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v152.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                v144.Rotation = v152;
                                v142_TransformAnimations_Obj_.PoseAnimation = v144;
                                v142_TransformAnimations_ElementValue = v142_TransformAnimations_Obj_;
                                v142_TransformAnimations_Obj.Add(v142_TransformAnimations_ElementValue);
                            }

                            m.TransformAnimations = v142_TransformAnimations_Obj;
                            ulong v161_VideoAnimations_ElementCnt = bf.ReadUInt64();
                            {
                                List<VideoAnimation> v161_VideoAnimations_Obj = new List<VideoAnimation>();

                                for (ulong i162 = 0; i162 < v161_VideoAnimations_ElementCnt; ++i162) {
                                    VideoAnimation v161_VideoAnimations_ElementValue;
                                    VideoAnimation v161_VideoAnimations_Obj_ = new VideoAnimation();
                                    v161_VideoAnimations_Obj_.Id = bf.ReadInt32();
                                    v161_VideoAnimations_Obj_.Path = bf.ReadString();
                                    ulong v163 = bf.ReadUInt64();
                                    v161_VideoAnimations_Obj_.Bytes = bf.ReadBytes((int)v163);
                                    v161_VideoAnimations_Obj_.Duration = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.Width = bf.ReadInt32();
                                    v161_VideoAnimations_Obj_.Height = bf.ReadInt32();
                                    v161_VideoAnimations_Obj_.FrameRate = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.SyncOffset = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.Muted = bf.ReadBoolean();
                                    v161_VideoAnimations_Obj_.ResolutionIndex = bf.ReadInt32();
                                    IntrinsicsMatrix v164_Intrinsics = default;
                                    v164_Intrinsics.M00 = bf.ReadSingle();
                                    v164_Intrinsics.M01 = bf.ReadSingle();
                                    v164_Intrinsics.M02 = bf.ReadSingle();
                                    v164_Intrinsics.M03 = bf.ReadSingle();
                                    v164_Intrinsics.M10 = bf.ReadSingle();
                                    v164_Intrinsics.M11 = bf.ReadSingle();
                                    v164_Intrinsics.M12 = bf.ReadSingle();
                                    v164_Intrinsics.M13 = bf.ReadSingle();
                                    v164_Intrinsics.M20 = bf.ReadSingle();
                                    v164_Intrinsics.M21 = bf.ReadSingle();
                                    v164_Intrinsics.M22 = bf.ReadSingle();
                                    v164_Intrinsics.M23 = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.Intrinsics = v164_Intrinsics;
                                    DistortionCoefficients v165_DistortionCoefficients = default;
                                    v165_DistortionCoefficients.K1 = bf.ReadSingle();
                                    v165_DistortionCoefficients.K2 = bf.ReadSingle();
                                    v165_DistortionCoefficients.P1 = bf.ReadSingle();
                                    v165_DistortionCoefficients.P2 = bf.ReadSingle();
                                    v165_DistortionCoefficients.K3 = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.DistortionCoefficients = v165_DistortionCoefficients;
                                    ExtrinsicsMatrix v166_Extrinsics = default;
                                    v166_Extrinsics.M00 = bf.ReadSingle();
                                    v166_Extrinsics.M01 = bf.ReadSingle();
                                    v166_Extrinsics.M02 = bf.ReadSingle();
                                    v166_Extrinsics.M03 = bf.ReadSingle();
                                    v166_Extrinsics.M10 = bf.ReadSingle();
                                    v166_Extrinsics.M11 = bf.ReadSingle();
                                    v166_Extrinsics.M12 = bf.ReadSingle();
                                    v166_Extrinsics.M13 = bf.ReadSingle();
                                    v166_Extrinsics.M20 = bf.ReadSingle();
                                    v166_Extrinsics.M21 = bf.ReadSingle();
                                    v166_Extrinsics.M22 = bf.ReadSingle();
                                    v166_Extrinsics.M23 = bf.ReadSingle();
                                    v166_Extrinsics.M30 = bf.ReadSingle();
                                    v166_Extrinsics.M31 = bf.ReadSingle();
                                    v166_Extrinsics.M32 = bf.ReadSingle();
                                    v166_Extrinsics.M33 = bf.ReadSingle();
                                    v161_VideoAnimations_Obj_.Extrinsics = v166_Extrinsics;
                                    v161_VideoAnimations_Obj_.CurrentLensPreset = bf.ReadString();
                                    v161_VideoAnimations_ElementValue = v161_VideoAnimations_Obj_;
                                    v161_VideoAnimations_Obj.Add(v161_VideoAnimations_ElementValue);
                                }

                                m.VideoAnimations = v161_VideoAnimations_Obj;
                                m.NextAvailableId = bf.ReadInt32();
                                m.NextAvailableTakeNumber = bf.ReadInt32();
                                ulong v167_AnimatableBrilemexs_ElementCnt = bf.ReadUInt64();
                                {
                                    List<global::Brilemex.Serialization.V5.Brilemex> v167_AnimatableBrilemexs_Obj = new List<global::Brilemex.Serialization.V5.Brilemex>();

                                    for (ulong i168 = 0; i168 < v167_AnimatableBrilemexs_ElementCnt; ++i168) {
                                        global::Brilemex.Serialization.V5.Brilemex v167_AnimatableBrilemexs_ElementValue;
                                        global::Brilemex.Serialization.V5.Brilemex v167_AnimatableBrilemexs_Obj_ = new global::Brilemex.Serialization.V5.Brilemex();
                                        v167_AnimatableBrilemexs_Obj_.Id = bf.ReadInt32();
                                        v167_AnimatableBrilemexs_Obj_.Path = bf.ReadString();
                                        ulong v169 = bf.ReadUInt64();
                                        v167_AnimatableBrilemexs_Obj_.Bytes = bf.ReadBytes((int)v169);
                                        v167_AnimatableBrilemexs_ElementValue = v167_AnimatableBrilemexs_Obj_;
                                        v167_AnimatableBrilemexs_Obj.Add(v167_AnimatableBrilemexs_ElementValue);
                                    }

                                    m.AnimatableBrilemexs = v167_AnimatableBrilemexs_Obj;
                                    ulong v170_AnimatableProps_ElementCnt = bf.ReadUInt64();
                                    {
                                        List<Prop> v170_AnimatableProps_Obj = new List<Prop>();

                                        for (ulong i171 = 0; i171 < v170_AnimatableProps_ElementCnt; ++i171) {
                                            Prop v170_AnimatableProps_ElementValue;
                                            Prop v170_AnimatableProps_Obj_ = new Prop();
                                            v170_AnimatableProps_Obj_.Id = bf.ReadInt32();
                                            v170_AnimatableProps_Obj_.Path = bf.ReadString();
                                            ulong v172 = bf.ReadUInt64();
                                            v170_AnimatableProps_Obj_.Bytes = bf.ReadBytes((int)v172);
                                            v170_AnimatableProps_ElementValue = v170_AnimatableProps_Obj_;
                                            v170_AnimatableProps_Obj.Add(v170_AnimatableProps_ElementValue);
                                        }

                                        m.AnimatableProps = v170_AnimatableProps_Obj;
                                        ulong v173_Takes_ElementCnt = bf.ReadUInt64();
                                        {
                                            List<Take> v173_Takes_Obj = new List<Take>();

                                            for (ulong i174 = 0; i174 < v173_Takes_ElementCnt; ++i174) {
                                                Take v173_Takes_ElementValue;
                                                Take v173_Takes_Obj_ = new Take();
                                                v173_Takes_Obj_.Id = bf.ReadInt32();
                                                v173_Takes_Obj_.Name = bf.ReadString();
                                                v173_Takes_Obj_.AnimatableId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                RecordingSettings v175_RecordingSettings = new RecordingSettings();
                                                v175_RecordingSettings.Facial = bf.ReadBoolean();
                                                v175_RecordingSettings.LipSync = bf.ReadBoolean();
                                                v175_RecordingSettings.Audio = bf.ReadBoolean();
                                                v175_RecordingSettings.UpperBody = bf.ReadBoolean();
                                                v175_RecordingSettings.Fingers = bf.ReadBoolean();
                                                v175_RecordingSettings.LowerBody = bf.ReadBoolean();
                                                v175_RecordingSettings.Video = bf.ReadBoolean();
                                                v173_Takes_Obj_.RecordingSettings = v175_RecordingSettings;
                                                AnimationBundle v176_AnimationBundle = new AnimationBundle();
                                                v176_AnimationBundle.HumanAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                v176_AnimationBundle.FacialAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                v176_AnimationBundle.LipSyncAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                v176_AnimationBundle.AudioClipAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                v176_AnimationBundle.TransformAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                ulong v177_VideoAnimationIds_ElementCnt = bf.ReadUInt64();
                                                {
                                                    List<int> v177_VideoAnimationIds_Obj = new List<int>();
                                                    for (ulong i178 = 0; i178 < v177_VideoAnimationIds_ElementCnt; ++i178) {
                                                        int v177_VideoAnimationIds_ElementValue = bf.ReadInt32();
                                                        v177_VideoAnimationIds_Obj.Add(v177_VideoAnimationIds_ElementValue);
                                                    }
                                                    v176_AnimationBundle.VideoAnimationIds = v177_VideoAnimationIds_Obj;
                                                }
                                                v173_Takes_Obj_.AnimationBundle = v176_AnimationBundle;
                                                v173_Takes_Obj_.In = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                v173_Takes_Obj_.Out = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                v173_Takes_Obj_.CurrentTime = bf.ReadSingle();
                                                v173_Takes_Obj_.CalibrationTakeReferenceId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                v173_Takes_Obj_.IsCalibrationTake = bf.ReadBoolean();
                                                v173_Takes_Obj_.CurrentLensPreset = bf.ReadString();
                                                v173_Takes_ElementValue = v173_Takes_Obj_;
                                                v173_Takes_Obj.Add(v173_Takes_ElementValue);
                                            }

                                            m.Takes = v173_Takes_Obj;
                                            Timeline v179_Timeline = new Timeline();
                                            ulong v180_Tracks_ElementCnt = bf.ReadUInt64();
                                            {
                                                List<Track> v180_Tracks_Obj = new List<Track>();

                                                for (ulong i181 = 0; i181 < v180_Tracks_ElementCnt; ++i181) {
                                                    Track v180_Tracks_ElementValue;
                                                    Track v180_Tracks_Obj_ = new Track();
                                                    v180_Tracks_Obj_.Name = bf.ReadString();
                                                    ulong v182_Clips_ElementCnt = bf.ReadUInt64();
                                                    {
                                                        List<Clip> v182_Clips_Obj = new List<Clip>();

                                                        for (ulong i183 = 0; i183 < v182_Clips_ElementCnt; ++i183) {
                                                            Clip v182_Clips_ElementValue;
                                                            Clip v182_Clips_Obj_ = new Clip();
                                                            v182_Clips_Obj_.Name = bf.ReadString();
                                                            v182_Clips_Obj_.CroppedStart = bf.ReadSingle();
                                                            v182_Clips_Obj_.CroppedEnd = bf.ReadSingle();
                                                            RecordingSettings v184_RecordingSettings = new RecordingSettings();
                                                            v184_RecordingSettings.Facial = bf.ReadBoolean();
                                                            v184_RecordingSettings.LipSync = bf.ReadBoolean();
                                                            v184_RecordingSettings.Audio = bf.ReadBoolean();
                                                            v184_RecordingSettings.UpperBody = bf.ReadBoolean();
                                                            v184_RecordingSettings.Fingers = bf.ReadBoolean();
                                                            v184_RecordingSettings.LowerBody = bf.ReadBoolean();
                                                            v184_RecordingSettings.Video = bf.ReadBoolean();
                                                            v182_Clips_Obj_.RecordingSettings = v184_RecordingSettings;
                                                            ulong v185_KeyframeReductionFilters_ElementCnt = bf.ReadUInt64();
                                                            {
                                                                List<KeyframeReductionFilter> v185_KeyframeReductionFilters_Obj = new List<KeyframeReductionFilter>();
                                                                for (ulong i186 = 0; i186 < v185_KeyframeReductionFilters_ElementCnt; ++i186) {
                                                                    KeyframeReductionFilter v185_KeyframeReductionFilters_ElementValue = new KeyframeReductionFilter { ReductionAmount = bf.ReadSingle() };
                                                                    v185_KeyframeReductionFilters_Obj.Add(v185_KeyframeReductionFilters_ElementValue);
                                                                }
                                                                v182_Clips_Obj_.KeyframeReductionFilters = v185_KeyframeReductionFilters_Obj;
                                                            }
                                                            ulong v187_LipSyncFilters_ElementCnt = bf.ReadUInt64();
                                                            {
                                                                List<LipSyncFilter> v187_LipSyncFilters_Obj = new List<LipSyncFilter>();
                                                                for (ulong i188 = 0; i188 < v187_LipSyncFilters_ElementCnt; ++i188) {
                                                                    LipSyncFilter v187_LipSyncFilters_ElementValue = new LipSyncFilter();
                                                                    v187_LipSyncFilters_Obj.Add(v187_LipSyncFilters_ElementValue);
                                                                }
                                                                v182_Clips_Obj_.LipSyncFilters = v187_LipSyncFilters_Obj;
                                                            }
                                                            ulong v189_MedianFilters_ElementCnt = bf.ReadUInt64();
                                                            {
                                                                List<MedianFilter> v189_MedianFilters_Obj = new List<MedianFilter>();
                                                                for (ulong i190 = 0; i190 < v189_MedianFilters_ElementCnt; ++i190) {
                                                                    MedianFilter v189_MedianFilters_ElementValue = new MedianFilter { WindowSize = bf.ReadUInt32() };
                                                                    v189_MedianFilters_Obj.Add(v189_MedianFilters_ElementValue);
                                                                }
                                                                v182_Clips_Obj_.MedianFilters = v189_MedianFilters_Obj;
                                                            }
                                                            ulong v191_OneEuroFilters_ElementCnt = bf.ReadUInt64();
                                                            {
                                                                List<OneEuroFilter> v191_OneEuroFilters_Obj = new List<OneEuroFilter>();
                                                                for (ulong i192 = 0; i192 < v191_OneEuroFilters_ElementCnt; ++i192) {
                                                                    OneEuroFilter v191_OneEuroFilters_ElementValue = new OneEuroFilter {
                                                                        BodyPart = (BodyPart)bf.ReadInt32(),
                                                                        Frequency = bf.ReadSingle(),
                                                                        MinimumCutoffFrequency = bf.ReadSingle(),
                                                                        Beta = bf.ReadSingle(),
                                                                        CutoffForDerivative = bf.ReadSingle(),
                                                                    };
                                                                    v191_OneEuroFilters_Obj.Add(v191_OneEuroFilters_ElementValue);
                                                                }
                                                                v182_Clips_Obj_.OneEuroFilters = v191_OneEuroFilters_Obj;
                                                            }
                                                            ulong v193_RemoveFootSlidingFilters_ElementCnt = bf.ReadUInt64();
                                                            {
                                                                List<RemoveFootSlidingFilter> v193_RemoveFootSlidingFilters_Obj = new List<RemoveFootSlidingFilter>();
                                                                for (ulong i194 = 0; i194 < v193_RemoveFootSlidingFilters_ElementCnt; ++i194) {
                                                                    RemoveFootSlidingFilter v193_RemoveFootSlidingFilters_ElementValue = new RemoveFootSlidingFilter {
                                                                        Threshold = bf.ReadSingle(),
                                                                        Offset = bf.ReadSingle(),
                                                                    };
                                                                    v193_RemoveFootSlidingFilters_Obj.Add(v193_RemoveFootSlidingFilters_ElementValue);
                                                                }
                                                                v182_Clips_Obj_.RemoveFootSlidingFilters = v193_RemoveFootSlidingFilters_Obj;
                                                            }
                                                            v182_Clips_Obj_.TakeReferenceId = bf.ReadInt32();
                                                            if (bf.ReadBoolean()) {
                                                                AnimationBundle v195_AnimationBundleSample = new AnimationBundle();
                                                                v195_AnimationBundleSample.HumanAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                v195_AnimationBundleSample.FacialAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                v195_AnimationBundleSample.LipSyncAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                v195_AnimationBundleSample.AudioClipAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                v195_AnimationBundleSample.TransformAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                ulong v196_VideoAnimationIds_ElementCnt = bf.ReadUInt64();
                                                                {
                                                                    List<int> v196_VideoAnimationIds_Obj = new List<int>();
                                                                    for (ulong i197 = 0; i197 < v196_VideoAnimationIds_ElementCnt; ++i197) {
                                                                        int v196_VideoAnimationIds_ElementValue = bf.ReadInt32();
                                                                        v196_VideoAnimationIds_Obj.Add(v196_VideoAnimationIds_ElementValue);
                                                                    }
                                                                    v195_AnimationBundleSample.VideoAnimationIds = v196_VideoAnimationIds_Obj;
                                                                }
                                                                v182_Clips_Obj_.AnimationBundleSample = v195_AnimationBundleSample;
                                                            } else v182_Clips_Obj_.AnimationBundleSample = null;
                                                            v182_Clips_Obj_.AnimatableId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                            v182_Clips_Obj_.Begin = bf.ReadSingle();
                                                            v182_Clips_ElementValue = v182_Clips_Obj_;
                                                            v182_Clips_Obj.Add(v182_Clips_ElementValue);
                                                        }

                                                        v180_Tracks_Obj_.Clips = v182_Clips_Obj;
                                                        v180_Tracks_ElementValue = v180_Tracks_Obj_;
                                                        v180_Tracks_Obj.Add(v180_Tracks_ElementValue);
                                                    }
                                                }

                                                v179_Timeline.Tracks = v180_Tracks_Obj;
                                                v179_Timeline.CurrentTime = bf.ReadSingle();
                                                v179_Timeline.In = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                v179_Timeline.Out = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                m.Timeline = v179_Timeline;
                                                return m;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
