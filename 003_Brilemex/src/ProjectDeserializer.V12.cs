using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        private static unsafe global::Brilemex.Serialization.V12.SerializedProject ReadProject13(BinaryReader reader)
        {
            int sz = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            if (!Application.isEditor && sz != 28)
            {
                Debug.LogWarning($"Keyframe size is {sz} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            var obj = new global::Brilemex.Serialization.V12.SerializedProject();
            var countX13B6 = reader.ReadUInt64();
            var X13B6 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.HumanAnimation>();
            for (ulong i13B6 = 0; i13B6 < countX13B6; ++i13B6)
            {
            global::Brilemex.Serialization.V12.HumanAnimation x13B6;
            var X13B7 = new global::Brilemex.Serialization.V12.HumanAnimation();
            X13B7.Id = reader.ReadInt32();
            var countX13B9 = reader.ReadUInt64();
            var X13B9 = new UnityEngine.AnimationCurve[countX13B9];
            for (ulong i13B9 = 0; i13B9 < countX13B9; ++i13B9)
            {
            X13B9[i13B9] = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXB4A9 = reader.ReadUInt64();
            var XB4A9 = new UnityEngine.Keyframe[countXB4A9];
            if(XB4A9.Length > 0)
            {
            byte[] bytesXB4A9 = reader.ReadBytes(XB4A9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXB4A9 = &XB4A9[0])
            {
            Marshal.Copy(bytesXB4A9, 0, new IntPtr(ptrXB4A9), XB4A9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            X13B9[i13B9].keys = XB4A9;
            }
            else
            {
            var countXB4A1 = reader.ReadUInt64();
            var XB4A1 = new UnityEngine.Keyframe[countXB4A1];
            for (ulong iB4A1 = 0; iB4A1 < countXB4A1; ++iB4A1)
            {
            var XB4A2 = new UnityEngine.Keyframe();
            XB4A2.time = reader.ReadSingle();
            XB4A2.value = reader.ReadSingle();
            XB4A2.inTangent = reader.ReadSingle();
            XB4A2.outTangent = reader.ReadSingle();
            XB4A2.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XB4A2.inWeight = reader.ReadSingle();
            XB4A2.outWeight = reader.ReadSingle();
            XB4A1[iB4A1] = XB4A2;
            }
            X13B9[i13B9].keys = XB4A1;
            }
            X13B9[i13B9].preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            X13B9[i13B9].postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            }
            X13B7.Muscles = X13B9;
            var XBC6C = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XBC71 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XBC71.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBC78 = reader.ReadUInt64();
            var XBC78 = new UnityEngine.Keyframe[countXBC78];
            if(XBC78.Length > 0)
            {
            byte[] bytesXBC78 = reader.ReadBytes(XBC78.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBC78 = &XBC78[0])
            {
            Marshal.Copy(bytesXBC78, 0, new IntPtr(ptrXBC78), XBC78.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBC71.X.keys = XBC78;
            }
            else
            {
            var countXBC7B = reader.ReadUInt64();
            var XBC7B = new UnityEngine.Keyframe[countXBC7B];
            for (ulong iBC7B = 0; iBC7B < countXBC7B; ++iBC7B)
            {
            var XBCED = new UnityEngine.Keyframe();
            XBCED.time = reader.ReadSingle();
            XBCED.value = reader.ReadSingle();
            XBCED.inTangent = reader.ReadSingle();
            XBCED.outTangent = reader.ReadSingle();
            XBCED.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBCED.inWeight = reader.ReadSingle();
            XBCED.outWeight = reader.ReadSingle();
            XBC7B[iBC7B] = XBCED;
            }
            XBC71.X.keys = XBC7B;
            }
            XBC71.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC71.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC71.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBC7B = reader.ReadUInt64();
            var XBC7B = new UnityEngine.Keyframe[countXBC7B];
            if(XBC7B.Length > 0)
            {
            byte[] bytesXBC7B = reader.ReadBytes(XBC7B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBC7B = &XBC7B[0])
            {
            Marshal.Copy(bytesXBC7B, 0, new IntPtr(ptrXBC7B), XBC7B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBC71.Y.keys = XBC7B;
            }
            else
            {
            var countXBCF5 = reader.ReadUInt64();
            var XBCF5 = new UnityEngine.Keyframe[countXBCF5];
            for (ulong iBCF5 = 0; iBCF5 < countXBCF5; ++iBCF5)
            {
            var XBD66 = new UnityEngine.Keyframe();
            XBD66.time = reader.ReadSingle();
            XBD66.value = reader.ReadSingle();
            XBD66.inTangent = reader.ReadSingle();
            XBD66.outTangent = reader.ReadSingle();
            XBD66.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBD66.inWeight = reader.ReadSingle();
            XBD66.outWeight = reader.ReadSingle();
            XBCF5[iBCF5] = XBD66;
            }
            XBC71.Y.keys = XBCF5;
            }
            XBC71.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC71.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC71.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBD66 = reader.ReadUInt64();
            var XBD66 = new UnityEngine.Keyframe[countXBD66];
            if(XBD66.Length > 0)
            {
            byte[] bytesXBD66 = reader.ReadBytes(XBD66.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBD66 = &XBD66[0])
            {
            Marshal.Copy(bytesXBD66, 0, new IntPtr(ptrXBD66), XBD66.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBC71.Z.keys = XBD66;
            }
            else
            {
            var countXBD66 = reader.ReadUInt64();
            var XBD66 = new UnityEngine.Keyframe[countXBD66];
            for (ulong iBD66 = 0; iBD66 < countXBD66; ++iBD66)
            {
            var XBDDE = new UnityEngine.Keyframe();
            XBDDE.time = reader.ReadSingle();
            XBDDE.value = reader.ReadSingle();
            XBDDE.inTangent = reader.ReadSingle();
            XBDDE.outTangent = reader.ReadSingle();
            XBDDE.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBDDE.inWeight = reader.ReadSingle();
            XBDDE.outWeight = reader.ReadSingle();
            XBD66[iBD66] = XBDDE;
            }
            XBC71.Z.keys = XBD66;
            }
            XBC71.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC71.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC6C.Position = XBC71;
            var XBE0D = new global::Brilemex.Serialization.V12.RotationAnimation();
            XBE0D.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBE14 = reader.ReadUInt64();
            var XBE14 = new UnityEngine.Keyframe[countXBE14];
            if(XBE14.Length > 0)
            {
            byte[] bytesXBE14 = reader.ReadBytes(XBE14.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBE14 = &XBE14[0])
            {
            Marshal.Copy(bytesXBE14, 0, new IntPtr(ptrXBE14), XBE14.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBE0D.X.keys = XBE14;
            }
            else
            {
            var countXBE14 = reader.ReadUInt64();
            var XBE14 = new UnityEngine.Keyframe[countXBE14];
            for (ulong iBE14 = 0; iBE14 < countXBE14; ++iBE14)
            {
            var XBE61 = new UnityEngine.Keyframe();
            XBE61.time = reader.ReadSingle();
            XBE61.value = reader.ReadSingle();
            XBE61.inTangent = reader.ReadSingle();
            XBE61.outTangent = reader.ReadSingle();
            XBE61.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBE61.inWeight = reader.ReadSingle();
            XBE61.outWeight = reader.ReadSingle();
            XBE14[iBE14] = XBE61;
            }
            XBE0D.X.keys = XBE14;
            }
            XBE0D.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBE14 = reader.ReadUInt64();
            var XBE14 = new UnityEngine.Keyframe[countXBE14];
            if(XBE14.Length > 0)
            {
            byte[] bytesXBE14 = reader.ReadBytes(XBE14.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBE14 = &XBE14[0])
            {
            Marshal.Copy(bytesXBE14, 0, new IntPtr(ptrXBE14), XBE14.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBE0D.Y.keys = XBE14;
            }
            else
            {
            var countXBE69 = reader.ReadUInt64();
            var XBE69 = new UnityEngine.Keyframe[countXBE69];
            for (ulong iBE69 = 0; iBE69 < countXBE69; ++iBE69)
            {
            var XBEB6 = new UnityEngine.Keyframe();
            XBEB6.time = reader.ReadSingle();
            XBEB6.value = reader.ReadSingle();
            XBEB6.inTangent = reader.ReadSingle();
            XBEB6.outTangent = reader.ReadSingle();
            XBEB6.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBEB6.inWeight = reader.ReadSingle();
            XBEB6.outWeight = reader.ReadSingle();
            XBE69[iBE69] = XBEB6;
            }
            XBE0D.Y.keys = XBE69;
            }
            XBE0D.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBE69 = reader.ReadUInt64();
            var XBE69 = new UnityEngine.Keyframe[countXBE69];
            if(XBE69.Length > 0)
            {
            byte[] bytesXBE69 = reader.ReadBytes(XBE69.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBE69 = &XBE69[0])
            {
            Marshal.Copy(bytesXBE69, 0, new IntPtr(ptrXBE69), XBE69.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBE0D.Z.keys = XBE69;
            }
            else
            {
            var countXBE69 = reader.ReadUInt64();
            var XBE69 = new UnityEngine.Keyframe[countXBE69];
            for (ulong iBE69 = 0; iBE69 < countXBE69; ++iBE69)
            {
            var XBEB6 = new UnityEngine.Keyframe();
            XBEB6.time = reader.ReadSingle();
            XBEB6.value = reader.ReadSingle();
            XBEB6.inTangent = reader.ReadSingle();
            XBEB6.outTangent = reader.ReadSingle();
            XBEB6.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBEB6.inWeight = reader.ReadSingle();
            XBEB6.outWeight = reader.ReadSingle();
            XBE69[iBE69] = XBEB6;
            }
            XBE0D.Z.keys = XBE69;
            }
            XBE0D.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBEB6 = reader.ReadUInt64();
            var XBEB6 = new UnityEngine.Keyframe[countXBEB6];
            if(XBEB6.Length > 0)
            {
            byte[] bytesXBEB6 = reader.ReadBytes(XBEB6.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBEB6 = &XBEB6[0])
            {
            Marshal.Copy(bytesXBEB6, 0, new IntPtr(ptrXBEB6), XBEB6.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBE0D.W.keys = XBEB6;
            }
            else
            {
            var countXBEB6 = reader.ReadUInt64();
            var XBEB6 = new UnityEngine.Keyframe[countXBEB6];
            for (ulong iBEB6 = 0; iBEB6 < countXBEB6; ++iBEB6)
            {
            var XBF03 = new UnityEngine.Keyframe();
            XBF03.time = reader.ReadSingle();
            XBF03.value = reader.ReadSingle();
            XBF03.inTangent = reader.ReadSingle();
            XBF03.outTangent = reader.ReadSingle();
            XBF03.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBF03.inWeight = reader.ReadSingle();
            XBF03.outWeight = reader.ReadSingle();
            XBEB6[iBEB6] = XBF03;
            }
            XBE0D.W.keys = XBEB6;
            }
            XBE0D.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBE0D.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBC6C.Rotation = XBE0D;
            X13B7.Body = XBC6C;
            var XBF0F = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XBF14 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XBF14.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBF1B = reader.ReadUInt64();
            var XBF1B = new UnityEngine.Keyframe[countXBF1B];
            if(XBF1B.Length > 0)
            {
            byte[] bytesXBF1B = reader.ReadBytes(XBF1B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBF1B = &XBF1B[0])
            {
            Marshal.Copy(bytesXBF1B, 0, new IntPtr(ptrXBF1B), XBF1B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBF14.X.keys = XBF1B;
            }
            else
            {
            var countXBF1E = reader.ReadUInt64();
            var XBF1E = new UnityEngine.Keyframe[countXBF1E];
            for (ulong iBF1E = 0; iBF1E < countXBF1E; ++iBF1E)
            {
            var XBF70 = new UnityEngine.Keyframe();
            XBF70.time = reader.ReadSingle();
            XBF70.value = reader.ReadSingle();
            XBF70.inTangent = reader.ReadSingle();
            XBF70.outTangent = reader.ReadSingle();
            XBF70.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XBF70.inWeight = reader.ReadSingle();
            XBF70.outWeight = reader.ReadSingle();
            XBF1E[iBF1E] = XBF70;
            }
            XBF14.X.keys = XBF1E;
            }
            XBF14.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF14.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF14.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXBF1E = reader.ReadUInt64();
            var XBF1E = new UnityEngine.Keyframe[countXBF1E];
            if(XBF1E.Length > 0)
            {
            byte[] bytesXBF1E = reader.ReadBytes(XBF1E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXBF1E = &XBF1E[0])
            {
            Marshal.Copy(bytesXBF1E, 0, new IntPtr(ptrXBF1E), XBF1E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBF14.Y.keys = XBF1E;
            }
            else
            {
            var countXBFB8 = reader.ReadUInt64();
            var XBFB8 = new UnityEngine.Keyframe[countXBFB8];
            for (ulong iBFB8 = 0; iBFB8 < countXBFB8; ++iBFB8)
            {
            var XC029 = new UnityEngine.Keyframe();
            XC029.time = reader.ReadSingle();
            XC029.value = reader.ReadSingle();
            XC029.inTangent = reader.ReadSingle();
            XC029.outTangent = reader.ReadSingle();
            XC029.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC029.inWeight = reader.ReadSingle();
            XC029.outWeight = reader.ReadSingle();
            XBFB8[iBFB8] = XC029;
            }
            XBF14.Y.keys = XBFB8;
            }
            XBF14.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF14.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF14.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC029 = reader.ReadUInt64();
            var XC029 = new UnityEngine.Keyframe[countXC029];
            if(XC029.Length > 0)
            {
            byte[] bytesXC029 = reader.ReadBytes(XC029.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC029 = &XC029[0])
            {
            Marshal.Copy(bytesXC029, 0, new IntPtr(ptrXC029), XC029.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XBF14.Z.keys = XC029;
            }
            else
            {
            var countXC029 = reader.ReadUInt64();
            var XC029 = new UnityEngine.Keyframe[countXC029];
            for (ulong iC029 = 0; iC029 < countXC029; ++iC029)
            {
            var XC09A = new UnityEngine.Keyframe();
            XC09A.time = reader.ReadSingle();
            XC09A.value = reader.ReadSingle();
            XC09A.inTangent = reader.ReadSingle();
            XC09A.outTangent = reader.ReadSingle();
            XC09A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC09A.inWeight = reader.ReadSingle();
            XC09A.outWeight = reader.ReadSingle();
            XC029[iC029] = XC09A;
            }
            XBF14.Z.keys = XC029;
            }
            XBF14.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF14.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF0F.Position = XBF14;
            var XC0B0 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XC0B0.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC0B7 = reader.ReadUInt64();
            var XC0B7 = new UnityEngine.Keyframe[countXC0B7];
            if(XC0B7.Length > 0)
            {
            byte[] bytesXC0B7 = reader.ReadBytes(XC0B7.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC0B7 = &XC0B7[0])
            {
            Marshal.Copy(bytesXC0B7, 0, new IntPtr(ptrXC0B7), XC0B7.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC0B0.X.keys = XC0B7;
            }
            else
            {
            var countXC0B7 = reader.ReadUInt64();
            var XC0B7 = new UnityEngine.Keyframe[countXC0B7];
            for (ulong iC0B7 = 0; iC0B7 < countXC0B7; ++iC0B7)
            {
            var XC104 = new UnityEngine.Keyframe();
            XC104.time = reader.ReadSingle();
            XC104.value = reader.ReadSingle();
            XC104.inTangent = reader.ReadSingle();
            XC104.outTangent = reader.ReadSingle();
            XC104.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC104.inWeight = reader.ReadSingle();
            XC104.outWeight = reader.ReadSingle();
            XC0B7[iC0B7] = XC104;
            }
            XC0B0.X.keys = XC0B7;
            }
            XC0B0.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC0B7 = reader.ReadUInt64();
            var XC0B7 = new UnityEngine.Keyframe[countXC0B7];
            if(XC0B7.Length > 0)
            {
            byte[] bytesXC0B7 = reader.ReadBytes(XC0B7.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC0B7 = &XC0B7[0])
            {
            Marshal.Copy(bytesXC0B7, 0, new IntPtr(ptrXC0B7), XC0B7.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC0B0.Y.keys = XC0B7;
            }
            else
            {
            var countXC104 = reader.ReadUInt64();
            var XC104 = new UnityEngine.Keyframe[countXC104];
            for (ulong iC104 = 0; iC104 < countXC104; ++iC104)
            {
            var XC151 = new UnityEngine.Keyframe();
            XC151.time = reader.ReadSingle();
            XC151.value = reader.ReadSingle();
            XC151.inTangent = reader.ReadSingle();
            XC151.outTangent = reader.ReadSingle();
            XC151.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC151.inWeight = reader.ReadSingle();
            XC151.outWeight = reader.ReadSingle();
            XC104[iC104] = XC151;
            }
            XC0B0.Y.keys = XC104;
            }
            XC0B0.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC151 = reader.ReadUInt64();
            var XC151 = new UnityEngine.Keyframe[countXC151];
            if(XC151.Length > 0)
            {
            byte[] bytesXC151 = reader.ReadBytes(XC151.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC151 = &XC151[0])
            {
            Marshal.Copy(bytesXC151, 0, new IntPtr(ptrXC151), XC151.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC0B0.Z.keys = XC151;
            }
            else
            {
            var countXC151 = reader.ReadUInt64();
            var XC151 = new UnityEngine.Keyframe[countXC151];
            for (ulong iC151 = 0; iC151 < countXC151; ++iC151)
            {
            var XC19E = new UnityEngine.Keyframe();
            XC19E.time = reader.ReadSingle();
            XC19E.value = reader.ReadSingle();
            XC19E.inTangent = reader.ReadSingle();
            XC19E.outTangent = reader.ReadSingle();
            XC19E.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC19E.inWeight = reader.ReadSingle();
            XC19E.outWeight = reader.ReadSingle();
            XC151[iC151] = XC19E;
            }
            XC0B0.Z.keys = XC151;
            }
            XC0B0.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC19E = reader.ReadUInt64();
            var XC19E = new UnityEngine.Keyframe[countXC19E];
            if(XC19E.Length > 0)
            {
            byte[] bytesXC19E = reader.ReadBytes(XC19E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC19E = &XC19E[0])
            {
            Marshal.Copy(bytesXC19E, 0, new IntPtr(ptrXC19E), XC19E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC0B0.W.keys = XC19E;
            }
            else
            {
            var countXC19E = reader.ReadUInt64();
            var XC19E = new UnityEngine.Keyframe[countXC19E];
            for (ulong iC19E = 0; iC19E < countXC19E; ++iC19E)
            {
            var XC1EB = new UnityEngine.Keyframe();
            XC1EB.time = reader.ReadSingle();
            XC1EB.value = reader.ReadSingle();
            XC1EB.inTangent = reader.ReadSingle();
            XC1EB.outTangent = reader.ReadSingle();
            XC1EB.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC1EB.inWeight = reader.ReadSingle();
            XC1EB.outWeight = reader.ReadSingle();
            XC19E[iC19E] = XC1EB;
            }
            XC0B0.W.keys = XC19E;
            }
            XC0B0.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC0B0.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XBF0F.Rotation = XC0B0;
            X13B7.LeftFoot = XBF0F;
            var XC1F9 = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XC1FE = new global::Brilemex.Serialization.V12.PositionAnimation();
            XC1FE.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC205 = reader.ReadUInt64();
            var XC205 = new UnityEngine.Keyframe[countXC205];
            if(XC205.Length > 0)
            {
            byte[] bytesXC205 = reader.ReadBytes(XC205.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC205 = &XC205[0])
            {
            Marshal.Copy(bytesXC205, 0, new IntPtr(ptrXC205), XC205.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC1FE.X.keys = XC205;
            }
            else
            {
            var countXC208 = reader.ReadUInt64();
            var XC208 = new UnityEngine.Keyframe[countXC208];
            for (ulong iC208 = 0; iC208 < countXC208; ++iC208)
            {
            var XC25A = new UnityEngine.Keyframe();
            XC25A.time = reader.ReadSingle();
            XC25A.value = reader.ReadSingle();
            XC25A.inTangent = reader.ReadSingle();
            XC25A.outTangent = reader.ReadSingle();
            XC25A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC25A.inWeight = reader.ReadSingle();
            XC25A.outWeight = reader.ReadSingle();
            XC208[iC208] = XC25A;
            }
            XC1FE.X.keys = XC208;
            }
            XC1FE.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1FE.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1FE.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC208 = reader.ReadUInt64();
            var XC208 = new UnityEngine.Keyframe[countXC208];
            if(XC208.Length > 0)
            {
            byte[] bytesXC208 = reader.ReadBytes(XC208.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC208 = &XC208[0])
            {
            Marshal.Copy(bytesXC208, 0, new IntPtr(ptrXC208), XC208.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC1FE.Y.keys = XC208;
            }
            else
            {
            var countXC2BB = reader.ReadUInt64();
            var XC2BB = new UnityEngine.Keyframe[countXC2BB];
            for (ulong iC2BB = 0; iC2BB < countXC2BB; ++iC2BB)
            {
            var XC30C = new UnityEngine.Keyframe();
            XC30C.time = reader.ReadSingle();
            XC30C.value = reader.ReadSingle();
            XC30C.inTangent = reader.ReadSingle();
            XC30C.outTangent = reader.ReadSingle();
            XC30C.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC30C.inWeight = reader.ReadSingle();
            XC30C.outWeight = reader.ReadSingle();
            XC2BB[iC2BB] = XC30C;
            }
            XC1FE.Y.keys = XC2BB;
            }
            XC1FE.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1FE.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1FE.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC30C = reader.ReadUInt64();
            var XC30C = new UnityEngine.Keyframe[countXC30C];
            if(XC30C.Length > 0)
            {
            byte[] bytesXC30C = reader.ReadBytes(XC30C.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC30C = &XC30C[0])
            {
            Marshal.Copy(bytesXC30C, 0, new IntPtr(ptrXC30C), XC30C.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC1FE.Z.keys = XC30C;
            }
            else
            {
            var countXC30C = reader.ReadUInt64();
            var XC30C = new UnityEngine.Keyframe[countXC30C];
            for (ulong iC30C = 0; iC30C < countXC30C; ++iC30C)
            {
            var XC35D = new UnityEngine.Keyframe();
            XC35D.time = reader.ReadSingle();
            XC35D.value = reader.ReadSingle();
            XC35D.inTangent = reader.ReadSingle();
            XC35D.outTangent = reader.ReadSingle();
            XC35D.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC35D.inWeight = reader.ReadSingle();
            XC35D.outWeight = reader.ReadSingle();
            XC30C[iC30C] = XC35D;
            }
            XC1FE.Z.keys = XC30C;
            }
            XC1FE.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1FE.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1F9.Position = XC1FE;
            var XC3B6 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XC3B6.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC3BD = reader.ReadUInt64();
            var XC3BD = new UnityEngine.Keyframe[countXC3BD];
            if(XC3BD.Length > 0)
            {
            byte[] bytesXC3BD = reader.ReadBytes(XC3BD.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC3BD = &XC3BD[0])
            {
            Marshal.Copy(bytesXC3BD, 0, new IntPtr(ptrXC3BD), XC3BD.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC3B6.X.keys = XC3BD;
            }
            else
            {
            var countXC3BD = reader.ReadUInt64();
            var XC3BD = new UnityEngine.Keyframe[countXC3BD];
            for (ulong iC3BD = 0; iC3BD < countXC3BD; ++iC3BD)
            {
            var XC40A = new UnityEngine.Keyframe();
            XC40A.time = reader.ReadSingle();
            XC40A.value = reader.ReadSingle();
            XC40A.inTangent = reader.ReadSingle();
            XC40A.outTangent = reader.ReadSingle();
            XC40A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC40A.inWeight = reader.ReadSingle();
            XC40A.outWeight = reader.ReadSingle();
            XC3BD[iC3BD] = XC40A;
            }
            XC3B6.X.keys = XC3BD;
            }
            XC3B6.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC3BD = reader.ReadUInt64();
            var XC3BD = new UnityEngine.Keyframe[countXC3BD];
            if(XC3BD.Length > 0)
            {
            byte[] bytesXC3BD = reader.ReadBytes(XC3BD.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC3BD = &XC3BD[0])
            {
            Marshal.Copy(bytesXC3BD, 0, new IntPtr(ptrXC3BD), XC3BD.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC3B6.Y.keys = XC3BD;
            }
            else
            {
            var countXC40A = reader.ReadUInt64();
            var XC40A = new UnityEngine.Keyframe[countXC40A];
            for (ulong iC40A = 0; iC40A < countXC40A; ++iC40A)
            {
            var XC457 = new UnityEngine.Keyframe();
            XC457.time = reader.ReadSingle();
            XC457.value = reader.ReadSingle();
            XC457.inTangent = reader.ReadSingle();
            XC457.outTangent = reader.ReadSingle();
            XC457.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC457.inWeight = reader.ReadSingle();
            XC457.outWeight = reader.ReadSingle();
            XC40A[iC40A] = XC457;
            }
            XC3B6.Y.keys = XC40A;
            }
            XC3B6.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC457 = reader.ReadUInt64();
            var XC457 = new UnityEngine.Keyframe[countXC457];
            if(XC457.Length > 0)
            {
            byte[] bytesXC457 = reader.ReadBytes(XC457.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC457 = &XC457[0])
            {
            Marshal.Copy(bytesXC457, 0, new IntPtr(ptrXC457), XC457.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC3B6.Z.keys = XC457;
            }
            else
            {
            var countXC457 = reader.ReadUInt64();
            var XC457 = new UnityEngine.Keyframe[countXC457];
            for (ulong iC457 = 0; iC457 < countXC457; ++iC457)
            {
            var XC4A4 = new UnityEngine.Keyframe();
            XC4A4.time = reader.ReadSingle();
            XC4A4.value = reader.ReadSingle();
            XC4A4.inTangent = reader.ReadSingle();
            XC4A4.outTangent = reader.ReadSingle();
            XC4A4.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC4A4.inWeight = reader.ReadSingle();
            XC4A4.outWeight = reader.ReadSingle();
            XC457[iC457] = XC4A4;
            }
            XC3B6.Z.keys = XC457;
            }
            XC3B6.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC4A4 = reader.ReadUInt64();
            var XC4A4 = new UnityEngine.Keyframe[countXC4A4];
            if(XC4A4.Length > 0)
            {
            byte[] bytesXC4A4 = reader.ReadBytes(XC4A4.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC4A4 = &XC4A4[0])
            {
            Marshal.Copy(bytesXC4A4, 0, new IntPtr(ptrXC4A4), XC4A4.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC3B6.W.keys = XC4A4;
            }
            else
            {
            var countXC4A4 = reader.ReadUInt64();
            var XC4A4 = new UnityEngine.Keyframe[countXC4A4];
            for (ulong iC4A4 = 0; iC4A4 < countXC4A4; ++iC4A4)
            {
            var XC4F1 = new UnityEngine.Keyframe();
            XC4F1.time = reader.ReadSingle();
            XC4F1.value = reader.ReadSingle();
            XC4F1.inTangent = reader.ReadSingle();
            XC4F1.outTangent = reader.ReadSingle();
            XC4F1.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC4F1.inWeight = reader.ReadSingle();
            XC4F1.outWeight = reader.ReadSingle();
            XC4A4[iC4A4] = XC4F1;
            }
            XC3B6.W.keys = XC4A4;
            }
            XC3B6.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC3B6.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC1F9.Rotation = XC3B6;
            X13B7.RightFoot = XC1F9;
            var XC4FF = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XC504 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XC504.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC50B = reader.ReadUInt64();
            var XC50B = new UnityEngine.Keyframe[countXC50B];
            if(XC50B.Length > 0)
            {
            byte[] bytesXC50B = reader.ReadBytes(XC50B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC50B = &XC50B[0])
            {
            Marshal.Copy(bytesXC50B, 0, new IntPtr(ptrXC50B), XC50B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC504.X.keys = XC50B;
            }
            else
            {
            var countXC50E = reader.ReadUInt64();
            var XC50E = new UnityEngine.Keyframe[countXC50E];
            for (ulong iC50E = 0; iC50E < countXC50E; ++iC50E)
            {
            var XC560 = new UnityEngine.Keyframe();
            XC560.time = reader.ReadSingle();
            XC560.value = reader.ReadSingle();
            XC560.inTangent = reader.ReadSingle();
            XC560.outTangent = reader.ReadSingle();
            XC560.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC560.inWeight = reader.ReadSingle();
            XC560.outWeight = reader.ReadSingle();
            XC50E[iC50E] = XC560;
            }
            XC504.X.keys = XC50E;
            }
            XC504.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC504.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC504.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC50E = reader.ReadUInt64();
            var XC50E = new UnityEngine.Keyframe[countXC50E];
            if(XC50E.Length > 0)
            {
            byte[] bytesXC50E = reader.ReadBytes(XC50E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC50E = &XC50E[0])
            {
            Marshal.Copy(bytesXC50E, 0, new IntPtr(ptrXC50E), XC50E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC504.Y.keys = XC50E;
            }
            else
            {
            var countXC5BB = reader.ReadUInt64();
            var XC5BB = new UnityEngine.Keyframe[countXC5BB];
            for (ulong iC5BB = 0; iC5BB < countXC5BB; ++iC5BB)
            {
            var XC613 = new UnityEngine.Keyframe();
            XC613.time = reader.ReadSingle();
            XC613.value = reader.ReadSingle();
            XC613.inTangent = reader.ReadSingle();
            XC613.outTangent = reader.ReadSingle();
            XC613.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC613.inWeight = reader.ReadSingle();
            XC613.outWeight = reader.ReadSingle();
            XC5BB[iC5BB] = XC613;
            }
            XC504.Y.keys = XC5BB;
            }
            XC504.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC504.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC504.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC613 = reader.ReadUInt64();
            var XC613 = new UnityEngine.Keyframe[countXC613];
            if(XC613.Length > 0)
            {
            byte[] bytesXC613 = reader.ReadBytes(XC613.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC613 = &XC613[0])
            {
            Marshal.Copy(bytesXC613, 0, new IntPtr(ptrXC613), XC613.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC504.Z.keys = XC613;
            }
            else
            {
            var countXC613 = reader.ReadUInt64();
            var XC613 = new UnityEngine.Keyframe[countXC613];
            for (ulong iC613 = 0; iC613 < countXC613; ++iC613)
            {
            var XC660 = new UnityEngine.Keyframe();
            XC660.time = reader.ReadSingle();
            XC660.value = reader.ReadSingle();
            XC660.inTangent = reader.ReadSingle();
            XC660.outTangent = reader.ReadSingle();
            XC660.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC660.inWeight = reader.ReadSingle();
            XC660.outWeight = reader.ReadSingle();
            XC613[iC613] = XC660;
            }
            XC504.Z.keys = XC613;
            }
            XC504.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC504.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC4FF.Position = XC504;
            var XC66D = new global::Brilemex.Serialization.V12.RotationAnimation();
            XC66D.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC674 = reader.ReadUInt64();
            var XC674 = new UnityEngine.Keyframe[countXC674];
            if(XC674.Length > 0)
            {
            byte[] bytesXC674 = reader.ReadBytes(XC674.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC674 = &XC674[0])
            {
            Marshal.Copy(bytesXC674, 0, new IntPtr(ptrXC674), XC674.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC66D.X.keys = XC674;
            }
            else
            {
            var countXC674 = reader.ReadUInt64();
            var XC674 = new UnityEngine.Keyframe[countXC674];
            for (ulong iC674 = 0; iC674 < countXC674; ++iC674)
            {
            var XC6C7 = new UnityEngine.Keyframe();
            XC6C7.time = reader.ReadSingle();
            XC6C7.value = reader.ReadSingle();
            XC6C7.inTangent = reader.ReadSingle();
            XC6C7.outTangent = reader.ReadSingle();
            XC6C7.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC6C7.inWeight = reader.ReadSingle();
            XC6C7.outWeight = reader.ReadSingle();
            XC674[iC674] = XC6C7;
            }
            XC66D.X.keys = XC674;
            }
            XC66D.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC674 = reader.ReadUInt64();
            var XC674 = new UnityEngine.Keyframe[countXC674];
            if(XC674.Length > 0)
            {
            byte[] bytesXC674 = reader.ReadBytes(XC674.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC674 = &XC674[0])
            {
            Marshal.Copy(bytesXC674, 0, new IntPtr(ptrXC674), XC674.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC66D.Y.keys = XC674;
            }
            else
            {
            var countXC6C7 = reader.ReadUInt64();
            var XC6C7 = new UnityEngine.Keyframe[countXC6C7];
            for (ulong iC6C7 = 0; iC6C7 < countXC6C7; ++iC6C7)
            {
            var XC71A = new UnityEngine.Keyframe();
            XC71A.time = reader.ReadSingle();
            XC71A.value = reader.ReadSingle();
            XC71A.inTangent = reader.ReadSingle();
            XC71A.outTangent = reader.ReadSingle();
            XC71A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC71A.inWeight = reader.ReadSingle();
            XC71A.outWeight = reader.ReadSingle();
            XC6C7[iC6C7] = XC71A;
            }
            XC66D.Y.keys = XC6C7;
            }
            XC66D.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC71A = reader.ReadUInt64();
            var XC71A = new UnityEngine.Keyframe[countXC71A];
            if(XC71A.Length > 0)
            {
            byte[] bytesXC71A = reader.ReadBytes(XC71A.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC71A = &XC71A[0])
            {
            Marshal.Copy(bytesXC71A, 0, new IntPtr(ptrXC71A), XC71A.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC66D.Z.keys = XC71A;
            }
            else
            {
            var countXC71A = reader.ReadUInt64();
            var XC71A = new UnityEngine.Keyframe[countXC71A];
            for (ulong iC71A = 0; iC71A < countXC71A; ++iC71A)
            {
            var XC777 = new UnityEngine.Keyframe();
            XC777.time = reader.ReadSingle();
            XC777.value = reader.ReadSingle();
            XC777.inTangent = reader.ReadSingle();
            XC777.outTangent = reader.ReadSingle();
            XC777.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC777.inWeight = reader.ReadSingle();
            XC777.outWeight = reader.ReadSingle();
            XC71A[iC71A] = XC777;
            }
            XC66D.Z.keys = XC71A;
            }
            XC66D.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC777 = reader.ReadUInt64();
            var XC777 = new UnityEngine.Keyframe[countXC777];
            if(XC777.Length > 0)
            {
            byte[] bytesXC777 = reader.ReadBytes(XC777.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC777 = &XC777[0])
            {
            Marshal.Copy(bytesXC777, 0, new IntPtr(ptrXC777), XC777.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC66D.W.keys = XC777;
            }
            else
            {
            var countXC777 = reader.ReadUInt64();
            var XC777 = new UnityEngine.Keyframe[countXC777];
            for (ulong iC777 = 0; iC777 < countXC777; ++iC777)
            {
            var XC7D4 = new UnityEngine.Keyframe();
            XC7D4.time = reader.ReadSingle();
            XC7D4.value = reader.ReadSingle();
            XC7D4.inTangent = reader.ReadSingle();
            XC7D4.outTangent = reader.ReadSingle();
            XC7D4.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC7D4.inWeight = reader.ReadSingle();
            XC7D4.outWeight = reader.ReadSingle();
            XC777[iC777] = XC7D4;
            }
            XC66D.W.keys = XC777;
            }
            XC66D.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC66D.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC4FF.Rotation = XC66D;
            X13B7.LeftHand = XC4FF;
            var XC7E3 = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XC7E8 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XC7E8.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC7EF = reader.ReadUInt64();
            var XC7EF = new UnityEngine.Keyframe[countXC7EF];
            if(XC7EF.Length > 0)
            {
            byte[] bytesXC7EF = reader.ReadBytes(XC7EF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC7EF = &XC7EF[0])
            {
            Marshal.Copy(bytesXC7EF, 0, new IntPtr(ptrXC7EF), XC7EF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC7E8.X.keys = XC7EF;
            }
            else
            {
            var countXC7F2 = reader.ReadUInt64();
            var XC7F2 = new UnityEngine.Keyframe[countXC7F2];
            for (ulong iC7F2 = 0; iC7F2 < countXC7F2; ++iC7F2)
            {
            var XC844 = new UnityEngine.Keyframe();
            XC844.time = reader.ReadSingle();
            XC844.value = reader.ReadSingle();
            XC844.inTangent = reader.ReadSingle();
            XC844.outTangent = reader.ReadSingle();
            XC844.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC844.inWeight = reader.ReadSingle();
            XC844.outWeight = reader.ReadSingle();
            XC7F2[iC7F2] = XC844;
            }
            XC7E8.X.keys = XC7F2;
            }
            XC7E8.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E8.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E8.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC7F2 = reader.ReadUInt64();
            var XC7F2 = new UnityEngine.Keyframe[countXC7F2];
            if(XC7F2.Length > 0)
            {
            byte[] bytesXC7F2 = reader.ReadBytes(XC7F2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC7F2 = &XC7F2[0])
            {
            Marshal.Copy(bytesXC7F2, 0, new IntPtr(ptrXC7F2), XC7F2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC7E8.Y.keys = XC7F2;
            }
            else
            {
            var countXC8AB = reader.ReadUInt64();
            var XC8AB = new UnityEngine.Keyframe[countXC8AB];
            for (ulong iC8AB = 0; iC8AB < countXC8AB; ++iC8AB)
            {
            var XC8FF = new UnityEngine.Keyframe();
            XC8FF.time = reader.ReadSingle();
            XC8FF.value = reader.ReadSingle();
            XC8FF.inTangent = reader.ReadSingle();
            XC8FF.outTangent = reader.ReadSingle();
            XC8FF.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC8FF.inWeight = reader.ReadSingle();
            XC8FF.outWeight = reader.ReadSingle();
            XC8AB[iC8AB] = XC8FF;
            }
            XC7E8.Y.keys = XC8AB;
            }
            XC7E8.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E8.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E8.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC8FF = reader.ReadUInt64();
            var XC8FF = new UnityEngine.Keyframe[countXC8FF];
            if(XC8FF.Length > 0)
            {
            byte[] bytesXC8FF = reader.ReadBytes(XC8FF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC8FF = &XC8FF[0])
            {
            Marshal.Copy(bytesXC8FF, 0, new IntPtr(ptrXC8FF), XC8FF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC7E8.Z.keys = XC8FF;
            }
            else
            {
            var countXC8FF = reader.ReadUInt64();
            var XC8FF = new UnityEngine.Keyframe[countXC8FF];
            for (ulong iC8FF = 0; iC8FF < countXC8FF; ++iC8FF)
            {
            var XC94C = new UnityEngine.Keyframe();
            XC94C.time = reader.ReadSingle();
            XC94C.value = reader.ReadSingle();
            XC94C.inTangent = reader.ReadSingle();
            XC94C.outTangent = reader.ReadSingle();
            XC94C.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC94C.inWeight = reader.ReadSingle();
            XC94C.outWeight = reader.ReadSingle();
            XC8FF[iC8FF] = XC94C;
            }
            XC7E8.Z.keys = XC8FF;
            }
            XC7E8.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E8.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E3.Position = XC7E8;
            var XC9A1 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XC9A1.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC9A8 = reader.ReadUInt64();
            var XC9A8 = new UnityEngine.Keyframe[countXC9A8];
            if(XC9A8.Length > 0)
            {
            byte[] bytesXC9A8 = reader.ReadBytes(XC9A8.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC9A8 = &XC9A8[0])
            {
            Marshal.Copy(bytesXC9A8, 0, new IntPtr(ptrXC9A8), XC9A8.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC9A1.X.keys = XC9A8;
            }
            else
            {
            var countXC9A8 = reader.ReadUInt64();
            var XC9A8 = new UnityEngine.Keyframe[countXC9A8];
            for (ulong iC9A8 = 0; iC9A8 < countXC9A8; ++iC9A8)
            {
            var XC9FE = new UnityEngine.Keyframe();
            XC9FE.time = reader.ReadSingle();
            XC9FE.value = reader.ReadSingle();
            XC9FE.inTangent = reader.ReadSingle();
            XC9FE.outTangent = reader.ReadSingle();
            XC9FE.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XC9FE.inWeight = reader.ReadSingle();
            XC9FE.outWeight = reader.ReadSingle();
            XC9A8[iC9A8] = XC9FE;
            }
            XC9A1.X.keys = XC9A8;
            }
            XC9A1.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXC9A8 = reader.ReadUInt64();
            var XC9A8 = new UnityEngine.Keyframe[countXC9A8];
            if(XC9A8.Length > 0)
            {
            byte[] bytesXC9A8 = reader.ReadBytes(XC9A8.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXC9A8 = &XC9A8[0])
            {
            Marshal.Copy(bytesXC9A8, 0, new IntPtr(ptrXC9A8), XC9A8.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC9A1.Y.keys = XC9A8;
            }
            else
            {
            var countXC9FE = reader.ReadUInt64();
            var XC9FE = new UnityEngine.Keyframe[countXC9FE];
            for (ulong iC9FE = 0; iC9FE < countXC9FE; ++iC9FE)
            {
            var XCA4B = new UnityEngine.Keyframe();
            XCA4B.time = reader.ReadSingle();
            XCA4B.value = reader.ReadSingle();
            XCA4B.inTangent = reader.ReadSingle();
            XCA4B.outTangent = reader.ReadSingle();
            XCA4B.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCA4B.inWeight = reader.ReadSingle();
            XCA4B.outWeight = reader.ReadSingle();
            XC9FE[iC9FE] = XCA4B;
            }
            XC9A1.Y.keys = XC9FE;
            }
            XC9A1.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCA4B = reader.ReadUInt64();
            var XCA4B = new UnityEngine.Keyframe[countXCA4B];
            if(XCA4B.Length > 0)
            {
            byte[] bytesXCA4B = reader.ReadBytes(XCA4B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCA4B = &XCA4B[0])
            {
            Marshal.Copy(bytesXCA4B, 0, new IntPtr(ptrXCA4B), XCA4B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC9A1.Z.keys = XCA4B;
            }
            else
            {
            var countXCA4B = reader.ReadUInt64();
            var XCA4B = new UnityEngine.Keyframe[countXCA4B];
            for (ulong iCA4B = 0; iCA4B < countXCA4B; ++iCA4B)
            {
            var XCA98 = new UnityEngine.Keyframe();
            XCA98.time = reader.ReadSingle();
            XCA98.value = reader.ReadSingle();
            XCA98.inTangent = reader.ReadSingle();
            XCA98.outTangent = reader.ReadSingle();
            XCA98.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCA98.inWeight = reader.ReadSingle();
            XCA98.outWeight = reader.ReadSingle();
            XCA4B[iCA4B] = XCA98;
            }
            XC9A1.Z.keys = XCA4B;
            }
            XC9A1.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCA98 = reader.ReadUInt64();
            var XCA98 = new UnityEngine.Keyframe[countXCA98];
            if(XCA98.Length > 0)
            {
            byte[] bytesXCA98 = reader.ReadBytes(XCA98.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCA98 = &XCA98[0])
            {
            Marshal.Copy(bytesXCA98, 0, new IntPtr(ptrXCA98), XCA98.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XC9A1.W.keys = XCA98;
            }
            else
            {
            var countXCA98 = reader.ReadUInt64();
            var XCA98 = new UnityEngine.Keyframe[countXCA98];
            for (ulong iCA98 = 0; iCA98 < countXCA98; ++iCA98)
            {
            var XCAE5 = new UnityEngine.Keyframe();
            XCAE5.time = reader.ReadSingle();
            XCAE5.value = reader.ReadSingle();
            XCAE5.inTangent = reader.ReadSingle();
            XCAE5.outTangent = reader.ReadSingle();
            XCAE5.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCAE5.inWeight = reader.ReadSingle();
            XCAE5.outWeight = reader.ReadSingle();
            XCA98[iCA98] = XCAE5;
            }
            XC9A1.W.keys = XCA98;
            }
            XC9A1.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC9A1.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XC7E3.Rotation = XC9A1;
            X13B7.RightHand = XC7E3;
            x13B6 = X13B7;
            X13B6.Add(x13B6);
            }
            obj.HumanAnimations = X13B6;
            var countXCAF3 = reader.ReadUInt64();
            var XCAF3 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.FacialAnimation>();
            for (ulong iCAF3 = 0; iCAF3 < countXCAF3; ++iCAF3)
            {
            global::Brilemex.Serialization.V12.FacialAnimation xCAF3;
            var XCAF4 = new global::Brilemex.Serialization.V12.FacialAnimation();
            XCAF4.Id = reader.ReadInt32();
            XCAF4.Duration = reader.ReadSingle();
            var countXCAF8 = reader.ReadUInt64();
            var XCAF8 = new System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>>();
            for (ulong iCAF8 = 0; iCAF8 < countXCAF8; ++iCAF8)
            {
            System.ValueTuple<string, UnityEngine.AnimationCurve> xCAF8;
            var XCAFA = new System.ValueTuple<string, UnityEngine.AnimationCurve>();
            XCAFA.Item1 = reader.ReadString();
            XCAFA.Item2 = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCB04 = reader.ReadUInt64();
            var XCB04 = new UnityEngine.Keyframe[countXCB04];
            if(XCB04.Length > 0)
            {
            byte[] bytesXCB04 = reader.ReadBytes(XCB04.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCB04 = &XCB04[0])
            {
            Marshal.Copy(bytesXCB04, 0, new IntPtr(ptrXCB04), XCB04.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCAFA.Item2.keys = XCB04;
            }
            else
            {
            var countXCB07 = reader.ReadUInt64();
            var XCB07 = new UnityEngine.Keyframe[countXCB07];
            for (ulong iCB07 = 0; iCB07 < countXCB07; ++iCB07)
            {
            var XCB59 = new UnityEngine.Keyframe();
            XCB59.time = reader.ReadSingle();
            XCB59.value = reader.ReadSingle();
            XCB59.inTangent = reader.ReadSingle();
            XCB59.outTangent = reader.ReadSingle();
            XCB59.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCB59.inWeight = reader.ReadSingle();
            XCB59.outWeight = reader.ReadSingle();
            XCB07[iCB07] = XCB59;
            }
            XCAFA.Item2.keys = XCB07;
            }
            XCAFA.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCAFA.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            xCAF8 = XCAFA;
            XCAF8.Add(xCAF8);
            }
            XCAF4.BlendShapes = XCAF8;
            var XCB5C = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XCB61 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XCB61.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCB68 = reader.ReadUInt64();
            var XCB68 = new UnityEngine.Keyframe[countXCB68];
            if(XCB68.Length > 0)
            {
            byte[] bytesXCB68 = reader.ReadBytes(XCB68.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCB68 = &XCB68[0])
            {
            Marshal.Copy(bytesXCB68, 0, new IntPtr(ptrXCB68), XCB68.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCB61.X.keys = XCB68;
            }
            else
            {
            var countXCB6B = reader.ReadUInt64();
            var XCB6B = new UnityEngine.Keyframe[countXCB6B];
            for (ulong iCB6B = 0; iCB6B < countXCB6B; ++iCB6B)
            {
            var XCBBD = new UnityEngine.Keyframe();
            XCBBD.time = reader.ReadSingle();
            XCBBD.value = reader.ReadSingle();
            XCBBD.inTangent = reader.ReadSingle();
            XCBBD.outTangent = reader.ReadSingle();
            XCBBD.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCBBD.inWeight = reader.ReadSingle();
            XCBBD.outWeight = reader.ReadSingle();
            XCB6B[iCB6B] = XCBBD;
            }
            XCB61.X.keys = XCB6B;
            }
            XCB61.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB61.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB61.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCB6B = reader.ReadUInt64();
            var XCB6B = new UnityEngine.Keyframe[countXCB6B];
            if(XCB6B.Length > 0)
            {
            byte[] bytesXCB6B = reader.ReadBytes(XCB6B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCB6B = &XCB6B[0])
            {
            Marshal.Copy(bytesXCB6B, 0, new IntPtr(ptrXCB6B), XCB6B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCB61.Y.keys = XCB6B;
            }
            else
            {
            var countXCBBD = reader.ReadUInt64();
            var XCBBD = new UnityEngine.Keyframe[countXCBBD];
            for (ulong iCBBD = 0; iCBBD < countXCBBD; ++iCBBD)
            {
            var XCC0F = new UnityEngine.Keyframe();
            XCC0F.time = reader.ReadSingle();
            XCC0F.value = reader.ReadSingle();
            XCC0F.inTangent = reader.ReadSingle();
            XCC0F.outTangent = reader.ReadSingle();
            XCC0F.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCC0F.inWeight = reader.ReadSingle();
            XCC0F.outWeight = reader.ReadSingle();
            XCBBD[iCBBD] = XCC0F;
            }
            XCB61.Y.keys = XCBBD;
            }
            XCB61.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB61.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB61.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCC0F = reader.ReadUInt64();
            var XCC0F = new UnityEngine.Keyframe[countXCC0F];
            if(XCC0F.Length > 0)
            {
            byte[] bytesXCC0F = reader.ReadBytes(XCC0F.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCC0F = &XCC0F[0])
            {
            Marshal.Copy(bytesXCC0F, 0, new IntPtr(ptrXCC0F), XCC0F.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCB61.Z.keys = XCC0F;
            }
            else
            {
            var countXCC0F = reader.ReadUInt64();
            var XCC0F = new UnityEngine.Keyframe[countXCC0F];
            for (ulong iCC0F = 0; iCC0F < countXCC0F; ++iCC0F)
            {
            var XCC5C = new UnityEngine.Keyframe();
            XCC5C.time = reader.ReadSingle();
            XCC5C.value = reader.ReadSingle();
            XCC5C.inTangent = reader.ReadSingle();
            XCC5C.outTangent = reader.ReadSingle();
            XCC5C.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCC5C.inWeight = reader.ReadSingle();
            XCC5C.outWeight = reader.ReadSingle();
            XCC0F[iCC0F] = XCC5C;
            }
            XCB61.Z.keys = XCC0F;
            }
            XCB61.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB61.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB5C.Position = XCB61;
            var XCCA9 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XCCA9.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCCB0 = reader.ReadUInt64();
            var XCCB0 = new UnityEngine.Keyframe[countXCCB0];
            if(XCCB0.Length > 0)
            {
            byte[] bytesXCCB0 = reader.ReadBytes(XCCB0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCCB0 = &XCCB0[0])
            {
            Marshal.Copy(bytesXCCB0, 0, new IntPtr(ptrXCCB0), XCCB0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCCA9.X.keys = XCCB0;
            }
            else
            {
            var countXCCB0 = reader.ReadUInt64();
            var XCCB0 = new UnityEngine.Keyframe[countXCCB0];
            for (ulong iCCB0 = 0; iCCB0 < countXCCB0; ++iCCB0)
            {
            var XCCFD = new UnityEngine.Keyframe();
            XCCFD.time = reader.ReadSingle();
            XCCFD.value = reader.ReadSingle();
            XCCFD.inTangent = reader.ReadSingle();
            XCCFD.outTangent = reader.ReadSingle();
            XCCFD.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCCFD.inWeight = reader.ReadSingle();
            XCCFD.outWeight = reader.ReadSingle();
            XCCB0[iCCB0] = XCCFD;
            }
            XCCA9.X.keys = XCCB0;
            }
            XCCA9.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCCB0 = reader.ReadUInt64();
            var XCCB0 = new UnityEngine.Keyframe[countXCCB0];
            if(XCCB0.Length > 0)
            {
            byte[] bytesXCCB0 = reader.ReadBytes(XCCB0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCCB0 = &XCCB0[0])
            {
            Marshal.Copy(bytesXCCB0, 0, new IntPtr(ptrXCCB0), XCCB0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCCA9.Y.keys = XCCB0;
            }
            else
            {
            var countXCCFD = reader.ReadUInt64();
            var XCCFD = new UnityEngine.Keyframe[countXCCFD];
            for (ulong iCCFD = 0; iCCFD < countXCCFD; ++iCCFD)
            {
            var XCD4A = new UnityEngine.Keyframe();
            XCD4A.time = reader.ReadSingle();
            XCD4A.value = reader.ReadSingle();
            XCD4A.inTangent = reader.ReadSingle();
            XCD4A.outTangent = reader.ReadSingle();
            XCD4A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCD4A.inWeight = reader.ReadSingle();
            XCD4A.outWeight = reader.ReadSingle();
            XCCFD[iCCFD] = XCD4A;
            }
            XCCA9.Y.keys = XCCFD;
            }
            XCCA9.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCD4A = reader.ReadUInt64();
            var XCD4A = new UnityEngine.Keyframe[countXCD4A];
            if(XCD4A.Length > 0)
            {
            byte[] bytesXCD4A = reader.ReadBytes(XCD4A.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCD4A = &XCD4A[0])
            {
            Marshal.Copy(bytesXCD4A, 0, new IntPtr(ptrXCD4A), XCD4A.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCCA9.Z.keys = XCD4A;
            }
            else
            {
            var countXCD4A = reader.ReadUInt64();
            var XCD4A = new UnityEngine.Keyframe[countXCD4A];
            for (ulong iCD4A = 0; iCD4A < countXCD4A; ++iCD4A)
            {
            var XCD97 = new UnityEngine.Keyframe();
            XCD97.time = reader.ReadSingle();
            XCD97.value = reader.ReadSingle();
            XCD97.inTangent = reader.ReadSingle();
            XCD97.outTangent = reader.ReadSingle();
            XCD97.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCD97.inWeight = reader.ReadSingle();
            XCD97.outWeight = reader.ReadSingle();
            XCD4A[iCD4A] = XCD97;
            }
            XCCA9.Z.keys = XCD4A;
            }
            XCCA9.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCD97 = reader.ReadUInt64();
            var XCD97 = new UnityEngine.Keyframe[countXCD97];
            if(XCD97.Length > 0)
            {
            byte[] bytesXCD97 = reader.ReadBytes(XCD97.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCD97 = &XCD97[0])
            {
            Marshal.Copy(bytesXCD97, 0, new IntPtr(ptrXCD97), XCD97.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCCA9.W.keys = XCD97;
            }
            else
            {
            var countXCD97 = reader.ReadUInt64();
            var XCD97 = new UnityEngine.Keyframe[countXCD97];
            for (ulong iCD97 = 0; iCD97 < countXCD97; ++iCD97)
            {
            var XCDE4 = new UnityEngine.Keyframe();
            XCDE4.time = reader.ReadSingle();
            XCDE4.value = reader.ReadSingle();
            XCDE4.inTangent = reader.ReadSingle();
            XCDE4.outTangent = reader.ReadSingle();
            XCDE4.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCDE4.inWeight = reader.ReadSingle();
            XCDE4.outWeight = reader.ReadSingle();
            XCD97[iCD97] = XCDE4;
            }
            XCCA9.W.keys = XCD97;
            }
            XCCA9.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCCA9.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCB5C.Rotation = XCCA9;
            XCAF4.HeadPose = XCB5C;
            var XCDEA = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XCDEF = new global::Brilemex.Serialization.V12.PositionAnimation();
            XCDEF.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCDF6 = reader.ReadUInt64();
            var XCDF6 = new UnityEngine.Keyframe[countXCDF6];
            if(XCDF6.Length > 0)
            {
            byte[] bytesXCDF6 = reader.ReadBytes(XCDF6.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCDF6 = &XCDF6[0])
            {
            Marshal.Copy(bytesXCDF6, 0, new IntPtr(ptrXCDF6), XCDF6.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCDEF.X.keys = XCDF6;
            }
            else
            {
            var countXCDF9 = reader.ReadUInt64();
            var XCDF9 = new UnityEngine.Keyframe[countXCDF9];
            for (ulong iCDF9 = 0; iCDF9 < countXCDF9; ++iCDF9)
            {
            var XCE4B = new UnityEngine.Keyframe();
            XCE4B.time = reader.ReadSingle();
            XCE4B.value = reader.ReadSingle();
            XCE4B.inTangent = reader.ReadSingle();
            XCE4B.outTangent = reader.ReadSingle();
            XCE4B.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCE4B.inWeight = reader.ReadSingle();
            XCE4B.outWeight = reader.ReadSingle();
            XCDF9[iCDF9] = XCE4B;
            }
            XCDEF.X.keys = XCDF9;
            }
            XCDEF.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEF.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEF.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCDF9 = reader.ReadUInt64();
            var XCDF9 = new UnityEngine.Keyframe[countXCDF9];
            if(XCDF9.Length > 0)
            {
            byte[] bytesXCDF9 = reader.ReadBytes(XCDF9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCDF9 = &XCDF9[0])
            {
            Marshal.Copy(bytesXCDF9, 0, new IntPtr(ptrXCDF9), XCDF9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCDEF.Y.keys = XCDF9;
            }
            else
            {
            var countXCE4B = reader.ReadUInt64();
            var XCE4B = new UnityEngine.Keyframe[countXCE4B];
            for (ulong iCE4B = 0; iCE4B < countXCE4B; ++iCE4B)
            {
            var XCE9E = new UnityEngine.Keyframe();
            XCE9E.time = reader.ReadSingle();
            XCE9E.value = reader.ReadSingle();
            XCE9E.inTangent = reader.ReadSingle();
            XCE9E.outTangent = reader.ReadSingle();
            XCE9E.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCE9E.inWeight = reader.ReadSingle();
            XCE9E.outWeight = reader.ReadSingle();
            XCE4B[iCE4B] = XCE9E;
            }
            XCDEF.Y.keys = XCE4B;
            }
            XCDEF.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEF.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEF.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCE9E = reader.ReadUInt64();
            var XCE9E = new UnityEngine.Keyframe[countXCE9E];
            if(XCE9E.Length > 0)
            {
            byte[] bytesXCE9E = reader.ReadBytes(XCE9E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCE9E = &XCE9E[0])
            {
            Marshal.Copy(bytesXCE9E, 0, new IntPtr(ptrXCE9E), XCE9E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCDEF.Z.keys = XCE9E;
            }
            else
            {
            var countXCE9E = reader.ReadUInt64();
            var XCE9E = new UnityEngine.Keyframe[countXCE9E];
            for (ulong iCE9E = 0; iCE9E < countXCE9E; ++iCE9E)
            {
            var XCEEB = new UnityEngine.Keyframe();
            XCEEB.time = reader.ReadSingle();
            XCEEB.value = reader.ReadSingle();
            XCEEB.inTangent = reader.ReadSingle();
            XCEEB.outTangent = reader.ReadSingle();
            XCEEB.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCEEB.inWeight = reader.ReadSingle();
            XCEEB.outWeight = reader.ReadSingle();
            XCE9E[iCE9E] = XCEEB;
            }
            XCDEF.Z.keys = XCE9E;
            }
            XCDEF.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEF.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEA.Position = XCDEF;
            var XCEF8 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XCEF8.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCEFF = reader.ReadUInt64();
            var XCEFF = new UnityEngine.Keyframe[countXCEFF];
            if(XCEFF.Length > 0)
            {
            byte[] bytesXCEFF = reader.ReadBytes(XCEFF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCEFF = &XCEFF[0])
            {
            Marshal.Copy(bytesXCEFF, 0, new IntPtr(ptrXCEFF), XCEFF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCEF8.X.keys = XCEFF;
            }
            else
            {
            var countXCEFF = reader.ReadUInt64();
            var XCEFF = new UnityEngine.Keyframe[countXCEFF];
            for (ulong iCEFF = 0; iCEFF < countXCEFF; ++iCEFF)
            {
            var XCF46 = new UnityEngine.Keyframe();
            XCF46.time = reader.ReadSingle();
            XCF46.value = reader.ReadSingle();
            XCF46.inTangent = reader.ReadSingle();
            XCF46.outTangent = reader.ReadSingle();
            XCF46.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCF46.inWeight = reader.ReadSingle();
            XCF46.outWeight = reader.ReadSingle();
            XCEFF[iCEFF] = XCF46;
            }
            XCEF8.X.keys = XCEFF;
            }
            XCEF8.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCEFF = reader.ReadUInt64();
            var XCEFF = new UnityEngine.Keyframe[countXCEFF];
            if(XCEFF.Length > 0)
            {
            byte[] bytesXCEFF = reader.ReadBytes(XCEFF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCEFF = &XCEFF[0])
            {
            Marshal.Copy(bytesXCEFF, 0, new IntPtr(ptrXCEFF), XCEFF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCEF8.Y.keys = XCEFF;
            }
            else
            {
            var countXCF46 = reader.ReadUInt64();
            var XCF46 = new UnityEngine.Keyframe[countXCF46];
            for (ulong iCF46 = 0; iCF46 < countXCF46; ++iCF46)
            {
            var XCF93 = new UnityEngine.Keyframe();
            XCF93.time = reader.ReadSingle();
            XCF93.value = reader.ReadSingle();
            XCF93.inTangent = reader.ReadSingle();
            XCF93.outTangent = reader.ReadSingle();
            XCF93.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCF93.inWeight = reader.ReadSingle();
            XCF93.outWeight = reader.ReadSingle();
            XCF46[iCF46] = XCF93;
            }
            XCEF8.Y.keys = XCF46;
            }
            XCEF8.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCF93 = reader.ReadUInt64();
            var XCF93 = new UnityEngine.Keyframe[countXCF93];
            if(XCF93.Length > 0)
            {
            byte[] bytesXCF93 = reader.ReadBytes(XCF93.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCF93 = &XCF93[0])
            {
            Marshal.Copy(bytesXCF93, 0, new IntPtr(ptrXCF93), XCF93.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCEF8.Z.keys = XCF93;
            }
            else
            {
            var countXCF93 = reader.ReadUInt64();
            var XCF93 = new UnityEngine.Keyframe[countXCF93];
            for (ulong iCF93 = 0; iCF93 < countXCF93; ++iCF93)
            {
            var XCFE0 = new UnityEngine.Keyframe();
            XCFE0.time = reader.ReadSingle();
            XCFE0.value = reader.ReadSingle();
            XCFE0.inTangent = reader.ReadSingle();
            XCFE0.outTangent = reader.ReadSingle();
            XCFE0.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XCFE0.inWeight = reader.ReadSingle();
            XCFE0.outWeight = reader.ReadSingle();
            XCF93[iCF93] = XCFE0;
            }
            XCEF8.Z.keys = XCF93;
            }
            XCEF8.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXCFE0 = reader.ReadUInt64();
            var XCFE0 = new UnityEngine.Keyframe[countXCFE0];
            if(XCFE0.Length > 0)
            {
            byte[] bytesXCFE0 = reader.ReadBytes(XCFE0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXCFE0 = &XCFE0[0])
            {
            Marshal.Copy(bytesXCFE0, 0, new IntPtr(ptrXCFE0), XCFE0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XCEF8.W.keys = XCFE0;
            }
            else
            {
            var countXCFE0 = reader.ReadUInt64();
            var XCFE0 = new UnityEngine.Keyframe[countXCFE0];
            for (ulong iCFE0 = 0; iCFE0 < countXCFE0; ++iCFE0)
            {
            var XD02D = new UnityEngine.Keyframe();
            XD02D.time = reader.ReadSingle();
            XD02D.value = reader.ReadSingle();
            XD02D.inTangent = reader.ReadSingle();
            XD02D.outTangent = reader.ReadSingle();
            XD02D.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD02D.inWeight = reader.ReadSingle();
            XD02D.outWeight = reader.ReadSingle();
            XCFE0[iCFE0] = XD02D;
            }
            XCEF8.W.keys = XCFE0;
            }
            XCEF8.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCEF8.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCDEA.Rotation = XCEF8;
            XCAF4.CameraPose = XCDEA;
            var XD03A = new global::Brilemex.Serialization.V12.RotationAnimation();
            XD03A.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD041 = reader.ReadUInt64();
            var XD041 = new UnityEngine.Keyframe[countXD041];
            if(XD041.Length > 0)
            {
            byte[] bytesXD041 = reader.ReadBytes(XD041.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD041 = &XD041[0])
            {
            Marshal.Copy(bytesXD041, 0, new IntPtr(ptrXD041), XD041.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD03A.X.keys = XD041;
            }
            else
            {
            var countXD044 = reader.ReadUInt64();
            var XD044 = new UnityEngine.Keyframe[countXD044];
            for (ulong iD044 = 0; iD044 < countXD044; ++iD044)
            {
            var XD096 = new UnityEngine.Keyframe();
            XD096.time = reader.ReadSingle();
            XD096.value = reader.ReadSingle();
            XD096.inTangent = reader.ReadSingle();
            XD096.outTangent = reader.ReadSingle();
            XD096.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD096.inWeight = reader.ReadSingle();
            XD096.outWeight = reader.ReadSingle();
            XD044[iD044] = XD096;
            }
            XD03A.X.keys = XD044;
            }
            XD03A.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD044 = reader.ReadUInt64();
            var XD044 = new UnityEngine.Keyframe[countXD044];
            if(XD044.Length > 0)
            {
            byte[] bytesXD044 = reader.ReadBytes(XD044.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD044 = &XD044[0])
            {
            Marshal.Copy(bytesXD044, 0, new IntPtr(ptrXD044), XD044.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD03A.Y.keys = XD044;
            }
            else
            {
            var countXD096 = reader.ReadUInt64();
            var XD096 = new UnityEngine.Keyframe[countXD096];
            for (ulong iD096 = 0; iD096 < countXD096; ++iD096)
            {
            var XD0E3 = new UnityEngine.Keyframe();
            XD0E3.time = reader.ReadSingle();
            XD0E3.value = reader.ReadSingle();
            XD0E3.inTangent = reader.ReadSingle();
            XD0E3.outTangent = reader.ReadSingle();
            XD0E3.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD0E3.inWeight = reader.ReadSingle();
            XD0E3.outWeight = reader.ReadSingle();
            XD096[iD096] = XD0E3;
            }
            XD03A.Y.keys = XD096;
            }
            XD03A.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD0E3 = reader.ReadUInt64();
            var XD0E3 = new UnityEngine.Keyframe[countXD0E3];
            if(XD0E3.Length > 0)
            {
            byte[] bytesXD0E3 = reader.ReadBytes(XD0E3.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD0E3 = &XD0E3[0])
            {
            Marshal.Copy(bytesXD0E3, 0, new IntPtr(ptrXD0E3), XD0E3.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD03A.Z.keys = XD0E3;
            }
            else
            {
            var countXD0E3 = reader.ReadUInt64();
            var XD0E3 = new UnityEngine.Keyframe[countXD0E3];
            for (ulong iD0E3 = 0; iD0E3 < countXD0E3; ++iD0E3)
            {
            var XD130 = new UnityEngine.Keyframe();
            XD130.time = reader.ReadSingle();
            XD130.value = reader.ReadSingle();
            XD130.inTangent = reader.ReadSingle();
            XD130.outTangent = reader.ReadSingle();
            XD130.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD130.inWeight = reader.ReadSingle();
            XD130.outWeight = reader.ReadSingle();
            XD0E3[iD0E3] = XD130;
            }
            XD03A.Z.keys = XD0E3;
            }
            XD03A.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD130 = reader.ReadUInt64();
            var XD130 = new UnityEngine.Keyframe[countXD130];
            if(XD130.Length > 0)
            {
            byte[] bytesXD130 = reader.ReadBytes(XD130.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD130 = &XD130[0])
            {
            Marshal.Copy(bytesXD130, 0, new IntPtr(ptrXD130), XD130.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD03A.W.keys = XD130;
            }
            else
            {
            var countXD130 = reader.ReadUInt64();
            var XD130 = new UnityEngine.Keyframe[countXD130];
            for (ulong iD130 = 0; iD130 < countXD130; ++iD130)
            {
            var XD17D = new UnityEngine.Keyframe();
            XD17D.time = reader.ReadSingle();
            XD17D.value = reader.ReadSingle();
            XD17D.inTangent = reader.ReadSingle();
            XD17D.outTangent = reader.ReadSingle();
            XD17D.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD17D.inWeight = reader.ReadSingle();
            XD17D.outWeight = reader.ReadSingle();
            XD130[iD130] = XD17D;
            }
            XD03A.W.keys = XD130;
            }
            XD03A.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD03A.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCAF4.LeftEye = XD03A;
            var XD18B = new global::Brilemex.Serialization.V12.RotationAnimation();
            XD18B.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD192 = reader.ReadUInt64();
            var XD192 = new UnityEngine.Keyframe[countXD192];
            if(XD192.Length > 0)
            {
            byte[] bytesXD192 = reader.ReadBytes(XD192.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD192 = &XD192[0])
            {
            Marshal.Copy(bytesXD192, 0, new IntPtr(ptrXD192), XD192.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD18B.X.keys = XD192;
            }
            else
            {
            var countXD192 = reader.ReadUInt64();
            var XD192 = new UnityEngine.Keyframe[countXD192];
            for (ulong iD192 = 0; iD192 < countXD192; ++iD192)
            {
            var XD1E4 = new UnityEngine.Keyframe();
            XD1E4.time = reader.ReadSingle();
            XD1E4.value = reader.ReadSingle();
            XD1E4.inTangent = reader.ReadSingle();
            XD1E4.outTangent = reader.ReadSingle();
            XD1E4.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD1E4.inWeight = reader.ReadSingle();
            XD1E4.outWeight = reader.ReadSingle();
            XD192[iD192] = XD1E4;
            }
            XD18B.X.keys = XD192;
            }
            XD18B.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD192 = reader.ReadUInt64();
            var XD192 = new UnityEngine.Keyframe[countXD192];
            if(XD192.Length > 0)
            {
            byte[] bytesXD192 = reader.ReadBytes(XD192.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD192 = &XD192[0])
            {
            Marshal.Copy(bytesXD192, 0, new IntPtr(ptrXD192), XD192.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD18B.Y.keys = XD192;
            }
            else
            {
            var countXD1E4 = reader.ReadUInt64();
            var XD1E4 = new UnityEngine.Keyframe[countXD1E4];
            for (ulong iD1E4 = 0; iD1E4 < countXD1E4; ++iD1E4)
            {
            var XD231 = new UnityEngine.Keyframe();
            XD231.time = reader.ReadSingle();
            XD231.value = reader.ReadSingle();
            XD231.inTangent = reader.ReadSingle();
            XD231.outTangent = reader.ReadSingle();
            XD231.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD231.inWeight = reader.ReadSingle();
            XD231.outWeight = reader.ReadSingle();
            XD1E4[iD1E4] = XD231;
            }
            XD18B.Y.keys = XD1E4;
            }
            XD18B.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD231 = reader.ReadUInt64();
            var XD231 = new UnityEngine.Keyframe[countXD231];
            if(XD231.Length > 0)
            {
            byte[] bytesXD231 = reader.ReadBytes(XD231.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD231 = &XD231[0])
            {
            Marshal.Copy(bytesXD231, 0, new IntPtr(ptrXD231), XD231.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD18B.Z.keys = XD231;
            }
            else
            {
            var countXD231 = reader.ReadUInt64();
            var XD231 = new UnityEngine.Keyframe[countXD231];
            for (ulong iD231 = 0; iD231 < countXD231; ++iD231)
            {
            var XD27E = new UnityEngine.Keyframe();
            XD27E.time = reader.ReadSingle();
            XD27E.value = reader.ReadSingle();
            XD27E.inTangent = reader.ReadSingle();
            XD27E.outTangent = reader.ReadSingle();
            XD27E.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD27E.inWeight = reader.ReadSingle();
            XD27E.outWeight = reader.ReadSingle();
            XD231[iD231] = XD27E;
            }
            XD18B.Z.keys = XD231;
            }
            XD18B.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD27E = reader.ReadUInt64();
            var XD27E = new UnityEngine.Keyframe[countXD27E];
            if(XD27E.Length > 0)
            {
            byte[] bytesXD27E = reader.ReadBytes(XD27E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD27E = &XD27E[0])
            {
            Marshal.Copy(bytesXD27E, 0, new IntPtr(ptrXD27E), XD27E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD18B.W.keys = XD27E;
            }
            else
            {
            var countXD27E = reader.ReadUInt64();
            var XD27E = new UnityEngine.Keyframe[countXD27E];
            for (ulong iD27E = 0; iD27E < countXD27E; ++iD27E)
            {
            var XD2CB = new UnityEngine.Keyframe();
            XD2CB.time = reader.ReadSingle();
            XD2CB.value = reader.ReadSingle();
            XD2CB.inTangent = reader.ReadSingle();
            XD2CB.outTangent = reader.ReadSingle();
            XD2CB.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD2CB.inWeight = reader.ReadSingle();
            XD2CB.outWeight = reader.ReadSingle();
            XD27E[iD27E] = XD2CB;
            }
            XD18B.W.keys = XD27E;
            }
            XD18B.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD18B.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XCAF4.RightEye = XD18B;
            xCAF3 = XCAF4;
            XCAF3.Add(xCAF3);
            }
            obj.FacialAnimations = XCAF3;
            var countXD2D9 = reader.ReadUInt64();
            var XD2D9 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.LipSyncAnimation>();
            for (ulong iD2D9 = 0; iD2D9 < countXD2D9; ++iD2D9)
            {
            global::Brilemex.Serialization.V12.LipSyncAnimation xD2D9;
            var XD2DA = new global::Brilemex.Serialization.V12.LipSyncAnimation();
            XD2DA.Id = reader.ReadInt32();
            var countXD2DE = reader.ReadUInt64();
            var XD2DE = new System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>>();
            for (ulong iD2DE = 0; iD2DE < countXD2DE; ++iD2DE)
            {
            System.ValueTuple<string, UnityEngine.AnimationCurve> xD2DE;
            var XD2E0 = new System.ValueTuple<string, UnityEngine.AnimationCurve>();
            XD2E0.Item1 = reader.ReadString();
            XD2E0.Item2 = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD2EA = reader.ReadUInt64();
            var XD2EA = new UnityEngine.Keyframe[countXD2EA];
            if(XD2EA.Length > 0)
            {
            byte[] bytesXD2EA = reader.ReadBytes(XD2EA.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD2EA = &XD2EA[0])
            {
            Marshal.Copy(bytesXD2EA, 0, new IntPtr(ptrXD2EA), XD2EA.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD2E0.Item2.keys = XD2EA;
            }
            else
            {
            var countXD2ED = reader.ReadUInt64();
            var XD2ED = new UnityEngine.Keyframe[countXD2ED];
            for (ulong iD2ED = 0; iD2ED < countXD2ED; ++iD2ED)
            {
            var XD33F = new UnityEngine.Keyframe();
            XD33F.time = reader.ReadSingle();
            XD33F.value = reader.ReadSingle();
            XD33F.inTangent = reader.ReadSingle();
            XD33F.outTangent = reader.ReadSingle();
            XD33F.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD33F.inWeight = reader.ReadSingle();
            XD33F.outWeight = reader.ReadSingle();
            XD2ED[iD2ED] = XD33F;
            }
            XD2E0.Item2.keys = XD2ED;
            }
            XD2E0.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD2E0.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            xD2DE = XD2E0;
            XD2DE.Add(xD2DE);
            }
            XD2DA.BlendShapes = XD2DE;
            XD2DA.Duration = reader.ReadSingle();
            xD2D9 = XD2DA;
            XD2D9.Add(xD2D9);
            }
            obj.LipSyncAnimations = XD2D9;
            var countXD342 = reader.ReadUInt64();
            var XD342 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.AudioClipAnimation>();
            for (ulong iD342 = 0; iD342 < countXD342; ++iD342)
            {
            global::Brilemex.Serialization.V12.AudioClipAnimation xD342;
            var XD343 = new global::Brilemex.Serialization.V12.AudioClipAnimation();
            XD343.Id = reader.ReadInt32();
            var XD345 = reader.ReadString();
            var XD346 = reader.ReadInt32();
            var XD347 = reader.ReadInt32();
            float[] XD348;
            var countXD349 = reader.ReadUInt64();
            var XD349 = new float[countXD349];
            Buffer.BlockCopy(reader.ReadBytes((int)(countXD349 * 4)), 0, XD349, 0, (int)(countXD349 * 4));
            XD348 = XD349;
            XD343.AudioClip = UnityEngine.AudioClip.Create(XD345, XD348.Length / XD346, XD346, XD347, false);
            XD343.AudioClip.SetData(XD348, 0);
            xD342 = XD343;
            XD342.Add(xD342);
            }
            obj.AudioClipAnimations = XD342;
            var countXD3AD = reader.ReadUInt64();
            var XD3AD = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.TransformAnimation>();
            for (ulong iD3AD = 0; iD3AD < countXD3AD; ++iD3AD)
            {
            global::Brilemex.Serialization.V12.TransformAnimation xD3AD;
            var XD3AE = new global::Brilemex.Serialization.V12.TransformAnimation();
            XD3AE.Id = reader.ReadInt32();
            var XD3B1 = new global::Brilemex.Serialization.V12.PoseAnimation();
            var XD3B2 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XD3B2.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD3B9 = reader.ReadUInt64();
            var XD3B9 = new UnityEngine.Keyframe[countXD3B9];
            if(XD3B9.Length > 0)
            {
            byte[] bytesXD3B9 = reader.ReadBytes(XD3B9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD3B9 = &XD3B9[0])
            {
            Marshal.Copy(bytesXD3B9, 0, new IntPtr(ptrXD3B9), XD3B9.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD3B2.X.keys = XD3B9;
            }
            else
            {
            var countXD3BC = reader.ReadUInt64();
            var XD3BC = new UnityEngine.Keyframe[countXD3BC];
            for (ulong iD3BC = 0; iD3BC < countXD3BC; ++iD3BC)
            {
            var XD40E = new UnityEngine.Keyframe();
            XD40E.time = reader.ReadSingle();
            XD40E.value = reader.ReadSingle();
            XD40E.inTangent = reader.ReadSingle();
            XD40E.outTangent = reader.ReadSingle();
            XD40E.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD40E.inWeight = reader.ReadSingle();
            XD40E.outWeight = reader.ReadSingle();
            XD3BC[iD3BC] = XD40E;
            }
            XD3B2.X.keys = XD3BC;
            }
            XD3B2.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B2.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B2.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD3BC = reader.ReadUInt64();
            var XD3BC = new UnityEngine.Keyframe[countXD3BC];
            if(XD3BC.Length > 0)
            {
            byte[] bytesXD3BC = reader.ReadBytes(XD3BC.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD3BC = &XD3BC[0])
            {
            Marshal.Copy(bytesXD3BC, 0, new IntPtr(ptrXD3BC), XD3BC.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD3B2.Y.keys = XD3BC;
            }
            else
            {
            var countXD40E = reader.ReadUInt64();
            var XD40E = new UnityEngine.Keyframe[countXD40E];
            for (ulong iD40E = 0; iD40E < countXD40E; ++iD40E)
            {
            var XD45B = new UnityEngine.Keyframe();
            XD45B.time = reader.ReadSingle();
            XD45B.value = reader.ReadSingle();
            XD45B.inTangent = reader.ReadSingle();
            XD45B.outTangent = reader.ReadSingle();
            XD45B.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD45B.inWeight = reader.ReadSingle();
            XD45B.outWeight = reader.ReadSingle();
            XD40E[iD40E] = XD45B;
            }
            XD3B2.Y.keys = XD40E;
            }
            XD3B2.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B2.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B2.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD45B = reader.ReadUInt64();
            var XD45B = new UnityEngine.Keyframe[countXD45B];
            if(XD45B.Length > 0)
            {
            byte[] bytesXD45B = reader.ReadBytes(XD45B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD45B = &XD45B[0])
            {
            Marshal.Copy(bytesXD45B, 0, new IntPtr(ptrXD45B), XD45B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD3B2.Z.keys = XD45B;
            }
            else
            {
            var countXD45B = reader.ReadUInt64();
            var XD45B = new UnityEngine.Keyframe[countXD45B];
            for (ulong iD45B = 0; iD45B < countXD45B; ++iD45B)
            {
            var XD4A8 = new UnityEngine.Keyframe();
            XD4A8.time = reader.ReadSingle();
            XD4A8.value = reader.ReadSingle();
            XD4A8.inTangent = reader.ReadSingle();
            XD4A8.outTangent = reader.ReadSingle();
            XD4A8.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD4A8.inWeight = reader.ReadSingle();
            XD4A8.outWeight = reader.ReadSingle();
            XD45B[iD45B] = XD4A8;
            }
            XD3B2.Z.keys = XD45B;
            }
            XD3B2.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B2.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B1.Position = XD3B2;
            var XD4B5 = new global::Brilemex.Serialization.V12.RotationAnimation();
            XD4B5.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD4BC = reader.ReadUInt64();
            var XD4BC = new UnityEngine.Keyframe[countXD4BC];
            if(XD4BC.Length > 0)
            {
            byte[] bytesXD4BC = reader.ReadBytes(XD4BC.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD4BC = &XD4BC[0])
            {
            Marshal.Copy(bytesXD4BC, 0, new IntPtr(ptrXD4BC), XD4BC.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD4B5.X.keys = XD4BC;
            }
            else
            {
            var countXD4BF = reader.ReadUInt64();
            var XD4BF = new UnityEngine.Keyframe[countXD4BF];
            for (ulong iD4BF = 0; iD4BF < countXD4BF; ++iD4BF)
            {
            var XD511 = new UnityEngine.Keyframe();
            XD511.time = reader.ReadSingle();
            XD511.value = reader.ReadSingle();
            XD511.inTangent = reader.ReadSingle();
            XD511.outTangent = reader.ReadSingle();
            XD511.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD511.inWeight = reader.ReadSingle();
            XD511.outWeight = reader.ReadSingle();
            XD4BF[iD4BF] = XD511;
            }
            XD4B5.X.keys = XD4BF;
            }
            XD4B5.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD4BF = reader.ReadUInt64();
            var XD4BF = new UnityEngine.Keyframe[countXD4BF];
            if(XD4BF.Length > 0)
            {
            byte[] bytesXD4BF = reader.ReadBytes(XD4BF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD4BF = &XD4BF[0])
            {
            Marshal.Copy(bytesXD4BF, 0, new IntPtr(ptrXD4BF), XD4BF.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD4B5.Y.keys = XD4BF;
            }
            else
            {
            var countXD511 = reader.ReadUInt64();
            var XD511 = new UnityEngine.Keyframe[countXD511];
            for (ulong iD511 = 0; iD511 < countXD511; ++iD511)
            {
            var XD55E = new UnityEngine.Keyframe();
            XD55E.time = reader.ReadSingle();
            XD55E.value = reader.ReadSingle();
            XD55E.inTangent = reader.ReadSingle();
            XD55E.outTangent = reader.ReadSingle();
            XD55E.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD55E.inWeight = reader.ReadSingle();
            XD55E.outWeight = reader.ReadSingle();
            XD511[iD511] = XD55E;
            }
            XD4B5.Y.keys = XD511;
            }
            XD4B5.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD55E = reader.ReadUInt64();
            var XD55E = new UnityEngine.Keyframe[countXD55E];
            if(XD55E.Length > 0)
            {
            byte[] bytesXD55E = reader.ReadBytes(XD55E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD55E = &XD55E[0])
            {
            Marshal.Copy(bytesXD55E, 0, new IntPtr(ptrXD55E), XD55E.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD4B5.Z.keys = XD55E;
            }
            else
            {
            var countXD55E = reader.ReadUInt64();
            var XD55E = new UnityEngine.Keyframe[countXD55E];
            for (ulong iD55E = 0; iD55E < countXD55E; ++iD55E)
            {
            var XD5AB = new UnityEngine.Keyframe();
            XD5AB.time = reader.ReadSingle();
            XD5AB.value = reader.ReadSingle();
            XD5AB.inTangent = reader.ReadSingle();
            XD5AB.outTangent = reader.ReadSingle();
            XD5AB.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD5AB.inWeight = reader.ReadSingle();
            XD5AB.outWeight = reader.ReadSingle();
            XD55E[iD55E] = XD5AB;
            }
            XD4B5.Z.keys = XD55E;
            }
            XD4B5.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD5AB = reader.ReadUInt64();
            var XD5AB = new UnityEngine.Keyframe[countXD5AB];
            if(XD5AB.Length > 0)
            {
            byte[] bytesXD5AB = reader.ReadBytes(XD5AB.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD5AB = &XD5AB[0])
            {
            Marshal.Copy(bytesXD5AB, 0, new IntPtr(ptrXD5AB), XD5AB.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD4B5.W.keys = XD5AB;
            }
            else
            {
            var countXD5AB = reader.ReadUInt64();
            var XD5AB = new UnityEngine.Keyframe[countXD5AB];
            for (ulong iD5AB = 0; iD5AB < countXD5AB; ++iD5AB)
            {
            var XD5F8 = new UnityEngine.Keyframe();
            XD5F8.time = reader.ReadSingle();
            XD5F8.value = reader.ReadSingle();
            XD5F8.inTangent = reader.ReadSingle();
            XD5F8.outTangent = reader.ReadSingle();
            XD5F8.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD5F8.inWeight = reader.ReadSingle();
            XD5F8.outWeight = reader.ReadSingle();
            XD5AB[iD5AB] = XD5F8;
            }
            XD4B5.W.keys = XD5AB;
            }
            XD4B5.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD4B5.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD3B1.Rotation = XD4B5;
            XD3AE.PoseAnimation = XD3B1;
            xD3AD = XD3AE;
            XD3AD.Add(xD3AD);
            }
            obj.TransformAnimations = XD3AD;
            var countXD605 = reader.ReadUInt64();
            var XD605 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.TriangulatedPoseAnimation>();
            for (ulong iD605 = 0; iD605 < countXD605; ++iD605)
            {
            global::Brilemex.Serialization.V12.TriangulatedPoseAnimation xD605;
            var XD606 = new global::Brilemex.Serialization.V12.TriangulatedPoseAnimation();
            XD606.Id = reader.ReadInt32();
            var countXD608 = reader.ReadUInt64();
            var XD608 = new global::Brilemex.Serialization.V12.PositionAnimation[countXD608];
            for (ulong iD608 = 0; iD608 < countXD608; ++iD608)
            {
            var XD609 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XD609.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD610 = reader.ReadUInt64();
            var XD610 = new UnityEngine.Keyframe[countXD610];
            if(XD610.Length > 0)
            {
            byte[] bytesXD610 = reader.ReadBytes(XD610.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD610 = &XD610[0])
            {
            Marshal.Copy(bytesXD610, 0, new IntPtr(ptrXD610), XD610.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD609.X.keys = XD610;
            }
            else
            {
            var countXD613 = reader.ReadUInt64();
            var XD613 = new UnityEngine.Keyframe[countXD613];
            for (ulong iD613 = 0; iD613 < countXD613; ++iD613)
            {
            var XD665 = new UnityEngine.Keyframe();
            XD665.time = reader.ReadSingle();
            XD665.value = reader.ReadSingle();
            XD665.inTangent = reader.ReadSingle();
            XD665.outTangent = reader.ReadSingle();
            XD665.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD665.inWeight = reader.ReadSingle();
            XD665.outWeight = reader.ReadSingle();
            XD613[iD613] = XD665;
            }
            XD609.X.keys = XD613;
            }
            XD609.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD609.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD609.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD613 = reader.ReadUInt64();
            var XD613 = new UnityEngine.Keyframe[countXD613];
            if(XD613.Length > 0)
            {
            byte[] bytesXD613 = reader.ReadBytes(XD613.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD613 = &XD613[0])
            {
            Marshal.Copy(bytesXD613, 0, new IntPtr(ptrXD613), XD613.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD609.Y.keys = XD613;
            }
            else
            {
            var countXD665 = reader.ReadUInt64();
            var XD665 = new UnityEngine.Keyframe[countXD665];
            for (ulong iD665 = 0; iD665 < countXD665; ++iD665)
            {
            var XD6B2 = new UnityEngine.Keyframe();
            XD6B2.time = reader.ReadSingle();
            XD6B2.value = reader.ReadSingle();
            XD6B2.inTangent = reader.ReadSingle();
            XD6B2.outTangent = reader.ReadSingle();
            XD6B2.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD6B2.inWeight = reader.ReadSingle();
            XD6B2.outWeight = reader.ReadSingle();
            XD665[iD665] = XD6B2;
            }
            XD609.Y.keys = XD665;
            }
            XD609.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD609.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD609.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD6B2 = reader.ReadUInt64();
            var XD6B2 = new UnityEngine.Keyframe[countXD6B2];
            if(XD6B2.Length > 0)
            {
            byte[] bytesXD6B2 = reader.ReadBytes(XD6B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD6B2 = &XD6B2[0])
            {
            Marshal.Copy(bytesXD6B2, 0, new IntPtr(ptrXD6B2), XD6B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD609.Z.keys = XD6B2;
            }
            else
            {
            var countXD6B2 = reader.ReadUInt64();
            var XD6B2 = new UnityEngine.Keyframe[countXD6B2];
            for (ulong iD6B2 = 0; iD6B2 < countXD6B2; ++iD6B2)
            {
            var XD6FF = new UnityEngine.Keyframe();
            XD6FF.time = reader.ReadSingle();
            XD6FF.value = reader.ReadSingle();
            XD6FF.inTangent = reader.ReadSingle();
            XD6FF.outTangent = reader.ReadSingle();
            XD6FF.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD6FF.inWeight = reader.ReadSingle();
            XD6FF.outWeight = reader.ReadSingle();
            XD6B2[iD6B2] = XD6FF;
            }
            XD609.Z.keys = XD6B2;
            }
            XD609.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD609.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD608[iD608] = XD609;
            }
            XD606.BodyAnimation = XD608;
            var countXD708 = reader.ReadUInt64();
            var XD708 = new global::Brilemex.Serialization.V12.PositionAnimation[countXD708];
            for (ulong iD708 = 0; iD708 < countXD708; ++iD708)
            {
            var XD709 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XD709.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD710 = reader.ReadUInt64();
            var XD710 = new UnityEngine.Keyframe[countXD710];
            if(XD710.Length > 0)
            {
            byte[] bytesXD710 = reader.ReadBytes(XD710.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD710 = &XD710[0])
            {
            Marshal.Copy(bytesXD710, 0, new IntPtr(ptrXD710), XD710.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD709.X.keys = XD710;
            }
            else
            {
            var countXD713 = reader.ReadUInt64();
            var XD713 = new UnityEngine.Keyframe[countXD713];
            for (ulong iD713 = 0; iD713 < countXD713; ++iD713)
            {
            var XD765 = new UnityEngine.Keyframe();
            XD765.time = reader.ReadSingle();
            XD765.value = reader.ReadSingle();
            XD765.inTangent = reader.ReadSingle();
            XD765.outTangent = reader.ReadSingle();
            XD765.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD765.inWeight = reader.ReadSingle();
            XD765.outWeight = reader.ReadSingle();
            XD713[iD713] = XD765;
            }
            XD709.X.keys = XD713;
            }
            XD709.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD709.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD709.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD713 = reader.ReadUInt64();
            var XD713 = new UnityEngine.Keyframe[countXD713];
            if(XD713.Length > 0)
            {
            byte[] bytesXD713 = reader.ReadBytes(XD713.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD713 = &XD713[0])
            {
            Marshal.Copy(bytesXD713, 0, new IntPtr(ptrXD713), XD713.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD709.Y.keys = XD713;
            }
            else
            {
            var countXD765 = reader.ReadUInt64();
            var XD765 = new UnityEngine.Keyframe[countXD765];
            for (ulong iD765 = 0; iD765 < countXD765; ++iD765)
            {
            var XD7B2 = new UnityEngine.Keyframe();
            XD7B2.time = reader.ReadSingle();
            XD7B2.value = reader.ReadSingle();
            XD7B2.inTangent = reader.ReadSingle();
            XD7B2.outTangent = reader.ReadSingle();
            XD7B2.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD7B2.inWeight = reader.ReadSingle();
            XD7B2.outWeight = reader.ReadSingle();
            XD765[iD765] = XD7B2;
            }
            XD709.Y.keys = XD765;
            }
            XD709.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD709.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD709.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD7B2 = reader.ReadUInt64();
            var XD7B2 = new UnityEngine.Keyframe[countXD7B2];
            if(XD7B2.Length > 0)
            {
            byte[] bytesXD7B2 = reader.ReadBytes(XD7B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD7B2 = &XD7B2[0])
            {
            Marshal.Copy(bytesXD7B2, 0, new IntPtr(ptrXD7B2), XD7B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD709.Z.keys = XD7B2;
            }
            else
            {
            var countXD7B2 = reader.ReadUInt64();
            var XD7B2 = new UnityEngine.Keyframe[countXD7B2];
            for (ulong iD7B2 = 0; iD7B2 < countXD7B2; ++iD7B2)
            {
            var XD7FF = new UnityEngine.Keyframe();
            XD7FF.time = reader.ReadSingle();
            XD7FF.value = reader.ReadSingle();
            XD7FF.inTangent = reader.ReadSingle();
            XD7FF.outTangent = reader.ReadSingle();
            XD7FF.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD7FF.inWeight = reader.ReadSingle();
            XD7FF.outWeight = reader.ReadSingle();
            XD7B2[iD7B2] = XD7FF;
            }
            XD709.Z.keys = XD7B2;
            }
            XD709.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD709.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD708[iD708] = XD709;
            }
            XD606.LeftHandAnimation = XD708;
            var countXD808 = reader.ReadUInt64();
            var XD808 = new global::Brilemex.Serialization.V12.PositionAnimation[countXD808];
            for (ulong iD808 = 0; iD808 < countXD808; ++iD808)
            {
            var XD809 = new global::Brilemex.Serialization.V12.PositionAnimation();
            XD809.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD810 = reader.ReadUInt64();
            var XD810 = new UnityEngine.Keyframe[countXD810];
            if(XD810.Length > 0)
            {
            byte[] bytesXD810 = reader.ReadBytes(XD810.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD810 = &XD810[0])
            {
            Marshal.Copy(bytesXD810, 0, new IntPtr(ptrXD810), XD810.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD809.X.keys = XD810;
            }
            else
            {
            var countXD813 = reader.ReadUInt64();
            var XD813 = new UnityEngine.Keyframe[countXD813];
            for (ulong iD813 = 0; iD813 < countXD813; ++iD813)
            {
            var XD865 = new UnityEngine.Keyframe();
            XD865.time = reader.ReadSingle();
            XD865.value = reader.ReadSingle();
            XD865.inTangent = reader.ReadSingle();
            XD865.outTangent = reader.ReadSingle();
            XD865.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD865.inWeight = reader.ReadSingle();
            XD865.outWeight = reader.ReadSingle();
            XD813[iD813] = XD865;
            }
            XD809.X.keys = XD813;
            }
            XD809.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD809.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD809.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD813 = reader.ReadUInt64();
            var XD813 = new UnityEngine.Keyframe[countXD813];
            if(XD813.Length > 0)
            {
            byte[] bytesXD813 = reader.ReadBytes(XD813.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD813 = &XD813[0])
            {
            Marshal.Copy(bytesXD813, 0, new IntPtr(ptrXD813), XD813.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD809.Y.keys = XD813;
            }
            else
            {
            var countXD865 = reader.ReadUInt64();
            var XD865 = new UnityEngine.Keyframe[countXD865];
            for (ulong iD865 = 0; iD865 < countXD865; ++iD865)
            {
            var XD8B2 = new UnityEngine.Keyframe();
            XD8B2.time = reader.ReadSingle();
            XD8B2.value = reader.ReadSingle();
            XD8B2.inTangent = reader.ReadSingle();
            XD8B2.outTangent = reader.ReadSingle();
            XD8B2.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD8B2.inWeight = reader.ReadSingle();
            XD8B2.outWeight = reader.ReadSingle();
            XD865[iD865] = XD8B2;
            }
            XD809.Y.keys = XD865;
            }
            XD809.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD809.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD809.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD8B2 = reader.ReadUInt64();
            var XD8B2 = new UnityEngine.Keyframe[countXD8B2];
            if(XD8B2.Length > 0)
            {
            byte[] bytesXD8B2 = reader.ReadBytes(XD8B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD8B2 = &XD8B2[0])
            {
            Marshal.Copy(bytesXD8B2, 0, new IntPtr(ptrXD8B2), XD8B2.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD809.Z.keys = XD8B2;
            }
            else
            {
            var countXD8B2 = reader.ReadUInt64();
            var XD8B2 = new UnityEngine.Keyframe[countXD8B2];
            for (ulong iD8B2 = 0; iD8B2 < countXD8B2; ++iD8B2)
            {
            var XD8FF = new UnityEngine.Keyframe();
            XD8FF.time = reader.ReadSingle();
            XD8FF.value = reader.ReadSingle();
            XD8FF.inTangent = reader.ReadSingle();
            XD8FF.outTangent = reader.ReadSingle();
            XD8FF.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD8FF.inWeight = reader.ReadSingle();
            XD8FF.outWeight = reader.ReadSingle();
            XD8B2[iD8B2] = XD8FF;
            }
            XD809.Z.keys = XD8B2;
            }
            XD809.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD809.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD808[iD808] = XD809;
            }
            XD606.RightHandAnimation = XD808;
            xD605 = XD606;
            XD605.Add(xD605);
            }
            obj.TriangulatedPoseAnimations = XD605;
            var countXD8E0 = reader.ReadUInt64();
            var XD8E0 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.VideoAnimation>();
            for (ulong iD8E0 = 0; iD8E0 < countXD8E0; ++iD8E0)
            {
            global::Brilemex.Serialization.V12.VideoAnimation xD8E0;
            var XD8E1 = new global::Brilemex.Serialization.V12.VideoAnimation();
            XD8E1.Id = reader.ReadInt32();
            XD8E1.Path = reader.ReadString();
            XD8E1.Duration = reader.ReadSingle();
            XD8E1.Width = reader.ReadInt32();
            XD8E1.Height = reader.ReadInt32();
            XD8E1.FrameRate = reader.ReadSingle();
            XD8E1.SyncOffset = reader.ReadSingle();
            XD8E1.Muted = reader.ReadBoolean();
            XD8E1.ResolutionIndex = reader.ReadInt32();
            if(reader.ReadBoolean())
            {
            var XD8E8 = new global::Brilemex.Serialization.V12.IntrinsicsCalibrationPreset();
            var XD8E9 = new global::Brilemex.Serialization.V12.IntrinsicsMatrix();
            XD8E9.M00 = reader.ReadDouble();
            XD8E9.M01 = reader.ReadDouble();
            XD8E9.M02 = reader.ReadDouble();
            XD8E9.M03 = reader.ReadDouble();
            XD8E9.M10 = reader.ReadDouble();
            XD8E9.M11 = reader.ReadDouble();
            XD8E9.M12 = reader.ReadDouble();
            XD8E9.M13 = reader.ReadDouble();
            XD8E9.M20 = reader.ReadDouble();
            XD8E9.M21 = reader.ReadDouble();
            XD8E9.M22 = reader.ReadDouble();
            XD8E9.M23 = reader.ReadDouble();
            XD8E8.IntrinsicsMatrix = XD8E9;
            var XD8EA = new global::Brilemex.Serialization.V12.DistortionCoefficients();
            XD8EA.K1 = reader.ReadDouble();
            XD8EA.K2 = reader.ReadDouble();
            XD8EA.P1 = reader.ReadDouble();
            XD8EA.P2 = reader.ReadDouble();
            XD8EA.K3 = reader.ReadDouble();
            XD8E8.DistortionCoefficients = XD8EA;
            XD8E8.Width = reader.ReadInt32();
            XD8E8.Height = reader.ReadInt32();
            XD8E8.PresetName = reader.ReadString();
            XD8E8.IsBuildInPreset = reader.ReadBoolean();
            XD8E1.IntrinsicsCalibrationPreset = XD8E8;
            }
            else
            {
            XD8E1.IntrinsicsCalibrationPreset = null;
            }
            var XD8EC = new global::Brilemex.Serialization.V12.ExtrinsicsMatrix();
            XD8EC.M00 = reader.ReadDouble();
            XD8EC.M01 = reader.ReadDouble();
            XD8EC.M02 = reader.ReadDouble();
            XD8EC.M03 = reader.ReadDouble();
            XD8EC.M10 = reader.ReadDouble();
            XD8EC.M11 = reader.ReadDouble();
            XD8EC.M12 = reader.ReadDouble();
            XD8EC.M13 = reader.ReadDouble();
            XD8EC.M20 = reader.ReadDouble();
            XD8EC.M21 = reader.ReadDouble();
            XD8EC.M22 = reader.ReadDouble();
            XD8EC.M23 = reader.ReadDouble();
            XD8EC.M30 = reader.ReadDouble();
            XD8EC.M31 = reader.ReadDouble();
            XD8EC.M32 = reader.ReadDouble();
            XD8EC.M33 = reader.ReadDouble();
            XD8E1.ExtrinsicsMatrix = XD8EC;
            if(reader.ReadBoolean())
            {
            var XD8F7 = new global::Brilemex.Serialization.V12.EstimatedPoseAnimation();
            var countXD8FA = reader.ReadUInt64();
            var XD8FA = new global::Brilemex.Serialization.V12.LandmarkAnimation[countXD8FA];
            for (ulong iD8FA = 0; iD8FA < countXD8FA; ++iD8FA)
            {
            var XD8FB = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            XD8FB.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD8FE = reader.ReadUInt64();
            var XD8FE = new UnityEngine.Keyframe[countXD8FE];
            if(XD8FE.Length > 0)
            {
            byte[] bytesXD8FE = reader.ReadBytes(XD8FE.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD8FE = &XD8FE[0])
            {
            Marshal.Copy(bytesXD8FE, 0, new IntPtr(ptrXD8FE), XD8FE.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD8FB.X.keys = XD8FE;
            }
            else
            {
            var countXD901 = reader.ReadUInt64();
            var XD901 = new UnityEngine.Keyframe[countXD901];
            for (ulong iD901 = 0; iD901 < countXD901; ++iD901)
            {
            var XD953 = new UnityEngine.Keyframe();
            XD953.time = reader.ReadSingle();
            XD953.value = reader.ReadSingle();
            XD953.inTangent = reader.ReadSingle();
            XD953.outTangent = reader.ReadSingle();
            XD953.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD953.inWeight = reader.ReadSingle();
            XD953.outWeight = reader.ReadSingle();
            XD901[iD901] = XD953;
            }
            XD8FB.X.keys = XD901;
            }
            XD8FB.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD901 = reader.ReadUInt64();
            var XD901 = new UnityEngine.Keyframe[countXD901];
            if(XD901.Length > 0)
            {
            byte[] bytesXD901 = reader.ReadBytes(XD901.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD901 = &XD901[0])
            {
            Marshal.Copy(bytesXD901, 0, new IntPtr(ptrXD901), XD901.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD8FB.Y.keys = XD901;
            }
            else
            {
            var countXD953 = reader.ReadUInt64();
            var XD953 = new UnityEngine.Keyframe[countXD953];
            for (ulong iD953 = 0; iD953 < countXD953; ++iD953)
            {
            var XD9A0 = new UnityEngine.Keyframe();
            XD9A0.time = reader.ReadSingle();
            XD9A0.value = reader.ReadSingle();
            XD9A0.inTangent = reader.ReadSingle();
            XD9A0.outTangent = reader.ReadSingle();
            XD9A0.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD9A0.inWeight = reader.ReadSingle();
            XD9A0.outWeight = reader.ReadSingle();
            XD953[iD953] = XD9A0;
            }
            XD8FB.Y.keys = XD953;
            }
            XD8FB.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD9A0 = reader.ReadUInt64();
            var XD9A0 = new UnityEngine.Keyframe[countXD9A0];
            if(XD9A0.Length > 0)
            {
            byte[] bytesXD9A0 = reader.ReadBytes(XD9A0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD9A0 = &XD9A0[0])
            {
            Marshal.Copy(bytesXD9A0, 0, new IntPtr(ptrXD9A0), XD9A0.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD8FB.Z.keys = XD9A0;
            }
            else
            {
            var countXD9A0 = reader.ReadUInt64();
            var XD9A0 = new UnityEngine.Keyframe[countXD9A0];
            for (ulong iD9A0 = 0; iD9A0 < countXD9A0; ++iD9A0)
            {
            var XD9ED = new UnityEngine.Keyframe();
            XD9ED.time = reader.ReadSingle();
            XD9ED.value = reader.ReadSingle();
            XD9ED.inTangent = reader.ReadSingle();
            XD9ED.outTangent = reader.ReadSingle();
            XD9ED.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XD9ED.inWeight = reader.ReadSingle();
            XD9ED.outWeight = reader.ReadSingle();
            XD9A0[iD9A0] = XD9ED;
            }
            XD8FB.Z.keys = XD9A0;
            }
            XD8FB.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXD9ED = reader.ReadUInt64();
            var XD9ED = new UnityEngine.Keyframe[countXD9ED];
            if(XD9ED.Length > 0)
            {
            byte[] bytesXD9ED = reader.ReadBytes(XD9ED.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXD9ED = &XD9ED[0])
            {
            Marshal.Copy(bytesXD9ED, 0, new IntPtr(ptrXD9ED), XD9ED.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XD8FB.Visibility.keys = XD9ED;
            }
            else
            {
            var countXD9ED = reader.ReadUInt64();
            var XD9ED = new UnityEngine.Keyframe[countXD9ED];
            for (ulong iD9ED = 0; iD9ED < countXD9ED; ++iD9ED)
            {
            var XDA3A = new UnityEngine.Keyframe();
            XDA3A.time = reader.ReadSingle();
            XDA3A.value = reader.ReadSingle();
            XDA3A.inTangent = reader.ReadSingle();
            XDA3A.outTangent = reader.ReadSingle();
            XDA3A.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDA3A.inWeight = reader.ReadSingle();
            XDA3A.outWeight = reader.ReadSingle();
            XD9ED[iD9ED] = XDA3A;
            }
            XD8FB.Visibility.keys = XD9ED;
            }
            XD8FB.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FB.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XD8FA[iD8FA] = XD8FB;
            }
            XD8F7.BodyAnimation = XD8FA;
            var countXDA44 = reader.ReadUInt64();
            var XDA44 = new global::Brilemex.Serialization.V12.LandmarkAnimation[countXDA44];
            for (ulong iDA44 = 0; iDA44 < countXDA44; ++iDA44)
            {
            var XDA45 = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            XDA45.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDA48 = reader.ReadUInt64();
            var XDA48 = new UnityEngine.Keyframe[countXDA48];
            if(XDA48.Length > 0)
            {
            byte[] bytesXDA48 = reader.ReadBytes(XDA48.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDA48 = &XDA48[0])
            {
            Marshal.Copy(bytesXDA48, 0, new IntPtr(ptrXDA48), XDA48.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDA45.X.keys = XDA48;
            }
            else
            {
            var countXDA4B = reader.ReadUInt64();
            var XDA4B = new UnityEngine.Keyframe[countXDA4B];
            for (ulong iDA4B = 0; iDA4B < countXDA4B; ++iDA4B)
            {
            var XDA9D = new UnityEngine.Keyframe();
            XDA9D.time = reader.ReadSingle();
            XDA9D.value = reader.ReadSingle();
            XDA9D.inTangent = reader.ReadSingle();
            XDA9D.outTangent = reader.ReadSingle();
            XDA9D.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDA9D.inWeight = reader.ReadSingle();
            XDA9D.outWeight = reader.ReadSingle();
            XDA4B[iDA4B] = XDA9D;
            }
            XDA45.X.keys = XDA4B;
            }
            XDA45.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDA4B = reader.ReadUInt64();
            var XDA4B = new UnityEngine.Keyframe[countXDA4B];
            if(XDA4B.Length > 0)
            {
            byte[] bytesXDA4B = reader.ReadBytes(XDA4B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDA4B = &XDA4B[0])
            {
            Marshal.Copy(bytesXDA4B, 0, new IntPtr(ptrXDA4B), XDA4B.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDA45.Y.keys = XDA4B;
            }
            else
            {
            var countXDA9D = reader.ReadUInt64();
            var XDA9D = new UnityEngine.Keyframe[countXDA9D];
            for (ulong iDA9D = 0; iDA9D < countXDA9D; ++iDA9D)
            {
            var XDAEA = new UnityEngine.Keyframe();
            XDAEA.time = reader.ReadSingle();
            XDAEA.value = reader.ReadSingle();
            XDAEA.inTangent = reader.ReadSingle();
            XDAEA.outTangent = reader.ReadSingle();
            XDAEA.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDAEA.inWeight = reader.ReadSingle();
            XDAEA.outWeight = reader.ReadSingle();
            XDA9D[iDA9D] = XDAEA;
            }
            XDA45.Y.keys = XDA9D;
            }
            XDA45.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDAEA = reader.ReadUInt64();
            var XDAEA = new UnityEngine.Keyframe[countXDAEA];
            if(XDAEA.Length > 0)
            {
            byte[] bytesXDAEA = reader.ReadBytes(XDAEA.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDAEA = &XDAEA[0])
            {
            Marshal.Copy(bytesXDAEA, 0, new IntPtr(ptrXDAEA), XDAEA.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDA45.Z.keys = XDAEA;
            }
            else
            {
            var countXDAEA = reader.ReadUInt64();
            var XDAEA = new UnityEngine.Keyframe[countXDAEA];
            for (ulong iDAEA = 0; iDAEA < countXDAEA; ++iDAEA)
            {
            var XDB37 = new UnityEngine.Keyframe();
            XDB37.time = reader.ReadSingle();
            XDB37.value = reader.ReadSingle();
            XDB37.inTangent = reader.ReadSingle();
            XDB37.outTangent = reader.ReadSingle();
            XDB37.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDB37.inWeight = reader.ReadSingle();
            XDB37.outWeight = reader.ReadSingle();
            XDAEA[iDAEA] = XDB37;
            }
            XDA45.Z.keys = XDAEA;
            }
            XDA45.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDB37 = reader.ReadUInt64();
            var XDB37 = new UnityEngine.Keyframe[countXDB37];
            if(XDB37.Length > 0)
            {
            byte[] bytesXDB37 = reader.ReadBytes(XDB37.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDB37 = &XDB37[0])
            {
            Marshal.Copy(bytesXDB37, 0, new IntPtr(ptrXDB37), XDB37.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDA45.Visibility.keys = XDB37;
            }
            else
            {
            var countXDB37 = reader.ReadUInt64();
            var XDB37 = new UnityEngine.Keyframe[countXDB37];
            for (ulong iDB37 = 0; iDB37 < countXDB37; ++iDB37)
            {
            var XDB84 = new UnityEngine.Keyframe();
            XDB84.time = reader.ReadSingle();
            XDB84.value = reader.ReadSingle();
            XDB84.inTangent = reader.ReadSingle();
            XDB84.outTangent = reader.ReadSingle();
            XDB84.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDB84.inWeight = reader.ReadSingle();
            XDB84.outWeight = reader.ReadSingle();
            XDB37[iDB37] = XDB84;
            }
            XDA45.Visibility.keys = XDB37;
            }
            XDA45.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA45.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDA44[iDA44] = XDA45;
            }
            XD8F7.LeftHandAnimation = XDA44;
            var countXDB8F = reader.ReadUInt64();
            var XDB8F = new global::Brilemex.Serialization.V12.LandmarkAnimation[countXDB8F];
            for (ulong iDB8F = 0; iDB8F < countXDB8F; ++iDB8F)
            {
            var XDB90 = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            XDB90.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDB93 = reader.ReadUInt64();
            var XDB93 = new UnityEngine.Keyframe[countXDB93];
            if(XDB93.Length > 0)
            {
            byte[] bytesXDB93 = reader.ReadBytes(XDB93.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDB93 = &XDB93[0])
            {
            Marshal.Copy(bytesXDB93, 0, new IntPtr(ptrXDB93), XDB93.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDB90.X.keys = XDB93;
            }
            else
            {
            var countXDB96 = reader.ReadUInt64();
            var XDB96 = new UnityEngine.Keyframe[countXDB96];
            for (ulong iDB96 = 0; iDB96 < countXDB96; ++iDB96)
            {
            var XDBE8 = new UnityEngine.Keyframe();
            XDBE8.time = reader.ReadSingle();
            XDBE8.value = reader.ReadSingle();
            XDBE8.inTangent = reader.ReadSingle();
            XDBE8.outTangent = reader.ReadSingle();
            XDBE8.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDBE8.inWeight = reader.ReadSingle();
            XDBE8.outWeight = reader.ReadSingle();
            XDB96[iDB96] = XDBE8;
            }
            XDB90.X.keys = XDB96;
            }
            XDB90.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDB96 = reader.ReadUInt64();
            var XDB96 = new UnityEngine.Keyframe[countXDB96];
            if(XDB96.Length > 0)
            {
            byte[] bytesXDB96 = reader.ReadBytes(XDB96.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDB96 = &XDB96[0])
            {
            Marshal.Copy(bytesXDB96, 0, new IntPtr(ptrXDB96), XDB96.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDB90.Y.keys = XDB96;
            }
            else
            {
            var countXDBE8 = reader.ReadUInt64();
            var XDBE8 = new UnityEngine.Keyframe[countXDBE8];
            for (ulong iDBE8 = 0; iDBE8 < countXDBE8; ++iDBE8)
            {
            var XDC35 = new UnityEngine.Keyframe();
            XDC35.time = reader.ReadSingle();
            XDC35.value = reader.ReadSingle();
            XDC35.inTangent = reader.ReadSingle();
            XDC35.outTangent = reader.ReadSingle();
            XDC35.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDC35.inWeight = reader.ReadSingle();
            XDC35.outWeight = reader.ReadSingle();
            XDBE8[iDBE8] = XDC35;
            }
            XDB90.Y.keys = XDBE8;
            }
            XDB90.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDC35 = reader.ReadUInt64();
            var XDC35 = new UnityEngine.Keyframe[countXDC35];
            if(XDC35.Length > 0)
            {
            byte[] bytesXDC35 = reader.ReadBytes(XDC35.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDC35 = &XDC35[0])
            {
            Marshal.Copy(bytesXDC35, 0, new IntPtr(ptrXDC35), XDC35.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDB90.Z.keys = XDC35;
            }
            else
            {
            var countXDC35 = reader.ReadUInt64();
            var XDC35 = new UnityEngine.Keyframe[countXDC35];
            for (ulong iDC35 = 0; iDC35 < countXDC35; ++iDC35)
            {
            var XDC82 = new UnityEngine.Keyframe();
            XDC82.time = reader.ReadSingle();
            XDC82.value = reader.ReadSingle();
            XDC82.inTangent = reader.ReadSingle();
            XDC82.outTangent = reader.ReadSingle();
            XDC82.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDC82.inWeight = reader.ReadSingle();
            XDC82.outWeight = reader.ReadSingle();
            XDC35[iDC35] = XDC82;
            }
            XDB90.Z.keys = XDC35;
            }
            XDB90.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var countXDC82 = reader.ReadUInt64();
            var XDC82 = new UnityEngine.Keyframe[countXDC82];
            if(XDC82.Length > 0)
            {
            byte[] bytesXDC82 = reader.ReadBytes(XDC82.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* ptrXDC82 = &XDC82[0])
            {
            Marshal.Copy(bytesXDC82, 0, new IntPtr(ptrXDC82), XDC82.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            XDB90.Visibility.keys = XDC82;
            }
            else
            {
            var countXDC82 = reader.ReadUInt64();
            var XDC82 = new UnityEngine.Keyframe[countXDC82];
            for (ulong iDC82 = 0; iDC82 < countXDC82; ++iDC82)
            {
            var XDCCF = new UnityEngine.Keyframe();
            XDCCF.time = reader.ReadSingle();
            XDCCF.value = reader.ReadSingle();
            XDCCF.inTangent = reader.ReadSingle();
            XDCCF.outTangent = reader.ReadSingle();
            XDCCF.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            XDCCF.inWeight = reader.ReadSingle();
            XDCCF.outWeight = reader.ReadSingle();
            XDC82[iDC82] = XDCCF;
            }
            XDB90.Visibility.keys = XDC82;
            }
            XDB90.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB90.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            XDB8F[iDB8F] = XDB90;
            }
            XD8F7.RightHandAnimation = XDB8F;
            XD8E1.Mocap = XD8F7;
            }
            else
            {
            XD8E1.Mocap = null;
            }
            XD8E1.Rotation = reader.ReadInt32();
            XD8E1.FlippedX = reader.ReadBoolean();
            XD8E1.FlippedY = reader.ReadBoolean();
            xD8E0 = XD8E1;
            XD8E0.Add(xD8E0);
            }
            obj.VideoAnimations = XD8E0;
            obj.NextAvailableTakeNumber = reader.ReadInt32();
            var countXDD5F = reader.ReadUInt64();
            var XDD5F = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Brilemex>();
            for (ulong iDD5F = 0; iDD5F < countXDD5F; ++iDD5F)
            {
            global::Brilemex.Serialization.V12.Brilemex xDD5F;
            var XDD60 = new global::Brilemex.Serialization.V12.Brilemex();
            XDD60.Id = reader.ReadInt32();
            XDD60.Path = reader.ReadString();
            var XDD62 = new UnityEngine.Vector3();
            XDD62.x = reader.ReadSingle();
            XDD62.y = reader.ReadSingle();
            XDD62.z = reader.ReadSingle();
            XDD60.FootOffset = XDD62;
            var XDD63 = new UnityEngine.Quaternion();
            XDD63.x = reader.ReadSingle();
            XDD63.y = reader.ReadSingle();
            XDD63.z = reader.ReadSingle();
            XDD63.w = reader.ReadSingle();
            XDD60.RotationOffset = XDD63;
            var countXDD64 = reader.ReadUInt64();
            var XDD64 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.RemappingBlendShapeApple>();
            for (ulong iDD64 = 0; iDD64 < countXDD64; ++iDD64)
            {
            global::Brilemex.Serialization.V12.RemappingBlendShapeApple xDD64;
            var XDD65 = new global::Brilemex.Serialization.V12.RemappingBlendShapeApple();
            XDD65.AppleName = reader.ReadString();
            XDD65.MinRemapping = reader.ReadSingle();
            XDD65.MaxRemapping = reader.ReadSingle();
            xDD64 = XDD65;
            XDD64.Add(xDD64);
            }
            XDD60.AppleNameToBlendShapeRemapping = XDD64;
            var XDD66 = new global::Brilemex.Serialization.V12.EyeRemapValues();
            XDD66.MinVertical = reader.ReadSingle();
            XDD66.MaxVertical = reader.ReadSingle();
            XDD66.MinHorizontal = reader.ReadSingle();
            XDD66.MaxHorizontal = reader.ReadSingle();
            XDD60.LeftEyeRemapValues = XDD66;
            var XDD67 = new global::Brilemex.Serialization.V12.EyeRemapValues();
            XDD67.MinVertical = reader.ReadSingle();
            XDD67.MaxVertical = reader.ReadSingle();
            XDD67.MinHorizontal = reader.ReadSingle();
            XDD67.MaxHorizontal = reader.ReadSingle();
            XDD60.RightEyeRemapValues = XDD67;
            var countXDD68 = reader.ReadUInt64();
            var XDD68 = new System.Collections.Generic.Dictionary<UnityEngine.HumanBodyBones, UnityEngine.Vector3>();
            for (ulong iDD68 = 0; iDD68 < countXDD68; ++iDD68)
            {
            UnityEngine.HumanBodyBones xDD68 = new UnityEngine.HumanBodyBones();
            UnityEngine.Vector3 xDD69;
            xDD68 = (UnityEngine.HumanBodyBones)reader.ReadInt32();
            xDD69 = new UnityEngine.Vector3
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle()
            };
            XDD68.Add(xDD68, xDD69);
            }
            XDD60.PoseOffsets = XDD68;
            XDD60.EnforceTPoseOnImport = reader.ReadBoolean();
            xDD5F = XDD60;
            XDD5F.Add(xDD5F);
            }
            obj.Brilemexs = XDD5F;
            var countXDD6B = reader.ReadUInt64();
            var XDD6B = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Take>();
            for (ulong iDD6B = 0; iDD6B < countXDD6B; ++iDD6B)
            {
            global::Brilemex.Serialization.V12.Take xDD6B;
            var XDD6C = new global::Brilemex.Serialization.V12.Take();
            XDD6C.Id = reader.ReadInt32();
            XDD6C.Name = reader.ReadString();
            if(reader.ReadBoolean())
            {
            XDD6C.BrilemexId = reader.ReadInt32();
            }
            else
            {
            XDD6C.BrilemexId = null;
            }
            var XDD6F = new global::Brilemex.Serialization.V12.RecordingSettings();
            XDD6F.Facial = reader.ReadBoolean();
            XDD6F.LipSync = reader.ReadBoolean();
            XDD6F.Audio = reader.ReadBoolean();
            var XDD72 = reader.ReadUInt64();
            var XDD73 = new bool[XDD72];
            Buffer.BlockCopy(reader.ReadBytes((int)XDD72), 0, XDD73, 0, (int)XDD72);
            XDD6F.HumanBones = XDD73;
            XDD6C.RecordingSettings = XDD6F;
            var XDD74 = new global::Brilemex.Serialization.V12.AnimationBundle();
            if(reader.ReadBoolean())
            {
            XDD74.HumanAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.HumanAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDD74.FacialAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.FacialAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDD74.LipSyncAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.LipSyncAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDD74.AudioClipAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.AudioClipAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDD74.TransformAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.TransformAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDD74.TriangulatedPoseAnimationId = reader.ReadInt32();
            }
            else
            {
            XDD74.TriangulatedPoseAnimationId = null;
            }
            var XDD87 = reader.ReadUInt64();
            var XDD88 = new System.Collections.Generic.List<int>();
            for (ulong iDD88 = 0; iDD88 < XDD87; ++iDD88)
            {
            int xDD88;
            xDD88 = reader.ReadInt32();
            XDD88.Add(xDD88);
            }
            XDD74.VideoAnimationIds = XDD88;
            XDD6C.AnimationBundle = XDD74;
            if(reader.ReadBoolean())
            {
            XDD6C.In = reader.ReadSingle();
            }
            else
            {
            XDD6C.In = null;
            }
            if(reader.ReadBoolean())
            {
            XDD6C.Out = reader.ReadSingle();
            }
            else
            {
            XDD6C.Out = null;
            }
            XDD6C.CurrentTime = reader.ReadSingle();
            if(reader.ReadBoolean())
            {
            XDD6C.TakeVideoAnimationType = (global::Brilemex.Serialization.V12.TakeVideoAnimationType)reader.ReadInt32();
            }
            else
            {
            XDD6C.TakeVideoAnimationType = null;
            }
            if(reader.ReadBoolean())
            {
            XDD6C.CalibrationTakeReferenceId = reader.ReadInt32();
            }
            else
            {
            XDD6C.CalibrationTakeReferenceId = null;
            }
            XDD6C.CurrentLensPreset = reader.ReadString();
            var XDD8A = reader.ReadUInt64();
            var XDD8B = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Interval>();
            for (ulong iDD8B = 0; iDD8B < XDD8A; ++iDD8B)
            {
            global::Brilemex.Serialization.V12.Interval xDD8B;
            var XDD8C = new global::Brilemex.Serialization.V12.Interval();
            XDD8C.Start = reader.ReadSingle();
            XDD8C.End = reader.ReadSingle();
            xDD8B = XDD8C;
            XDD8B.Add(xDD8B);
            }
            XDD6C.HumanMotionFromMocap = XDD8B;
            xDD6B = XDD6C;
            XDD6B.Add(xDD6B);
            }
            obj.Takes = XDD6B;
            var XDD8D = new global::Brilemex.Serialization.V12.Timeline();
            var countXDD8F = reader.ReadUInt64();
            var XDD8F = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Track>();
            for (ulong iDD8F = 0; iDD8F < countXDD8F; ++iDD8F)
            {
            global::Brilemex.Serialization.V12.Track xDD8F;
            var XDD91 = new global::Brilemex.Serialization.V12.Track();
            XDD91.Name = reader.ReadString();
            var countXDD93 = reader.ReadUInt64();
            var XDD93 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Clip>();
            for (ulong iDD93 = 0; iDD93 < countXDD93; ++iDD93)
            {
            global::Brilemex.Serialization.V12.Clip xDD93;
            var XDD95 = new global::Brilemex.Serialization.V12.Clip();
            XDD95.Id = reader.ReadInt32();
            XDD95.Name = reader.ReadString();
            XDD95.CroppedStart = reader.ReadSingle();
            XDD95.CroppedEnd = reader.ReadSingle();
            var XDD99 = new global::Brilemex.Serialization.V12.RecordingSettings();
            XDD99.Facial = reader.ReadBoolean();
            XDD99.LipSync = reader.ReadBoolean();
            XDD99.Audio = reader.ReadBoolean();
            var XDD9C = reader.ReadUInt64();
            var XDD9D = new bool[XDD9C];
            Buffer.BlockCopy(reader.ReadBytes((int)XDD9C), 0, XDD9D, 0, (int)XDD9C);
            XDD99.HumanBones = XDD9D;
            XDD95.RecordingSettings = XDD99;
            var countXDD9E = reader.ReadUInt64();
            var XDD9E = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.KeyframeReductionFilter>();
            for (ulong iDD9E = 0; iDD9E < countXDD9E; ++iDD9E)
            {
            global::Brilemex.Serialization.V12.KeyframeReductionFilter xDD9E;
            var XDD9F = new global::Brilemex.Serialization.V12.KeyframeReductionFilter();
            XDD9F.ReductionAmount = reader.ReadSingle();
            xDD9E = XDD9F;
            XDD9E.Add(xDD9E);
            }
            XDD95.KeyframeReductionFilters = XDD9E;
            var countXDDA1 = reader.ReadUInt64();
            var XDDA1 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.LipSyncFilter>();
            for (ulong iDDA1 = 0; iDDA1 < countXDDA1; ++iDDA1)
            {
            global::Brilemex.Serialization.V12.LipSyncFilter xDDA1;
            var XDDA2 = new global::Brilemex.Serialization.V12.LipSyncFilter();
            xDDA1 = XDDA2;
            XDDA1.Add(xDDA1);
            }
            XDD95.LipSyncFilters = XDDA1;
            var countXDDA3 = reader.ReadUInt64();
            var XDDA3 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.MedianFilter>();
            for (ulong iDDA3 = 0; iDDA3 < countXDDA3; ++iDDA3)
            {
            global::Brilemex.Serialization.V12.MedianFilter xDDA3;
            var XDDA4 = new global::Brilemex.Serialization.V12.MedianFilter();
            XDDA4.WindowSize = reader.ReadUInt32();
            xDDA3 = XDDA4;
            XDDA3.Add(xDDA3);
            }
            XDD95.MedianFilters = XDDA3;
            var countXDDA6 = reader.ReadUInt64();
            var XDDA6 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.OneEuroFilter>();
            for (ulong iDDA6 = 0; iDDA6 < countXDDA6; ++iDDA6)
            {
            global::Brilemex.Serialization.V12.OneEuroFilter xDDA6;
            var XDDA7 = new global::Brilemex.Serialization.V12.OneEuroFilter();
            XDDA7.BodyPart = (global::Brilemex.Serialization.V12.BodyPart)reader.ReadInt32();
            XDDA7.Frequency = reader.ReadSingle();
            XDDA7.MinimumCutoffFrequency = reader.ReadSingle();
            XDDA7.Beta = reader.ReadSingle();
            XDDA7.CutoffForDerivative = reader.ReadSingle();
            xDDA6 = XDDA7;
            XDDA6.Add(xDDA6);
            }
            XDD95.OneEuroFilters = XDDA6;
            var countXDDA8 = reader.ReadUInt64();
            var XDDA8 = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.RemoveFootSlidingFilter>();
            for (ulong iDDA8 = 0; iDDA8 < countXDDA8; ++iDDA8)
            {
            global::Brilemex.Serialization.V12.RemoveFootSlidingFilter xDDA8;
            var XDDA9 = new global::Brilemex.Serialization.V12.RemoveFootSlidingFilter();
            XDDA9.Threshold = reader.ReadSingle();
            XDDA9.Offset = reader.ReadSingle();
            xDDA8 = XDDA9;
            XDDA8.Add(xDDA8);
            }
            XDD95.RemoveFootSlidingFilters = XDDA8;
            XDD95.TakeReferenceId = reader.ReadInt32();
            if(reader.ReadBoolean())
            {
            var XDDAB = new global::Brilemex.Serialization.V12.AnimationBundle();
            if(reader.ReadBoolean())
            {
            XDDAB.HumanAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.HumanAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDDAB.FacialAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.FacialAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDDAB.LipSyncAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.LipSyncAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDDAB.AudioClipAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.AudioClipAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDDAB.TransformAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.TransformAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            XDDAB.TriangulatedPoseAnimationId = reader.ReadInt32();
            }
            else
            {
            XDDAB.TriangulatedPoseAnimationId = null;
            }
            var XDDBE = reader.ReadUInt64();
            var XDDBF = new System.Collections.Generic.List<int>();
            for (ulong iDDBF = 0; iDDBF < XDDBE; ++iDDBF)
            {
            int xDDBF;
            xDDBF = reader.ReadInt32();
            XDDBF.Add(xDDBF);
            }
            XDDAB.VideoAnimationIds = XDDBF;
            XDD95.AnimationBundleSample = XDDAB;
            }
            else
            {
            XDD95.AnimationBundleSample = null;
            }
            if(reader.ReadBoolean())
            {
            XDD95.BrilemexId = reader.ReadInt32();
            }
            else
            {
            XDD95.BrilemexId = null;
            }
            XDD95.Begin = reader.ReadSingle();
            var XDDC5 = reader.ReadUInt64();
            var XDDC6 = new System.Collections.Generic.List<int>();
            for (ulong iDDC6 = 0; iDDC6 < XDDC5; ++iDDC6)
            {
            int xDDC6;
            xDDC6 = reader.ReadInt32();
            XDDC6.Add(xDDC6);
            }
            XDD95.GroupIds = XDDC6;
            xDD93 = XDD95;
            XDD93.Add(xDD93);
            }
            XDD91.Clips = XDD93;
            XDD91.Sampling = reader.ReadBoolean();
            XDD91.Locked = reader.ReadBoolean();
            XDD91.Visible = reader.ReadBoolean();
            xDD8F = XDD91;
            XDD8F.Add(xDD8F);
            }
            XDD8D.Tracks = XDD8F;
            XDD8D.CurrentTime = reader.ReadSingle();
            if(reader.ReadBoolean())
            {
            XDD8D.In = reader.ReadSingle();
            }
            else
            {
            XDD8D.In = null;
            }
            if(reader.ReadBoolean())
            {
            XDD8D.Out = reader.ReadSingle();
            }
            else
            {
            XDD8D.Out = null;
            }
            obj.Timeline = XDD8D;
            return obj;
        }
    }
}
