using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using UnityEngine;

using Brilemex.Serialization.V11;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        unsafe static SerializedProject ReadProject3(BinaryReader reader)
        {
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            if (!Application.isEditor && keyframeSize != 28)
            {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            var deserialized = new SerializedProject();
            
            // HumanAnimations
            var __len_HumanAnimations = reader.ReadUInt64();
            {
                var tmp26 = new List<HumanAnimation>();
                for (var i26 = 0UL; i26 < __len_HumanAnimations; i26++)
                {
                    HumanAnimation tmp23;
                    {
                        var tmp25 = new HumanAnimation();
                        tmp25.Id = reader.ReadInt32();
                        {
                            var __len_Muscles = reader.ReadUInt64();
                            {
                                var __arr_Muscles = new AnimationCurve[__len_Muscles];
                                for (var i0 = 0UL; i0 < __len_Muscles; i0++)
                                {
                                    __arr_Muscles[i0] = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyCountKeyframes0 = reader.ReadUInt64();
                                        UnityEngine.Keyframe[] tmpKeyframes0 = new Keyframe[keyCountKeyframes0];
                                        if (tmpKeyframes0.Length > 0)
                                        {
                                            var buffer = reader.ReadBytes(tmpKeyframes0.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* dest = tmpKeyframes0)
                                            {
                                                Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes0.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        __arr_Muscles[i0].keys = tmpKeyframes0;
                                    }
                                    else
                                    {
                                        var __len_Muscles_keys = reader.ReadUInt64();
                                        {
                                            var tmp4 = new Keyframe[__len_Muscles_keys];
                                            for (var i4 = 0UL; i4 < __len_Muscles_keys; i4++)
                                            {
                                                Keyframe tmp5;
                                                {
                                                    var tmp7 = new Keyframe();
                                                    tmp7.time = reader.ReadSingle();
                                                    tmp7.value = reader.ReadSingle();
                                                    tmp7.inTangent = reader.ReadSingle();
                                                    tmp7.outTangent = reader.ReadSingle();
                                                    tmp7.weightedMode = (WeightedMode)reader.ReadInt32();
                                                    tmp7.inWeight = reader.ReadSingle();
                                                    tmp7.outWeight = reader.ReadSingle();
                                                    tmp5 = tmp7;
                                                }
                                                tmp4[i4] = tmp5;
                                            }
                                            __arr_Muscles[i0].keys = tmp4;
                                        }
                                    }
                                    __arr_Muscles[i0].preWrapMode = (WrapMode)reader.ReadInt32();
                                    __arr_Muscles[i0].postWrapMode = (WrapMode)reader.ReadInt32();
                                }
                                tmp25.Muscles = __arr_Muscles;
                            }
                        }
                        {
                            var tmp9 = new PoseAnimation();
                            {
                                var tmp11 = new PositionAnimation();
                                tmp11.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes1 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes1 = new Keyframe[keyCountKeyframes1];
                                    if (tmpKeyframes1.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes1.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes1)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes1.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp11.X.keys = tmpKeyframes1;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp13 = new Keyframe[__len_X_keys];
                                        for (var i13 = 0UL; i13 < __len_X_keys; i13++)
                                        {
                                            Keyframe tmp14;
                                            {
                                                var tmp16 = new Keyframe();
                                                tmp16.time = reader.ReadSingle();
                                                tmp16.value = reader.ReadSingle();
                                                tmp16.inTangent = reader.ReadSingle();
                                                tmp16.outTangent = reader.ReadSingle();
                                                tmp16.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp16.inWeight = reader.ReadSingle();
                                                tmp16.outWeight = reader.ReadSingle();
                                                tmp14 = tmp16;
                                            }
                                            tmp13[i13] = tmp14;
                                        }
                                        tmp11.X.keys = tmp13;
                                    }
                                }
                                tmp11.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp11.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp11.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes2 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes2 = new Keyframe[keyCountKeyframes2];
                                    if (tmpKeyframes2.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes2.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes2)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes2.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp11.Y.keys = tmpKeyframes2;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp17 = new Keyframe[__len_Y_keys];
                                        for (var i17 = 0UL; i17 < __len_Y_keys; i17++)
                                        {
                                            Keyframe tmp18;
                                            {
                                                var tmp20 = new Keyframe();
                                                tmp20.time = reader.ReadSingle();
                                                tmp20.value = reader.ReadSingle();
                                                tmp20.inTangent = reader.ReadSingle();
                                                tmp20.outTangent = reader.ReadSingle();
                                                tmp20.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp20.inWeight = reader.ReadSingle();
                                                tmp20.outWeight = reader.ReadSingle();
                                                tmp18 = tmp20;
                                            }
                                            tmp17[i17] = tmp18;
                                        }
                                        tmp11.Y.keys = tmp17;
                                    }
                                }
                                tmp11.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp11.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp11.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes3 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes3 = new Keyframe[keyCountKeyframes3];
                                    if (tmpKeyframes3.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes3.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes3)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes3.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp11.Z.keys = tmpKeyframes3;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp21 = new Keyframe[__len_Z_keys];
                                        for (var i21 = 0UL; i21 < __len_Z_keys; i21++)
                                        {
                                            Keyframe tmp22;
                                            {
                                                var tmp24 = new Keyframe();
                                                tmp24.time = reader.ReadSingle();
                                                tmp24.value = reader.ReadSingle();
                                                tmp24.inTangent = reader.ReadSingle();
                                                tmp24.outTangent = reader.ReadSingle();
                                                tmp24.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp24.inWeight = reader.ReadSingle();
                                                tmp24.outWeight = reader.ReadSingle();
                                                tmp22 = tmp24;
                                            }
                                            tmp21[i21] = tmp22;
                                        }
                                        tmp11.Z.keys = tmp21;
                                    }
                                }
                                tmp11.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp11.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp9.Position = tmp11;
                            }
                            {
                                var tmp27 = new RotationAnimation();
                                tmp27.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes4 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes4 = new Keyframe[keyCountKeyframes4];
                                    if (tmpKeyframes4.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes4.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes4)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes4.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp27.X.keys = tmpKeyframes4;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp28 = new Keyframe[__len_X_keys];
                                        for (var i28 = 0UL; i28 < __len_X_keys; i28++)
                                        {
                                            Keyframe tmp29;
                                            {
                                                var tmp31 = new Keyframe();
                                                tmp31.time = reader.ReadSingle();
                                                tmp31.value = reader.ReadSingle();
                                                tmp31.inTangent = reader.ReadSingle();
                                                tmp31.outTangent = reader.ReadSingle();
                                                tmp31.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp31.inWeight = reader.ReadSingle();
                                                tmp31.outWeight = reader.ReadSingle();
                                                tmp29 = tmp31;
                                            }
                                            tmp28[i28] = tmp29;
                                        }
                                        tmp27.X.keys = tmp28;
                                    }
                                }
                                tmp27.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes5 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes5 = new Keyframe[keyCountKeyframes5];
                                    if (tmpKeyframes5.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes5.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes5)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes5.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp27.Y.keys = tmpKeyframes5;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp32 = new Keyframe[__len_Y_keys];
                                        for (var i32 = 0UL; i32 < __len_Y_keys; i32++)
                                        {
                                            Keyframe tmp33;
                                            {
                                                var tmp35 = new Keyframe();
                                                tmp35.time = reader.ReadSingle();
                                                tmp35.value = reader.ReadSingle();
                                                tmp35.inTangent = reader.ReadSingle();
                                                tmp35.outTangent = reader.ReadSingle();
                                                tmp35.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp35.inWeight = reader.ReadSingle();
                                                tmp35.outWeight = reader.ReadSingle();
                                                tmp33 = tmp35;
                                            }
                                            tmp32[i32] = tmp33;
                                        }
                                        tmp27.Y.keys = tmp32;
                                    }
                                }
                                tmp27.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes6 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes6 = new Keyframe[keyCountKeyframes6];
                                    if (tmpKeyframes6.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes6.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes6)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes6.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp27.Z.keys = tmpKeyframes6;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp36 = new Keyframe[__len_Z_keys];
                                        for (var i36 = 0UL; i36 < __len_Z_keys; i36++)
                                        {
                                            Keyframe tmp37;
                                            {
                                                var tmp39 = new Keyframe();
                                                tmp39.time = reader.ReadSingle();
                                                tmp39.value = reader.ReadSingle();
                                                tmp39.inTangent = reader.ReadSingle();
                                                tmp39.outTangent = reader.ReadSingle();
                                                tmp39.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp39.inWeight = reader.ReadSingle();
                                                tmp39.outWeight = reader.ReadSingle();
                                                tmp37 = tmp39;
                                            }
                                            tmp36[i36] = tmp37;
                                        }
                                        tmp27.Z.keys = tmp36;
                                    }
                                }
                                tmp27.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes7 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes7 = new Keyframe[keyCountKeyframes7];
                                    if (tmpKeyframes7.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes7.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes7)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes7.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp27.W.keys = tmpKeyframes7;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp40 = new Keyframe[__len_W_keys];
                                        for (var i40 = 0UL; i40 < __len_W_keys; i40++)
                                        {
                                            Keyframe tmp41;
                                            {
                                                var tmp43 = new Keyframe();
                                                tmp43.time = reader.ReadSingle();
                                                tmp43.value = reader.ReadSingle();
                                                tmp43.inTangent = reader.ReadSingle();
                                                tmp43.outTangent = reader.ReadSingle();
                                                tmp43.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp43.inWeight = reader.ReadSingle();
                                                tmp43.outWeight = reader.ReadSingle();
                                                tmp41 = tmp43;
                                            }
                                            tmp40[i40] = tmp41;
                                        }
                                        tmp27.W.keys = tmp40;
                                    }
                                }
                                tmp27.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp27.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp9.Rotation = tmp27;
                            }
                            tmp25.Body = tmp9;
                        }
                        {
                            var tmp44 = new PoseAnimation();
                            {
                                var tmp46 = new PositionAnimation();
                                tmp46.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes8 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes8 = new Keyframe[keyCountKeyframes8];
                                    if (tmpKeyframes8.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes8.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes8)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes8.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp46.X.keys = tmpKeyframes8;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp48 = new Keyframe[__len_X_keys];
                                        for (var i48 = 0UL; i48 < __len_X_keys; i48++)
                                        {
                                            Keyframe tmp49;
                                            {
                                                var tmp51 = new Keyframe();
                                                tmp51.time = reader.ReadSingle();
                                                tmp51.value = reader.ReadSingle();
                                                tmp51.inTangent = reader.ReadSingle();
                                                tmp51.outTangent = reader.ReadSingle();
                                                tmp51.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp51.inWeight = reader.ReadSingle();
                                                tmp51.outWeight = reader.ReadSingle();
                                                tmp49 = tmp51;
                                            }
                                            tmp48[i48] = tmp49;
                                        }
                                        tmp46.X.keys = tmp48;
                                    }
                                }
                                tmp46.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp46.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp46.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes9 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes9 = new Keyframe[keyCountKeyframes9];
                                    if (tmpKeyframes9.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes9.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes9)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes9.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp46.Y.keys = tmpKeyframes9;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp52 = new Keyframe[__len_Y_keys];
                                        for (var i52 = 0UL; i52 < __len_Y_keys; i52++)
                                        {
                                            Keyframe tmp53;
                                            {
                                                var tmp55 = new Keyframe();
                                                tmp55.time = reader.ReadSingle();
                                                tmp55.value = reader.ReadSingle();
                                                tmp55.inTangent = reader.ReadSingle();
                                                tmp55.outTangent = reader.ReadSingle();
                                                tmp55.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp55.inWeight = reader.ReadSingle();
                                                tmp55.outWeight = reader.ReadSingle();
                                                tmp53 = tmp55;
                                            }
                                            tmp52[i52] = tmp53;
                                        }
                                        tmp46.Y.keys = tmp52;
                                    }
                                }
                                tmp46.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp46.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp46.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes10 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes10 = new Keyframe[keyCountKeyframes10];
                                    if (tmpKeyframes10.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes10.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes10)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes10.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp46.Z.keys = tmpKeyframes10;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp56 = new Keyframe[__len_Z_keys];
                                        for (var i56 = 0UL; i56 < __len_Z_keys; i56++)
                                        {
                                            Keyframe tmp57;
                                            {
                                                var tmp59 = new Keyframe();
                                                tmp59.time = reader.ReadSingle();
                                                tmp59.value = reader.ReadSingle();
                                                tmp59.inTangent = reader.ReadSingle();
                                                tmp59.outTangent = reader.ReadSingle();
                                                tmp59.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp59.inWeight = reader.ReadSingle();
                                                tmp59.outWeight = reader.ReadSingle();
                                                tmp57 = tmp59;
                                            }
                                            tmp56[i56] = tmp57;
                                        }
                                        tmp46.Z.keys = tmp56;
                                    }
                                }
                                tmp46.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp46.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp44.Position = tmp46;
                            }
                            {
                                var tmp60 = new RotationAnimation();
                                tmp60.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes11 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes11 = new Keyframe[keyCountKeyframes11];
                                    if (tmpKeyframes11.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes11.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes11)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes11.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp60.X.keys = tmpKeyframes11;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp61 = new Keyframe[__len_X_keys];
                                        for (var i61 = 0UL; i61 < __len_X_keys; i61++)
                                        {
                                            Keyframe tmp62;
                                            {
                                                var tmp64 = new Keyframe();
                                                tmp64.time = reader.ReadSingle();
                                                tmp64.value = reader.ReadSingle();
                                                tmp64.inTangent = reader.ReadSingle();
                                                tmp64.outTangent = reader.ReadSingle();
                                                tmp64.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp64.inWeight = reader.ReadSingle();
                                                tmp64.outWeight = reader.ReadSingle();
                                                tmp62 = tmp64;
                                            }
                                            tmp61[i61] = tmp62;
                                        }
                                        tmp60.X.keys = tmp61;
                                    }
                                }
                                tmp60.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes12 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes12 = new Keyframe[keyCountKeyframes12];
                                    if (tmpKeyframes12.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes12.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes12)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes12.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp60.Y.keys = tmpKeyframes12;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp65 = new Keyframe[__len_Y_keys];
                                        for (var i65 = 0UL; i65 < __len_Y_keys; i65++)
                                        {
                                            Keyframe tmp66;
                                            {
                                                var tmp68 = new Keyframe();
                                                tmp68.time = reader.ReadSingle();
                                                tmp68.value = reader.ReadSingle();
                                                tmp68.inTangent = reader.ReadSingle();
                                                tmp68.outTangent = reader.ReadSingle();
                                                tmp68.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp68.inWeight = reader.ReadSingle();
                                                tmp68.outWeight = reader.ReadSingle();
                                                tmp66 = tmp68;
                                            }
                                            tmp65[i65] = tmp66;
                                        }
                                        tmp60.Y.keys = tmp65;
                                    }
                                }
                                tmp60.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes13 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes13 = new Keyframe[keyCountKeyframes13];
                                    if (tmpKeyframes13.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes13.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes13)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes13.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp60.Z.keys = tmpKeyframes13;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp69 = new Keyframe[__len_Z_keys];
                                        for (var i69 = 0UL; i69 < __len_Z_keys; i69++)
                                        {
                                            Keyframe tmp70;
                                            {
                                                var tmp72 = new Keyframe();
                                                tmp72.time = reader.ReadSingle();
                                                tmp72.value = reader.ReadSingle();
                                                tmp72.inTangent = reader.ReadSingle();
                                                tmp72.outTangent = reader.ReadSingle();
                                                tmp72.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp72.inWeight = reader.ReadSingle();
                                                tmp72.outWeight = reader.ReadSingle();
                                                tmp70 = tmp72;
                                            }
                                            tmp69[i69] = tmp70;
                                        }
                                        tmp60.Z.keys = tmp69;
                                    }
                                }
                                tmp60.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes14 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes14 = new Keyframe[keyCountKeyframes14];
                                    if (tmpKeyframes14.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes14.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes14)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes14.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp60.W.keys = tmpKeyframes14;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp73 = new Keyframe[__len_W_keys];
                                        for (var i73 = 0UL; i73 < __len_W_keys; i73++)
                                        {
                                            Keyframe tmp74;
                                            {
                                                var tmp76 = new Keyframe();
                                                tmp76.time = reader.ReadSingle();
                                                tmp76.value = reader.ReadSingle();
                                                tmp76.inTangent = reader.ReadSingle();
                                                tmp76.outTangent = reader.ReadSingle();
                                                tmp76.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp76.inWeight = reader.ReadSingle();
                                                tmp76.outWeight = reader.ReadSingle();
                                                tmp74 = tmp76;
                                            }
                                            tmp73[i73] = tmp74;
                                        }
                                        tmp60.W.keys = tmp73;
                                    }
                                }
                                tmp60.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp60.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp44.Rotation = tmp60;
                            }
                            tmp25.LeftFoot = tmp44;
                        }
                        {
                            var tmp77 = new PoseAnimation();
                            {
                                var tmp79 = new PositionAnimation();
                                tmp79.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes15 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes15 = new Keyframe[keyCountKeyframes15];
                                    if (tmpKeyframes15.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes15.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes15)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes15.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp79.X.keys = tmpKeyframes15;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp81 = new Keyframe[__len_X_keys];
                                        for (var i81 = 0UL; i81 < __len_X_keys; i81++)
                                        {
                                            Keyframe tmp82;
                                            {
                                                var tmp84 = new Keyframe();
                                                tmp84.time = reader.ReadSingle();
                                                tmp84.value = reader.ReadSingle();
                                                tmp84.inTangent = reader.ReadSingle();
                                                tmp84.outTangent = reader.ReadSingle();
                                                tmp84.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp84.inWeight = reader.ReadSingle();
                                                tmp84.outWeight = reader.ReadSingle();
                                                tmp82 = tmp84;
                                            }
                                            tmp81[i81] = tmp82;
                                        }
                                        tmp79.X.keys = tmp81;
                                    }
                                }
                                tmp79.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp79.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp79.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes16 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes16 = new Keyframe[keyCountKeyframes16];
                                    if (tmpKeyframes16.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes16.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes16)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes16.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp79.Y.keys = tmpKeyframes16;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp85 = new Keyframe[__len_Y_keys];
                                        for (var i85 = 0UL; i85 < __len_Y_keys; i85++)
                                        {
                                            Keyframe tmp86;
                                            {
                                                var tmp88 = new Keyframe();
                                                tmp88.time = reader.ReadSingle();
                                                tmp88.value = reader.ReadSingle();
                                                tmp88.inTangent = reader.ReadSingle();
                                                tmp88.outTangent = reader.ReadSingle();
                                                tmp88.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp88.inWeight = reader.ReadSingle();
                                                tmp88.outWeight = reader.ReadSingle();
                                                tmp86 = tmp88;
                                            }
                                            tmp85[i85] = tmp86;
                                        }
                                        tmp79.Y.keys = tmp85;
                                    }
                                }
                                tmp79.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp79.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp79.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes17 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes17 = new Keyframe[keyCountKeyframes17];
                                    if (tmpKeyframes17.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes17.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes17)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes17.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp79.Z.keys = tmpKeyframes17;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp89 = new Keyframe[__len_Z_keys];
                                        for (var i89 = 0UL; i89 < __len_Z_keys; i89++)
                                        {
                                            Keyframe tmp90;
                                            {
                                                var tmp92 = new Keyframe();
                                                tmp92.time = reader.ReadSingle();
                                                tmp92.value = reader.ReadSingle();
                                                tmp92.inTangent = reader.ReadSingle();
                                                tmp92.outTangent = reader.ReadSingle();
                                                tmp92.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp92.inWeight = reader.ReadSingle();
                                                tmp92.outWeight = reader.ReadSingle();
                                                tmp90 = tmp92;
                                            }
                                            tmp89[i89] = tmp90;
                                        }
                                        tmp79.Z.keys = tmp89;
                                    }
                                }
                                tmp79.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp79.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp77.Position = tmp79;
                            }
                            {
                                var tmp93 = new RotationAnimation();
                                tmp93.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes18 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes18 = new Keyframe[keyCountKeyframes18];
                                    if (tmpKeyframes18.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes18.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes18)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes18.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp93.X.keys = tmpKeyframes18;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp94 = new Keyframe[__len_X_keys];
                                        for (var i94 = 0UL; i94 < __len_X_keys; i94++)
                                        {
                                            Keyframe tmp95;
                                            {
                                                var tmp97 = new Keyframe();
                                                tmp97.time = reader.ReadSingle();
                                                tmp97.value = reader.ReadSingle();
                                                tmp97.inTangent = reader.ReadSingle();
                                                tmp97.outTangent = reader.ReadSingle();
                                                tmp97.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp97.inWeight = reader.ReadSingle();
                                                tmp97.outWeight = reader.ReadSingle();
                                                tmp95 = tmp97;
                                            }
                                            tmp94[i94] = tmp95;
                                        }
                                        tmp93.X.keys = tmp94;
                                    }
                                }
                                tmp93.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes19 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes19 = new Keyframe[keyCountKeyframes19];
                                    if (tmpKeyframes19.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes19.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes19)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes19.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp93.Y.keys = tmpKeyframes19;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp98 = new Keyframe[__len_Y_keys];
                                        for (var i98 = 0UL; i98 < __len_Y_keys; i98++)
                                        {
                                            Keyframe tmp99;
                                            {
                                                var tmp101 = new Keyframe();
                                                tmp101.time = reader.ReadSingle();
                                                tmp101.value = reader.ReadSingle();
                                                tmp101.inTangent = reader.ReadSingle();
                                                tmp101.outTangent = reader.ReadSingle();
                                                tmp101.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp101.inWeight = reader.ReadSingle();
                                                tmp101.outWeight = reader.ReadSingle();
                                                tmp99 = tmp101;
                                            }
                                            tmp98[i98] = tmp99;
                                        }
                                        tmp93.Y.keys = tmp98;
                                    }
                                }
                                tmp93.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes20 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes20 = new Keyframe[keyCountKeyframes20];
                                    if (tmpKeyframes20.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes20.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes20)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes20.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp93.Z.keys = tmpKeyframes20;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp102 = new Keyframe[__len_Z_keys];
                                        for (var i102 = 0UL; i102 < __len_Z_keys; i102++)
                                        {
                                            Keyframe tmp103;
                                            {
                                                var tmp105 = new Keyframe();
                                                tmp105.time = reader.ReadSingle();
                                                tmp105.value = reader.ReadSingle();
                                                tmp105.inTangent = reader.ReadSingle();
                                                tmp105.outTangent = reader.ReadSingle();
                                                tmp105.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp105.inWeight = reader.ReadSingle();
                                                tmp105.outWeight = reader.ReadSingle();
                                                tmp103 = tmp105;
                                            }
                                            tmp102[i102] = tmp103;
                                        }
                                        tmp93.Z.keys = tmp102;
                                    }
                                }
                                tmp93.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes21 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes21 = new Keyframe[keyCountKeyframes21];
                                    if (tmpKeyframes21.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes21.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes21)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes21.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp93.W.keys = tmpKeyframes21;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp106 = new Keyframe[__len_W_keys];
                                        for (var i106 = 0UL; i106 < __len_W_keys; i106++)
                                        {
                                            Keyframe tmp107;
                                            {
                                                var tmp109 = new Keyframe();
                                                tmp109.time = reader.ReadSingle();
                                                tmp109.value = reader.ReadSingle();
                                                tmp109.inTangent = reader.ReadSingle();
                                                tmp109.outTangent = reader.ReadSingle();
                                                tmp109.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp109.inWeight = reader.ReadSingle();
                                                tmp109.outWeight = reader.ReadSingle();
                                                tmp107 = tmp109;
                                            }
                                            tmp106[i106] = tmp107;
                                        }
                                        tmp93.W.keys = tmp106;
                                    }
                                }
                                tmp93.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp93.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp77.Rotation = tmp93;
                            }
                            tmp25.RightFoot = tmp77;
                        }
                        {
                            var tmp110 = new PoseAnimation();
                            {
                                var tmp112 = new PositionAnimation();
                                tmp112.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes22 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes22 = new Keyframe[keyCountKeyframes22];
                                    if (tmpKeyframes22.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes22.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes22)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes22.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp112.X.keys = tmpKeyframes22;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp114 = new Keyframe[__len_X_keys];
                                        for (var i114 = 0UL; i114 < __len_X_keys; i114++)
                                        {
                                            Keyframe tmp115;
                                            {
                                                var tmp117 = new Keyframe();
                                                tmp117.time = reader.ReadSingle();
                                                tmp117.value = reader.ReadSingle();
                                                tmp117.inTangent = reader.ReadSingle();
                                                tmp117.outTangent = reader.ReadSingle();
                                                tmp117.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp117.inWeight = reader.ReadSingle();
                                                tmp117.outWeight = reader.ReadSingle();
                                                tmp115 = tmp117;
                                            }
                                            tmp114[i114] = tmp115;
                                        }
                                        tmp112.X.keys = tmp114;
                                    }
                                }
                                tmp112.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp112.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp112.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes23 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes23 = new Keyframe[keyCountKeyframes23];
                                    if (tmpKeyframes23.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes23.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes23)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes23.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp112.Y.keys = tmpKeyframes23;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp118 = new Keyframe[__len_Y_keys];
                                        for (var i118 = 0UL; i118 < __len_Y_keys; i118++)
                                        {
                                            Keyframe tmp119;
                                            {
                                                var tmp121 = new Keyframe();
                                                tmp121.time = reader.ReadSingle();
                                                tmp121.value = reader.ReadSingle();
                                                tmp121.inTangent = reader.ReadSingle();
                                                tmp121.outTangent = reader.ReadSingle();
                                                tmp121.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp121.inWeight = reader.ReadSingle();
                                                tmp121.outWeight = reader.ReadSingle();
                                                tmp119 = tmp121;
                                            }
                                            tmp118[i118] = tmp119;
                                        }
                                        tmp112.Y.keys = tmp118;
                                    }
                                }
                                tmp112.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp112.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp112.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes24 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes24 = new Keyframe[keyCountKeyframes24];
                                    if (tmpKeyframes24.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes24.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes24)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes24.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp112.Z.keys = tmpKeyframes24;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp122 = new Keyframe[__len_Z_keys];
                                        for (var i122 = 0UL; i122 < __len_Z_keys; i122++)
                                        {
                                            Keyframe tmp123;
                                            {
                                                var tmp125 = new Keyframe();
                                                tmp125.time = reader.ReadSingle();
                                                tmp125.value = reader.ReadSingle();
                                                tmp125.inTangent = reader.ReadSingle();
                                                tmp125.outTangent = reader.ReadSingle();
                                                tmp125.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp125.inWeight = reader.ReadSingle();
                                                tmp125.outWeight = reader.ReadSingle();
                                                tmp123 = tmp125;
                                            }
                                            tmp122[i122] = tmp123;
                                        }
                                        tmp112.Z.keys = tmp122;
                                    }
                                }
                                tmp112.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp112.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp110.Position = tmp112;
                            }
                            {
                                var tmp126 = new RotationAnimation();
                                tmp126.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes25 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes25 = new Keyframe[keyCountKeyframes25];
                                    if (tmpKeyframes25.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes25.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes25)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes25.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp126.X.keys = tmpKeyframes25;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp127 = new Keyframe[__len_X_keys];
                                        for (var i127 = 0UL; i127 < __len_X_keys; i127++)
                                        {
                                            Keyframe tmp128;
                                            {
                                                var tmp130 = new Keyframe();
                                                tmp130.time = reader.ReadSingle();
                                                tmp130.value = reader.ReadSingle();
                                                tmp130.inTangent = reader.ReadSingle();
                                                tmp130.outTangent = reader.ReadSingle();
                                                tmp130.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp130.inWeight = reader.ReadSingle();
                                                tmp130.outWeight = reader.ReadSingle();
                                                tmp128 = tmp130;
                                            }
                                            tmp127[i127] = tmp128;
                                        }
                                        tmp126.X.keys = tmp127;
                                    }
                                }
                                tmp126.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes26 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes26 = new Keyframe[keyCountKeyframes26];
                                    if (tmpKeyframes26.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes26.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes26)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes26.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp126.Y.keys = tmpKeyframes26;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp131 = new Keyframe[__len_Y_keys];
                                        for (var i131 = 0UL; i131 < __len_Y_keys; i131++)
                                        {
                                            Keyframe tmp132;
                                            {
                                                var tmp134 = new Keyframe();
                                                tmp134.time = reader.ReadSingle();
                                                tmp134.value = reader.ReadSingle();
                                                tmp134.inTangent = reader.ReadSingle();
                                                tmp134.outTangent = reader.ReadSingle();
                                                tmp134.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp134.inWeight = reader.ReadSingle();
                                                tmp134.outWeight = reader.ReadSingle();
                                                tmp132 = tmp134;
                                            }
                                            tmp131[i131] = tmp132;
                                        }
                                        tmp126.Y.keys = tmp131;
                                    }
                                }
                                tmp126.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes27 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes27 = new Keyframe[keyCountKeyframes27];
                                    if (tmpKeyframes27.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes27.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes27)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes27.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp126.Z.keys = tmpKeyframes27;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp135 = new Keyframe[__len_Z_keys];
                                        for (var i135 = 0UL; i135 < __len_Z_keys; i135++)
                                        {
                                            Keyframe tmp136;
                                            {
                                                var tmp138 = new Keyframe();
                                                tmp138.time = reader.ReadSingle();
                                                tmp138.value = reader.ReadSingle();
                                                tmp138.inTangent = reader.ReadSingle();
                                                tmp138.outTangent = reader.ReadSingle();
                                                tmp138.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp138.inWeight = reader.ReadSingle();
                                                tmp138.outWeight = reader.ReadSingle();
                                                tmp136 = tmp138;
                                            }
                                            tmp135[i135] = tmp136;
                                        }
                                        tmp126.Z.keys = tmp135;
                                    }
                                }
                                tmp126.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes28 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes28 = new Keyframe[keyCountKeyframes28];
                                    if (tmpKeyframes28.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes28.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes28)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes28.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp126.W.keys = tmpKeyframes28;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp139 = new Keyframe[__len_W_keys];
                                        for (var i139 = 0UL; i139 < __len_W_keys; i139++)
                                        {
                                            Keyframe tmp140;
                                            {
                                                var tmp142 = new Keyframe();
                                                tmp142.time = reader.ReadSingle();
                                                tmp142.value = reader.ReadSingle();
                                                tmp142.inTangent = reader.ReadSingle();
                                                tmp142.outTangent = reader.ReadSingle();
                                                tmp142.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp142.inWeight = reader.ReadSingle();
                                                tmp142.outWeight = reader.ReadSingle();
                                                tmp140 = tmp142;
                                            }
                                            tmp139[i139] = tmp140;
                                        }
                                        tmp126.W.keys = tmp139;
                                    }
                                }
                                tmp126.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp126.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp110.Rotation = tmp126;
                            }
                            tmp25.LeftHand = tmp110;
                        }
                        {
                            var tmp143 = new PoseAnimation();
                            {
                                var tmp145 = new PositionAnimation();
                                tmp145.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes29 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes29 = new Keyframe[keyCountKeyframes29];
                                    if (tmpKeyframes29.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes29.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes29)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes29.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp145.X.keys = tmpKeyframes29;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp147 = new Keyframe[__len_X_keys];
                                        for (var i147 = 0UL; i147 < __len_X_keys; i147++)
                                        {
                                            Keyframe tmp148;
                                            {
                                                var tmp150 = new Keyframe();
                                                tmp150.time = reader.ReadSingle();
                                                tmp150.value = reader.ReadSingle();
                                                tmp150.inTangent = reader.ReadSingle();
                                                tmp150.outTangent = reader.ReadSingle();
                                                tmp150.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp150.inWeight = reader.ReadSingle();
                                                tmp150.outWeight = reader.ReadSingle();
                                                tmp148 = tmp150;
                                            }
                                            tmp147[i147] = tmp148;
                                        }
                                        tmp145.X.keys = tmp147;
                                    }
                                }
                                tmp145.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp145.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp145.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes30 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes30 = new Keyframe[keyCountKeyframes30];
                                    if (tmpKeyframes30.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes30.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes30)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes30.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp145.Y.keys = tmpKeyframes30;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp151 = new Keyframe[__len_Y_keys];
                                        for (var i151 = 0UL; i151 < __len_Y_keys; i151++)
                                        {
                                            Keyframe tmp152;
                                            {
                                                var tmp154 = new Keyframe();
                                                tmp154.time = reader.ReadSingle();
                                                tmp154.value = reader.ReadSingle();
                                                tmp154.inTangent = reader.ReadSingle();
                                                tmp154.outTangent = reader.ReadSingle();
                                                tmp154.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp154.inWeight = reader.ReadSingle();
                                                tmp154.outWeight = reader.ReadSingle();
                                                tmp152 = tmp154;
                                            }
                                            tmp151[i151] = tmp152;
                                        }
                                        tmp145.Y.keys = tmp151;
                                    }
                                }
                                tmp145.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp145.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp145.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes31 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes31 = new Keyframe[keyCountKeyframes31];
                                    if (tmpKeyframes31.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes31.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes31)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes31.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp145.Z.keys = tmpKeyframes31;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp155 = new Keyframe[__len_Z_keys];
                                        for (var i155 = 0UL; i155 < __len_Z_keys; i155++)
                                        {
                                            Keyframe tmp156;
                                            {
                                                var tmp158 = new Keyframe();
                                                tmp158.time = reader.ReadSingle();
                                                tmp158.value = reader.ReadSingle();
                                                tmp158.inTangent = reader.ReadSingle();
                                                tmp158.outTangent = reader.ReadSingle();
                                                tmp158.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp158.inWeight = reader.ReadSingle();
                                                tmp158.outWeight = reader.ReadSingle();
                                                tmp156 = tmp158;
                                            }
                                            tmp155[i155] = tmp156;
                                        }
                                        tmp145.Z.keys = tmp155;
                                    }
                                }
                                tmp145.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp145.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp143.Position = tmp145;
                            }
                            {
                                var tmp159 = new RotationAnimation();
                                tmp159.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes32 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes32 = new Keyframe[keyCountKeyframes32];
                                    if (tmpKeyframes32.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes32.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes32)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes32.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp159.X.keys = tmpKeyframes32;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp160 = new Keyframe[__len_X_keys];
                                        for (var i160 = 0UL; i160 < __len_X_keys; i160++)
                                        {
                                            Keyframe tmp161;
                                            {
                                                var tmp163 = new Keyframe();
                                                tmp163.time = reader.ReadSingle();
                                                tmp163.value = reader.ReadSingle();
                                                tmp163.inTangent = reader.ReadSingle();
                                                tmp163.outTangent = reader.ReadSingle();
                                                tmp163.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp163.inWeight = reader.ReadSingle();
                                                tmp163.outWeight = reader.ReadSingle();
                                                tmp161 = tmp163;
                                            }
                                            tmp160[i160] = tmp161;
                                        }
                                        tmp159.X.keys = tmp160;
                                    }
                                }
                                tmp159.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes33 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes33 = new Keyframe[keyCountKeyframes33];
                                    if (tmpKeyframes33.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes33.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes33)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes33.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp159.Y.keys = tmpKeyframes33;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp164 = new Keyframe[__len_Y_keys];
                                        for (var i164 = 0UL; i164 < __len_Y_keys; i164++)
                                        {
                                            Keyframe tmp165;
                                            {
                                                var tmp167 = new Keyframe();
                                                tmp167.time = reader.ReadSingle();
                                                tmp167.value = reader.ReadSingle();
                                                tmp167.inTangent = reader.ReadSingle();
                                                tmp167.outTangent = reader.ReadSingle();
                                                tmp167.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp167.inWeight = reader.ReadSingle();
                                                tmp167.outWeight = reader.ReadSingle();
                                                tmp165 = tmp167;
                                            }
                                            tmp164[i164] = tmp165;
                                        }
                                        tmp159.Y.keys = tmp164;
                                    }
                                }
                                tmp159.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes34 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes34 = new Keyframe[keyCountKeyframes34];
                                    if (tmpKeyframes34.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes34.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes34)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes34.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp159.Z.keys = tmpKeyframes34;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp168 = new Keyframe[__len_Z_keys];
                                        for (var i168 = 0UL; i168 < __len_Z_keys; i168++)
                                        {
                                            Keyframe tmp169;
                                            {
                                                var tmp171 = new Keyframe();
                                                tmp171.time = reader.ReadSingle();
                                                tmp171.value = reader.ReadSingle();
                                                tmp171.inTangent = reader.ReadSingle();
                                                tmp171.outTangent = reader.ReadSingle();
                                                tmp171.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp171.inWeight = reader.ReadSingle();
                                                tmp171.outWeight = reader.ReadSingle();
                                                tmp169 = tmp171;
                                            }
                                            tmp168[i168] = tmp169;
                                        }
                                        tmp159.Z.keys = tmp168;
                                    }
                                }
                                tmp159.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes35 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes35 = new Keyframe[keyCountKeyframes35];
                                    if (tmpKeyframes35.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes35.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes35)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes35.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp159.W.keys = tmpKeyframes35;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp172 = new Keyframe[__len_W_keys];
                                        for (var i172 = 0UL; i172 < __len_W_keys; i172++)
                                        {
                                            Keyframe tmp173;
                                            {
                                                var tmp175 = new Keyframe();
                                                tmp175.time = reader.ReadSingle();
                                                tmp175.value = reader.ReadSingle();
                                                tmp175.inTangent = reader.ReadSingle();
                                                tmp175.outTangent = reader.ReadSingle();
                                                tmp175.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp175.inWeight = reader.ReadSingle();
                                                tmp175.outWeight = reader.ReadSingle();
                                                tmp173 = tmp175;
                                            }
                                            tmp172[i172] = tmp173;
                                        }
                                        tmp159.W.keys = tmp172;
                                    }
                                }
                                tmp159.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp159.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp143.Rotation = tmp159;
                            }
                            tmp25.RightHand = tmp143;
                        }
                        tmp23 = tmp25;
                    }
                    tmp26.Add(tmp23);
                }
                deserialized.HumanAnimations = tmp26;
            }

            // FacialAnimations
            var __len_FacialAnimations = reader.ReadUInt64();
            {
                var tmp176 = new List<FacialAnimation>();
                for (var i176 = 0UL; i176 < __len_FacialAnimations; i176++)
                {
                    FacialAnimation tmp177;
                    {
                        var tmp179 = new FacialAnimation();
                        tmp179.Id = reader.ReadInt32();
                        tmp179.Duration = reader.ReadSingle();
                        {
                            var __len_BlendShapes = reader.ReadUInt64();
                            {
                                var tmp183 = new List<(string, AnimationCurve)>();
                                for (var i183 = 0UL; i183 < __len_BlendShapes; i183++)
                                {
                                    (string name, AnimationCurve keyframes) tmp180;
                                    {
                                        var tmp181 = reader.ReadString();
                                        var tmp182 = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes36 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes36 = new Keyframe[keyCountKeyframes36];
                                            if (tmpKeyframes36.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes36.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes36)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes36.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp182.keys = tmpKeyframes36;
                                        }
                                        else
                                        {
                                            var __len_BlendShapes_keys = reader.ReadUInt64();
                                            {
                                                var tmp184 = new Keyframe[__len_BlendShapes_keys];
                                                for (var i184 = 0UL; i184 < __len_BlendShapes_keys; i184++)
                                                {
                                                    Keyframe tmp185;
                                                    {
                                                        var tmp187 = new Keyframe();
                                                        tmp187.time = reader.ReadSingle();
                                                        tmp187.value = reader.ReadSingle();
                                                        tmp187.inTangent = reader.ReadSingle();
                                                        tmp187.outTangent = reader.ReadSingle();
                                                        tmp187.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp187.inWeight = reader.ReadSingle();
                                                        tmp187.outWeight = reader.ReadSingle();
                                                        tmp185 = tmp187;
                                                    }
                                                    tmp184[i184] = tmp185;
                                                }
                                                tmp182.keys = tmp184;
                                            }
                                        }
                                        tmp182.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp182.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp180 = (tmp181, tmp182);
                                    }
                                    tmp183.Add(tmp180);
                                }
                                tmp179.BlendShapes = tmp183;
                            }
                        }
                        {
                            var tmp188 = new PoseAnimation();
                            {
                                var tmp190 = new PositionAnimation();
                                tmp190.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes37 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes37 = new Keyframe[keyCountKeyframes37];
                                    if (tmpKeyframes37.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes37.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes37)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes37.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp190.X.keys = tmpKeyframes37;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp192 = new Keyframe[__len_X_keys];
                                        for (var i192 = 0UL; i192 < __len_X_keys; i192++)
                                        {
                                            Keyframe tmp193;
                                            {
                                                var tmp195 = new Keyframe();
                                                tmp195.time = reader.ReadSingle();
                                                tmp195.value = reader.ReadSingle();
                                                tmp195.inTangent = reader.ReadSingle();
                                                tmp195.outTangent = reader.ReadSingle();
                                                tmp195.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp195.inWeight = reader.ReadSingle();
                                                tmp195.outWeight = reader.ReadSingle();
                                                tmp193 = tmp195;
                                            }
                                            tmp192[i192] = tmp193;
                                        }
                                        tmp190.X.keys = tmp192;
                                    }
                                }
                                tmp190.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp190.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp190.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes38 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes38 = new Keyframe[keyCountKeyframes38];
                                    if (tmpKeyframes38.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes38.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes38)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes38.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp190.Y.keys = tmpKeyframes38;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp196 = new Keyframe[__len_Y_keys];
                                        for (var i196 = 0UL; i196 < __len_Y_keys; i196++)
                                        {
                                            Keyframe tmp197;
                                            {
                                                var tmp199 = new Keyframe();
                                                tmp199.time = reader.ReadSingle();
                                                tmp199.value = reader.ReadSingle();
                                                tmp199.inTangent = reader.ReadSingle();
                                                tmp199.outTangent = reader.ReadSingle();
                                                tmp199.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp199.inWeight = reader.ReadSingle();
                                                tmp199.outWeight = reader.ReadSingle();
                                                tmp197 = tmp199;
                                            }
                                            tmp196[i196] = tmp197;
                                        }
                                        tmp190.Y.keys = tmp196;
                                    }
                                }
                                tmp190.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp190.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp190.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes39 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes39 = new Keyframe[keyCountKeyframes39];
                                    if (tmpKeyframes39.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes39.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes39)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes39.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp190.Z.keys = tmpKeyframes39;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp200 = new Keyframe[__len_Z_keys];
                                        for (var i200 = 0UL; i200 < __len_Z_keys; i200++)
                                        {
                                            Keyframe tmp201;
                                            {
                                                var tmp203 = new Keyframe();
                                                tmp203.time = reader.ReadSingle();
                                                tmp203.value = reader.ReadSingle();
                                                tmp203.inTangent = reader.ReadSingle();
                                                tmp203.outTangent = reader.ReadSingle();
                                                tmp203.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp203.inWeight = reader.ReadSingle();
                                                tmp203.outWeight = reader.ReadSingle();
                                                tmp201 = tmp203;
                                            }
                                            tmp200[i200] = tmp201;
                                        }
                                        tmp190.Z.keys = tmp200;
                                    }
                                }
                                tmp190.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp190.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp188.Position = tmp190;
                            }
                            {
                                var tmp204 = new RotationAnimation();
                                tmp204.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes40 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes40 = new Keyframe[keyCountKeyframes40];
                                    if (tmpKeyframes40.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes40.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes40)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes40.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp204.X.keys = tmpKeyframes40;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp205 = new Keyframe[__len_X_keys];
                                        for (var i205 = 0UL; i205 < __len_X_keys; i205++)
                                        {
                                            Keyframe tmp206;
                                            {
                                                var tmp208 = new Keyframe();
                                                tmp208.time = reader.ReadSingle();
                                                tmp208.value = reader.ReadSingle();
                                                tmp208.inTangent = reader.ReadSingle();
                                                tmp208.outTangent = reader.ReadSingle();
                                                tmp208.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp208.inWeight = reader.ReadSingle();
                                                tmp208.outWeight = reader.ReadSingle();
                                                tmp206 = tmp208;
                                            }
                                            tmp205[i205] = tmp206;
                                        }
                                        tmp204.X.keys = tmp205;
                                    }
                                }
                                tmp204.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes41 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes41 = new Keyframe[keyCountKeyframes41];
                                    if (tmpKeyframes41.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes41.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes41)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes41.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp204.Y.keys = tmpKeyframes41;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp209 = new Keyframe[__len_Y_keys];
                                        for (var i209 = 0UL; i209 < __len_Y_keys; i209++)
                                        {
                                            Keyframe tmp210;
                                            {
                                                var tmp212 = new Keyframe();
                                                tmp212.time = reader.ReadSingle();
                                                tmp212.value = reader.ReadSingle();
                                                tmp212.inTangent = reader.ReadSingle();
                                                tmp212.outTangent = reader.ReadSingle();
                                                tmp212.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp212.inWeight = reader.ReadSingle();
                                                tmp212.outWeight = reader.ReadSingle();
                                                tmp210 = tmp212;
                                            }
                                            tmp209[i209] = tmp210;
                                        }
                                        tmp204.Y.keys = tmp209;
                                    }
                                }
                                tmp204.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes42 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes42 = new Keyframe[keyCountKeyframes42];
                                    if (tmpKeyframes42.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes42.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes42)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes42.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp204.Z.keys = tmpKeyframes42;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp213 = new Keyframe[__len_Z_keys];
                                        for (var i213 = 0UL; i213 < __len_Z_keys; i213++)
                                        {
                                            Keyframe tmp214;
                                            {
                                                var tmp216 = new Keyframe();
                                                tmp216.time = reader.ReadSingle();
                                                tmp216.value = reader.ReadSingle();
                                                tmp216.inTangent = reader.ReadSingle();
                                                tmp216.outTangent = reader.ReadSingle();
                                                tmp216.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp216.inWeight = reader.ReadSingle();
                                                tmp216.outWeight = reader.ReadSingle();
                                                tmp214 = tmp216;
                                            }
                                            tmp213[i213] = tmp214;
                                        }
                                        tmp204.Z.keys = tmp213;
                                    }
                                }
                                tmp204.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes43 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes43 = new Keyframe[keyCountKeyframes43];
                                    if (tmpKeyframes43.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes43.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes43)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes43.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp204.W.keys = tmpKeyframes43;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp217 = new Keyframe[__len_W_keys];
                                        for (var i217 = 0UL; i217 < __len_W_keys; i217++)
                                        {
                                            Keyframe tmp218;
                                            {
                                                var tmp220 = new Keyframe();
                                                tmp220.time = reader.ReadSingle();
                                                tmp220.value = reader.ReadSingle();
                                                tmp220.inTangent = reader.ReadSingle();
                                                tmp220.outTangent = reader.ReadSingle();
                                                tmp220.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp220.inWeight = reader.ReadSingle();
                                                tmp220.outWeight = reader.ReadSingle();
                                                tmp218 = tmp220;
                                            }
                                            tmp217[i217] = tmp218;
                                        }
                                        tmp204.W.keys = tmp217;
                                    }
                                }
                                tmp204.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp204.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp188.Rotation = tmp204;
                            }
                            tmp179.HeadPose = tmp188;
                        }
                        {
                            var tmp221 = new PoseAnimation();
                            {
                                var tmp223 = new PositionAnimation();
                                tmp223.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes44 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes44 = new Keyframe[keyCountKeyframes44];
                                    if (tmpKeyframes44.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes44.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes44)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes44.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp223.X.keys = tmpKeyframes44;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp225 = new Keyframe[__len_X_keys];
                                        for (var i225 = 0UL; i225 < __len_X_keys; i225++)
                                        {
                                            Keyframe tmp226;
                                            {
                                                var tmp228 = new Keyframe();
                                                tmp228.time = reader.ReadSingle();
                                                tmp228.value = reader.ReadSingle();
                                                tmp228.inTangent = reader.ReadSingle();
                                                tmp228.outTangent = reader.ReadSingle();
                                                tmp228.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp228.inWeight = reader.ReadSingle();
                                                tmp228.outWeight = reader.ReadSingle();
                                                tmp226 = tmp228;
                                            }
                                            tmp225[i225] = tmp226;
                                        }
                                        tmp223.X.keys = tmp225;
                                    }
                                }
                                tmp223.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp223.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp223.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes45 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes45 = new Keyframe[keyCountKeyframes45];
                                    if (tmpKeyframes45.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes45.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes45)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes45.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp223.Y.keys = tmpKeyframes45;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp229 = new Keyframe[__len_Y_keys];
                                        for (var i229 = 0UL; i229 < __len_Y_keys; i229++)
                                        {
                                            Keyframe tmp230;
                                            {
                                                var tmp232 = new Keyframe();
                                                tmp232.time = reader.ReadSingle();
                                                tmp232.value = reader.ReadSingle();
                                                tmp232.inTangent = reader.ReadSingle();
                                                tmp232.outTangent = reader.ReadSingle();
                                                tmp232.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp232.inWeight = reader.ReadSingle();
                                                tmp232.outWeight = reader.ReadSingle();
                                                tmp230 = tmp232;
                                            }
                                            tmp229[i229] = tmp230;
                                        }
                                        tmp223.Y.keys = tmp229;
                                    }
                                }
                                tmp223.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp223.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp223.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes46 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes46 = new Keyframe[keyCountKeyframes46];
                                    if (tmpKeyframes46.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes46.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes46)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes46.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp223.Z.keys = tmpKeyframes46;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp233 = new Keyframe[__len_Z_keys];
                                        for (var i233 = 0UL; i233 < __len_Z_keys; i233++)
                                        {
                                            Keyframe tmp234;
                                            {
                                                var tmp236 = new Keyframe();
                                                tmp236.time = reader.ReadSingle();
                                                tmp236.value = reader.ReadSingle();
                                                tmp236.inTangent = reader.ReadSingle();
                                                tmp236.outTangent = reader.ReadSingle();
                                                tmp236.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp236.inWeight = reader.ReadSingle();
                                                tmp236.outWeight = reader.ReadSingle();
                                                tmp234 = tmp236;
                                            }
                                            tmp233[i233] = tmp234;
                                        }
                                        tmp223.Z.keys = tmp233;
                                    }
                                }
                                tmp223.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp223.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp221.Position = tmp223;
                            }
                            {
                                var tmp237 = new RotationAnimation();
                                tmp237.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes47 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes47 = new Keyframe[keyCountKeyframes47];
                                    if (tmpKeyframes47.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes47.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes47)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes47.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp237.X.keys = tmpKeyframes47;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp238 = new Keyframe[__len_X_keys];
                                        for (var i238 = 0UL; i238 < __len_X_keys; i238++)
                                        {
                                            Keyframe tmp239;
                                            {
                                                var tmp241 = new Keyframe();
                                                tmp241.time = reader.ReadSingle();
                                                tmp241.value = reader.ReadSingle();
                                                tmp241.inTangent = reader.ReadSingle();
                                                tmp241.outTangent = reader.ReadSingle();
                                                tmp241.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp241.inWeight = reader.ReadSingle();
                                                tmp241.outWeight = reader.ReadSingle();
                                                tmp239 = tmp241;
                                            }
                                            tmp238[i238] = tmp239;
                                        }
                                        tmp237.X.keys = tmp238;
                                    }
                                }
                                tmp237.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes48 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes48 = new Keyframe[keyCountKeyframes48];
                                    if (tmpKeyframes48.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes48.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes48)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes48.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp237.Y.keys = tmpKeyframes48;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp242 = new Keyframe[__len_Y_keys];
                                        for (var i242 = 0UL; i242 < __len_Y_keys; i242++)
                                        {
                                            Keyframe tmp243;
                                            {
                                                var tmp245 = new Keyframe();
                                                tmp245.time = reader.ReadSingle();
                                                tmp245.value = reader.ReadSingle();
                                                tmp245.inTangent = reader.ReadSingle();
                                                tmp245.outTangent = reader.ReadSingle();
                                                tmp245.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp245.inWeight = reader.ReadSingle();
                                                tmp245.outWeight = reader.ReadSingle();
                                                tmp243 = tmp245;
                                            }
                                            tmp242[i242] = tmp243;
                                        }
                                        tmp237.Y.keys = tmp242;
                                    }
                                }
                                tmp237.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes49 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes49 = new Keyframe[keyCountKeyframes49];
                                    if (tmpKeyframes49.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes49.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes49)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes49.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp237.Z.keys = tmpKeyframes49;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp246 = new Keyframe[__len_Z_keys];
                                        for (var i246 = 0UL; i246 < __len_Z_keys; i246++)
                                        {
                                            Keyframe tmp247;
                                            {
                                                var tmp249 = new Keyframe();
                                                tmp249.time = reader.ReadSingle();
                                                tmp249.value = reader.ReadSingle();
                                                tmp249.inTangent = reader.ReadSingle();
                                                tmp249.outTangent = reader.ReadSingle();
                                                tmp249.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp249.inWeight = reader.ReadSingle();
                                                tmp249.outWeight = reader.ReadSingle();
                                                tmp247 = tmp249;
                                            }
                                            tmp246[i246] = tmp247;
                                        }
                                        tmp237.Z.keys = tmp246;
                                    }
                                }
                                tmp237.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes50 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes50 = new Keyframe[keyCountKeyframes50];
                                    if (tmpKeyframes50.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes50.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes50)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes50.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp237.W.keys = tmpKeyframes50;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp250 = new Keyframe[__len_W_keys];
                                        for (var i250 = 0UL; i250 < __len_W_keys; i250++)
                                        {
                                            Keyframe tmp251;
                                            {
                                                var tmp253 = new Keyframe();
                                                tmp253.time = reader.ReadSingle();
                                                tmp253.value = reader.ReadSingle();
                                                tmp253.inTangent = reader.ReadSingle();
                                                tmp253.outTangent = reader.ReadSingle();
                                                tmp253.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp253.inWeight = reader.ReadSingle();
                                                tmp253.outWeight = reader.ReadSingle();
                                                tmp251 = tmp253;
                                            }
                                            tmp250[i250] = tmp251;
                                        }
                                        tmp237.W.keys = tmp250;
                                    }
                                }
                                tmp237.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp237.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp221.Rotation = tmp237;
                            }
                            tmp179.CameraPose = tmp221;
                        }
                        {
                            var tmp254 = new RotationAnimation();
                            tmp254.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes51 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes51 = new Keyframe[keyCountKeyframes51];
                                if (tmpKeyframes51.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes51.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes51)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes51.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp254.X.keys = tmpKeyframes51;
                            }
                            else
                            {
                                var __len_X_keys = reader.ReadUInt64();
                                {
                                    var tmp255 = new Keyframe[__len_X_keys];
                                    for (var i255 = 0UL; i255 < __len_X_keys; i255++)
                                    {
                                        Keyframe tmp256;
                                        {
                                            var tmp258 = new Keyframe();
                                            tmp258.time = reader.ReadSingle();
                                            tmp258.value = reader.ReadSingle();
                                            tmp258.inTangent = reader.ReadSingle();
                                            tmp258.outTangent = reader.ReadSingle();
                                            tmp258.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp258.inWeight = reader.ReadSingle();
                                            tmp258.outWeight = reader.ReadSingle();
                                            tmp256 = tmp258;
                                        }
                                        tmp255[i255] = tmp256;
                                    }
                                    tmp254.X.keys = tmp255;
                                }
                            }
                            tmp254.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes52 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes52 = new Keyframe[keyCountKeyframes52];
                                if (tmpKeyframes52.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes52.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes52)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes52.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp254.Y.keys = tmpKeyframes52;
                            }
                            else
                            {
                                var __len_Y_keys = reader.ReadUInt64();
                                {
                                    var tmp259 = new Keyframe[__len_Y_keys];
                                    for (var i259 = 0UL; i259 < __len_Y_keys; i259++)
                                    {
                                        Keyframe tmp260;
                                        {
                                            var tmp262 = new Keyframe();
                                            tmp262.time = reader.ReadSingle();
                                            tmp262.value = reader.ReadSingle();
                                            tmp262.inTangent = reader.ReadSingle();
                                            tmp262.outTangent = reader.ReadSingle();
                                            tmp262.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp262.inWeight = reader.ReadSingle();
                                            tmp262.outWeight = reader.ReadSingle();
                                            tmp260 = tmp262;
                                        }
                                        tmp259[i259] = tmp260;
                                    }
                                    tmp254.Y.keys = tmp259;
                                }
                            }
                            tmp254.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes53 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes53 = new Keyframe[keyCountKeyframes53];
                                if (tmpKeyframes53.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes53.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes53)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes53.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp254.Z.keys = tmpKeyframes53;
                            }
                            else
                            {
                                var __len_Z_keys = reader.ReadUInt64();
                                {
                                    var tmp263 = new Keyframe[__len_Z_keys];
                                    for (var i263 = 0UL; i263 < __len_Z_keys; i263++)
                                    {
                                        Keyframe tmp264;
                                        {
                                            var tmp266 = new Keyframe();
                                            tmp266.time = reader.ReadSingle();
                                            tmp266.value = reader.ReadSingle();
                                            tmp266.inTangent = reader.ReadSingle();
                                            tmp266.outTangent = reader.ReadSingle();
                                            tmp266.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp266.inWeight = reader.ReadSingle();
                                            tmp266.outWeight = reader.ReadSingle();
                                            tmp264 = tmp266;
                                        }
                                        tmp263[i263] = tmp264;
                                    }
                                    tmp254.Z.keys = tmp263;
                                }
                            }
                            tmp254.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes54 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes54 = new Keyframe[keyCountKeyframes54];
                                if (tmpKeyframes54.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes54.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes54)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes54.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp254.W.keys = tmpKeyframes54;
                            }
                            else
                            {
                                var __len_W_keys = reader.ReadUInt64();
                                {
                                    var tmp267 = new Keyframe[__len_W_keys];
                                    for (var i267 = 0UL; i267 < __len_W_keys; i267++)
                                    {
                                        Keyframe tmp268;
                                        {
                                            var tmp270 = new Keyframe();
                                            tmp270.time = reader.ReadSingle();
                                            tmp270.value = reader.ReadSingle();
                                            tmp270.inTangent = reader.ReadSingle();
                                            tmp270.outTangent = reader.ReadSingle();
                                            tmp270.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp270.inWeight = reader.ReadSingle();
                                            tmp270.outWeight = reader.ReadSingle();
                                            tmp268 = tmp270;
                                        }
                                        tmp267[i267] = tmp268;
                                    }
                                    tmp254.W.keys = tmp267;
                                }
                            }
                            tmp254.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp254.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp179.LeftEye = tmp254;
                        }
                        {
                            var tmp271 = new RotationAnimation();
                            tmp271.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes55 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes55 = new Keyframe[keyCountKeyframes55];
                                if (tmpKeyframes55.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes55.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes55)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes55.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp271.X.keys = tmpKeyframes55;
                            }
                            else
                            {
                                var __len_X_keys = reader.ReadUInt64();
                                {
                                    var tmp272 = new Keyframe[__len_X_keys];
                                    for (var i272 = 0UL; i272 < __len_X_keys; i272++)
                                    {
                                        Keyframe tmp273;
                                        {
                                            var tmp275 = new Keyframe();
                                            tmp275.time = reader.ReadSingle();
                                            tmp275.value = reader.ReadSingle();
                                            tmp275.inTangent = reader.ReadSingle();
                                            tmp275.outTangent = reader.ReadSingle();
                                            tmp275.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp275.inWeight = reader.ReadSingle();
                                            tmp275.outWeight = reader.ReadSingle();
                                            tmp273 = tmp275;
                                        }
                                        tmp272[i272] = tmp273;
                                    }
                                    tmp271.X.keys = tmp272;
                                }
                            }
                            tmp271.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes56 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes56 = new Keyframe[keyCountKeyframes56];
                                if (tmpKeyframes56.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes56.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes56)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes56.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp271.Y.keys = tmpKeyframes56;
                            }
                            else
                            {
                                var __len_Y_keys = reader.ReadUInt64();
                                {
                                    var tmp276 = new Keyframe[__len_Y_keys];
                                    for (var i276 = 0UL; i276 < __len_Y_keys; i276++)
                                    {
                                        Keyframe tmp277;
                                        {
                                            var tmp279 = new Keyframe();
                                            tmp279.time = reader.ReadSingle();
                                            tmp279.value = reader.ReadSingle();
                                            tmp279.inTangent = reader.ReadSingle();
                                            tmp279.outTangent = reader.ReadSingle();
                                            tmp279.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp279.inWeight = reader.ReadSingle();
                                            tmp279.outWeight = reader.ReadSingle();
                                            tmp277 = tmp279;
                                        }
                                        tmp276[i276] = tmp277;
                                    }
                                    tmp271.Y.keys = tmp276;
                                }
                            }
                            tmp271.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes57 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes57 = new Keyframe[keyCountKeyframes57];
                                if (tmpKeyframes57.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes57.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes57)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes57.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp271.Z.keys = tmpKeyframes57;
                            }
                            else
                            {
                                var __len_Z_keys = reader.ReadUInt64();
                                {
                                    var tmp280 = new Keyframe[__len_Z_keys];
                                    for (var i280 = 0UL; i280 < __len_Z_keys; i280++)
                                    {
                                        Keyframe tmp281;
                                        {
                                            var tmp283 = new Keyframe();
                                            tmp283.time = reader.ReadSingle();
                                            tmp283.value = reader.ReadSingle();
                                            tmp283.inTangent = reader.ReadSingle();
                                            tmp283.outTangent = reader.ReadSingle();
                                            tmp283.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp283.inWeight = reader.ReadSingle();
                                            tmp283.outWeight = reader.ReadSingle();
                                            tmp281 = tmp283;
                                        }
                                        tmp280[i280] = tmp281;
                                    }
                                    tmp271.Z.keys = tmp280;
                                }
                            }
                            tmp271.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCountKeyframes58 = reader.ReadUInt64();
                                UnityEngine.Keyframe[] tmpKeyframes58 = new Keyframe[keyCountKeyframes58];
                                if (tmpKeyframes58.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(tmpKeyframes58.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = tmpKeyframes58)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes58.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                tmp271.W.keys = tmpKeyframes58;
                            }
                            else
                            {
                                var __len_W_keys = reader.ReadUInt64();
                                {
                                    var tmp284 = new Keyframe[__len_W_keys];
                                    for (var i284 = 0UL; i284 < __len_W_keys; i284++)
                                    {
                                        Keyframe tmp285;
                                        {
                                            var tmp287 = new Keyframe();
                                            tmp287.time = reader.ReadSingle();
                                            tmp287.value = reader.ReadSingle();
                                            tmp287.inTangent = reader.ReadSingle();
                                            tmp287.outTangent = reader.ReadSingle();
                                            tmp287.weightedMode = (WeightedMode)reader.ReadInt32();
                                            tmp287.inWeight = reader.ReadSingle();
                                            tmp287.outWeight = reader.ReadSingle();
                                            tmp285 = tmp287;
                                        }
                                        tmp284[i284] = tmp285;
                                    }
                                    tmp271.W.keys = tmp284;
                                }
                            }
                            tmp271.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            tmp271.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            tmp179.RightEye = tmp271;
                        }
                        tmp177 = tmp179;
                    }
                    tmp176.Add(tmp177);
                }
                deserialized.FacialAnimations = tmp176;
            }

            // LipSyncAnimations
            var __len_LipSyncAnimations = reader.ReadUInt64();
            {
                var tmp288 = new List<LipSyncAnimation>();
                for (var i288 = 0UL; i288 < __len_LipSyncAnimations; i288++)
                {
                    LipSyncAnimation tmp289;
                    {
                        var tmp291 = new LipSyncAnimation();
                        tmp291.Id = reader.ReadInt32();
                        {
                            var __len_BlendShapes = reader.ReadUInt64();
                            {
                                var tmp295 = new List<(string, AnimationCurve)>();
                                for (var i295 = 0UL; i295 < __len_BlendShapes; i295++)
                                {
                                    (string name, AnimationCurve keyframes) tmp292;
                                    {
                                        var tmp293 = reader.ReadString();
                                        var tmp294 = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes59 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes59 = new Keyframe[keyCountKeyframes59];
                                            if (tmpKeyframes59.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes59.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes59)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes59.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp294.keys = tmpKeyframes59;
                                        }
                                        else
                                        {
                                            var __len_BlendShapes_keys = reader.ReadUInt64();
                                            {
                                                var tmp296 = new Keyframe[__len_BlendShapes_keys];
                                                for (var i296 = 0UL; i296 < __len_BlendShapes_keys; i296++)
                                                {
                                                    Keyframe tmp297;
                                                    {
                                                        var tmp299 = new Keyframe();
                                                        tmp299.time = reader.ReadSingle();
                                                        tmp299.value = reader.ReadSingle();
                                                        tmp299.inTangent = reader.ReadSingle();
                                                        tmp299.outTangent = reader.ReadSingle();
                                                        tmp299.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp299.inWeight = reader.ReadSingle();
                                                        tmp299.outWeight = reader.ReadSingle();
                                                        tmp297 = tmp299;
                                                    }
                                                    tmp296[i296] = tmp297;
                                                }
                                                tmp294.keys = tmp296;
                                            }
                                        }
                                        tmp294.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp294.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp292 = (tmp293, tmp294);
                                    }
                                    tmp295.Add(tmp292);
                                }
                                tmp291.BlendShapes = tmp295;
                            }
                        }
                        tmp291.Duration = reader.ReadSingle();
                        tmp289 = tmp291;
                    }
                    tmp288.Add(tmp289);
                }
                deserialized.LipSyncAnimations = tmp288;
            }

            // AudioClipAnimations
            var __len_AudioClipAnimations = reader.ReadUInt64();
            {
                var tmp300 = new List<AudioClipAnimation>();
                for (var i300 = 0UL; i300 < __len_AudioClipAnimations; i300++)
                {
                    AudioClipAnimation tmp301;
                    {
                        var tmp303 = new AudioClipAnimation();
                        tmp303.Id = reader.ReadInt32();
                        var audioClipName = reader.ReadString();
                        var audioClipChannels = reader.ReadInt32();
                        var audioClipFrequency = reader.ReadInt32();
                        var __len_AudioClip_SampleData = reader.ReadUInt64();
                        float[] audioClipSampleData;
                        {
                            var tmp304 = new float[__len_AudioClip_SampleData];
                            Buffer.BlockCopy(reader.ReadBytes(checked((int)(__len_AudioClip_SampleData * sizeof(float)))),
                                             0,
                                             tmp304,
                                             0,
                                             checked((int)(__len_AudioClip_SampleData * sizeof(float))));
                            audioClipSampleData = tmp304;
                        }
                        tmp303.AudioClip = AudioClip.Create(audioClipName, audioClipSampleData.Length / audioClipChannels, audioClipChannels, audioClipFrequency, false);
                        tmp303.AudioClip.SetData(audioClipSampleData, 0);
                        tmp301 = tmp303;
                    }
                    tmp300.Add(tmp301);
                }
                deserialized.AudioClipAnimations = tmp300;
            }

            // TransformAnimations
            var __len_TransformAnimations = reader.ReadUInt64();
            {
                var tmp305 = new List<TransformAnimation>();
                for (var i305 = 0UL; i305 < __len_TransformAnimations; i305++)
                {
                    TransformAnimation tmp306;
                    {
                        var tmp308 = new TransformAnimation();
                        tmp308.Id = reader.ReadInt32();
                        {
                            var tmp311 = new PoseAnimation();
                            {
                                var tmp313 = new PositionAnimation();
                                tmp313.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes60 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes60 = new Keyframe[keyCountKeyframes60];
                                    if (tmpKeyframes60.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes60.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes60)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes60.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp313.X.keys = tmpKeyframes60;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp315 = new Keyframe[__len_X_keys];
                                        for (var i315 = 0UL; i315 < __len_X_keys; i315++)
                                        {
                                            Keyframe tmp316;
                                            {
                                                var tmp318 = new Keyframe();
                                                tmp318.time = reader.ReadSingle();
                                                tmp318.value = reader.ReadSingle();
                                                tmp318.inTangent = reader.ReadSingle();
                                                tmp318.outTangent = reader.ReadSingle();
                                                tmp318.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp318.inWeight = reader.ReadSingle();
                                                tmp318.outWeight = reader.ReadSingle();
                                                tmp316 = tmp318;
                                            }
                                            tmp315[i315] = tmp316;
                                        }
                                        tmp313.X.keys = tmp315;
                                    }
                                }
                                tmp313.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp313.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp313.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes61 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes61 = new Keyframe[keyCountKeyframes61];
                                    if (tmpKeyframes61.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes61.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes61)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes61.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp313.Y.keys = tmpKeyframes61;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp319 = new Keyframe[__len_Y_keys];
                                        for (var i319 = 0UL; i319 < __len_Y_keys; i319++)
                                        {
                                            Keyframe tmp320;
                                            {
                                                var tmp322 = new Keyframe();
                                                tmp322.time = reader.ReadSingle();
                                                tmp322.value = reader.ReadSingle();
                                                tmp322.inTangent = reader.ReadSingle();
                                                tmp322.outTangent = reader.ReadSingle();
                                                tmp322.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp322.inWeight = reader.ReadSingle();
                                                tmp322.outWeight = reader.ReadSingle();
                                                tmp320 = tmp322;
                                            }
                                            tmp319[i319] = tmp320;
                                        }
                                        tmp313.Y.keys = tmp319;
                                    }
                                }
                                tmp313.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp313.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp313.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes62 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes62 = new Keyframe[keyCountKeyframes62];
                                    if (tmpKeyframes62.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes62.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes62)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes62.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp313.Z.keys = tmpKeyframes62;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp323 = new Keyframe[__len_Z_keys];
                                        for (var i323 = 0UL; i323 < __len_Z_keys; i323++)
                                        {
                                            Keyframe tmp324;
                                            {
                                                var tmp326 = new Keyframe();
                                                tmp326.time = reader.ReadSingle();
                                                tmp326.value = reader.ReadSingle();
                                                tmp326.inTangent = reader.ReadSingle();
                                                tmp326.outTangent = reader.ReadSingle();
                                                tmp326.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp326.inWeight = reader.ReadSingle();
                                                tmp326.outWeight = reader.ReadSingle();
                                                tmp324 = tmp326;
                                            }
                                            tmp323[i323] = tmp324;
                                        }
                                        tmp313.Z.keys = tmp323;
                                    }
                                }
                                tmp313.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp313.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp311.Position = tmp313;
                            }
                            {
                                var tmp327 = new RotationAnimation();
                                tmp327.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes63 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes63 = new Keyframe[keyCountKeyframes63];
                                    if (tmpKeyframes63.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes63.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes63)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes63.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp327.X.keys = tmpKeyframes63;
                                }
                                else
                                {
                                    var __len_X_keys = reader.ReadUInt64();
                                    {
                                        var tmp328 = new Keyframe[__len_X_keys];
                                        for (var i328 = 0UL; i328 < __len_X_keys; i328++)
                                        {
                                            Keyframe tmp329;
                                            {
                                                var tmp331 = new Keyframe();
                                                tmp331.time = reader.ReadSingle();
                                                tmp331.value = reader.ReadSingle();
                                                tmp331.inTangent = reader.ReadSingle();
                                                tmp331.outTangent = reader.ReadSingle();
                                                tmp331.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp331.inWeight = reader.ReadSingle();
                                                tmp331.outWeight = reader.ReadSingle();
                                                tmp329 = tmp331;
                                            }
                                            tmp328[i328] = tmp329;
                                        }
                                        tmp327.X.keys = tmp328;
                                    }
                                }
                                tmp327.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes64 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes64 = new Keyframe[keyCountKeyframes64];
                                    if (tmpKeyframes64.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes64.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes64)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes64.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp327.Y.keys = tmpKeyframes64;
                                }
                                else
                                {
                                    var __len_Y_keys = reader.ReadUInt64();
                                    {
                                        var tmp332 = new Keyframe[__len_Y_keys];
                                        for (var i332 = 0UL; i332 < __len_Y_keys; i332++)
                                        {
                                            Keyframe tmp333;
                                            {
                                                var tmp335 = new Keyframe();
                                                tmp335.time = reader.ReadSingle();
                                                tmp335.value = reader.ReadSingle();
                                                tmp335.inTangent = reader.ReadSingle();
                                                tmp335.outTangent = reader.ReadSingle();
                                                tmp335.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp335.inWeight = reader.ReadSingle();
                                                tmp335.outWeight = reader.ReadSingle();
                                                tmp333 = tmp335;
                                            }
                                            tmp332[i332] = tmp333;
                                        }
                                        tmp327.Y.keys = tmp332;
                                    }
                                }
                                tmp327.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes65 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes65 = new Keyframe[keyCountKeyframes65];
                                    if (tmpKeyframes65.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes65.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes65)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes65.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp327.Z.keys = tmpKeyframes65;
                                }
                                else
                                {
                                    var __len_Z_keys = reader.ReadUInt64();
                                    {
                                        var tmp336 = new Keyframe[__len_Z_keys];
                                        for (var i336 = 0UL; i336 < __len_Z_keys; i336++)
                                        {
                                            Keyframe tmp337;
                                            {
                                                var tmp339 = new Keyframe();
                                                tmp339.time = reader.ReadSingle();
                                                tmp339.value = reader.ReadSingle();
                                                tmp339.inTangent = reader.ReadSingle();
                                                tmp339.outTangent = reader.ReadSingle();
                                                tmp339.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp339.inWeight = reader.ReadSingle();
                                                tmp339.outWeight = reader.ReadSingle();
                                                tmp337 = tmp339;
                                            }
                                            tmp336[i336] = tmp337;
                                        }
                                        tmp327.Z.keys = tmp336;
                                    }
                                }
                                tmp327.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCountKeyframes66 = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] tmpKeyframes66 = new Keyframe[keyCountKeyframes66];
                                    if (tmpKeyframes66.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(tmpKeyframes66.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = tmpKeyframes66)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes66.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    tmp327.W.keys = tmpKeyframes66;
                                }
                                else
                                {
                                    var __len_W_keys = reader.ReadUInt64();
                                    {
                                        var tmp340 = new Keyframe[__len_W_keys];
                                        for (var i340 = 0UL; i340 < __len_W_keys; i340++)
                                        {
                                            Keyframe tmp341;
                                            {
                                                var tmp343 = new Keyframe();
                                                tmp343.time = reader.ReadSingle();
                                                tmp343.value = reader.ReadSingle();
                                                tmp343.inTangent = reader.ReadSingle();
                                                tmp343.outTangent = reader.ReadSingle();
                                                tmp343.weightedMode = (WeightedMode)reader.ReadInt32();
                                                tmp343.inWeight = reader.ReadSingle();
                                                tmp343.outWeight = reader.ReadSingle();
                                                tmp341 = tmp343;
                                            }
                                            tmp340[i340] = tmp341;
                                        }
                                        tmp327.W.keys = tmp340;
                                    }
                                }
                                tmp327.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                tmp327.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                tmp311.Rotation = tmp327;
                            }
                            tmp308.PoseAnimation = tmp311;
                        }
                        tmp306 = tmp308;
                    }
                    tmp305.Add(tmp306);
                }
                deserialized.TransformAnimations = tmp305;
            }

            // TriangulatedPoseAnimations
            var __len_TriangulatedPoseAnimations = reader.ReadUInt64();
            {
                var tmp344 = new List<TriangulatedPoseAnimation>();
                for (var i344 = 0UL; i344 < __len_TriangulatedPoseAnimations; i344++)
                {
                    TriangulatedPoseAnimation tmp345;
                    {
                        var tmp347 = new TriangulatedPoseAnimation();
                        tmp347.Id = reader.ReadInt32();
                        {
                            var __len_BodyAnimation = reader.ReadUInt64();
                            {
                                var tmp348 = new PositionAnimation[__len_BodyAnimation];
                                for (var i348 = 0UL; i348 < __len_BodyAnimation; i348++)
                                {
                                    PositionAnimation tmp349;
                                    {
                                        var tmp351 = new PositionAnimation();
                                        tmp351.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes67 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes67 = new Keyframe[keyCountKeyframes67];
                                            if (tmpKeyframes67.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes67.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes67)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes67.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp351.X.keys = tmpKeyframes67;
                                        }
                                        else
                                        {
                                            var __len_X_keys = reader.ReadUInt64();
                                            {
                                                var tmp353 = new Keyframe[__len_X_keys];
                                                for (var i353 = 0UL; i353 < __len_X_keys; i353++)
                                                {
                                                    Keyframe tmp354;
                                                    {
                                                        var tmp356 = new Keyframe();
                                                        tmp356.time = reader.ReadSingle();
                                                        tmp356.value = reader.ReadSingle();
                                                        tmp356.inTangent = reader.ReadSingle();
                                                        tmp356.outTangent = reader.ReadSingle();
                                                        tmp356.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp356.inWeight = reader.ReadSingle();
                                                        tmp356.outWeight = reader.ReadSingle();
                                                        tmp354 = tmp356;
                                                    }
                                                    tmp353[i353] = tmp354;
                                                }
                                                tmp351.X.keys = tmp353;
                                            }
                                        }
                                        tmp351.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp351.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp351.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes68 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes68 = new Keyframe[keyCountKeyframes68];
                                            if (tmpKeyframes68.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes68.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes68)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes68.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp351.Y.keys = tmpKeyframes68;
                                        }
                                        else
                                        {
                                            var __len_Y_keys = reader.ReadUInt64();
                                            {
                                                var tmp357 = new Keyframe[__len_Y_keys];
                                                for (var i357 = 0UL; i357 < __len_Y_keys; i357++)
                                                {
                                                    Keyframe tmp358;
                                                    {
                                                        var tmp360 = new Keyframe();
                                                        tmp360.time = reader.ReadSingle();
                                                        tmp360.value = reader.ReadSingle();
                                                        tmp360.inTangent = reader.ReadSingle();
                                                        tmp360.outTangent = reader.ReadSingle();
                                                        tmp360.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp360.inWeight = reader.ReadSingle();
                                                        tmp360.outWeight = reader.ReadSingle();
                                                        tmp358 = tmp360;
                                                    }
                                                    tmp357[i357] = tmp358;
                                                }
                                                tmp351.Y.keys = tmp357;
                                            }
                                        }
                                        tmp351.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp351.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp351.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes69 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes69 = new Keyframe[keyCountKeyframes69];
                                            if (tmpKeyframes69.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes69.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes69)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes69.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp351.Z.keys = tmpKeyframes69;
                                        }
                                        else
                                        {
                                            var __len_Z_keys = reader.ReadUInt64();
                                            {
                                                var tmp361 = new Keyframe[__len_Z_keys];
                                                for (var i361 = 0UL; i361 < __len_Z_keys; i361++)
                                                {
                                                    Keyframe tmp362;
                                                    {
                                                        var tmp364 = new Keyframe();
                                                        tmp364.time = reader.ReadSingle();
                                                        tmp364.value = reader.ReadSingle();
                                                        tmp364.inTangent = reader.ReadSingle();
                                                        tmp364.outTangent = reader.ReadSingle();
                                                        tmp364.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp364.inWeight = reader.ReadSingle();
                                                        tmp364.outWeight = reader.ReadSingle();
                                                        tmp362 = tmp364;
                                                    }
                                                    tmp361[i361] = tmp362;
                                                }
                                                tmp351.Z.keys = tmp361;
                                            }
                                        }
                                        tmp351.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp351.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp349 = tmp351;
                                    }
                                    tmp348[i348] = tmp349;
                                }
                                tmp347.BodyAnimation = tmp348;
                            }
                        }
                        {
                            var __len_LeftHandAnimation = reader.ReadUInt64();
                            {
                                var tmp365 = new PositionAnimation[__len_LeftHandAnimation];
                                for (var i365 = 0UL; i365 < __len_LeftHandAnimation; i365++)
                                {
                                    PositionAnimation tmp366;
                                    {
                                        var tmp368 = new PositionAnimation();
                                        tmp368.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes70 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes70 = new Keyframe[keyCountKeyframes70];
                                            if (tmpKeyframes70.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes70.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes70)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes70.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp368.X.keys = tmpKeyframes70;
                                        }
                                        else
                                        {
                                            var __len_X_keys = reader.ReadUInt64();
                                            {
                                                var tmp370 = new Keyframe[__len_X_keys];
                                                for (var i370 = 0UL; i370 < __len_X_keys; i370++)
                                                {
                                                    Keyframe tmp371;
                                                    {
                                                        var tmp373 = new Keyframe();
                                                        tmp373.time = reader.ReadSingle();
                                                        tmp373.value = reader.ReadSingle();
                                                        tmp373.inTangent = reader.ReadSingle();
                                                        tmp373.outTangent = reader.ReadSingle();
                                                        tmp373.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp373.inWeight = reader.ReadSingle();
                                                        tmp373.outWeight = reader.ReadSingle();
                                                        tmp371 = tmp373;
                                                    }
                                                    tmp370[i370] = tmp371;
                                                }
                                                tmp368.X.keys = tmp370;
                                            }
                                        }
                                        tmp368.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp368.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp368.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes71 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes71 = new Keyframe[keyCountKeyframes71];
                                            if (tmpKeyframes71.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes71.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes71)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes71.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp368.Y.keys = tmpKeyframes71;
                                        }
                                        else
                                        {
                                            var __len_Y_keys = reader.ReadUInt64();
                                            {
                                                var tmp374 = new Keyframe[__len_Y_keys];
                                                for (var i374 = 0UL; i374 < __len_Y_keys; i374++)
                                                {
                                                    Keyframe tmp375;
                                                    {
                                                        var tmp377 = new Keyframe();
                                                        tmp377.time = reader.ReadSingle();
                                                        tmp377.value = reader.ReadSingle();
                                                        tmp377.inTangent = reader.ReadSingle();
                                                        tmp377.outTangent = reader.ReadSingle();
                                                        tmp377.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp377.inWeight = reader.ReadSingle();
                                                        tmp377.outWeight = reader.ReadSingle();
                                                        tmp375 = tmp377;
                                                    }
                                                    tmp374[i374] = tmp375;
                                                }
                                                tmp368.Y.keys = tmp374;
                                            }
                                        }
                                        tmp368.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp368.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp368.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes72 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes72 = new Keyframe[keyCountKeyframes72];
                                            if (tmpKeyframes72.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes72.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes72)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes72.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp368.Z.keys = tmpKeyframes72;
                                        }
                                        else
                                        {
                                            var __len_Z_keys = reader.ReadUInt64();
                                            {
                                                var tmp378 = new Keyframe[__len_Z_keys];
                                                for (var i378 = 0UL; i378 < __len_Z_keys; i378++)
                                                {
                                                    Keyframe tmp379;
                                                    {
                                                        var tmp381 = new Keyframe();
                                                        tmp381.time = reader.ReadSingle();
                                                        tmp381.value = reader.ReadSingle();
                                                        tmp381.inTangent = reader.ReadSingle();
                                                        tmp381.outTangent = reader.ReadSingle();
                                                        tmp381.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp381.inWeight = reader.ReadSingle();
                                                        tmp381.outWeight = reader.ReadSingle();
                                                        tmp379 = tmp381;
                                                    }
                                                    tmp378[i378] = tmp379;
                                                }
                                                tmp368.Z.keys = tmp378;
                                            }
                                        }
                                        tmp368.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp368.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp366 = tmp368;
                                    }
                                    tmp365[i365] = tmp366;
                                }
                                tmp347.LeftHandAnimation = tmp365;
                            }
                        }
                        {
                            var __len_RightHandAnimation = reader.ReadUInt64();
                            {
                                var tmp382 = new PositionAnimation[__len_RightHandAnimation];
                                for (var i382 = 0UL; i382 < __len_RightHandAnimation; i382++)
                                {
                                    PositionAnimation tmp383;
                                    {
                                        var tmp385 = new PositionAnimation();
                                        tmp385.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes73 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes73 = new Keyframe[keyCountKeyframes73];
                                            if (tmpKeyframes73.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes73.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes73)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes73.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp385.X.keys = tmpKeyframes73;
                                        }
                                        else
                                        {
                                            var __len_X_keys = reader.ReadUInt64();
                                            {
                                                var tmp387 = new Keyframe[__len_X_keys];
                                                for (var i387 = 0UL; i387 < __len_X_keys; i387++)
                                                {
                                                    Keyframe tmp388;
                                                    {
                                                        var tmp390 = new Keyframe();
                                                        tmp390.time = reader.ReadSingle();
                                                        tmp390.value = reader.ReadSingle();
                                                        tmp390.inTangent = reader.ReadSingle();
                                                        tmp390.outTangent = reader.ReadSingle();
                                                        tmp390.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp390.inWeight = reader.ReadSingle();
                                                        tmp390.outWeight = reader.ReadSingle();
                                                        tmp388 = tmp390;
                                                    }
                                                    tmp387[i387] = tmp388;
                                                }
                                                tmp385.X.keys = tmp387;
                                            }
                                        }
                                        tmp385.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp385.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp385.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes74 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes74 = new Keyframe[keyCountKeyframes74];
                                            if (tmpKeyframes74.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes74.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes74)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes74.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp385.Y.keys = tmpKeyframes74;
                                        }
                                        else
                                        {
                                            var __len_Y_keys = reader.ReadUInt64();
                                            {
                                                var tmp391 = new Keyframe[__len_Y_keys];
                                                for (var i391 = 0UL; i391 < __len_Y_keys; i391++)
                                                {
                                                    Keyframe tmp392;
                                                    {
                                                        var tmp394 = new Keyframe();
                                                        tmp394.time = reader.ReadSingle();
                                                        tmp394.value = reader.ReadSingle();
                                                        tmp394.inTangent = reader.ReadSingle();
                                                        tmp394.outTangent = reader.ReadSingle();
                                                        tmp394.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp394.inWeight = reader.ReadSingle();
                                                        tmp394.outWeight = reader.ReadSingle();
                                                        tmp392 = tmp394;
                                                    }
                                                    tmp391[i391] = tmp392;
                                                }
                                                tmp385.Y.keys = tmp391;
                                            }
                                        }
                                        tmp385.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp385.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp385.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCountKeyframes75 = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] tmpKeyframes75 = new Keyframe[keyCountKeyframes75];
                                            if (tmpKeyframes75.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(tmpKeyframes75.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = tmpKeyframes75)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes75.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            tmp385.Z.keys = tmpKeyframes75;
                                        }
                                        else
                                        {
                                            var __len_Z_keys = reader.ReadUInt64();
                                            {
                                                var tmp395 = new Keyframe[__len_Z_keys];
                                                for (var i395 = 0UL; i395 < __len_Z_keys; i395++)
                                                {
                                                    Keyframe tmp396;
                                                    {
                                                        var tmp398 = new Keyframe();
                                                        tmp398.time = reader.ReadSingle();
                                                        tmp398.value = reader.ReadSingle();
                                                        tmp398.inTangent = reader.ReadSingle();
                                                        tmp398.outTangent = reader.ReadSingle();
                                                        tmp398.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        tmp398.inWeight = reader.ReadSingle();
                                                        tmp398.outWeight = reader.ReadSingle();
                                                        tmp396 = tmp398;
                                                    }
                                                    tmp395[i395] = tmp396;
                                                }
                                                tmp385.Z.keys = tmp395;
                                            }
                                        }
                                        tmp385.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp385.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        tmp383 = tmp385;
                                    }
                                    tmp382[i382] = tmp383;
                                }
                                tmp347.RightHandAnimation = tmp382;
                            }
                        }
                        tmp345 = tmp347;
                    }
                    tmp344.Add(tmp345);
                }
                deserialized.TriangulatedPoseAnimations = tmp344;
            }

            // VideoAnimations
            var __len_VideoAnimations = reader.ReadUInt64();
            {
                var tmp399 = new List<VideoAnimation>();
                for (var i399 = 0UL; i399 < __len_VideoAnimations; i399++)
                {
                    VideoAnimation tmp400;
                    {
                        var tmp402 = new VideoAnimation();
                        tmp402.Id = reader.ReadInt32();
                        tmp402.Path = reader.ReadString();
                        tmp402.Duration = reader.ReadSingle();
                        tmp402.Width = reader.ReadInt32();
                        tmp402.Height = reader.ReadInt32();
                        tmp402.FrameRate = reader.ReadSingle();
                        tmp402.SyncOffset = reader.ReadSingle();
                        tmp402.Muted = reader.ReadBoolean();
                        tmp402.ResolutionIndex = reader.ReadInt32();
                        if (reader.ReadBoolean())
                        {
                            var tmp403 = new IntrinsicsCalibrationPreset();
                            {
                                var tmp405 = new IntrinsicsMatrix();
                                tmp405.M00 = reader.ReadDouble();
                                tmp405.M01 = reader.ReadDouble();
                                tmp405.M02 = reader.ReadDouble();
                                tmp405.M03 = reader.ReadDouble();
                                tmp405.M10 = reader.ReadDouble();
                                tmp405.M11 = reader.ReadDouble();
                                tmp405.M12 = reader.ReadDouble();
                                tmp405.M13 = reader.ReadDouble();
                                tmp405.M20 = reader.ReadDouble();
                                tmp405.M21 = reader.ReadDouble();
                                tmp405.M22 = reader.ReadDouble();
                                tmp405.M23 = reader.ReadDouble();
                                tmp403.IntrinsicsMatrix = tmp405;
                            }
                            {
                                var tmp406 = new DistortionCoefficients();
                                tmp406.K1 = reader.ReadDouble();
                                tmp406.K2 = reader.ReadDouble();
                                tmp406.P1 = reader.ReadDouble();
                                tmp406.P2 = reader.ReadDouble();
                                tmp406.K3 = reader.ReadDouble();
                                tmp403.DistortionCoefficients = tmp406;
                            }
                            tmp403.Width = reader.ReadInt32();
                            tmp403.Height = reader.ReadInt32();
                            tmp403.PresetName = reader.ReadString();
                            tmp403.IsBuildInPreset = reader.ReadBoolean();
                            tmp402.IntrinsicsCalibrationPreset = tmp403;
                        }
                        else
                        {
                            tmp402.IntrinsicsCalibrationPreset = default;
                        }
                        {
                            var tmp407 = new ExtrinsicsMatrix();
                            tmp407.M00 = reader.ReadDouble();
                            tmp407.M01 = reader.ReadDouble();
                            tmp407.M02 = reader.ReadDouble();
                            tmp407.M03 = reader.ReadDouble();
                            tmp407.M10 = reader.ReadDouble();
                            tmp407.M11 = reader.ReadDouble();
                            tmp407.M12 = reader.ReadDouble();
                            tmp407.M13 = reader.ReadDouble();
                            tmp407.M20 = reader.ReadDouble();
                            tmp407.M21 = reader.ReadDouble();
                            tmp407.M22 = reader.ReadDouble();
                            tmp407.M23 = reader.ReadDouble();
                            tmp407.M30 = reader.ReadDouble();
                            tmp407.M31 = reader.ReadDouble();
                            tmp407.M32 = reader.ReadDouble();
                            tmp407.M33 = reader.ReadDouble();
                            tmp402.ExtrinsicsMatrix = tmp407;
                        }
                        if (reader.ReadBoolean())
                        {
                            var tmp408 = new EstimatedPoseAnimation();
                            {
                                var __len_BodyAnimation = reader.ReadUInt64();
                                {
                                    var tmp410 = new LandmarkAnimation[__len_BodyAnimation];
                                    for (var i410 = 0UL; i410 < __len_BodyAnimation; i410++)
                                    {
                                        LandmarkAnimation tmp411;
                                        {
                                            var tmp413 = new LandmarkAnimation();
                                            tmp413.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes76 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes76 = new Keyframe[keyCountKeyframes76];
                                                if (tmpKeyframes76.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes76.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes76)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes76.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp413.X.keys = tmpKeyframes76;
                                            }
                                            else
                                            {
                                                var __len_X_keys = reader.ReadUInt64();
                                                {
                                                    var tmp415 = new Keyframe[__len_X_keys];
                                                    for (var i415 = 0UL; i415 < __len_X_keys; i415++)
                                                    {
                                                        Keyframe tmp416;
                                                        {
                                                            var tmp418 = new Keyframe();
                                                            tmp418.time = reader.ReadSingle();
                                                            tmp418.value = reader.ReadSingle();
                                                            tmp418.inTangent = reader.ReadSingle();
                                                            tmp418.outTangent = reader.ReadSingle();
                                                            tmp418.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp418.inWeight = reader.ReadSingle();
                                                            tmp418.outWeight = reader.ReadSingle();
                                                            tmp416 = tmp418;
                                                        }
                                                        tmp415[i415] = tmp416;
                                                    }
                                                    tmp413.X.keys = tmp415;
                                                }
                                            }
                                            tmp413.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes77 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes77 = new Keyframe[keyCountKeyframes77];
                                                if (tmpKeyframes77.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes77.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes77)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes77.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp413.Y.keys = tmpKeyframes77;
                                            }
                                            else
                                            {
                                                var __len_Y_keys = reader.ReadUInt64();
                                                {
                                                    var tmp419 = new Keyframe[__len_Y_keys];
                                                    for (var i419 = 0UL; i419 < __len_Y_keys; i419++)
                                                    {
                                                        Keyframe tmp420;
                                                        {
                                                            var tmp422 = new Keyframe();
                                                            tmp422.time = reader.ReadSingle();
                                                            tmp422.value = reader.ReadSingle();
                                                            tmp422.inTangent = reader.ReadSingle();
                                                            tmp422.outTangent = reader.ReadSingle();
                                                            tmp422.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp422.inWeight = reader.ReadSingle();
                                                            tmp422.outWeight = reader.ReadSingle();
                                                            tmp420 = tmp422;
                                                        }
                                                        tmp419[i419] = tmp420;
                                                    }
                                                    tmp413.Y.keys = tmp419;
                                                }
                                            }
                                            tmp413.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes78 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes78 = new Keyframe[keyCountKeyframes78];
                                                if (tmpKeyframes78.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes78.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes78)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes78.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp413.Z.keys = tmpKeyframes78;
                                            }
                                            else
                                            {
                                                var __len_Z_keys = reader.ReadUInt64();
                                                {
                                                    var tmp423 = new Keyframe[__len_Z_keys];
                                                    for (var i423 = 0UL; i423 < __len_Z_keys; i423++)
                                                    {
                                                        Keyframe tmp424;
                                                        {
                                                            var tmp426 = new Keyframe();
                                                            tmp426.time = reader.ReadSingle();
                                                            tmp426.value = reader.ReadSingle();
                                                            tmp426.inTangent = reader.ReadSingle();
                                                            tmp426.outTangent = reader.ReadSingle();
                                                            tmp426.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp426.inWeight = reader.ReadSingle();
                                                            tmp426.outWeight = reader.ReadSingle();
                                                            tmp424 = tmp426;
                                                        }
                                                        tmp423[i423] = tmp424;
                                                    }
                                                    tmp413.Z.keys = tmp423;
                                                }
                                            }
                                            tmp413.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes79 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes79 = new Keyframe[keyCountKeyframes79];
                                                if (tmpKeyframes79.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes79.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes79)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes79.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp413.Visibility.keys = tmpKeyframes79;
                                            }
                                            else
                                            {
                                                var __len_Visibility_keys = reader.ReadUInt64();
                                                {
                                                    var tmp427 = new Keyframe[__len_Visibility_keys];
                                                    for (var i427 = 0UL; i427 < __len_Visibility_keys; i427++)
                                                    {
                                                        Keyframe tmp428;
                                                        {
                                                            var tmp430 = new Keyframe();
                                                            tmp430.time = reader.ReadSingle();
                                                            tmp430.value = reader.ReadSingle();
                                                            tmp430.inTangent = reader.ReadSingle();
                                                            tmp430.outTangent = reader.ReadSingle();
                                                            tmp430.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp430.inWeight = reader.ReadSingle();
                                                            tmp430.outWeight = reader.ReadSingle();
                                                            tmp428 = tmp430;
                                                        }
                                                        tmp427[i427] = tmp428;
                                                    }
                                                    tmp413.Visibility.keys = tmp427;
                                                }
                                            }
                                            tmp413.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp413.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp411 = tmp413;
                                        }
                                        tmp410[i410] = tmp411;
                                    }
                                    tmp408.BodyAnimation = tmp410;
                                }
                            }
                            {
                                var __len_LeftHandAnimation = reader.ReadUInt64();
                                {
                                    var tmp431 = new LandmarkAnimation[__len_LeftHandAnimation];
                                    for (var i431 = 0UL; i431 < __len_LeftHandAnimation; i431++)
                                    {
                                        LandmarkAnimation tmp432;
                                        {
                                            var tmp434 = new LandmarkAnimation();
                                            tmp434.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes80 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes80 = new Keyframe[keyCountKeyframes80];
                                                if (tmpKeyframes80.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes80.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes80)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes80.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp434.X.keys = tmpKeyframes80;
                                            }
                                            else
                                            {
                                                var __len_X_keys = reader.ReadUInt64();
                                                {
                                                    var tmp436 = new Keyframe[__len_X_keys];
                                                    for (var i436 = 0UL; i436 < __len_X_keys; i436++)
                                                    {
                                                        Keyframe tmp437;
                                                        {
                                                            var tmp439 = new Keyframe();
                                                            tmp439.time = reader.ReadSingle();
                                                            tmp439.value = reader.ReadSingle();
                                                            tmp439.inTangent = reader.ReadSingle();
                                                            tmp439.outTangent = reader.ReadSingle();
                                                            tmp439.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp439.inWeight = reader.ReadSingle();
                                                            tmp439.outWeight = reader.ReadSingle();
                                                            tmp437 = tmp439;
                                                        }
                                                        tmp436[i436] = tmp437;
                                                    }
                                                    tmp434.X.keys = tmp436;
                                                }
                                            }
                                            tmp434.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes81 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes81 = new Keyframe[keyCountKeyframes81];
                                                if (tmpKeyframes81.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes81.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes81)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes81.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp434.Y.keys = tmpKeyframes81;
                                            }
                                            else
                                            {
                                                var __len_Y_keys = reader.ReadUInt64();
                                                {
                                                    var tmp440 = new Keyframe[__len_Y_keys];
                                                    for (var i440 = 0UL; i440 < __len_Y_keys; i440++)
                                                    {
                                                        Keyframe tmp441;
                                                        {
                                                            var tmp443 = new Keyframe();
                                                            tmp443.time = reader.ReadSingle();
                                                            tmp443.value = reader.ReadSingle();
                                                            tmp443.inTangent = reader.ReadSingle();
                                                            tmp443.outTangent = reader.ReadSingle();
                                                            tmp443.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp443.inWeight = reader.ReadSingle();
                                                            tmp443.outWeight = reader.ReadSingle();
                                                            tmp441 = tmp443;
                                                        }
                                                        tmp440[i440] = tmp441;
                                                    }
                                                    tmp434.Y.keys = tmp440;
                                                }
                                            }
                                            tmp434.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes82 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes82 = new Keyframe[keyCountKeyframes82];
                                                if (tmpKeyframes82.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes82.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes82)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes82.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp434.Z.keys = tmpKeyframes82;
                                            }
                                            else
                                            {
                                                var __len_Z_keys = reader.ReadUInt64();
                                                {
                                                    var tmp444 = new Keyframe[__len_Z_keys];
                                                    for (var i444 = 0UL; i444 < __len_Z_keys; i444++)
                                                    {
                                                        Keyframe tmp445;
                                                        {
                                                            var tmp447 = new Keyframe();
                                                            tmp447.time = reader.ReadSingle();
                                                            tmp447.value = reader.ReadSingle();
                                                            tmp447.inTangent = reader.ReadSingle();
                                                            tmp447.outTangent = reader.ReadSingle();
                                                            tmp447.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp447.inWeight = reader.ReadSingle();
                                                            tmp447.outWeight = reader.ReadSingle();
                                                            tmp445 = tmp447;
                                                        }
                                                        tmp444[i444] = tmp445;
                                                    }
                                                    tmp434.Z.keys = tmp444;
                                                }
                                            }
                                            tmp434.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes83 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes83 = new Keyframe[keyCountKeyframes83];
                                                if (tmpKeyframes83.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes83.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes83)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes83.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp434.Visibility.keys = tmpKeyframes83;
                                            }
                                            else
                                            {
                                                var __len_Visibility_keys = reader.ReadUInt64();
                                                {
                                                    var tmp448 = new Keyframe[__len_Visibility_keys];
                                                    for (var i448 = 0UL; i448 < __len_Visibility_keys; i448++)
                                                    {
                                                        Keyframe tmp449;
                                                        {
                                                            var tmp451 = new Keyframe();
                                                            tmp451.time = reader.ReadSingle();
                                                            tmp451.value = reader.ReadSingle();
                                                            tmp451.inTangent = reader.ReadSingle();
                                                            tmp451.outTangent = reader.ReadSingle();
                                                            tmp451.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp451.inWeight = reader.ReadSingle();
                                                            tmp451.outWeight = reader.ReadSingle();
                                                            tmp449 = tmp451;
                                                        }
                                                        tmp448[i448] = tmp449;
                                                    }
                                                    tmp434.Visibility.keys = tmp448;
                                                }
                                            }
                                            tmp434.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp434.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp432 = tmp434;
                                        }
                                        tmp431[i431] = tmp432;
                                    }
                                    tmp408.LeftHandAnimation = tmp431;
                                }
                            }
                            {
                                var __len_RightHandAnimation = reader.ReadUInt64();
                                {
                                    var tmp452 = new LandmarkAnimation[__len_RightHandAnimation];
                                    for (var i452 = 0UL; i452 < __len_RightHandAnimation; i452++)
                                    {
                                        LandmarkAnimation tmp453;
                                        {
                                            var tmp455 = new LandmarkAnimation();
                                            tmp455.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes84 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes84 = new Keyframe[keyCountKeyframes84];
                                                if (tmpKeyframes84.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes84.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes84)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes84.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp455.X.keys = tmpKeyframes84;
                                            }
                                            else
                                            {
                                                var __len_X_keys = reader.ReadUInt64();
                                                {
                                                    var tmp457 = new Keyframe[__len_X_keys];
                                                    for (var i457 = 0UL; i457 < __len_X_keys; i457++)
                                                    {
                                                        Keyframe tmp458;
                                                        {
                                                            var tmp460 = new Keyframe();
                                                            tmp460.time = reader.ReadSingle();
                                                            tmp460.value = reader.ReadSingle();
                                                            tmp460.inTangent = reader.ReadSingle();
                                                            tmp460.outTangent = reader.ReadSingle();
                                                            tmp460.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp460.inWeight = reader.ReadSingle();
                                                            tmp460.outWeight = reader.ReadSingle();
                                                            tmp458 = tmp460;
                                                        }
                                                        tmp457[i457] = tmp458;
                                                    }
                                                    tmp455.X.keys = tmp457;
                                                }
                                            }
                                            tmp455.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes85 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes85 = new Keyframe[keyCountKeyframes85];
                                                if (tmpKeyframes85.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes85.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes85)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes85.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp455.Y.keys = tmpKeyframes85;
                                            }
                                            else
                                            {
                                                var __len_Y_keys = reader.ReadUInt64();
                                                {
                                                    var tmp461 = new Keyframe[__len_Y_keys];
                                                    for (var i461 = 0UL; i461 < __len_Y_keys; i461++)
                                                    {
                                                        Keyframe tmp462;
                                                        {
                                                            var tmp464 = new Keyframe();
                                                            tmp464.time = reader.ReadSingle();
                                                            tmp464.value = reader.ReadSingle();
                                                            tmp464.inTangent = reader.ReadSingle();
                                                            tmp464.outTangent = reader.ReadSingle();
                                                            tmp464.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp464.inWeight = reader.ReadSingle();
                                                            tmp464.outWeight = reader.ReadSingle();
                                                            tmp462 = tmp464;
                                                        }
                                                        tmp461[i461] = tmp462;
                                                    }
                                                    tmp455.Y.keys = tmp461;
                                                }
                                            }
                                            tmp455.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes86 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes86 = new Keyframe[keyCountKeyframes86];
                                                if (tmpKeyframes86.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes86.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes86)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes86.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp455.Z.keys = tmpKeyframes86;
                                            }
                                            else
                                            {
                                                var __len_Z_keys = reader.ReadUInt64();
                                                {
                                                    var tmp465 = new Keyframe[__len_Z_keys];
                                                    for (var i465 = 0UL; i465 < __len_Z_keys; i465++)
                                                    {
                                                        Keyframe tmp466;
                                                        {
                                                            var tmp468 = new Keyframe();
                                                            tmp468.time = reader.ReadSingle();
                                                            tmp468.value = reader.ReadSingle();
                                                            tmp468.inTangent = reader.ReadSingle();
                                                            tmp468.outTangent = reader.ReadSingle();
                                                            tmp468.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp468.inWeight = reader.ReadSingle();
                                                            tmp468.outWeight = reader.ReadSingle();
                                                            tmp466 = tmp468;
                                                        }
                                                        tmp465[i465] = tmp466;
                                                    }
                                                    tmp455.Z.keys = tmp465;
                                                }
                                            }
                                            tmp455.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCountKeyframes87 = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] tmpKeyframes87 = new Keyframe[keyCountKeyframes87];
                                                if (tmpKeyframes87.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(tmpKeyframes87.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = tmpKeyframes87)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, tmpKeyframes87.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                tmp455.Visibility.keys = tmpKeyframes87;
                                            }
                                            else
                                            {
                                                var __len_Visibility_keys = reader.ReadUInt64();
                                                {
                                                    var tmp469 = new Keyframe[__len_Visibility_keys];
                                                    for (var i469 = 0UL; i469 < __len_Visibility_keys; i469++)
                                                    {
                                                        Keyframe tmp470;
                                                        {
                                                            var tmp472 = new Keyframe();
                                                            tmp472.time = reader.ReadSingle();
                                                            tmp472.value = reader.ReadSingle();
                                                            tmp472.inTangent = reader.ReadSingle();
                                                            tmp472.outTangent = reader.ReadSingle();
                                                            tmp472.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            tmp472.inWeight = reader.ReadSingle();
                                                            tmp472.outWeight = reader.ReadSingle();
                                                            tmp470 = tmp472;
                                                        }
                                                        tmp469[i469] = tmp470;
                                                    }
                                                    tmp455.Visibility.keys = tmp469;
                                                }
                                            }
                                            tmp455.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp455.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            tmp453 = tmp455;
                                        }
                                        tmp452[i452] = tmp453;
                                    }
                                    tmp408.RightHandAnimation = tmp452;
                                }
                            }
                            tmp402.Mocap = tmp408;
                        }
                        else
                        {
                            tmp402.Mocap = default;
                        }
                        tmp402.Rotation = reader.ReadInt32();
                        tmp402.FlippedX = reader.ReadBoolean();
                        tmp402.FlippedY = reader.ReadBoolean();
                        tmp400 = tmp402;
                    }
                    tmp399.Add(tmp400);
                }
                deserialized.VideoAnimations = tmp399;
            }

            // NextAvailableTakeNumber
            deserialized.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemexs
            var __len_Brilemexs = reader.ReadUInt64();
            {
                var tmp473 = new List<global::Brilemex.Serialization.V11.Brilemex>();
                for (var i473 = 0UL; i473 < __len_Brilemexs; i473++)
                {
                    global::Brilemex.Serialization.V11.Brilemex tmp474;
                    {
                        var tmp476 = new global::Brilemex.Serialization.V11.Brilemex();
                        tmp476.Id = reader.ReadInt32();
                        tmp476.Path = reader.ReadString();
                        {
                            Vector3 tmp478;
                            {
                                Vector3 tmp480;
                                tmp480.x = reader.ReadSingle();
                                tmp480.y = reader.ReadSingle();
                                tmp480.z = reader.ReadSingle();
                                tmp478 = tmp480;
                            }
                            tmp476.FootOffset = tmp478;
                        }
                        {
                            Quaternion tmp481;
                            {
                                Quaternion tmp483;
                                tmp483.x = reader.ReadSingle();
                                tmp483.y = reader.ReadSingle();
                                tmp483.z = reader.ReadSingle();
                                tmp483.w = reader.ReadSingle();
                                tmp481 = tmp483;
                            }
                            tmp476.RotationOffset = tmp481;
                        }
                        {
                            var __len_AppleNameToBlendShapeRemapping = reader.ReadUInt64();
                            {
                                var tmp484 = new List<RemappingBlendShapeApple>();
                                for (var i484 = 0UL; i484 < __len_AppleNameToBlendShapeRemapping; i484++)
                                {
                                    RemappingBlendShapeApple tmp485;
                                    {
                                        var tmp487 = new RemappingBlendShapeApple();
                                        tmp487.AppleName = reader.ReadString();
                                        tmp487.MinRemapping = reader.ReadSingle();
                                        tmp487.MaxRemapping = reader.ReadSingle();
                                        tmp485 = tmp487;
                                    }
                                    tmp484.Add(tmp485);
                                }
                                tmp476.AppleNameToBlendShapeRemapping = tmp484;
                            }
                        }
                        {
                            var tmp488 = new EyeRemapValues();
                            tmp488.MinVertical = reader.ReadSingle();
                            tmp488.MaxVertical = reader.ReadSingle();
                            tmp488.MinHorizontal = reader.ReadSingle();
                            tmp488.MaxHorizontal = reader.ReadSingle();
                            tmp476.LeftEyeRemapValues = tmp488;
                        }
                        {
                            var tmp489 = new EyeRemapValues();
                            tmp489.MinVertical = reader.ReadSingle();
                            tmp489.MaxVertical = reader.ReadSingle();
                            tmp489.MinHorizontal = reader.ReadSingle();
                            tmp489.MaxHorizontal = reader.ReadSingle();
                            tmp476.RightEyeRemapValues = tmp489;
                        }
                        tmp474 = tmp476;
                    }
                    tmp473.Add(tmp474);
                }
                deserialized.Brilemexs = tmp473;
            }

            // Props
            var __len_Props = reader.ReadUInt64();
            {
                var tmp490 = new List<Prop>();
                for (var i490 = 0UL; i490 < __len_Props; i490++)
                {
                    Prop tmp491;
                    {
                        var tmp493 = new Prop();
                        tmp493.Id = reader.ReadInt32();
                        tmp493.Path = reader.ReadString();
                        tmp491 = tmp493;
                    }
                    tmp490.Add(tmp491);
                }
                deserialized.Props = tmp490;
            }

            // Takes
            var __len_Takes = reader.ReadUInt64();
            {
                var tmp494 = new List<Take>();
                for (var i494 = 0UL; i494 < __len_Takes; i494++)
                {
                    Take tmp495;
                    {
                        var tmp497 = new Take();
                        tmp497.Id = reader.ReadInt32();
                        tmp497.Name = reader.ReadString();
                        if (reader.ReadBoolean())
                        {
                            tmp497.BrilemexId = reader.ReadInt32();
                        }
                        else
                        {
                            tmp497.BrilemexId = default;
                        }
                        {
                            var tmp498 = new RecordingSettings();
                            tmp498.Facial = reader.ReadBoolean();
                            tmp498.LipSync = reader.ReadBoolean();
                            tmp498.Audio = reader.ReadBoolean();
                            tmp498.UpperBody = reader.ReadBoolean();
                            tmp498.Fingers = reader.ReadBoolean();
                            tmp498.LowerBody = reader.ReadBoolean();
                            tmp498.Video = reader.ReadBoolean();
                            tmp497.RecordingSettings = tmp498;
                        }
                        {
                            var tmp499 = new AnimationBundle();
                            if (reader.ReadBoolean())
                            {
                                tmp499.HumanAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.HumanAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                tmp499.FacialAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.FacialAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                tmp499.LipSyncAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.LipSyncAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                tmp499.AudioClipAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.AudioClipAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                tmp499.TransformAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.TransformAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                tmp499.TriangulatedPoseAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                tmp499.TriangulatedPoseAnimationId = default;
                            }
                            {
                                var __len_VideoAnimationIds = reader.ReadUInt64();
                                {
                                    var tmp500 = new List<int>();
                                    for (var i500 = 0UL; i500 < __len_VideoAnimationIds; i500++)
                                    {
                                        int tmp501;
                                        {
                                            tmp501 = reader.ReadInt32();
                                        }
                                        tmp500.Add(tmp501);
                                    }
                                    tmp499.VideoAnimationIds = tmp500;
                                }
                            }
                            tmp497.AnimationBundle = tmp499;
                        }
                        if (reader.ReadBoolean())
                        {
                            tmp497.In = reader.ReadSingle();
                        }
                        else
                        {
                            tmp497.In = default;
                        }
                        if (reader.ReadBoolean())
                        {
                            tmp497.Out = reader.ReadSingle();
                        }
                        else
                        {
                            tmp497.Out = default;
                        }
                        tmp497.CurrentTime = reader.ReadSingle();
                        if (reader.ReadBoolean())
                        {
                            tmp497.TakeVideoAnimationType = (TakeVideoAnimationType)reader.ReadInt32();
                        }
                        else
                        {
                            tmp497.TakeVideoAnimationType = default;
                        }
                        if (reader.ReadBoolean())
                        {
                            tmp497.CalibrationTakeReferenceId = reader.ReadInt32();
                        }
                        else
                        {
                            tmp497.CalibrationTakeReferenceId = default;
                        }
                        tmp497.CurrentLensPreset = reader.ReadString();
                        {
                            var __len_HumanMotionFromMocap = reader.ReadUInt64();
                            {
                                var tmp503 = new List<Interval>();
                                for (var i503 = 0UL; i503 < __len_HumanMotionFromMocap; i503++)
                                {
                                    Interval tmp504;
                                    {
                                        var tmp506 = new Interval();
                                        tmp506.Start = reader.ReadSingle();
                                        tmp506.End = reader.ReadSingle();
                                        tmp504 = tmp506;
                                    }
                                    tmp503.Add(tmp504);
                                }
                                tmp497.HumanMotionFromMocap = tmp503;
                            }
                        }
                        tmp495 = tmp497;
                    }
                    tmp494.Add(tmp495);
                }
                deserialized.Takes = tmp494;
            }

            // Timeline
            ((System.Func<Timeline>)(() =>
            {
                var tmp507 = new Timeline();
                {
                    var __len_Tracks = reader.ReadUInt64();
                    {
                        var tmp508 = new List<Track>();
                        for (var i508 = 0UL; i508 < __len_Tracks; i508++)
                        {
                            Track tmp509;
                            {
                                var tmp511 = new Track();
                                tmp511.Name = reader.ReadString();
                                {
                                    var __len_Clips = reader.ReadUInt64();
                                    {
                                        var tmp512 = new List<Clip>();
                                        for (var i512 = 0UL; i512 < __len_Clips; i512++)
                                        {
                                            Clip tmp513;
                                            {
                                                var tmp515 = new Clip();
                                                tmp515.Name = reader.ReadString();
                                                tmp515.CroppedStart = reader.ReadSingle();
                                                tmp515.CroppedEnd = reader.ReadSingle();
                                                {
                                                    var tmp516 = new RecordingSettings();
                                                    tmp516.Facial = reader.ReadBoolean();
                                                    tmp516.LipSync = reader.ReadBoolean();
                                                    tmp516.Audio = reader.ReadBoolean();
                                                    tmp516.UpperBody = reader.ReadBoolean();
                                                    tmp516.Fingers = reader.ReadBoolean();
                                                    tmp516.LowerBody = reader.ReadBoolean();
                                                    tmp516.Video = reader.ReadBoolean();
                                                    tmp515.RecordingSettings = tmp516;
                                                }
                                                {
                                                    var __len_KeyframeReductionFilters = reader.ReadUInt64();
                                                    {
                                                        var tmp517 = new List<KeyframeReductionFilter>();
                                                        for (var i517 = 0UL; i517 < __len_KeyframeReductionFilters; i517++)
                                                        {
                                                            KeyframeReductionFilter tmp518;
                                                            {
                                                                var tmp520 = new KeyframeReductionFilter();
                                                                tmp520.ReductionAmount = reader.ReadSingle();
                                                                tmp518 = tmp520;
                                                            }
                                                            tmp517.Add(tmp518);
                                                        }
                                                        tmp515.KeyframeReductionFilters = tmp517;
                                                    }
                                                }
                                                {
                                                    var __len_LipSyncFilters = reader.ReadUInt64();
                                                    {
                                                        var tmp521 = new List<LipSyncFilter>();
                                                        for (var i521 = 0UL; i521 < __len_LipSyncFilters; i521++)
                                                        {
                                                            LipSyncFilter tmp522;
                                                            {
                                                                var tmp524 = new LipSyncFilter();
                                                                tmp522 = tmp524;
                                                            }
                                                            tmp521.Add(tmp522);
                                                        }
                                                        tmp515.LipSyncFilters = tmp521;
                                                    }
                                                }
                                                {
                                                    var __len_MedianFilters = reader.ReadUInt64();
                                                    {
                                                        var tmp525 = new List<MedianFilter>();
                                                        for (var i525 = 0UL; i525 < __len_MedianFilters; i525++)
                                                        {
                                                            MedianFilter tmp526;
                                                            {
                                                                var tmp528 = new MedianFilter();
                                                                tmp528.WindowSize = reader.ReadUInt32();
                                                                tmp526 = tmp528;
                                                            }
                                                            tmp525.Add(tmp526);
                                                        }
                                                        tmp515.MedianFilters = tmp525;
                                                    }
                                                }
                                                {
                                                    var __len_OneEuroFilters = reader.ReadUInt64();
                                                    {
                                                        var tmp529 = new List<OneEuroFilter>();
                                                        for (var i529 = 0UL; i529 < __len_OneEuroFilters; i529++)
                                                        {
                                                            OneEuroFilter tmp530;
                                                            {
                                                                var tmp532 = new OneEuroFilter();
                                                                tmp532.BodyPart = (BodyPart)reader.ReadInt32();
                                                                tmp532.Frequency = reader.ReadSingle();
                                                                tmp532.MinimumCutoffFrequency = reader.ReadSingle();
                                                                tmp532.Beta = reader.ReadSingle();
                                                                tmp532.CutoffForDerivative = reader.ReadSingle();
                                                                tmp530 = tmp532;
                                                            }
                                                            tmp529.Add(tmp530);
                                                        }
                                                        tmp515.OneEuroFilters = tmp529;
                                                    }
                                                }
                                                {
                                                    var __len_RemoveFootSlidingFilters = reader.ReadUInt64();
                                                    {
                                                        var tmp533 = new List<RemoveFootSlidingFilter>();
                                                        for (var i533 = 0UL; i533 < __len_RemoveFootSlidingFilters; i533++)
                                                        {
                                                            RemoveFootSlidingFilter tmp534;
                                                            {
                                                                var tmp536 = new RemoveFootSlidingFilter();
                                                                tmp536.Threshold = reader.ReadSingle();
                                                                tmp536.Offset = reader.ReadSingle();
                                                                tmp534 = tmp536;
                                                            }
                                                            tmp533.Add(tmp534);
                                                        }
                                                        tmp515.RemoveFootSlidingFilters = tmp533;
                                                    }
                                                }
                                                tmp515.TakeReferenceId = reader.ReadInt32();
                                                if (reader.ReadBoolean())
                                                {
                                                    var tmp537 = new AnimationBundle();
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.HumanAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.HumanAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.FacialAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.FacialAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.LipSyncAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.LipSyncAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.AudioClipAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.AudioClipAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.TransformAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.TransformAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        tmp537.TriangulatedPoseAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        tmp537.TriangulatedPoseAnimationId = default;
                                                    }
                                                    {
                                                        var __len_VideoAnimationIds = reader.ReadUInt64();
                                                        {
                                                            var tmp538 = new List<int>();
                                                            for (var i538 = 0UL; i538 < __len_VideoAnimationIds; i538++)
                                                            {
                                                                int tmp539;
                                                                {
                                                                    tmp539 = reader.ReadInt32();
                                                                }
                                                                tmp538.Add(tmp539);
                                                            }
                                                            tmp537.VideoAnimationIds = tmp538;
                                                        }
                                                    }
                                                    tmp515.AnimationBundleSample = tmp537;
                                                }
                                                else
                                                {
                                                    tmp515.AnimationBundleSample = default;
                                                }
                                                if (reader.ReadBoolean())
                                                {
                                                    tmp515.BrilemexId = reader.ReadInt32();
                                                }
                                                else
                                                {
                                                    tmp515.BrilemexId = default;
                                                }
                                                tmp515.Begin = reader.ReadSingle();
                                                tmp513 = tmp515;
                                            }
                                            tmp512.Add(tmp513);
                                        }
                                        tmp511.Clips = tmp512;
                                    }
                                }
                                tmp511.Sampling = reader.ReadBoolean();
                                tmp511.Locked = reader.ReadBoolean();
                                tmp511.Visible = reader.ReadBoolean();
                                tmp509 = tmp511;
                            }
                            tmp508.Add(tmp509);
                        }
                        tmp507.Tracks = tmp508;
                    }
                }
                tmp507.CurrentTime = reader.ReadSingle();
                if (reader.ReadBoolean())
                {
                    tmp507.In = reader.ReadSingle();
                }
                else
                {
                    tmp507.In = default;
                }
                if (reader.ReadBoolean())
                {
                    tmp507.Out = reader.ReadSingle();
                }
                else
                {
                    tmp507.Out = default;
                }
                deserialized.Timeline = tmp507;
                return tmp507;
            }))();

            return deserialized;
        }
    }
}
