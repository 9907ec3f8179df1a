/*
 * Rebuilds a V20 project from a binary stream by reading every section in one fixed order: human
 * animations, facial, lip-sync, audio clips, triangulated poses, video, the next take number, the
 * Brilemex entries, takes, the timeline, two texture lists and an optional directional light.
 * Nearly every animated value is a Unity AnimationCurve stored as a key count, the keys and two
 * wrap modes. Optional values are a presence byte followed by the value only when that byte is
 * true. Nothing in the stream marks where a section ends, so each read must match the writer's
 * order exactly, or every later field is misread.
 */
namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads one project starting at the reader's current position and returns it. Afterwards
        /// the reader sits just past the directional light data, or past its presence byte when
        /// there is no light. A read past the end of the stream throws from BinaryReader, so no
        /// partial project is returned. The method is unsafe only because the fast curve path pins
        /// keyframe arrays and copies into them through a pointer.
        /// </summary>
        private static unsafe global::Brilemex.Serialization.V20.SerializedProject ReadProjectV20(System.IO.BinaryReader reader)
        {
            // The size of UnityEngine.Keyframe is measured once, at run time. It is then compared
            // with 28 before every curve. Each stored key takes 28 bytes: six 4-byte floats plus a
            // 4-byte weighted mode. When the sizes match, a curve's keys are copied as one byte
            // block; otherwise each key is read field by field.
            int _tpl_unity_keyframe_size = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();

            // Only player builds log this warning; in the editor a different size takes the slower
            // path silently. Both paths consume the same bytes and build the same keys, so the
            // loaded project is identical and only load speed differs.
            if (!UnityEngine.Application.isEditor && _tpl_unity_keyframe_size != 28)
            {
                UnityEngine.Debug.LogWarning($"Keyframe size is {_tpl_unity_keyframe_size} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            // The result starts empty, and each section below assigns its own list or object in
            // stream order. Nothing is kept from an earlier call.
            global::Brilemex.Serialization.V20.SerializedProject result = new();
            // These locals are declared once for the whole method and overwritten on every loop
            // pass. Each pass starts with new(), so two list entries never share an object even
            // though they were built through the same variable.
            global::Brilemex.Serialization.V20.HumanAnimation _resolver_21;
            global::Brilemex.Serialization.V20.HumanAnimation _i_22;
            global::Brilemex.Serialization.V20.FacialAnimation _resolver_94;
            // The blend-shape pair is a value tuple, so adding it to a list copies the name and
            // the curve reference. Reusing this one variable on the next pass leaves entries that
            // were already added unchanged.
            System.ValueTuple<string, UnityEngine.AnimationCurve> _i_95;
            global::Brilemex.Serialization.V20.FacialAnimation _i_96;
            global::Brilemex.Serialization.V20.LipSyncAnimation _resolver_382;
            System.ValueTuple<string, UnityEngine.AnimationCurve> _i_383;
            global::Brilemex.Serialization.V20.LipSyncAnimation _i_384;
            global::Brilemex.Serialization.V20.AudioClipAnimation _resolver_568;
            global::Brilemex.Serialization.V20.AudioClipAnimation _i_569;
            global::Brilemex.Serialization.V20.TriangulatedPoseAnimation _resolver_625;
            global::Brilemex.Serialization.V20.TriangulatedPoseAnimation _i_626;
            // Each triangulated pose animation gets a fresh array here, so earlier animations keep
            // their own arrays when the next one is read.
            global::Brilemex.Serialization.V20.PositionAnimation[] _p_631;
            global::Brilemex.Serialization.V20.PositionAnimation _i_632;
            global::Brilemex.Serialization.V20.VideoAnimation _resolver_2138;
            global::Brilemex.Serialization.V20.VideoAnimation _i_2139;
            global::Brilemex.Serialization.V20.IntrinsicsCalibrationPreset _p_2156;
            global::Brilemex.Serialization.V20.IntrinsicsMatrix _p_2157;
            global::Brilemex.Serialization.V20.DistortionCoefficients _p_2158;
            global::Brilemex.Serialization.V20.EstimatedPoseAnimation _p_2177;
            global::Brilemex.Serialization.V20.LandmarkAnimation[] _p_2178;
            global::Brilemex.Serialization.V20.Brilemex _resolver_2469;
            global::Brilemex.Serialization.V20.Brilemex _i_2470;
            global::Brilemex.Serialization.V20.RemappingBlendShapeApple[] _p_2480;
            global::Brilemex.Serialization.V20.EyeRemapValues _p_2481;
            global::Brilemex.Serialization.V20.EyeRemapValues _p_2482;
            UnityEngine.HumanBodyBones _i_2496;
            UnityEngine.Vector3 _i_2497;
            global::Brilemex.Serialization.V20.Take _resolver_2549;
            global::Brilemex.Serialization.V20.Take _i_2550;
            global::Brilemex.Serialization.V20.RecordingSettings _p_2570;
            bool[] _p_2571;
            global::Brilemex.Serialization.V20.AnimationBundle _p_2572;
            int _i_2594;
            global::Brilemex.Serialization.V20.Interval[] _p_2598;
            global::Brilemex.Serialization.V20.Timeline _p_2601;
            global::Brilemex.Serialization.V20.Track _resolver_2603;
            global::Brilemex.Serialization.V20.Track _i_2604;
            global::Brilemex.Serialization.V20.Clip _resolver_2606;
            global::Brilemex.Serialization.V20.Clip _i_2607;
            global::Brilemex.Serialization.V20.RecordingSettings _p_2627;
            bool[] _p_2628;
            global::Brilemex.Serialization.V20.KeyframeReductionFilter[] _p_2639;
            global::Brilemex.Serialization.V20.LipSyncFilter[] _p_2644;
            global::Brilemex.Serialization.V20.MedianFilter[] _p_2648;
            global::Brilemex.Serialization.V20.OneEuroFilter[] _p_2651;
            global::Brilemex.Serialization.V20.RemoveFootSlidingFilter[] _p_2657;
            global::Brilemex.Serialization.V20.AnimationBundle _p_2659;
            int _i_2666;
            int _p_2667;
            global::Brilemex.Serialization.V20.MeshFromTexture _resolver_2769;
            global::Brilemex.Serialization.V20.MeshFromTexture _i_2770;
            global::Brilemex.Serialization.V20.SerializableTexture2D _p_2775;
            global::Brilemex.Serialization.V20.SerializableTexture2D _p_2776;
            global::Brilemex.Serialization.V20.MeshFromTexture _resolver_2792;
            global::Brilemex.Serialization.V20.MeshFromTexture _i_2793;
            global::Brilemex.Serialization.V20.SerializableTexture2D _p_2798;
            global::Brilemex.Serialization.V20.SerializableTexture2D _p_2799;
            global::Brilemex.Serialization.V20.SerializableDirectionalLight _p_2811;

            // Human animation section. It is an 8-byte count, then for each animation an Id, the
            // muscle curves and five poses: body, left foot, right foot, left hand and right hand.
            // Each pose has three position curves and four rotation curves, so a human animation
            // holds 35 pose curves after its muscles.
            result.HumanAnimations = new();

            // A count of zero skips the loop entirely, and the next 8 bytes read are the facial
            // section's count.
            ulong _q_23 = reader.ReadUInt64();
            for (ulong _i_24 = 0; _i_24 < _q_23; _i_24++)
            {
                // _resolver_21 and _i_22 refer to the same new object. Fields set through either
                // name land on the one instance that is added to the list at the end of the pass.
                _resolver_21 = new();

                _i_22 = _resolver_21;

                // The Id is the first 4 bytes of each animation. The animation bundles read later
                // in the take and clip sections store such ids.
                _i_22.Id = reader.ReadInt32();

            // _fld_17 is one more name for the same animation. The muscle array follows as an
            // 8-byte count and then that many complete curves, each laid out as count, keys and
            // two wrap modes.
            var _fld_17 = _i_22;
            ulong _q_29 = reader.ReadUInt64();
            // The array is sized from the stored count before any curve is read. A count larger
            // than a .NET array can hold throws here, and nothing further is consumed.
            var _tpl_array_28 = new UnityEngine.AnimationCurve[_q_29];
            for (ulong _tpl_array_29_i = 0; _tpl_array_29_i < _q_29; _tpl_array_29_i++)
            {
                // Each slot gets its own curve object. _cur_curve_28 is the handle through which
                // that slot's keys and wrap modes are set.
                _tpl_array_28[_tpl_array_29_i] = new UnityEngine.AnimationCurve();
                var _cur_curve_28 = _tpl_array_28[_tpl_array_29_i];
                // Fast path, taken only when the run-time Keyframe is 28 bytes. The stored keys
                // are then an exact memory image of Keyframe structs, so one block copy fills the
                // whole array.
                if (_tpl_unity_keyframe_size == 28)
                {
                    // The key count is an unsigned 8-byte prefix. It sets the array length before
                    // the key bytes are fetched.
                    UnityEngine.Keyframe[] _tpl_array_curve_28 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    // fixed pins the array so the garbage collector cannot move it while raw bytes
                    // are copied through the pointer. The pointer is valid only inside this block.
                    fixed (void* keyframes_ptr = _tpl_array_curve_28)
                    {
                        // Reads count × 28 bytes; for example, 3 keys read 84 bytes. If the stream
                        // ends early, ReadBytes returns a shorter array. The copy below then
                        // throws instead of leaving the keys half filled.
                        byte[] data = reader.ReadBytes(_tpl_array_curve_28.Length * 28);
                        // Pinning an empty array yields a null pointer, so the copy is skipped
                        // when a curve has no keys. The curve still receives the empty array.
                        if (_tpl_array_curve_28.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_28.Length * 28);
                        // Setting keys replaces the curve's whole key list. It therefore comes
                        // only after the array holds every key.
                        _cur_curve_28.keys = _tpl_array_curve_28;
                    }
                }
                else
                {
                    // Fallback for runtimes where Keyframe has another size. It reads the same
                    // 28-byte record per key, one field at a time, so the stream stays aligned
                    // whichever path runs.
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        // The weighted mode is a 4-byte integer between the tangents and the
                        // weights. It is cast to the enum without any range check.
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _cur_curve_28.keys = keyframes;
                }

                // Both wrap modes are 4-byte integers that follow the keys, so one curve costs 8 +
                // 28n + 8 bytes. A curve with 2 keys takes 72 bytes, and an empty curve takes 16.
                _cur_curve_28.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _cur_curve_28.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            }

            // The muscle array is attached only after every curve in it has been read. A zero
            // count attaches an empty array rather than null.
            _fld_17.Muscles = _tpl_array_28;

                // _fld_30 is again the same animation object. The five pose blocks below attach
                // Body, LeftFoot, RightFoot, LeftHand and RightHand, in that stream order.
                var _fld_30 = _i_22;

                {
                    // Body pose: seven curves, in the order position X, Y, Z and then rotation X,
                    // Y, Z, W. The braces give this block its own locals, so each later pose block
                    // can declare the same kind of variables.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_32;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_34;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_44;

                    _resolver_32 = new();

                    _resolver_34 = new();

                    // The curve object exists before its keys are read. _tpl_curve_31 refers to
                    // that same object, so keys set through it end up in Position.X.
                    _resolver_34.X = new();

                    var _tpl_curve_31 = _resolver_34.X;
                    // Same 28-byte test as for the muscle curves, repeated per curve with the
                    // value measured once at the start.
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        // Consumes the 8-byte key count of position X and fixes the array length
                        // for the copy that follows.
                        UnityEngine.Keyframe[] _tpl_array_curve_31 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_31)
                        {
                            // Fetches exactly length × 28 bytes. A stored count of 0 fetches
                            // nothing, and ReadBytes returns an empty array.
                            byte[] data = reader.ReadBytes(_tpl_array_curve_31.Length * 28);
                            if (_tpl_array_curve_31.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_31.Length * 28);
                            _tpl_curve_31.keys = _tpl_array_curve_31;
                        }
                    }
                    else
                    {
                        // Fallback for position X: per key, time, value, in tangent, out tangent,
                        // weighted mode, in weight and out weight, 28 bytes in all.
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            // An out-of-range stored integer becomes an undefined WeightedMode
                            // value here rather than an error.
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        // The fallback assigns keys the same way as the fast path, so the curve
                        // ends up with the same keys either way.
                        _tpl_curve_31.keys = keyframes;
                    }

                    // These two wrap modes belong to position X and follow its keys directly. The
                    // Y curve's key count starts at the very next byte.
                    _tpl_curve_31.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_31.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Position Y is the second of the body's seven curves, with the same count,
                    // keys and wrap modes layout.
                    _resolver_34.Y = new();

                    var _tpl_curve_33 = _resolver_34.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_33 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_33)
                        {
                            // For position Y, 60 keys are read here as 1680 bytes in one call,
                            // instead of 420 separate float and int reads on the fallback path.
                            byte[] data = reader.ReadBytes(_tpl_array_curve_33.Length * 28);
                            if (_tpl_array_curve_33.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_33.Length * 28);
                            _tpl_curve_33.keys = _tpl_array_curve_33;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_33.keys = keyframes;
                    }

                    _tpl_curve_33.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_33.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Position Z closes the position triple. The three position curves always come
                    // as X, Y, Z, with no tags or gaps between them.
                    _resolver_34.Z = new();

                    var _tpl_curve_35 = _resolver_34.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_35 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_35)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_35.Length * 28);
                            if (_tpl_array_curve_35.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_35.Length * 28);
                            _tpl_curve_35.keys = _tpl_array_curve_35;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_35.keys = keyframes;
                    }

                    // After Z's post wrap mode, the next bytes are the key count of the rotation X
                    // curve.
                    _tpl_curve_35.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_35.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Position is attached once all three of its curves are complete. The rotation
                    // read next is a separate object.
                    _resolver_32.Position = _resolver_34;

                    // Rotation is stored as four curves named X, Y, Z and W, read in that order
                    // right after the position curves.
                    _resolver_44 = new();

                    // Rotation X is the fourth of the body's seven curves.
                    _resolver_44.X = new();

                    var _tpl_curve_37 = _resolver_44.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_37 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_37)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_37.Length * 28);
                            if (_tpl_array_curve_37.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_37.Length * 28);
                            _tpl_curve_37.keys = _tpl_array_curve_37;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_37.keys = keyframes;
                    }

                    _tpl_curve_37.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_37.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Rotation Y; its bytes start right after rotation X's post wrap mode.
                    _resolver_44.Y = new();

                    var _tpl_curve_39 = _resolver_44.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_39 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_39)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_39.Length * 28);
                            if (_tpl_array_curve_39.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_39.Length * 28);
                            _tpl_curve_39.keys = _tpl_array_curve_39;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_39.keys = keyframes;
                    }

                    _tpl_curve_39.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_39.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Rotation Z, the sixth body curve.
                    _resolver_44.Z = new();

                    var _tpl_curve_41 = _resolver_44.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_41 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_41)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_41.Length * 28);
                            if (_tpl_array_curve_41.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_41.Length * 28);
                            _tpl_curve_41.keys = _tpl_array_curve_41;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_41.keys = keyframes;
                    }

                    _tpl_curve_41.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_41.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // W is the last of the seven body curves. A body pose whose seven curves hold
                    // 10 keys each reads 7 × (8 + 280 + 8) = 2072 bytes.
                    _resolver_44.W = new();

                    var _tpl_curve_43 = _resolver_44.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_43 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_43)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_43.Length * 28);
                            if (_tpl_array_curve_43.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_43.Length * 28);
                            _tpl_curve_43.keys = _tpl_array_curve_43;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_43.keys = keyframes;
                    }

                    _tpl_curve_43.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_43.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Rotation is attached after W, so the pose is complete before it is stored on
                    // the animation.
                    _resolver_32.Rotation = _resolver_44;

                    // Body is the first pose attached. The left foot block below starts reading at
                    // the very next byte.
                    _fld_30.Body = _resolver_32;
                }

                {
                    // Left foot pose, laid out like the body pose: position X, Y, Z, then rotation
                    // X, Y, Z, W.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_46;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_48;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_58;

                    _resolver_46 = new();

                    // A new position object for the left foot, so it never shares curves with the
                    // body pose built just before.
                    _resolver_48 = new();

                    _resolver_48.X = new();

                    var _tpl_curve_45 = _resolver_48.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_45 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_45)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_45.Length * 28);
                            if (_tpl_array_curve_45.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_45.Length * 28);
                            _tpl_curve_45.keys = _tpl_array_curve_45;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_45.keys = keyframes;
                    }

                    _tpl_curve_45.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_45.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_48.Y = new();

                    var _tpl_curve_47 = _resolver_48.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_47 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_47)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_47.Length * 28);
                            if (_tpl_array_curve_47.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_47.Length * 28);
                            _tpl_curve_47.keys = _tpl_array_curve_47;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_47.keys = keyframes;
                    }

                    _tpl_curve_47.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_47.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_48.Z = new();

                    var _tpl_curve_49 = _resolver_48.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_49 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_49)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_49.Length * 28);
                            if (_tpl_array_curve_49.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_49.Length * 28);
                            _tpl_curve_49.keys = _tpl_array_curve_49;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_49.keys = keyframes;
                    }

                    _tpl_curve_49.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_49.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // The left foot's position triple is done; its four rotation curves follow.
                    _resolver_46.Position = _resolver_48;

                    // Rotation for the left foot, read as four curves in X, Y, Z, W order.
                    _resolver_58 = new();

                    _resolver_58.X = new();

                    var _tpl_curve_51 = _resolver_58.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_51 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_51)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_51.Length * 28);
                            if (_tpl_array_curve_51.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_51.Length * 28);
                            _tpl_curve_51.keys = _tpl_array_curve_51;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_51.keys = keyframes;
                    }

                    _tpl_curve_51.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_51.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_58.Y = new();

                    var _tpl_curve_53 = _resolver_58.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_53 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_53)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_53.Length * 28);
                            if (_tpl_array_curve_53.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_53.Length * 28);
                            _tpl_curve_53.keys = _tpl_array_curve_53;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_53.keys = keyframes;
                    }

                    _tpl_curve_53.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_53.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_58.Z = new();

                    var _tpl_curve_55 = _resolver_58.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_55 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_55)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_55.Length * 28);
                            if (_tpl_array_curve_55.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_55.Length * 28);
                            _tpl_curve_55.keys = _tpl_array_curve_55;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_55.keys = keyframes;
                    }

                    _tpl_curve_55.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_55.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // W of the left foot is the fourteenth pose curve of this animation: seven
                    // from the body plus seven here.
                    _resolver_58.W = new();

                    var _tpl_curve_57 = _resolver_58.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_57 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_57)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_57.Length * 28);
                            if (_tpl_array_curve_57.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_57.Length * 28);
                            _tpl_curve_57.keys = _tpl_array_curve_57;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_57.keys = keyframes;
                    }

                    _tpl_curve_57.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_57.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_46.Rotation = _resolver_58;

                    // LeftFoot is attached; the right foot's position X count comes next in the
                    // stream.
                    _fld_30.LeftFoot = _resolver_46;
                }

                {
                    // Right foot pose, the third of the five, with the same seven-curve layout.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_60;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_62;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_72;

                    _resolver_60 = new();

                    _resolver_62 = new();

                    _resolver_62.X = new();

                    var _tpl_curve_59 = _resolver_62.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_59 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_59)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_59.Length * 28);
                            if (_tpl_array_curve_59.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_59.Length * 28);
                            _tpl_curve_59.keys = _tpl_array_curve_59;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_59.keys = keyframes;
                    }

                    _tpl_curve_59.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_59.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_62.Y = new();

                    var _tpl_curve_61 = _resolver_62.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_61 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_61)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_61.Length * 28);
                            if (_tpl_array_curve_61.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_61.Length * 28);
                            _tpl_curve_61.keys = _tpl_array_curve_61;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_61.keys = keyframes;
                    }

                    _tpl_curve_61.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_61.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_62.Z = new();

                    var _tpl_curve_63 = _resolver_62.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_63 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_63)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_63.Length * 28);
                            if (_tpl_array_curve_63.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_63.Length * 28);
                            _tpl_curve_63.keys = _tpl_array_curve_63;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_63.keys = keyframes;
                    }

                    _tpl_curve_63.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_63.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // The right foot's position is complete after its Z curve.
                    _resolver_60.Position = _resolver_62;

                    // Right foot rotation, four curves in X, Y, Z, W order.
                    _resolver_72 = new();

                    _resolver_72.X = new();

                    var _tpl_curve_65 = _resolver_72.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_65 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_65)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_65.Length * 28);
                            if (_tpl_array_curve_65.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_65.Length * 28);
                            _tpl_curve_65.keys = _tpl_array_curve_65;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_65.keys = keyframes;
                    }

                    _tpl_curve_65.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_65.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_72.Y = new();

                    var _tpl_curve_67 = _resolver_72.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_67 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_67)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_67.Length * 28);
                            if (_tpl_array_curve_67.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_67.Length * 28);
                            _tpl_curve_67.keys = _tpl_array_curve_67;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_67.keys = keyframes;
                    }

                    _tpl_curve_67.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_67.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_72.Z = new();

                    var _tpl_curve_69 = _resolver_72.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_69 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_69)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_69.Length * 28);
                            if (_tpl_array_curve_69.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_69.Length * 28);
                            _tpl_curve_69.keys = _tpl_array_curve_69;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_69.keys = keyframes;
                    }

                    _tpl_curve_69.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_69.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_72.W = new();

                    var _tpl_curve_71 = _resolver_72.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_71 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_71)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_71.Length * 28);
                            if (_tpl_array_curve_71.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_71.Length * 28);
                            _tpl_curve_71.keys = _tpl_array_curve_71;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_71.keys = keyframes;
                    }

                    _tpl_curve_71.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_71.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_60.Rotation = _resolver_72;

                    // RightFoot is attached, and both foot poses are now read.
                    _fld_30.RightFoot = _resolver_60;
                }

                {
                    // Left hand pose, the fourth block, again seven curves in the same order.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_74;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_76;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_86;

                    _resolver_74 = new();

                    _resolver_76 = new();

                    _resolver_76.X = new();

                    var _tpl_curve_73 = _resolver_76.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_73 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_73)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_73.Length * 28);
                            if (_tpl_array_curve_73.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_73.Length * 28);
                            _tpl_curve_73.keys = _tpl_array_curve_73;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_73.keys = keyframes;
                    }

                    _tpl_curve_73.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_73.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_76.Y = new();

                    var _tpl_curve_75 = _resolver_76.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_75 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_75)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_75.Length * 28);
                            if (_tpl_array_curve_75.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_75.Length * 28);
                            _tpl_curve_75.keys = _tpl_array_curve_75;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_75.keys = keyframes;
                    }

                    _tpl_curve_75.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_75.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_76.Z = new();

                    var _tpl_curve_77 = _resolver_76.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_77 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_77)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_77.Length * 28);
                            if (_tpl_array_curve_77.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_77.Length * 28);
                            _tpl_curve_77.keys = _tpl_array_curve_77;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_77.keys = keyframes;
                    }

                    _tpl_curve_77.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_77.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Left hand position is attached after its three curves.
                    _resolver_74.Position = _resolver_76;

                    // Left hand rotation: four curves, read X, Y, Z, W.
                    _resolver_86 = new();

                    _resolver_86.X = new();

                    var _tpl_curve_79 = _resolver_86.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_79 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_79)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_79.Length * 28);
                            if (_tpl_array_curve_79.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_79.Length * 28);
                            _tpl_curve_79.keys = _tpl_array_curve_79;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_79.keys = keyframes;
                    }

                    _tpl_curve_79.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_79.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_86.Y = new();

                    var _tpl_curve_81 = _resolver_86.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_81 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_81)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_81.Length * 28);
                            if (_tpl_array_curve_81.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_81.Length * 28);
                            _tpl_curve_81.keys = _tpl_array_curve_81;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_81.keys = keyframes;
                    }

                    _tpl_curve_81.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_81.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_86.Z = new();

                    var _tpl_curve_83 = _resolver_86.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_83 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_83)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_83.Length * 28);
                            if (_tpl_array_curve_83.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_83.Length * 28);
                            _tpl_curve_83.keys = _tpl_array_curve_83;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_83.keys = keyframes;
                    }

                    _tpl_curve_83.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_83.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_86.W = new();

                    var _tpl_curve_85 = _resolver_86.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_85 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_85)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_85.Length * 28);
                            if (_tpl_array_curve_85.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_85.Length * 28);
                            _tpl_curve_85.keys = _tpl_array_curve_85;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_85.keys = keyframes;
                    }

                    _tpl_curve_85.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_85.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_74.Rotation = _resolver_86;

                    // LeftHand is attached; only the right hand block remains for this animation.
                    _fld_30.LeftHand = _resolver_74;
                }

                {
                    // Right hand pose, the last of the five. After its W curve this animation is
                    // complete.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_88;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_90;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_100;

                    _resolver_88 = new();

                    _resolver_90 = new();

                    _resolver_90.X = new();

                    var _tpl_curve_87 = _resolver_90.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_87 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_87)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_87.Length * 28);
                            if (_tpl_array_curve_87.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_87.Length * 28);
                            _tpl_curve_87.keys = _tpl_array_curve_87;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_87.keys = keyframes;
                    }

                    _tpl_curve_87.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_87.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_90.Y = new();

                    var _tpl_curve_89 = _resolver_90.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_89 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_89)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_89.Length * 28);
                            if (_tpl_array_curve_89.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_89.Length * 28);
                            _tpl_curve_89.keys = _tpl_array_curve_89;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_89.keys = keyframes;
                    }

                    _tpl_curve_89.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_89.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_90.Z = new();

                    var _tpl_curve_91 = _resolver_90.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_91 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_91)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_91.Length * 28);
                            if (_tpl_array_curve_91.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_91.Length * 28);
                            _tpl_curve_91.keys = _tpl_array_curve_91;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_91.keys = keyframes;
                    }

                    _tpl_curve_91.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_91.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // Right hand position is done; its rotation curves follow.
                    _resolver_88.Position = _resolver_90;

                    // Right hand rotation, four curves in X, Y, Z, W order.
                    _resolver_100 = new();

                    _resolver_100.X = new();

                    var _tpl_curve_93 = _resolver_100.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_93 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_93)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_93.Length * 28);
                            if (_tpl_array_curve_93.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_93.Length * 28);
                            _tpl_curve_93.keys = _tpl_array_curve_93;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_93.keys = keyframes;
                    }

                    _tpl_curve_93.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_93.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_100.Y = new();

                    var _tpl_curve_95 = _resolver_100.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_95 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_95)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_95.Length * 28);
                            if (_tpl_array_curve_95.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_95.Length * 28);
                            _tpl_curve_95.keys = _tpl_array_curve_95;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_95.keys = keyframes;
                    }

                    _tpl_curve_95.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_95.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_100.Z = new();

                    var _tpl_curve_97 = _resolver_100.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_97 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_97)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_97.Length * 28);
                            if (_tpl_array_curve_97.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_97.Length * 28);
                            _tpl_curve_97.keys = _tpl_array_curve_97;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_97.keys = keyframes;
                    }

                    _tpl_curve_97.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_97.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_100.W = new();

                    var _tpl_curve_99 = _resolver_100.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_99 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_99)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_99.Length * 28);
                            if (_tpl_array_curve_99.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_99.Length * 28);
                            _tpl_curve_99.keys = _tpl_array_curve_99;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_99.keys = keyframes;
                    }

                    _tpl_curve_99.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_99.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // The right hand's rotation is attached after its fourth curve.
                    _resolver_88.Rotation = _resolver_100;

                    // RightHand is the last pose. Once it is attached, every field of the human
                    // animation has been read.
                    _fld_30.RightHand = _resolver_88;
                }

                // This assignment and the next only pass the same object between the aliases; no
                // new data is read.
                _i_22 = _fld_30;

                _resolver_21 = _i_22;
                // The finished animation is appended, so list order matches stream order.
                result.HumanAnimations.Add(_resolver_21);
            }

            // Facial section. For each animation it holds an Id, a duration and named blend-shape
            // curves. These are followed by a head pose and a camera pose (seven curves each) and
            // left and right eye rotations (four curves each).
            result.FacialAnimations = new();

            // An 8-byte facial animation count. Zero moves straight on to the lip-sync section.
            ulong _q_99 = reader.ReadUInt64();
            for (ulong _i_100 = 0; _i_100 < _q_99; _i_100++)
            {
                // _resolver_94 and _i_96 are the same new object for this pass.
                _resolver_94 = new();

                _i_96 = _resolver_94;

                _i_96.Id = reader.ReadInt32();

                // In this section Duration comes right after the Id, before the blend shapes. The
                // lip-sync section stores its duration after the blend shapes instead.
                _i_96.Duration = reader.ReadSingle();

            // A fresh BlendShapes list for each facial animation. It is filled with one (name,
            // curve) pair per stored entry.
            _i_96.BlendShapes = new();

            // Blend-shape count. Each entry is a length-prefixed name followed by one complete
            // curve.
            ulong _q_98 = reader.ReadUInt64();
            for (ulong _i_99 = 0; _i_99 < _q_98; _i_99++)
            {
                // ReadString consumes a 7-bit encoded byte length and then the text in the
                // reader's encoding. An empty name costs a single zero byte.
                _i_95.Item1 = reader.ReadString();

                // A new curve for each pair, so no two blend shapes share a curve even though the
                // tuple variable is reused.
                _i_95.Item2 = new();

                var _tpl_curve_97 = _i_95.Item2;
                // The blend-shape curve uses the same two key paths as the pose curves.
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_97 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_97)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_97.Length * 28);
                        if (_tpl_array_curve_97.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_97.Length * 28);
                        _tpl_curve_97.keys = _tpl_array_curve_97;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_97.keys = keyframes;
                }

                // The wrap modes end the pair. The next pair's name, or the head pose, follows
                // directly.
                _tpl_curve_97.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_97.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                // The tuple is copied into the list here, and the entry keeps this pass's name and
                // curve reference.
                _i_96.BlendShapes.Add(_i_95);
            }

                // _rela_101 is the same facial animation object. The pose and eye blocks below
                // attach to it.
                var _rela_101 = _resolver_94;

                {
                    // Head pose block: seven curves, position X, Y, Z then rotation X, Y, Z, W, as
                    // in the human poses.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_103;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_105;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_115;

                    _resolver_103 = new();

                    _resolver_105 = new();

                    _resolver_105.X = new();

                    var _tpl_curve_102 = _resolver_105.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_102 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_102)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_102.Length * 28);
                            if (_tpl_array_curve_102.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_102.Length * 28);
                            _tpl_curve_102.keys = _tpl_array_curve_102;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_102.keys = keyframes;
                    }

                    _tpl_curve_102.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_102.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_105.Y = new();

                    var _tpl_curve_104 = _resolver_105.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_104 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_104)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_104.Length * 28);
                            if (_tpl_array_curve_104.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_104.Length * 28);
                            _tpl_curve_104.keys = _tpl_array_curve_104;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_104.keys = keyframes;
                    }

                    _tpl_curve_104.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_104.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_105.Z = new();

                    var _tpl_curve_106 = _resolver_105.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_106 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_106)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_106.Length * 28);
                            if (_tpl_array_curve_106.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_106.Length * 28);
                            _tpl_curve_106.keys = _tpl_array_curve_106;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_106.keys = keyframes;
                    }

                    _tpl_curve_106.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_106.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // The head position is attached after its Z curve; the four rotation curves
                    // come next.
                    _resolver_103.Position = _resolver_105;

                    // Head rotation, four curves read X, Y, Z, W.
                    _resolver_115 = new();

                    _resolver_115.X = new();

                    var _tpl_curve_108 = _resolver_115.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_108 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_108)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_108.Length * 28);
                            if (_tpl_array_curve_108.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_108.Length * 28);
                            _tpl_curve_108.keys = _tpl_array_curve_108;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_108.keys = keyframes;
                    }

                    _tpl_curve_108.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_108.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_115.Y = new();

                    var _tpl_curve_110 = _resolver_115.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_110 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_110)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_110.Length * 28);
                            if (_tpl_array_curve_110.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_110.Length * 28);
                            _tpl_curve_110.keys = _tpl_array_curve_110;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_110.keys = keyframes;
                    }

                    _tpl_curve_110.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_110.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_115.Z = new();

                    var _tpl_curve_112 = _resolver_115.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_112 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_112)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_112.Length * 28);
                            if (_tpl_array_curve_112.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_112.Length * 28);
                            _tpl_curve_112.keys = _tpl_array_curve_112;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_112.keys = keyframes;
                    }

                    _tpl_curve_112.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_112.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_115.W = new();

                    var _tpl_curve_114 = _resolver_115.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_114 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_114)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_114.Length * 28);
                            if (_tpl_array_curve_114.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_114.Length * 28);
                            _tpl_curve_114.keys = _tpl_array_curve_114;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_114.keys = keyframes;
                    }

                    _tpl_curve_114.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_114.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_103.Rotation = _resolver_115;

                    // HeadPose is set. The camera pose starts at the next byte.
                    _rela_101.HeadPose = _resolver_103;
                }

                {
                    // Camera pose block, built like the head pose with seven curves.
                    global::Brilemex.Serialization.V20.PoseAnimation _resolver_117;
                    global::Brilemex.Serialization.V20.PositionAnimation _resolver_119;
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_129;

                    _resolver_117 = new();

                    _resolver_119 = new();

                    _resolver_119.X = new();

                    var _tpl_curve_116 = _resolver_119.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_116 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_116)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_116.Length * 28);
                            if (_tpl_array_curve_116.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_116.Length * 28);
                            _tpl_curve_116.keys = _tpl_array_curve_116;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_116.keys = keyframes;
                    }

                    _tpl_curve_116.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_116.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_119.Y = new();

                    var _tpl_curve_118 = _resolver_119.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_118 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_118)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_118.Length * 28);
                            if (_tpl_array_curve_118.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_118.Length * 28);
                            _tpl_curve_118.keys = _tpl_array_curve_118;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_118.keys = keyframes;
                    }

                    _tpl_curve_118.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_118.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_119.Z = new();

                    var _tpl_curve_120 = _resolver_119.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_120 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_120)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_120.Length * 28);
                            if (_tpl_array_curve_120.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_120.Length * 28);
                            _tpl_curve_120.keys = _tpl_array_curve_120;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_120.keys = keyframes;
                    }

                    _tpl_curve_120.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_120.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // The camera position is attached; its rotation follows.
                    _resolver_117.Position = _resolver_119;

                    // Camera rotation: four curves, X, Y, Z, W.
                    _resolver_129 = new();

                    _resolver_129.X = new();

                    var _tpl_curve_122 = _resolver_129.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_122 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_122)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_122.Length * 28);
                            if (_tpl_array_curve_122.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_122.Length * 28);
                            _tpl_curve_122.keys = _tpl_array_curve_122;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_122.keys = keyframes;
                    }

                    _tpl_curve_122.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_122.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_129.Y = new();

                    var _tpl_curve_124 = _resolver_129.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_124 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_124)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_124.Length * 28);
                            if (_tpl_array_curve_124.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_124.Length * 28);
                            _tpl_curve_124.keys = _tpl_array_curve_124;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_124.keys = keyframes;
                    }

                    _tpl_curve_124.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_124.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_129.Z = new();

                    var _tpl_curve_126 = _resolver_129.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_126 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_126)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_126.Length * 28);
                            if (_tpl_array_curve_126.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_126.Length * 28);
                            _tpl_curve_126.keys = _tpl_array_curve_126;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_126.keys = keyframes;
                    }

                    _tpl_curve_126.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_126.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_129.W = new();

                    var _tpl_curve_128 = _resolver_129.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_128 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_128)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_128.Length * 28);
                            if (_tpl_array_curve_128.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_128.Length * 28);
                            _tpl_curve_128.keys = _tpl_array_curve_128;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_128.keys = keyframes;
                    }

                    _tpl_curve_128.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_128.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_117.Rotation = _resolver_129;

                    // CameraPose is set. The two eye blocks that follow have no position curves.
                    _rela_101.CameraPose = _resolver_117;
                }

                {
                    // Left eye: a rotation only, four curves X, Y, Z and W, with nothing stored
                    // before them.
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_131;

                    _resolver_131 = new();

                    _resolver_131.X = new();

                    // The first eye curve's count follows directly after the camera pose's last
                    // wrap mode.
                    var _tpl_curve_130 = _resolver_131.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_130 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_130)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_130.Length * 28);
                            if (_tpl_array_curve_130.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_130.Length * 28);
                            _tpl_curve_130.keys = _tpl_array_curve_130;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_130.keys = keyframes;
                    }

                    _tpl_curve_130.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_130.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_131.Y = new();

                    var _tpl_curve_132 = _resolver_131.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_132 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_132)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_132.Length * 28);
                            if (_tpl_array_curve_132.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_132.Length * 28);
                            _tpl_curve_132.keys = _tpl_array_curve_132;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_132.keys = keyframes;
                    }

                    _tpl_curve_132.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_132.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_131.Z = new();

                    var _tpl_curve_134 = _resolver_131.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_134 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_134)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_134.Length * 28);
                            if (_tpl_array_curve_134.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_134.Length * 28);
                            _tpl_curve_134.keys = _tpl_array_curve_134;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_134.keys = keyframes;
                    }

                    _tpl_curve_134.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_134.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_131.W = new();

                    var _tpl_curve_136 = _resolver_131.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_136 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_136)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_136.Length * 28);
                            if (_tpl_array_curve_136.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_136.Length * 28);
                            _tpl_curve_136.keys = _tpl_array_curve_136;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_136.keys = keyframes;
                    }

                    _tpl_curve_136.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_136.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // LeftEye is set after its W curve.
                    _rela_101.LeftEye = _resolver_131;
                }

                {
                    // Right eye: the same four-curve rotation as the left eye.
                    global::Brilemex.Serialization.V20.RotationAnimation _resolver_143;

                    _resolver_143 = new();

                    _resolver_143.X = new();

                    var _tpl_curve_142 = _resolver_143.X;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_142 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_142)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_142.Length * 28);
                            if (_tpl_array_curve_142.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_142.Length * 28);
                            _tpl_curve_142.keys = _tpl_array_curve_142;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_142.keys = keyframes;
                    }

                    _tpl_curve_142.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_142.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_143.Y = new();

                    var _tpl_curve_144 = _resolver_143.Y;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_144 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_144)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_144.Length * 28);
                            if (_tpl_array_curve_144.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_144.Length * 28);
                            _tpl_curve_144.keys = _tpl_array_curve_144;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_144.keys = keyframes;
                    }

                    _tpl_curve_144.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_144.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_143.Z = new();

                    var _tpl_curve_146 = _resolver_143.Z;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_146 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_146)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_146.Length * 28);
                            if (_tpl_array_curve_146.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_146.Length * 28);
                            _tpl_curve_146.keys = _tpl_array_curve_146;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_146.keys = keyframes;
                    }

                    _tpl_curve_146.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_146.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _resolver_143.W = new();

                    var _tpl_curve_148 = _resolver_143.W;
                    if (_tpl_unity_keyframe_size == 28)
                    {
                        UnityEngine.Keyframe[] _tpl_array_curve_148 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                        fixed (void* keyframes_ptr = _tpl_array_curve_148)
                        {
                            byte[] data = reader.ReadBytes(_tpl_array_curve_148.Length * 28);
                            if (_tpl_array_curve_148.Length > 0)
                                System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_148.Length * 28);
                            _tpl_curve_148.keys = _tpl_array_curve_148;
                        }
                    }
                    else
                    {
                        ulong keyframe_count = reader.ReadUInt64();
                        var keyframes = new UnityEngine.Keyframe[keyframe_count];
                        for (var i = 0ul; i < keyframe_count; i++)
                        {
                            var key = new UnityEngine.Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keyframes[i] = key;
                        }
                        _tpl_curve_148.keys = keyframes;
                    }

                    _tpl_curve_148.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    _tpl_curve_148.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                    // RightEye is the last field of a facial animation.
                    _rela_101.RightEye = _resolver_143;
                }

                // With every curve empty (16 bytes each), the fixed part after the blend shapes is
                // 22 curves × 16 = 352 bytes: 7 head, 7 camera and 4 for each eye.
                _i_96 = _rela_101;

                _resolver_94 = _i_96;
                // The animation is appended in stream order, like the human animations.
                result.FacialAnimations.Add(_resolver_94);
            }

            // Lip-sync section. For each animation it holds an Id, named blend-shape curves and
            // finally a duration.
            result.LipSyncAnimations = new();

            // An 8-byte count of lip-sync animations.
            ulong _q_376 = reader.ReadUInt64();
            for (ulong _i_377 = 0; _i_377 < _q_376; _i_377++)
            {
                // _resolver_382 and _i_384 refer to the same new object.
                _resolver_382 = new();

                _i_384 = _resolver_382;

                _i_384.Id = reader.ReadInt32();

            // A fresh BlendShapes list per lip-sync animation, filled like the facial one with
            // (name, curve) pairs.
            _i_384.BlendShapes = new();

            ulong _q_380 = reader.ReadUInt64();
            for (ulong _i_381 = 0; _i_381 < _q_380; _i_381++)
            {
                // A length-prefixed name comes before each blend-shape curve.
                _i_383.Item1 = reader.ReadString();

                // A new curve per pair, so entries added earlier keep their own curves.
                _i_383.Item2 = new();

                var _tpl_curve_152 = _i_383.Item2;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_152 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_152)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_152.Length * 28);
                        if (_tpl_array_curve_152.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_152.Length * 28);
                        _tpl_curve_152.keys = _tpl_array_curve_152;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_152.keys = keyframes;
                }

                _tpl_curve_152.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_152.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                // The tuple is copied into the list, carrying its name and curve reference.
                _i_384.BlendShapes.Add(_i_383);
            }

                // Duration follows the blend shapes here, the reverse of the facial layout.
                // Reading it before them would take four bytes of the blend-shape count as a
                // float.
                _i_384.Duration = reader.ReadSingle();
                // The list receives _i_384, the same object _resolver_382 points to.
                result.LipSyncAnimations.Add(_i_384);
            }

            // Audio section. For each clip it holds an Id, a clip name and two 32-bit integers,
            // then the samples as a counted float array. The samples are rebuilt into a Unity
            // AudioClip.
            result.AudioClipAnimations = new();

            // An 8-byte clip count. Each clip is built and appended in stream order.
            ulong _q_567 = reader.ReadUInt64();
            for (ulong _i_568 = 0; _i_568 < _q_567; _i_568++)
            {
                _resolver_568 = new();

                _i_569 = _resolver_568;

                _i_569.Id = reader.ReadInt32();

                // The clip name is read here and passed to AudioClip.Create.
                string _tpl_string_569 = reader.ReadString();

                // The first integer is the channel count: it is passed as such to AudioClip.Create
                // and also divides the sample total. The second is passed as the frequency.
                int _tpl_int32_569 = reader.ReadInt32();
                int _tpl_int32_570 = reader.ReadInt32();
                float[] _tpl_unity_audioclip_569_n;
                {
                    // The 8-byte sample count is narrowed to int before use. It counts floats
                    // across all channels, not frames.
                    int _p_sql = (int)reader.ReadUInt64();
                    float[] _q_504 = new float[_p_sql];
                    _tpl_unity_audioclip_569_n = _q_504;
                    // Reads count × 4 bytes and copies them raw into the float array, so they land
                    // in the machine's own byte order. For example, 1000 samples read 4000 bytes.
                    System.Buffer.BlockCopy(reader.ReadBytes(_p_sql * 4), 0, _q_504, 0, _p_sql * 4);
                }
                // The length per channel is total samples divided by channels: 88200 floats with 2
                // channels gives a 44100-sample clip. A channel count of zero throws
                // DivideByZeroException. The final false makes a non-streamed clip that holds its
                // samples in memory.
                UnityEngine.AudioClip _tpl_unity_audioclip_569 = UnityEngine.AudioClip.Create(_tpl_string_569, _tpl_unity_audioclip_569_n.Length / _tpl_int32_569, _tpl_int32_569, _tpl_int32_570, false);
                // Loads every sample into the new clip, starting at offset 0.
                _tpl_unity_audioclip_569.SetData(_tpl_unity_audioclip_569_n, 0);
                // Only the AudioClip is stored on the animation; the float array is not kept.
                _i_569.AudioClip = _tpl_unity_audioclip_569;
                result.AudioClipAnimations.Add(_i_569);
            }

            // Triangulated pose section. For each animation it holds an Id and a counted array of
            // position animations, each of three curves X, Y and Z.
            result.TriangulatedPoseAnimations = new();

            // An 8-byte count of triangulated pose animations.
            ulong _q_624 = reader.ReadUInt64();
            for (ulong _i_625 = 0; _i_625 < _q_624; _i_625++)
            {
                _resolver_625 = new();

                _i_626 = _resolver_625;

                _i_626.Id = reader.ReadInt32();

            // The count of position animations sizes the array. Zero gives an empty array and
            // reads no curves.
            ulong _q_627 = reader.ReadUInt64();
            _p_631 = new global::Brilemex.Serialization.V20.PositionAnimation[_q_627];
            for (ulong _i_628 = 0; _i_628 < _q_627; _i_628++)
            {
                // A new position animation for every element, so array slots never share curves.
                _i_632 = new();

                _i_632.X = new();

                // X of this element; Y and Z follow in the same curve layout.
                var _tpl_curve_634 = _i_632.X;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_634 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_634)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_634.Length * 28);
                        if (_tpl_array_curve_634.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_634.Length * 28);
                        _tpl_curve_634.keys = _tpl_array_curve_634;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_634.keys = keyframes;
                }

                _tpl_curve_634.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_634.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Y starts right after X's post wrap mode.
                _i_632.Y = new();

                var _tpl_curve_638 = _i_632.Y;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_638 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_638)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_638.Length * 28);
                        if (_tpl_array_curve_638.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_638.Length * 28);
                        _tpl_curve_638.keys = _tpl_array_curve_638;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_638.keys = keyframes;
                }

                _tpl_curve_638.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_638.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Z is the last curve of each element.
                _i_632.Z = new();

                var _tpl_curve_642 = _i_632.Z;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_642 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_642)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_642.Length * 28);
                        if (_tpl_array_curve_642.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_642.Length * 28);
                        _tpl_curve_642.keys = _tpl_array_curve_642;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_642.keys = keyframes;
                }

                _tpl_curve_642.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_642.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Stored by index, so array order matches stream order.
                _p_631[_i_628] = _i_632;
            }

            // The array is attached after every element is read. For example, 4 elements with
            // empty curves read 8 + 4 × 3 × 16 = 200 bytes after the Id.
            _i_626.PositionAnimations = _p_631;
                result.TriangulatedPoseAnimations.Add(_i_626);
            }

            // Video section. For each video it holds an Id, path, duration, width, height, frame
            // rate, sync offset, a muted flag and a resolution index. Then come an optional
            // intrinsics preset, an always-present extrinsics matrix, optional landmark data, a
            // rotation and two flip flags.
            result.VideoAnimations = new();

            // An 8-byte video count.
            ulong _q_2137 = reader.ReadUInt64();
            for (ulong _i_2138 = 0; _i_2138 < _q_2137; _i_2138++)
            {
                _resolver_2138 = new();

                _i_2139 = _resolver_2138;

                _i_2139.Id = reader.ReadInt32();

                // The path is a length-prefixed string. Width and Height after it are the video's
                // own size, separate from the preset's.
                _i_2139.Path = reader.ReadString();

                _i_2139.Duration = reader.ReadSingle();

                _i_2139.Width = reader.ReadInt32();

                _i_2139.Height = reader.ReadInt32();

                _i_2139.FrameRate = reader.ReadSingle();

                _i_2139.SyncOffset = reader.ReadSingle();

                // Each boolean is one byte in the stream.
                _i_2139.Muted = reader.ReadBoolean();

                _i_2139.ResolutionIndex = reader.ReadInt32();

            // Set to null first, so when the presence byte is false the field stays null and no
            // preset bytes are read.
            _i_2139.IntrinsicsCalibrationPreset = null;

            // Presence byte for the intrinsics preset.
            bool _tpl_bool_2139p = reader.ReadBoolean();
            if (_tpl_bool_2139p)
            {
                // A new preset for each video that has one. The shared variable is replaced before
                // use, so no preset carries over into the next video.
                _p_2156 = new global::Brilemex.Serialization.V20.IntrinsicsCalibrationPreset();

            // Intrinsics matrix: twelve doubles in row order M00 to M23, three rows of four, 96
            // bytes.
            _p_2157 = new global::Brilemex.Serialization.V20.IntrinsicsMatrix();
            _p_2157.M00 = reader.ReadDouble();
            _p_2157.M01 = reader.ReadDouble();
            _p_2157.M02 = reader.ReadDouble();
            _p_2157.M03 = reader.ReadDouble();
            _p_2157.M10 = reader.ReadDouble();
            _p_2157.M11 = reader.ReadDouble();
            _p_2157.M12 = reader.ReadDouble();
            _p_2157.M13 = reader.ReadDouble();
            _p_2157.M20 = reader.ReadDouble();
            _p_2157.M21 = reader.ReadDouble();
            _p_2157.M22 = reader.ReadDouble();
            _p_2157.M23 = reader.ReadDouble();

            _p_2156.IntrinsicsMatrix = _p_2157;

            // Five distortion doubles, 40 bytes, in the order K1, K2, P1, P2, K3.
            _p_2158 = new global::Brilemex.Serialization.V20.DistortionCoefficients();
            _p_2158.K1 = reader.ReadDouble();
            _p_2158.K2 = reader.ReadDouble();
            _p_2158.P1 = reader.ReadDouble();
            _p_2158.P2 = reader.ReadDouble();
            _p_2158.K3 = reader.ReadDouble();

            _p_2156.DistortionCoefficients = _p_2158;

            // The preset's own Width and Height as 32-bit integers.
            _p_2156.Width = reader.ReadInt32();

            _p_2156.Height = reader.ReadInt32();

            // Preset name, a length-prefixed string.
            string _tpl_string_2156 = reader.ReadString();
            _p_2156.PresetName = _tpl_string_2156;

            // Last field of the preset. With an empty name, one preset takes 96 + 40 + 8 + 1 + 1 =
            // 146 bytes after its presence byte.
            _p_2156.IsBuildInPreset = reader.ReadBoolean();

            // Only a fully read preset is attached.
            _i_2139.IntrinsicsCalibrationPreset = _p_2156;
            }

            // Extrinsics has no presence byte and is always read. It is sixteen doubles, M00 to
            // M33 in row order, 128 bytes.
            var _tpl_extrinsics_2139 = new global::Brilemex.Serialization.V20.ExtrinsicsMatrix();

            _tpl_extrinsics_2139.M00 = reader.ReadDouble();

            _tpl_extrinsics_2139.M01 = reader.ReadDouble();

            _tpl_extrinsics_2139.M02 = reader.ReadDouble();

            _tpl_extrinsics_2139.M03 = reader.ReadDouble();

            _tpl_extrinsics_2139.M10 = reader.ReadDouble();

            _tpl_extrinsics_2139.M11 = reader.ReadDouble();

            _tpl_extrinsics_2139.M12 = reader.ReadDouble();

            _tpl_extrinsics_2139.M13 = reader.ReadDouble();

            _tpl_extrinsics_2139.M20 = reader.ReadDouble();

            _tpl_extrinsics_2139.M21 = reader.ReadDouble();

            _tpl_extrinsics_2139.M22 = reader.ReadDouble();

            _tpl_extrinsics_2139.M23 = reader.ReadDouble();

            _tpl_extrinsics_2139.M30 = reader.ReadDouble();

            _tpl_extrinsics_2139.M31 = reader.ReadDouble();

            _tpl_extrinsics_2139.M32 = reader.ReadDouble();

            _tpl_extrinsics_2139.M33 = reader.ReadDouble();

            // The matrix is attached after all sixteen values are read.
            _i_2139.ExtrinsicsMatrix = _tpl_extrinsics_2139;

            // Mocap follows the same pattern: null by default, filled only when its presence byte
            // is true.
            _i_2139.Mocap = null;

            bool _tpl_bool_2139 = reader.ReadBoolean();
            if (_tpl_bool_2139)
            {
                // A new estimated pose animation for each video that has one.
                _p_2177 = new global::Brilemex.Serialization.V20.EstimatedPoseAnimation();

            // The landmark count sizes the array of landmark animations.
            ulong _q_2178 = reader.ReadUInt64();
            _p_2178 = new global::Brilemex.Serialization.V20.LandmarkAnimation[_q_2178];
            for (ulong _i_2179 = 0; _i_2179 < _q_2178; _i_2179++)
            {
                // Each landmark is a new object with four curves: X, Y, Z and Visibility.
                _p_2178[_i_2179] = new();

                // X of this landmark; Y, Z and Visibility follow with the same curve layout.
                _p_2178[_i_2179].X = new();

                var _tpl_curve_2180 = _p_2178[_i_2179].X;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_2180 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_2180)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_2180.Length * 28);
                        if (_tpl_array_curve_2180.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_2180.Length * 28);
                        _tpl_curve_2180.keys = _tpl_array_curve_2180;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_2180.keys = keyframes;
                }

                _tpl_curve_2180.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_2180.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Y of the landmark, directly after X's wrap modes.
                _p_2178[_i_2179].Y = new();

                var _tpl_curve_2182 = _p_2178[_i_2179].Y;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_2182 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_2182)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_2182.Length * 28);
                        if (_tpl_array_curve_2182.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_2182.Length * 28);
                        _tpl_curve_2182.keys = _tpl_array_curve_2182;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_2182.keys = keyframes;
                }

                _tpl_curve_2182.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_2182.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Z of the landmark.
                _p_2178[_i_2179].Z = new();

                var _tpl_curve_2184 = _p_2178[_i_2179].Z;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_2184 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_2184)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_2184.Length * 28);
                        if (_tpl_array_curve_2184.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_2184.Length * 28);
                        _tpl_curve_2184.keys = _tpl_array_curve_2184;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_2184.keys = keyframes;
                }

                _tpl_curve_2184.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_2184.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                // Visibility is a fourth curve with the same layout as the coordinates. It closes
                // each landmark's record.
                _p_2178[_i_2179].Visibility = new();

                var _tpl_curve_2186 = _p_2178[_i_2179].Visibility;
                if (_tpl_unity_keyframe_size == 28)
                {
                    UnityEngine.Keyframe[] _tpl_array_curve_2186 = new UnityEngine.Keyframe[reader.ReadUInt64()];
                    fixed (void* keyframes_ptr = _tpl_array_curve_2186)
                    {
                        byte[] data = reader.ReadBytes(_tpl_array_curve_2186.Length * 28);
                        if (_tpl_array_curve_2186.Length > 0)
                            System.Runtime.InteropServices.Marshal.Copy(data, 0, (System.IntPtr)keyframes_ptr, _tpl_array_curve_2186.Length * 28);
                        _tpl_curve_2186.keys = _tpl_array_curve_2186;
                    }
                }
                else
                {
                    ulong keyframe_count = reader.ReadUInt64();
                    var keyframes = new UnityEngine.Keyframe[keyframe_count];
                    for (var i = 0ul; i < keyframe_count; i++)
                    {
                        var key = new UnityEngine.Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyframes[i] = key;
                    }
                    _tpl_curve_2186.keys = keyframes;
                }

                _tpl_curve_2186.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                _tpl_curve_2186.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            }

            // The landmark array is attached after every landmark is read.
            _p_2177.LandmarksAnimation = _p_2178;

            // Mocap is set only inside the present branch.
            _i_2139.Mocap = _p_2177;
            }

            // Rotation is a plain 32-bit integer read after the optional blocks, whether or not
            // they were present.
            _i_2139.Rotation = reader.ReadInt32();

            // Two one-byte flags, FlippedX then FlippedY, end each video record.
            _i_2139.FlippedX = reader.ReadBoolean();

            _i_2139.FlippedY = reader.ReadBoolean();
                // Each video is appended in stream order.
                result.VideoAnimations.Add(_i_2139);
            }

            // One 4-byte integer between the video and Brilemex sections, with no count or
            // presence byte.
            result.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemex section. Each entry holds an Id, a path and a foot offset (3 floats), a
            // rotation offset (x, y, z, w) and a position offset (3 floats). After these come a
            // blend-shape remapping list, left and right eye remap values, pose offsets keyed by
            // bone, a T-pose flag and a user name.
            result.Brilemexs = new();

            // An 8-byte entry count.
            ulong _q_2468 = reader.ReadUInt64();
            for (ulong _i_2469 = 0; _i_2469 < _q_2468; _i_2469++)
            {
                // _resolver_2469 and _i_2470 are the same new entry.
                _resolver_2469 = new();

                _i_2470 = _resolver_2469;

                _i_2470.Id = reader.ReadInt32();

                _i_2470.Path = reader.ReadString();

                // The foot offset is three floats, x, y, z, 12 bytes.
                UnityEngine.Vector3 _tpl_foot_2470 = new();

                _tpl_foot_2470.x = reader.ReadSingle();

                _tpl_foot_2470.y = reader.ReadSingle();

                _tpl_foot_2470.z = reader.ReadSingle();

                _i_2470.FootOffset = _tpl_foot_2470;

                // Quaternion components are set straight from the stream in x, y, z, w order.
                // Nothing here normalizes them.
                UnityEngine.Quaternion _tpl_rotation_2470 = new();

                _tpl_rotation_2470.x = reader.ReadSingle();

                _tpl_rotation_2470.y = reader.ReadSingle();

                _tpl_rotation_2470.z = reader.ReadSingle();

                _tpl_rotation_2470.w = reader.ReadSingle();

                _i_2470.RotationOffset = _tpl_rotation_2470;

                // The position offset is three more floats, read after the rotation.
                UnityEngine.Vector3 _tpl_position_2470 = new();

                _tpl_position_2470.x = reader.ReadSingle();

                _tpl_position_2470.y = reader.ReadSingle();

                _tpl_position_2470.z = reader.ReadSingle();

                _i_2470.PositionOffset = _tpl_position_2470;

            // The remapping list is created empty, then filled from a counted array.
            _i_2470.AppleNameToBlendShapeRemapping = new();

            // Count of remapping entries. Each is a name and two floats.
            ulong _q_2481 = reader.ReadUInt64();
            _p_2480 = new global::Brilemex.Serialization.V20.RemappingBlendShapeApple[_q_2481];
            for (ulong _i_2479 = 0; _i_2479 < _q_2481; _i_2479++)
            {
                _p_2480[_i_2479] = new();

                // Each remapping entry's name comes before its min and max values.
                string _tpl_string_2480 = reader.ReadString();
                _p_2480[_i_2479].AppleName = _tpl_string_2480;

                // MinRemapping and then MaxRemapping, 4 bytes each.
                _p_2480[_i_2479].MinRemapping = reader.ReadSingle();

                _p_2480[_i_2479].MaxRemapping = reader.ReadSingle();
            }

            // AddRange runs after the array is filled, so list order matches stream order.
            _i_2470.AppleNameToBlendShapeRemapping.AddRange(_p_2480);

            // Left eye remap: four floats, MinVertical, MaxVertical, MinHorizontal, MaxHorizontal,
            // 16 bytes.
            _p_2481 = new();

            _p_2481.MinVertical = reader.ReadSingle();

            _p_2481.MaxVertical = reader.ReadSingle();

            _p_2481.MinHorizontal = reader.ReadSingle();

            _p_2481.MaxHorizontal = reader.ReadSingle();

            _i_2470.LeftEyeRemapValues = _p_2481;

            // Right eye remap, in the same 16-byte layout and field order as the left.
            _p_2482 = new();

            _p_2482.MinVertical = reader.ReadSingle();

            _p_2482.MaxVertical = reader.ReadSingle();

            _p_2482.MinHorizontal = reader.ReadSingle();

            _p_2482.MaxHorizontal = reader.ReadSingle();

            _i_2470.RightEyeRemapValues = _p_2482;

            // Pose offsets start empty and are filled from a counted list of bone and vector
            // pairs.
            _i_2470.PoseOffsets = new();

            // Each entry is a 4-byte bone value and a 12-byte vector, 16 bytes. Three entries read
            // 48 bytes after the 8-byte count.
            ulong _q_2498 = reader.ReadUInt64();
            for (ulong _i_2499 = 0; _i_2499 < _q_2498; _i_2499++)
            {
                UnityEngine.HumanBodyBones _tpl_value_2499;
                // The bone is cast from a 32-bit integer without a range check.
                _tpl_value_2499 = (UnityEngine.HumanBodyBones)reader.ReadInt32();
                _i_2496 = _tpl_value_2499;

                _i_2497 = new();

                _i_2497.x = reader.ReadSingle();

                _i_2497.y = reader.ReadSingle();

                _i_2497.z = reader.ReadSingle();

                // Added under its bone key, in stream order.
                _i_2470.PoseOffsets.Add(_i_2496, _i_2497);
            }

            // One-byte flag read after the pose offsets.
            _i_2470.EnforceTPoseOnImport = reader.ReadBoolean();

            // The user name is the last field of an entry.
            _i_2470.UserName = reader.ReadString();
                // The list receives _resolver_2469, the same object filled through _i_2470.
                result.Brilemexs.Add(_resolver_2469);
            }

            // Takes section. Each take holds an Id, a name, an optional Brilemex id, recording
            // settings and an animation bundle. Then come optional In and Out times, a current
            // time, an optional calibration take reference, a lens preset name, mocap intervals
            // and a pose flag.
            result.Takes = new();

            // An 8-byte take count.
            ulong _q_2548 = reader.ReadUInt64();
            for (ulong _i_2549 = 0; _i_2549 < _q_2548; _i_2549++)
            {
                _resolver_2549 = new();

                _i_2550 = _resolver_2549;

                _i_2550.Id = reader.ReadInt32();

                // The take name is a length-prefixed string.
                _i_2550.Name = reader.ReadString();

                // Presence byte then value. An absent id costs 1 byte and a present one 5.
                bool _tpl_bool_2550 = reader.ReadBoolean();
                if (_tpl_bool_2550)
                {
                    _i_2550.BrilemexId = (int?)reader.ReadInt32();
                }
                else
                {
                    _i_2550.BrilemexId = null;
                }

                // Recording settings: three one-byte flags, Facial, LipSync and Audio, then a
                // counted bool array for human bones.
                _p_2570 = new global::Brilemex.Serialization.V20.RecordingSettings();
                _p_2570.Facial = reader.ReadBoolean();
                _p_2570.LipSync = reader.ReadBoolean();
                _p_2570.Audio = reader.ReadBoolean();

            // The count is 8 bytes and each bool is one byte. For example, 55 bones read 8 + 55
            // bytes.
            ulong _tpl_bitarray_2570_2 = reader.ReadUInt64();
            _p_2571 = new bool[_tpl_bitarray_2570_2];
            // The bytes are block-copied straight into the bool array, one byte per element.
            System.Buffer.BlockCopy(reader.ReadBytes((int)_tpl_bitarray_2570_2), 0, _p_2571, 0, (int)_tpl_bitarray_2570_2);

            _p_2570.HumanBones = _p_2571;

            _i_2550.RecordingSettings = _p_2570;

            // A take always has an animation bundle, with no presence byte. A clip's sample bundle
            // read later does have one.
            _p_2572 = new global::Brilemex.Serialization.V20.AnimationBundle();

            // Five optional ids in fixed order: human, facial, lip-sync, audio clip and
            // triangulated pose. Each is a presence byte and then a 4-byte id.
            bool _tpl_bool_2572 = reader.ReadBoolean();
            if (_tpl_bool_2572)
            {
                _p_2572.HumanAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2572.HumanAnimationId = null;
            }

            // Facial animation id, second of the five.
            bool _tpl_bool_2572p = reader.ReadBoolean();
            if (_tpl_bool_2572p)
            {
                _p_2572.FacialAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2572.FacialAnimationId = null;
            }

            // Lip-sync animation id, third.
            bool _tpl_bool_2572pp = reader.ReadBoolean();
            if (_tpl_bool_2572pp)
            {
                _p_2572.LipSyncAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2572.LipSyncAnimationId = null;
            }

            // Audio clip animation id, fourth.
            bool _tpl_bool_2572ppp = reader.ReadBoolean();
            if (_tpl_bool_2572ppp)
            {
                _p_2572.AudioClipAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2572.AudioClipAnimationId = null;
            }

            // Triangulated pose animation id, last of the five optional ids.
            bool _tpl_bool_2572pppp = reader.ReadBoolean();
            if (_tpl_bool_2572pppp)
            {
                _p_2572.TriangulatedPoseAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2572.TriangulatedPoseAnimationId = null;
            }

            // Video ids are a counted list of 4-byte integers rather than an optional single
            // value.
            _p_2572.VideoAnimationIds = new();

            // A count of zero leaves the list empty.
            ulong _q_2594 = reader.ReadUInt64();
            for (ulong _i_2595 = 0; _i_2595 < _q_2594; _i_2595++)
            {
                int _tpl_int32_2595;
                _tpl_int32_2595 = reader.ReadInt32();
                _i_2594 = _tpl_int32_2595;
                _p_2572.VideoAnimationIds.Add(_i_2594);
            }

            // The bundle is attached after its video id list.
            _i_2550.AnimationBundle = _p_2572;

            // In and Out are optional floats, each behind its own presence byte.
            bool _tpl_bool_2550p = reader.ReadBoolean();
            if (_tpl_bool_2550p)
            {
                _i_2550.In = (float?)reader.ReadSingle();
            }
            else
            {
                _i_2550.In = null;
            }

            bool _tpl_bool_2550pp = reader.ReadBoolean();
            if (_tpl_bool_2550pp)
            {
                _i_2550.Out = (float?)reader.ReadSingle();
            }
            else
            {
                _i_2550.Out = null;
            }

            // CurrentTime is always present, between Out and the calibration reference.
            _i_2550.CurrentTime = reader.ReadSingle();

            // Optional calibration take reference id.
            bool _tpl_bool_2550ppp = reader.ReadBoolean();
            if (_tpl_bool_2550ppp)
            {
                _i_2550.CalibrationTakeReferenceId = (int?)reader.ReadInt32();
            }
            else
            {
                _i_2550.CalibrationTakeReferenceId = null;
            }

            // Lens preset name, a length-prefixed string.
            string _tpl_string_2550 = reader.ReadString();
            _i_2550.CurrentLensPreset = _tpl_string_2550;

            // Mocap intervals: a count, then Start and End floats, 8 bytes per interval.
            _i_2550.HumanMotionFromMocap = new();

            ulong _q_2597 = reader.ReadUInt64();
            _p_2598 = new global::Brilemex.Serialization.V20.Interval[_q_2597];
            for (ulong _i_2597 = 0; _i_2597 < _q_2597; _i_2597++)
            {
                _p_2598[_i_2597] = new();

                _p_2598[_i_2597].Start = reader.ReadSingle();

                _p_2598[_i_2597].End = reader.ReadSingle();
            }

            // Added in stream order after the array is filled.
            _i_2550.HumanMotionFromMocap.AddRange(_p_2598);

                // IsPose is the last byte of a take.
                _i_2550.IsPose = reader.ReadBoolean();
                // Each take is appended in stream order.
                result.Takes.Add(_resolver_2549);
            }

            // The timeline is always present. It holds tracks, then a current time and optional In
            // and Out.
            _p_2601 = new global::Brilemex.Serialization.V20.Timeline();

            _p_2601.Tracks = new();

            // Track count. Each track is a name and its clips, then three one-byte flags.
            ulong _q_2670 = reader.ReadUInt64();
            for (ulong _i_2671 = 0; _i_2671 < _q_2670; _i_2671++)
            {
                // _resolver_2603 and _i_2604 are the same new track.
                _resolver_2603 = new();

                _i_2604 = _resolver_2603;

                // Track name, a length-prefixed string.
                string _tpl_string_2604 = reader.ReadString();
                _i_2604.Name = _tpl_string_2604;

            // A fresh clip list per track.
            _i_2604.Clips = new();

            // Clip count for this track.
            ulong _q_2668 = reader.ReadUInt64();
            for (ulong _i_2669 = 0; _i_2669 < _q_2668; _i_2669++)
            {
                // _resolver_2606 and _i_2607 are the same new clip.
                _resolver_2606 = new();

                _i_2607 = _resolver_2606;

                _i_2607.Id = reader.ReadInt32();

            // Clip name, read after its Id.
            string _tpl_string_2607p = reader.ReadString();
            _i_2607.Name = _tpl_string_2607p;

                // CroppedStart then CroppedEnd, two floats.
                _i_2607.CroppedStart = reader.ReadSingle();

                _i_2607.CroppedEnd = reader.ReadSingle();

                // The recording settings use the same layout as a take's: three flag bytes and a
                // counted bool array.
                _p_2627 = new global::Brilemex.Serialization.V20.RecordingSettings();
                _p_2627.Facial = reader.ReadBoolean();
                _p_2627.LipSync = reader.ReadBoolean();
                _p_2627.Audio = reader.ReadBoolean();

                ulong _tpl_bitarray_2627_2 = reader.ReadUInt64();
                _p_2628 = new bool[_tpl_bitarray_2627_2];
                System.Buffer.BlockCopy(reader.ReadBytes((int)_tpl_bitarray_2627_2), 0, _p_2628, 0, (int)_tpl_bitarray_2627_2);

                _p_2627.HumanBones = _p_2628;

                _i_2607.RecordingSettings = _p_2627;

            // Five filter lists in fixed order: keyframe reduction, lip-sync, median, one-euro and
            // foot sliding. Each is a count and then the fields of each filter.
            _i_2607.KeyframeReductionFilters = new();

            ulong _q_2639 = reader.ReadUInt64();
            _p_2639 = new global::Brilemex.Serialization.V20.KeyframeReductionFilter[_q_2639];
            for (ulong _i_2638 = 0; _i_2638 < _q_2639; _i_2638++)
            {
                _p_2639[_i_2638] = new();

                // A reduction filter is one float.
                _p_2639[_i_2638].ReductionAmount = reader.ReadSingle();
            }

            _i_2607.KeyframeReductionFilters.AddRange(_p_2639);

            _i_2607.LipSyncFilters = new();

            // Lip-sync filters store only their count. A count of 3 builds three default filters
            // and reads no further bytes.
            ulong _q_2644 = reader.ReadUInt64();
            _p_2644 = new global::Brilemex.Serialization.V20.LipSyncFilter[_q_2644];
            for (ulong _i_2643 = 0; _i_2643 < _q_2644; _i_2643++)
            {
                _p_2644[_i_2643] = new();
            }

            _i_2607.LipSyncFilters.AddRange(_p_2644);

            _i_2607.MedianFilters = new();

            ulong _q_2648 = reader.ReadUInt64();
            _p_2648 = new global::Brilemex.Serialization.V20.MedianFilter[_q_2648];
            for (ulong _i_2647 = 0; _i_2647 < _q_2648; _i_2647++)
            {
                _p_2648[_i_2647] = new();

                // A median filter is one unsigned 32-bit window size.
                _p_2648[_i_2647].WindowSize = reader.ReadUInt32();
            }

            _i_2607.MedianFilters.AddRange(_p_2648);

            _i_2607.OneEuroFilters = new();

            ulong _q_2651 = reader.ReadUInt64();
            _p_2651 = new global::Brilemex.Serialization.V20.OneEuroFilter[_q_2651];
            for (ulong _i_2650 = 0; _i_2650 < _q_2651; _i_2650++)
            {
                _p_2651[_i_2650] = new();

                // A one-euro filter is a body part integer followed by four floats, 20 bytes. The
                // body part is cast without a range check.
                _p_2651[_i_2650].BodyPart = (global::Brilemex.Serialization.V20.BodyPart)reader.ReadInt32();

                _p_2651[_i_2650].Frequency = reader.ReadSingle();

                _p_2651[_i_2650].MinimumCutoffFrequency = reader.ReadSingle();

                _p_2651[_i_2650].Beta = reader.ReadSingle();

                _p_2651[_i_2650].CutoffForDerivative = reader.ReadSingle();
            }

            _i_2607.OneEuroFilters.AddRange(_p_2651);

            _i_2607.RemoveFootSlidingFilters = new();

            ulong _q_2657 = reader.ReadUInt64();
            _p_2657 = new global::Brilemex.Serialization.V20.RemoveFootSlidingFilter[_q_2657];
            for (ulong _i_2656 = 0; _i_2656 < _q_2657; _i_2656++)
            {
                _p_2657[_i_2656] = new();

                // A foot sliding filter is Threshold then Offset, 8 bytes.
                _p_2657[_i_2656].Threshold = reader.ReadSingle();

                _p_2657[_i_2656].Offset = reader.ReadSingle();
            }

            _i_2607.RemoveFootSlidingFilters.AddRange(_p_2657);

                // TakeReferenceId is a plain 4-byte integer, always present, unlike the optional
                // bundle and Brilemex id that follow.
                _i_2607.TakeReferenceId = reader.ReadInt32();

            // The sample bundle is optional. When present, its layout matches the take's animation
            // bundle.
            bool _tpl_bool_2658 = reader.ReadBoolean();
            if (_tpl_bool_2658)
            {
            // A new bundle for each clip that has one.
            _p_2659 = new global::Brilemex.Serialization.V20.AnimationBundle();

            bool _tpl_bool_2659 = reader.ReadBoolean();
            if (_tpl_bool_2659)
            {
                _p_2659.HumanAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2659.HumanAnimationId = null;
            }

            bool _tpl_bool_2659p = reader.ReadBoolean();
            if (_tpl_bool_2659p)
            {
                _p_2659.FacialAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2659.FacialAnimationId = null;
            }

            bool _tpl_bool_2659pp = reader.ReadBoolean();
            if (_tpl_bool_2659pp)
            {
                _p_2659.LipSyncAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2659.LipSyncAnimationId = null;
            }

            bool _tpl_bool_2659ppp = reader.ReadBoolean();
            if (_tpl_bool_2659ppp)
            {
                _p_2659.AudioClipAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2659.AudioClipAnimationId = null;
            }

            bool _tpl_bool_2659pppp = reader.ReadBoolean();
            if (_tpl_bool_2659pppp)
            {
                _p_2659.TriangulatedPoseAnimationId = (int?)reader.ReadInt32();
            }
            else
            {
                _p_2659.TriangulatedPoseAnimationId = null;
            }

            // Video ids of the sample bundle, a counted list of integers.
            _p_2659.VideoAnimationIds = new();

            ulong _q_2666 = reader.ReadUInt64();
            for (ulong _i_2667 = 0; _i_2667 < _q_2666; _i_2667++)
            {
                int _tpl_int32_2667;
                _tpl_int32_2667 = reader.ReadInt32();
                _i_2666 = _tpl_int32_2667;
                _p_2659.VideoAnimationIds.Add(_i_2666);
            }

            // Set only when the presence byte was true.
            _i_2607.AnimationBundleSample = _p_2659;
            }
            else
            {
                // With no sample bundle the field is null and no bundle bytes are read.
                _i_2607.AnimationBundleSample = null;
            }

            // Optional Brilemex id for the clip.
            bool _tpl_bool_2607 = reader.ReadBoolean();
            if (_tpl_bool_2607)
            {
                _i_2607.BrilemexId = (int?)reader.ReadInt32();
            }
            else
            {
                _i_2607.BrilemexId = null;
            }

                // Begin is a float read after the optional id.
                _i_2607.Begin = reader.ReadSingle();

            // Group ids are a counted list of 4-byte integers.
            _i_2607.GroupIds = new();

            ulong _q_2666p = reader.ReadUInt64();
            for (ulong _i_2667p = 0; _i_2667p < _q_2666p; _i_2667p++)
            {
                int _tpl_int32_2667p;
                _tpl_int32_2667p = reader.ReadInt32();
                _p_2667 = _tpl_int32_2667p;
                _i_2607.GroupIds.Add(_p_2667);
            }

                // IsPose is the last byte of a clip.
                _i_2607.IsPose = reader.ReadBoolean();
                // The clip goes into its track in stream order.
                _i_2604.Clips.Add(_resolver_2606);
            }

                // The three track flags, Sampling, Locked and Visible, come after all of the
                // track's clips.
                _i_2604.Sampling = reader.ReadBoolean();

                _i_2604.Locked = reader.ReadBoolean();

                _i_2604.Visible = reader.ReadBoolean();
                // The track is appended once its flags are read.
                _p_2601.Tracks.Add(_resolver_2603);
            }

            // The timeline's current time follows the last track.
            _p_2601.CurrentTime = reader.ReadSingle();

            // In and Out are optional floats behind presence bytes.
            bool _tpl_bool_2601 = reader.ReadBoolean();
            if (_tpl_bool_2601)
            {
                _p_2601.In = (float?)reader.ReadSingle();
            }
            else
            {
                _p_2601.In = null;
            }

            bool _tpl_bool_2601p = reader.ReadBoolean();
            if (_tpl_bool_2601p)
            {
                _p_2601.Out = (float?)reader.ReadSingle();
            }
            else
            {
                _p_2601.Out = null;
            }

            // The timeline is attached to the result after its Out value.
            result.Timeline = _p_2601;

            // Skybox textures. Each entry holds a texture (width, height, counted bytes), an
            // optional depth texture, position, rotation, scale and a depth factor.
            result.SkyboxTextures = new();

            // An 8-byte skybox entry count.
            ulong _q_2767 = reader.ReadUInt64();
            for (ulong _i_2768 = 0; _i_2768 < _q_2767; _i_2768++)
            {
                _resolver_2769 = new();

                _i_2770 = _resolver_2769;

                _p_2775 = new global::Brilemex.Serialization.V20.SerializableTexture2D();
                // Width then Height, 4 bytes each.
                _p_2775.Width = reader.ReadInt32();
                _p_2775.Height = reader.ReadInt32();

                // The byte count is 8 bytes and sizes the pixel array.
                ulong _tpl_array_2775_1 = reader.ReadUInt64();
                var _tpl_bytearray_2775_1 = new byte[_tpl_array_2775_1];
                // Filled through ReadFully on the reader's underlying stream rather than through
                // the reader. The length is narrowed to int for the call.
                ReadFully(reader.BaseStream, _tpl_bytearray_2775_1, (int)_tpl_array_2775_1);
                _p_2775.Bytes = _tpl_bytearray_2775_1;

                // The texture is attached to the entry.
                _i_2770.Texture2D = _p_2775;

                // The depth texture is optional and laid out like the main texture.
                bool _tpl_bool_2776 = reader.ReadBoolean();
                if (_tpl_bool_2776)
                {
                    _p_2776 = new global::Brilemex.Serialization.V20.SerializableTexture2D();
                    _p_2776.Width = reader.ReadInt32();
                    _p_2776.Height = reader.ReadInt32();

                    ulong _tpl_array_2776_1 = reader.ReadUInt64();
                    var _tpl_bytearray_2776_1 = new byte[_tpl_array_2776_1];
                    ReadFully(reader.BaseStream, _tpl_bytearray_2776_1, (int)_tpl_array_2776_1);
                    _p_2776.Bytes = _tpl_bytearray_2776_1;

                    _i_2770.Texture2DDepth = _p_2776;
                }
                else
                {
                    // With no depth texture the field is null and no bytes are read.
                    _i_2770.Texture2DDepth = null;
                }

                // Position is three floats.
                UnityEngine.Vector3 _tpl_position_2770 = new();

                _tpl_position_2770.x = reader.ReadSingle();

                _tpl_position_2770.y = reader.ReadSingle();

                _tpl_position_2770.z = reader.ReadSingle();

                _i_2770.Position = _tpl_position_2770;

                // Rotation is four floats, x, y, z, w, stored as read.
                UnityEngine.Quaternion _tpl_rotation_2770 = new();

                _tpl_rotation_2770.x = reader.ReadSingle();

                _tpl_rotation_2770.y = reader.ReadSingle();

                _tpl_rotation_2770.z = reader.ReadSingle();

                _tpl_rotation_2770.w = reader.ReadSingle();

                _i_2770.Rotation = _tpl_rotation_2770;

                // Scale is three floats.
                UnityEngine.Vector3 _tpl_scale_2770 = new();

                _tpl_scale_2770.x = reader.ReadSingle();

                _tpl_scale_2770.y = reader.ReadSingle();

                _tpl_scale_2770.z = reader.ReadSingle();

                _i_2770.Scale = _tpl_scale_2770;

                // The depth factor ends the entry. With a 16-byte payload and no depth texture,
                // one entry takes 4 + 4 + 8 + 16 + 1 + 12 + 16 + 12 + 4 = 77 bytes.
                _i_2770.DepthFactor = reader.ReadSingle();
                result.SkyboxTextures.Add(_resolver_2769);
            }

            // Two-dimensional textures use exactly the skybox entry layout.
            result.TwoDimensionalTexture = new();

            // An 8-byte count of 2D texture entries.
            ulong _q_2791 = reader.ReadUInt64();
            for (ulong _i_2792 = 0; _i_2792 < _q_2791; _i_2792++)
            {
                _resolver_2792 = new();

                _i_2793 = _resolver_2792;

                _p_2798 = new global::Brilemex.Serialization.V20.SerializableTexture2D();
                // Width and Height of the main texture.
                _p_2798.Width = reader.ReadInt32();
                _p_2798.Height = reader.ReadInt32();

                ulong _tpl_array_2798_1 = reader.ReadUInt64();
                var _tpl_bytearray_2798_1 = new byte[_tpl_array_2798_1];
                // Pixel bytes are filled through ReadFully, as for skybox textures.
                ReadFully(reader.BaseStream, _tpl_bytearray_2798_1, (int)_tpl_array_2798_1);
                _p_2798.Bytes = _tpl_bytearray_2798_1;

                _i_2793.Texture2D = _p_2798;

                // Optional depth texture, behind a presence byte.
                bool _tpl_bool_2799 = reader.ReadBoolean();
                if (_tpl_bool_2799)
                {
                    _p_2799 = new global::Brilemex.Serialization.V20.SerializableTexture2D();
                    _p_2799.Width = reader.ReadInt32();
                    _p_2799.Height = reader.ReadInt32();

                    ulong _tpl_array_2799_1 = reader.ReadUInt64();
                    var _tpl_bytearray_2799_1 = new byte[_tpl_array_2799_1];
                    ReadFully(reader.BaseStream, _tpl_bytearray_2799_1, (int)_tpl_array_2799_1);
                    _p_2799.Bytes = _tpl_bytearray_2799_1;

                    _i_2793.Texture2DDepth = _p_2799;
                }
                else
                {
                    _i_2793.Texture2DDepth = null;
                }

                // Position, rotation and scale follow, as in the skybox entries.
                UnityEngine.Vector3 _tpl_position_2793 = new();

                _tpl_position_2793.x = reader.ReadSingle();

                _tpl_position_2793.y = reader.ReadSingle();

                _tpl_position_2793.z = reader.ReadSingle();

                _i_2793.Position = _tpl_position_2793;

                UnityEngine.Quaternion _tpl_rotation_2793 = new();

                _tpl_rotation_2793.x = reader.ReadSingle();

                _tpl_rotation_2793.y = reader.ReadSingle();

                _tpl_rotation_2793.z = reader.ReadSingle();

                _tpl_rotation_2793.w = reader.ReadSingle();

                _i_2793.Rotation = _tpl_rotation_2793;

                UnityEngine.Vector3 _tpl_scale_2793 = new();

                _tpl_scale_2793.x = reader.ReadSingle();

                _tpl_scale_2793.y = reader.ReadSingle();

                _tpl_scale_2793.z = reader.ReadSingle();

                _i_2793.Scale = _tpl_scale_2793;

                // The depth factor is the last field of each entry.
                _i_2793.DepthFactor = reader.ReadSingle();
                result.TwoDimensionalTexture.Add(_resolver_2792);
            }

            // The light is null unless its presence byte is true.
            result.DirectionalLight = null;

            bool _tpl_bool_2809 = reader.ReadBoolean();
            // One presence byte. When it is false, nothing more is read.
            if (_tpl_bool_2809)
            {
                _p_2811 = new global::Brilemex.Serialization.V20.SerializableDirectionalLight();
                // The Active flag comes before the transform values.
                _p_2811.Active = reader.ReadBoolean();

                // Position is three floats.
                UnityEngine.Vector3 _tpl_position_2811 = new();

                _tpl_position_2811.x = reader.ReadSingle();

                _tpl_position_2811.y = reader.ReadSingle();

                _tpl_position_2811.z = reader.ReadSingle();

                _p_2811.Position = _tpl_position_2811;

                // Rotation is four floats, x, y, z, w.
                UnityEngine.Quaternion _tpl_rotation_2811 = new();

                _tpl_rotation_2811.x = reader.ReadSingle();

                _tpl_rotation_2811.y = reader.ReadSingle();

                _tpl_rotation_2811.z = reader.ReadSingle();

                _tpl_rotation_2811.w = reader.ReadSingle();

                _p_2811.Rotation = _tpl_rotation_2811;

                // Scale is three floats, the last data in the project.
                UnityEngine.Vector3 _tpl_scale_2811 = new();

                _tpl_scale_2811.x = reader.ReadSingle();

                _tpl_scale_2811.y = reader.ReadSingle();

                _tpl_scale_2811.z = reader.ReadSingle();

                _p_2811.Scale = _tpl_scale_2811;

                // The light is attached only after all its fields are read.
                result.DirectionalLight = _p_2811;
            }
            // The finished project is returned. The reader stays positioned just after the last
            // byte consumed.
            return result;
        }
    }
}
