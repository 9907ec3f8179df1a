/*
 * Reads one project in the V31 binary layout from a BinaryReader and builds a SerializedProject
 * from it, section by section, with each section read in full before the next. The reads carry no
 * section lengths or offsets, so every field has to be consumed in exactly the order and width it
 * was written, and any added, dropped or reordered read misaligns everything after it. Two local
 * functions, ReadCount and ReadKeys, share the reader and the measured Keyframe size. ReadCount
 * checks element counts before arrays are allocated, and ReadKeys decodes the keyframe arrays that
 * every animation curve in the file is built from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brilemex.Serialization.V31;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Decodes the whole project in one forward pass and returns it. The reader must be
        /// positioned at the first byte of the frame-rate field, and it is left just after the
        /// directional-light section. Any malformed count caught by ReadCount ends the pass with an
        /// InvalidDataException, and reads past the end of the stream surface as the reader's own
        /// exceptions. No partial project is returned in either case.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV31(BinaryReader reader)
        {
            // Measures the in-memory size of Keyframe once. The value is captured by both local
            // functions and by the muscle loop, and each of them picks between a bulk byte copy
            // and a field-by-field read based on it.
            var keyframeSize = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            // The warning is only logged outside the editor. The data still loads correctly on the
            // slower path, so a size other than 28 costs speed but not correctness.
            if (!UnityEngine.Application.isEditor && keyframeSize != 28)
            {
                UnityEngine.Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            // Reads a 64-bit element count and rejects it before anything is allocated from it.
            // elementSize is the smallest number of bytes one element can occupy in the file, so a
            // count larger than the remaining bytes could hold is refused. Callers then cast the
            // result to int and multiply by the size without overflow.
            ulong ReadCount(int elementSize)
            {
                var count = reader.ReadUInt64();
                // Keeps count times elementSize within int range, because callers pass that
                // product to ReadBytes and the copy routines as an int. For keyframes,
                // int.MaxValue / 28 gives 76695844, and 76695844 * 28 = 2147483632 still fits.
                var limit = (ulong)(int.MaxValue / elementSize);
                var stream = reader.BaseStream;
                if (stream.CanSeek)
                {
                    // On a seekable stream the count is also bounded by the bytes left after the
                    // count itself. For example, 100 bytes remaining with elementSize 28 gives 100
                    // / 28 = 3, so a count of 5 is refused. Math.Max turns a position past the end
                    // into 0 remaining bytes, which makes the limit 0. Non-seekable streams only
                    // get the int-range bound.
                    limit = Math.Min(limit, (ulong)Math.Max(stream.Length - stream.Position, 0L) / (ulong)elementSize);
                }
                // A count equal to the limit is accepted. Zero is always accepted and yields empty
                // arrays downstream.
                if (count > limit)
                {
                    throw new InvalidDataException($"Count {count} exceeds the remaining data in the project file.");
                }
                return count;
            }

            // Decodes one curve's key array: a 64-bit count followed by that many 28-byte keys.
            // Each key is seven 4-byte fields: time, value, inTangent, outTangent, weightedMode as
            // int32, inWeight and outWeight. Wrap modes are not part of this and are read by the
            // caller afterwards.
            UnityEngine.Keyframe[] ReadKeys()
            {
                // 28 is the exact encoded size of one key (seven 4-byte fields), so the
                // remaining-bytes check here is tight rather than a lower bound.
                var numKeyframe = ReadCount(28);
                var curveValues = new UnityEngine.Keyframe[numKeyframe];
                // When the runtime struct is also 28 bytes, the file bytes are copied straight
                // into the array's memory. This path relies on the struct's field order and byte
                // order matching the file.
                if (keyframeSize == 28)
                {
                    // Skips the read and the pin for an empty key array. Pinning a zero-length
                    // array yields a null pointer, which is not passed to the copy.
                    if (numKeyframe > 0)
                    {
                        // The length is count * 28 here, which ReadCount has already kept below
                        // int.MaxValue. At the end of the stream ReadBytes returns a shorter array
                        // instead of throwing.
                        var byteArray = reader.ReadBytes(curveValues.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                        // Pins the array so the garbage collector cannot move it while raw bytes
                        // are written through the pointer.
                        fixed (void* curveValuesPtr = curveValues)
                        {
                            // Copies the whole byte block over the keyframe array in one call. If
                            // ReadBytes came back short, the requested length exceeds the source
                            // array and the copy throws instead of leaving keys half filled.
                            System.Runtime.InteropServices.Marshal.Copy(byteArray, 0, new System.IntPtr(curveValuesPtr), curveValues.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                        }
                    }
                }
                else
                {
                    // Portable path: each field is read in file order into a fresh Keyframe. The
                    // object-initializer order is the read order, so it must match the list of
                    // seven fields exactly.
                    for (ulong k = 0; k < numKeyframe; ++k)
                    {
                        curveValues[k] = new UnityEngine.Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }
                }
                // Returns a new array on every call; a count of zero yields an empty array, not
                // null.
                return curveValues;
            }

            // The top-level section order is fixed: frame rate, save metadata, human, facial,
            // lip-sync, audio, world-pose and video animations, take counter, brilemexs, takes,
            // timeline, skybox textures, 2D textures, then the optional directional light.
            var serializedProject = new SerializedProject();
            // Numerator is read before denominator, since member initializers run in textual
            // order. No check is made that the denominator is non-zero.
            serializedProject.FrameRate = new Rational
            {
                Numerator = reader.ReadInt32(),
                Denominator = reader.ReadInt32()
            };
            // Both strings use BinaryReader's length-prefixed encoding, so each one consumes its
            // own length prefix before the characters.
            serializedProject.LastSavedByApplicationName = reader.ReadString();
            serializedProject.LastSavedTimestamp = reader.ReadString();

            // Top-level counts such as this one are read as raw 64-bit values without ReadCount.
            // Items are added to a growing list one at a time, so no array is sized from this
            // value.
            var countHumanAnimation = reader.ReadUInt64();
            var humanAnimations = new List<HumanAnimation>();
            for (ulong i = 0; i < countHumanAnimation; ++i)
            {
                var animation = new HumanAnimation();
                // Each human animation record starts with its Id, followed by the muscle curves
                // and then five pose animations.
                animation.Id = reader.ReadInt32();
                
                // 16 is the smallest encoded muscle curve: an 8-byte key count plus two 4-byte
                // wrap modes when the curve has no keys. A count of 3 therefore needs at least 48
                // bytes left.
                var countMuscles = ReadCount(16);
                var muscles = new UnityEngine.AnimationCurve[countMuscles];
                for (ulong j = 0; j < countMuscles; ++j)
                {
                    // Each muscle gets a new AnimationCurve whose keys, preWrapMode and
                    // postWrapMode are set below in that read order.
                    muscles[j] = new UnityEngine.AnimationCurve();

                    // This loop decodes keys with the same layout and the same size decision as
                    // ReadKeys, written out inline.
                    if (keyframeSize == 28)
                    {
                        var numKeyframe = ReadCount(28);
                        var curveValues = new UnityEngine.Keyframe[numKeyframe];

                        if (numKeyframe > 0)
                        {
                            // The int cast cannot overflow, because ReadCount capped numKeyframe
                            // at int.MaxValue / 28.
                            var byteArray = reader.ReadBytes((int)numKeyframe * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                            unsafe
                            {
                                fixed (void* curveValuesPtr = curveValues)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(byteArray, 0, new System.IntPtr(curveValuesPtr), (int)numKeyframe * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }
                        }

                        // Assigning the keys property hands the whole array to the curve in one
                        // step, rather than adding keys one at a time.
                        muscles[j].keys = curveValues;
                    }
                    else
                    {
                        // Fallback for a Keyframe size other than 28: it reads the same seven
                        // fields per key that ReadKeys reads.
                        var numKeyframe = ReadCount(28);
                        var curveValues = new UnityEngine.Keyframe[numKeyframe];
                        for (ulong k = 0; k < numKeyframe; ++k)
                        {
                            curveValues[k] = new UnityEngine.Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }
                        muscles[j].keys = curveValues;
                    }

                    // The two wrap modes follow the keys of every curve in the file, pre before
                    // post. The int-to-enum cast keeps any value, including ones WrapMode does not
                    // define.
                    muscles[j].preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    muscles[j].postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                }
                // The muscle array keeps the file's order, so index j here corresponds to the j-th
                // muscle curve written.
                animation.Muscles = muscles;

                // Each pose is a position part and then a rotation part. Position is X, Y and Z
                // curves followed by a PositionUnit and a CoordinateSystem int32. Rotation is X,
                // Y, Z and W curves. Every curve is its keys followed by its two wrap modes.
                animation.Body = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Unit = (PositionUnit)reader.ReadInt32(),
                        System = (CoordinateSystem)reader.ReadInt32()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        W = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        }
                    }
                };

                // The five poses are read as Body, LeftFoot, RightFoot, LeftHand and RightHand,
                // all with the same layout, so swapping any two assignments would swap their data.
                animation.LeftFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Unit = (PositionUnit)reader.ReadInt32(),
                        System = (CoordinateSystem)reader.ReadInt32()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        W = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        }
                    }
                };

                // Third of the five poses, read in the same layout as Body.
                animation.RightFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Unit = (PositionUnit)reader.ReadInt32(),
                        System = (CoordinateSystem)reader.ReadInt32()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        W = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        }
                    }
                };

                // Fourth pose, in the same layout.
                animation.LeftHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Unit = (PositionUnit)reader.ReadInt32(),
                        System = (CoordinateSystem)reader.ReadInt32()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        W = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        }
                    }
                };

                // Fifth and last pose. After it, the next human animation record, or the facial
                // section, begins.
                animation.RightHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Unit = (PositionUnit)reader.ReadInt32(),
                        System = (CoordinateSystem)reader.ReadInt32()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Y = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        Z = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        },
                        W = new UnityEngine.AnimationCurve
                        {
                            keys = ReadKeys(),
                            preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                            postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                        }
                    }
                };
                
                // The animation is only added after all five poses are read, so a failure partway
                // through leaves nothing half built in the list.
                humanAnimations.Add(animation);
            }
            // The list is assigned even when the count is zero, so HumanAnimations is an empty
            // list rather than unset in that case.
            serializedProject.HumanAnimations = humanAnimations;

            // The inner braces only scope the local names. The count is read before them and
            // drives the loop inside.
            var countFacialAnimation = reader.ReadUInt64();
            {
                var facialAnimations = new List<FacialAnimation>();
                for (ulong i = 0; i < countFacialAnimation; ++i)
                {   
                    // Read order follows the initializer's textual order: Id, blend-shape count
                    // and entries, HeadPose, CameraPose, LeftEye, RightEye. Each blend shape is a
                    // name followed by one curve. ToList runs the Select immediately, so the reads
                    // inside the lambda happen here and in sequence. Removing it would defer them
                    // and misalign the stream. Enumerable.Range throws if the count converted to
                    // int is negative.
                    var animation = new FacialAnimation
                    {
                        Id = reader.ReadInt32(),
                        BlendShapes = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(_ => (
                            name: reader.ReadString(),
                            curve: new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            }
                        )).ToList(),
                        HeadPose = new PoseAnimation
                        {
                            Position = new PositionAnimation
                            {
                                X = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Y = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Z = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Unit = (PositionUnit)reader.ReadInt32(),
                                System = (CoordinateSystem)reader.ReadInt32()
                            },
                            Rotation = new RotationAnimation
                            {
                                X = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Y = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Z = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                W = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                }
                            }
                        },
                        CameraPose = new PoseAnimation
                        {
                            Position = new PositionAnimation
                            {
                                X = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Y = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Z = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Unit = (PositionUnit)reader.ReadInt32(),
                                System = (CoordinateSystem)reader.ReadInt32()
                            },
                            Rotation = new RotationAnimation
                            {
                                X = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Y = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Z = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                W = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                }
                            }
                        },
                        LeftEye = new RotationAnimation
                        {
                            X = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Y = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Z = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            W = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            }
                        },
                        RightEye = new RotationAnimation
                        {
                            X = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Y = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Z = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            W = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            }
                        }
                    };

                    // Each facial animation is complete once both eye rotations are read; the eyes
                    // have rotation curves only, with no position part.
                    facialAnimations.Add(animation);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.FacialAnimations = facialAnimations;
            }

            // Lip-sync records follow the facial section and reuse its blend-shape encoding
            // without any poses.
            var countLipSyncAnimation = reader.ReadUInt64();
            {
                var lipSyncAnimations = new List<LipSyncAnimation>();
                for (ulong i = 0; i < countLipSyncAnimation; ++i)
                {   
                    // Layout is Id, a 64-bit blend-shape count, then name and curve pairs. ToList
                    // forces the lazy reads to run at this point, in order.
                    var animation = new LipSyncAnimation
                    {
                        Id = reader.ReadInt32(),
                        BlendShapes = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(_ => (
                            name: reader.ReadString(),
                            curve: new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            }
                        )).ToList()
                    };

                    // Records are added in file order, which is the order the list keeps.
                    lipSyncAnimations.Add(animation);
                }
                serializedProject.LipSyncAnimations = lipSyncAnimations;
            }

            // Audio clips are stored as raw interleaved float samples and turned into AudioClip
            // objects while reading.
            var countAudioClipAnimations = reader.ReadUInt64();
            {
                var audioClipAnimations = new List<AudioClipAnimation>();
                for (ulong i = 0; i < countAudioClipAnimations; ++i)
                {
                    // The Id is read before the clip's name, sample rate and channel count.
                    var animation = new AudioClipAnimation
                    {
                        Id = reader.ReadInt32()
                    };

                    // The name, sample rate and channel count are kept in locals because
                    // AudioClip.Create needs all three together after the samples are read.
                    var audioClipName = reader.ReadString();
                    var sampleRate = reader.ReadInt32();
                    var channels = reader.ReadInt32();

                    // Four bytes per float sample. For example, 96000 stereo samples occupy 384000
                    // bytes and become a clip of 48000 samples per channel.
                    var audioClipSampleCount = ReadCount(sizeof(float));
                    var floatArray = new float[audioClipSampleCount];
                    // The byte length cannot overflow int, because ReadCount kept the sample count
                    // at or below int.MaxValue / 4.
                    var byteArray = reader.ReadBytes((int)audioClipSampleCount * sizeof(float));
                    // Reinterprets the bytes as floats in the machine's byte order. A short read
                    // from ReadBytes makes BlockCopy throw instead of copying fewer samples.
                    System.Buffer.BlockCopy(byteArray, 0, floatArray, 0, (int)audioClipSampleCount * sizeof(float));
                    
                    // AudioClip.Create takes a length in samples per channel, so the interleaved
                    // array length is divided by the channel count.
                    animation.AudioClip = UnityEngine.AudioClip.Create(audioClipName, floatArray.Length / channels, channels, sampleRate, false);
                    // Writes all interleaved samples starting at sample offset 0. A channel count
                    // of 0 has already thrown DivideByZeroException in Create just above, so this
                    // line is not reached in that case.
                    animation.AudioClip.SetData(floatArray, 0);

                    // Each AudioClip is created and filled inside the loop, so the list holds
                    // ready-to-use clips.
                    audioClipAnimations.Add(animation);
                }
                serializedProject.AudioClipAnimations = audioClipAnimations;
            }

            // World-pose records hold one position animation per landmark, with no rotation part.
            var countWorldPoseAnimation = reader.ReadUInt64();
            {
                var worldPoseAnimations = new List<WorldPoseAnimation>();
                for (ulong i = 0; i < countWorldPoseAnimation; ++i)
                {
                    // The Id is read before the landmark count.
                    var animation = new WorldPoseAnimation{Id = reader.ReadInt32()};

                    // 56 bytes is the smallest landmark: three empty curves of 16 bytes each (48)
                    // plus the 4-byte unit and the 4-byte coordinate system. Ten landmarks
                    // therefore need at least 560 bytes left.
                    var sizeLandmarks = ReadCount(56);
                    var landmarksAnimations = new PositionAnimation[sizeLandmarks];
                    for (ulong landmarkIndex = 0; landmarkIndex < sizeLandmarks; landmarkIndex++)
                    {
                        // Each landmark is X, Y and Z curves, then a PositionUnit and a
                        // CoordinateSystem. This matches the position half of the pose layout used
                        // above.
                        landmarksAnimations[landmarkIndex] = new PositionAnimation
                        {
                            X = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Y = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Z = new UnityEngine.AnimationCurve
                            {
                                keys = ReadKeys(),
                                preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                            },
                            Unit = (PositionUnit)reader.ReadInt32(),
                            System = (CoordinateSystem)reader.ReadInt32()
                        };
                    }
                    // Array index follows file order, so landmark numbering depends on the
                    // writer's order.
                    animation.PositionAnimations = landmarksAnimations;
                    worldPoseAnimations.Add(animation);
                }
                serializedProject.WorldPoseAnimations = worldPoseAnimations;
            }
            
            // Each video record is a fixed header, optional intrinsics, an always-present
            // extrinsics matrix, optional mocap data and trailing orientation fields.
            var countVideoAnimations = reader.ReadUInt64();
            {
                var videoAnimations = new List<VideoAnimation>();
                for (ulong i = 0; i < countVideoAnimations; ++i)
                {
                    // Header read order: Id, path, duration, width, height, frame-rate numerator
                    // and denominator, sync offset, muted flag and resolution index, all as the
                    // initializer lists them.
                    var animation = new VideoAnimation
                    {
                        Id = reader.ReadInt32(),
                        Path = reader.ReadString(),
                        Duration = reader.ReadInt32(),
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        FrameRate = new Rational
                        {
                            Numerator = reader.ReadInt32(),
                            Denominator = reader.ReadInt32()
                        },
                        SyncOffset = reader.ReadInt32(),
                        Muted = reader.ReadBoolean(),
                        ResolutionIndex = reader.ReadInt32()
                    };

                    // A Boolean presence flag precedes the intrinsics block. When it is false, no
                    // intrinsics bytes follow.
                    if (reader.ReadBoolean())
                    {
                        // The intrinsics block is twelve doubles named M00 to M23 (three rows of
                        // four), then five distortion doubles in K1, K2, P1, P2, K3 order, then
                        // width, height, a preset name string and the built-in flag.
                        animation.IntrinsicsCalibrationPreset = new IntrinsicsCalibrationPreset
                        {
                            IntrinsicMatrix = new IntrinsicMatrix
                            {
                                M00 = reader.ReadDouble(),
                                M01 = reader.ReadDouble(),
                                M02 = reader.ReadDouble(),
                                M03 = reader.ReadDouble(),
                                M10 = reader.ReadDouble(),
                                M11 = reader.ReadDouble(),
                                M12 = reader.ReadDouble(),
                                M13 = reader.ReadDouble(),
                                M20 = reader.ReadDouble(),
                                M21 = reader.ReadDouble(),
                                M22 = reader.ReadDouble(),
                                M23 = reader.ReadDouble(),
                            },
                            DistortionCoefficients = new DistortionCoefficients
                            {
                                K1 = reader.ReadDouble(),
                                K2 = reader.ReadDouble(),
                                P1 = reader.ReadDouble(),
                                P2 = reader.ReadDouble(),
                                K3 = reader.ReadDouble(),
                            },
                            Width = reader.ReadInt32(),
                            Height = reader.ReadInt32(),
                            PresetName = reader.ReadString(),
                            IsBuiltInPreset = reader.ReadBoolean()
                        };
                    }
                    else
                    {
                        // Set explicitly so a missing preset is null whatever the VideoAnimation
                        // constructor might assign.
                        animation.IntrinsicsCalibrationPreset = null;
                    }

                    // Sixteen doubles read in name order from M00 to M33, with the first index
                    // changing slowest. This block is always present.
                    animation.ExtrinsicsMatrix = new ExtrinsicsMatrix
                    {
                        M00 = reader.ReadDouble(),
                        M01 = reader.ReadDouble(),
                        M02 = reader.ReadDouble(),
                        M03 = reader.ReadDouble(),
                        M10 = reader.ReadDouble(),
                        M11 = reader.ReadDouble(),
                        M12 = reader.ReadDouble(),
                        M13 = reader.ReadDouble(),
                        M20 = reader.ReadDouble(),
                        M21 = reader.ReadDouble(),
                        M22 = reader.ReadDouble(),
                        M23 = reader.ReadDouble(),
                        M30 = reader.ReadDouble(),
                        M31 = reader.ReadDouble(),
                        M32 = reader.ReadDouble(),
                        M33 = reader.ReadDouble()
                    };

                    // A second presence flag gates the mocap block. When it is false, the reader
                    // moves straight on to the rotation field.
                    if (reader.ReadBoolean())
                    {
                        // The mocap block is a type discriminator int32, a 64-bit landmark count,
                        // then per landmark the X, Y, Z and Visibility curves. ToArray makes these
                        // lazy reads run here and in order.
                        animation.Mocap = new MocapPoseAnimation
                        {
                            Type = (MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32(),
                            LandmarksAnimation = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(_ => new LandmarkAnimation
                            {
                                X = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Y = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Z = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                },
                                Visibility = new UnityEngine.AnimationCurve
                                {
                                    keys = ReadKeys(),
                                    preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32(),
                                    postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32()
                                }
                            }).ToArray()
                        };
                    }
                    else
                    {
                        // Set explicitly so a missing mocap block is recorded as null.
                        animation.Mocap = null;
                    }
                    // Rotation and the two flip flags are the last fields of every video record,
                    // whichever optional blocks were present.
                    animation.Rotation = reader.ReadInt32();
                    animation.FlippedX = reader.ReadBoolean();
                    animation.FlippedY = reader.ReadBoolean();
                    videoAnimations.Add(animation);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.VideoAnimations = videoAnimations;
            }

            // The take counter sits between the video and brilemex sections. Moving this read
            // would misalign both sections.
            serializedProject.NextAvailableTakeNumber = reader.ReadInt32();

            // The brilemex count follows the take counter read just above.
            var countBrilemex = reader.ReadUInt64();
            {
                // The type is written with global:: and its full namespace so the name cannot bind
                // to the enclosing Brilemex namespace.
                var brilemexs = new List<global::Brilemex.Serialization.V31.Brilemex>();
                for (ulong i = 0; i < countBrilemex; ++i)
                {
                    // A brilemex record is laid out as: Id, model type, path, blend-shape
                    // remappings, left-eye ranges, right-eye ranges, pose offsets, T-pose flag,
                    // user name.
                    var brilemex = new global::Brilemex.Serialization.V31.Brilemex
                    {
                        // Id, model type and path come first, in the order shown in the layout
                        // comment above.
                        Id = reader.ReadInt32(),
                        ModelType = (BrilemexModelType)reader.ReadInt32(),
                        Path = reader.ReadString()
                    };
                    // Remappings are a 64-bit count followed by that many entries, each entry a
                    // string and two floats.
                    var countAppleNameToBlendShapeRemapping = reader.ReadUInt64();
                    var appleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>();
                    for (ulong j = 0; j < countAppleNameToBlendShapeRemapping; ++j)
                    {
                        // Within each entry the name is read first, then the min value, then the
                        // max value.
                        var remapping = new RemappingBlendShapeApple
                        {
                            AppleName = reader.ReadString(),
                            MinRemapping = reader.ReadSingle(),
                            MaxRemapping = reader.ReadSingle()
                        };
                        appleNameToBlendShapeRemapping.Add(remapping);
                    }
                    brilemex.AppleNameToBlendShapeRemapping = appleNameToBlendShapeRemapping;
                    
                    // Each eye range is four floats: min vertical, max vertical, min horizontal,
                    // max horizontal. The left eye is read first.
                    var leftEyeRange = new EyeRemapValues
                    {
                        MinVertical = reader.ReadSingle(),
                        MaxVertical = reader.ReadSingle(),
                        MinHorizontal = reader.ReadSingle(),
                        MaxHorizontal = reader.ReadSingle(),
                    };
                    brilemex.LeftEyeRemapValues = leftEyeRange;

                    // The right-eye range uses the same four-float layout directly after the left.
                    var rightEyeRange = new EyeRemapValues
                    {
                        MinVertical = reader.ReadSingle(),
                        MaxVertical = reader.ReadSingle(),
                        MinHorizontal = reader.ReadSingle(),
                        MaxHorizontal = reader.ReadSingle(),
                    };
                    brilemex.RightEyeRemapValues = rightEyeRange;

                    // Pose offsets are a 64-bit count followed by entries of one int32 bone and
                    // three float components.
                    var countPoseOffset = reader.ReadUInt64();
                    Dictionary<UnityEngine.HumanBodyBones, UnityEngine.Vector3> poseOffsets = new();
                    for (ulong j = 0; j < countPoseOffset; ++j)
                    {
                        // Both locals are overwritten by the reads below before they are used.
                        var humanBone = UnityEngine.HumanBodyBones.Hips;
                        var tranformValues = new UnityEngine.Vector3();

                        // The int32 is cast straight to HumanBodyBones, so values outside the
                        // enum's defined range are kept as-is.
                        humanBone = (UnityEngine.HumanBodyBones) reader.ReadInt32();
                        tranformValues = new UnityEngine.Vector3()
                        {
                            x = reader.ReadSingle(),
                            y = reader.ReadSingle(),
                            z = reader.ReadSingle()
                        };
                        // Dictionary.Add throws ArgumentException if the same bone appears twice
                        // in one record, which aborts the whole load.
                        poseOffsets.Add(humanBone, tranformValues);
                    }
                    brilemex.PoseOffsets = poseOffsets;

                    // The T-pose flag and the user name close each brilemex record.
                    brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
                    brilemex.UserName = reader.ReadString();

                    brilemexs.Add(brilemex);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.Brilemexs = brilemexs;
            }

            // Takes follow the brilemex section. Each optional value in a take is a Boolean flag
            // followed by the value only when the flag is true.
            var countTake = reader.ReadUInt64();
            {
                var takes = new List<Take>();
                for (ulong i = 0; i < countTake; ++i)
                {
                    // A take record is laid out as: Id, name, optional brilemex id, recording
                    // settings, animation bundle, optional in and out points, current time,
                    // optional calibration take id, lens preset, mocap motion intervals, pose
                    // flag.
                    var takeA = new Take
                    {
                        Id = reader.ReadInt32(),
                        Name = reader.ReadString()
                    };
                    // When the flag is false, BrilemexId is not assigned and keeps whatever Take's
                    // initializer gives it.
                    if (reader.ReadBoolean())
                        takeA.BrilemexId = reader.ReadInt32();
                    // Recording settings are three Booleans (facial, lip sync, audio), then a
                    // 64-bit count and that many bone Booleans. ToArray runs the reads
                    // immediately.
                    takeA.RecordingSettings = new RecordingSettings
                    {
                        Facial = reader.ReadBoolean(),
                        LipSync = reader.ReadBoolean(),
                        Audio = reader.ReadBoolean(),
                        HumanBones = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(n => reader.ReadBoolean()).ToArray(),
                    };
                    // The animation bundle holds five optional ids in a fixed order, each behind
                    // its own flag, followed by a list of video ids.
                    AnimationBundle takeAnimationBundle = new AnimationBundle();
                    // The order is human, facial, lip sync, audio clip, world pose. Reordering
                    // these checks would attach ids to the wrong animation kinds.
                    if (reader.ReadBoolean())
                        takeAnimationBundle.HumanAnimationId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                        takeAnimationBundle.FacialAnimationId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                        takeAnimationBundle.LipSyncAnimationId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                        takeAnimationBundle.AudioClipAnimationId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                        takeAnimationBundle.WorldPoseAnimationId = reader.ReadInt32();
                    // Video ids are a 64-bit count followed by that many int32 values. Duplicates
                    // are kept as they appear.
                    var takeAnimationBundleVideoAnimationsIds = new List<int>();
                    var countTakeAnimationBundleVideoAnimationsId = reader.ReadUInt64();
                    for(ulong j = 0; j < countTakeAnimationBundleVideoAnimationsId; ++j)
                    {
                        var animationBundleVideoAnimationsId = reader.ReadInt32();
                        takeAnimationBundleVideoAnimationsIds.Add(animationBundleVideoAnimationsId);
                    }
                    takeAnimationBundle.VideoAnimationIds = takeAnimationBundleVideoAnimationsIds;
                    // The bundle is attached only after all of its parts are read.
                    takeA.AnimationBundle = takeAnimationBundle;

                    // In and Out are independent optional int32 values, so either may be present
                    // without the other.
                    if (reader.ReadBoolean())
                        takeA.In = reader.ReadInt32();
                    if (reader.ReadBoolean())
                        takeA.Out = reader.ReadInt32();
                    // CurrentTime is a plain float and is always present.
                    takeA.CurrentTime = reader.ReadSingle();
                    // The calibration take reference is optional, behind its own flag.
                    if (reader.ReadBoolean())
                        takeA.CalibrationTakeReferenceId = reader.ReadInt32();
                    // The lens preset string is always present, even when empty.
                    takeA.CurrentLensPreset = reader.ReadString();
                    // The mocap motion intervals are a 64-bit count followed by From and To int32
                    // pairs.
                    var humanMotionFromMocap = new List<Interval>();
                    var countHumanMotionFromMocap = reader.ReadUInt64();
                    for(ulong j = 0; j < countHumanMotionFromMocap; ++j)
                    {
                        var humanMotionFromMocapA = new Interval
                        {
                            From = reader.ReadInt32(),
                            To = reader.ReadInt32()
                        };
                        humanMotionFromMocap.Add(humanMotionFromMocapA);
                    }
                    takeA.HumanMotionFromMocap = humanMotionFromMocap;
                    // IsPose ends each take record.
                    takeA.IsPose = reader.ReadBoolean();
                    takes.Add(takeA);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.Takes = takes;
            }

            // The timeline is read as tracks, then annotations, then its current time and optional
            // in and out points, and is assigned to the project only after all of those.
            var timeline = new Timeline();
            // Each track is a name, its clips, then six Boolean flags.
            var countTracks = reader.ReadUInt64();
            {
                var tracks = new List<Track>();
                for (ulong i = 0; i < countTracks; ++i)
                {
                    // The name is read before the clip count.
                    var track = new Track
                    {
                        Name = reader.ReadString()
                    };
                    // The clip list is filled inside the inner scope and attached to the track
                    // after the loop.
                    var countClips = reader.ReadUInt64();
                    var clips = new List<Clip>();
                    {
                        for (ulong j = 0; j < countClips; ++j)
                        {
                            // The initializer reads Id, name, cropped start and end, recording
                            // settings, then five filter lists in this fixed order: keyframe
                            // reduction, lip sync, median, one-euro and foot sliding, then
                            // TakeReferenceId. Lip-sync filters carry no payload, so only their
                            // count is read. Every list uses ToList or ToArray so its reads happen
                            // here.
                            var clip = new Clip
                            {
                                Id = reader.ReadInt32(),
                                Name = reader.ReadString(),
                                CroppedStart = reader.ReadInt32(),
                                CroppedEnd = reader.ReadInt32(),
                                RecordingSettings = new RecordingSettings
                                {
                                    Facial = reader.ReadBoolean(),
                                    LipSync = reader.ReadBoolean(),
                                    Audio = reader.ReadBoolean(),
                                    HumanBones = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(n => reader.ReadBoolean()).ToArray(),
                                },
                                KeyframeReductionFilters = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                    _ => new KeyframeReductionFilter
                                    {
                                        ReductionAmount = reader.ReadSingle()
                                    }
                                ).ToList(),
                                LipSyncFilters = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                    _ => new LipSyncFilter()
                                ).ToList(),
                                MedianFilters = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                    _ => new MedianFilter
                                    {
                                        WindowSize = reader.ReadUInt32()
                                    }
                                ).ToList(),
                                OneEuroFilters = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                    _ => new OneEuroFilter
                                    {
                                        BodyPart = (BodyPart)reader.ReadInt32(),
                                        Frequency = reader.ReadSingle(),
                                        MinimumCutoffFrequency = reader.ReadSingle(),
                                        Beta = reader.ReadSingle(),
                                        CutoffForDerivative = reader.ReadSingle()
                                    }
                                ).ToList(),
                                RemoveFootSlidingFilters = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                    _ => new RemoveFootSlidingFilter
                                    {
                                        Threshold = reader.ReadSingle(),
                                        Offset = reader.ReadSingle()
                                    }
                                ).ToList(),
                                TakeReferenceId = reader.ReadInt32()
                            };

                            // A flag says whether the clip carries a sample bundle. When it is
                            // false, no bundle bytes follow.
                            if (reader.ReadBoolean())
                            {
                                var animationBundleSampleA = new AnimationBundle();
                                // The sample bundle uses the same layout as a take's bundle: five
                                // flagged ids, then the video id list.
                                if (reader.ReadBoolean())
                                    animationBundleSampleA.HumanAnimationId = reader.ReadInt32();
                                if (reader.ReadBoolean())
                                    animationBundleSampleA.FacialAnimationId = reader.ReadInt32();
                                if (reader.ReadBoolean())
                                    animationBundleSampleA.LipSyncAnimationId = reader.ReadInt32();
                                if (reader.ReadBoolean())
                                    animationBundleSampleA.AudioClipAnimationId = reader.ReadInt32();
                                if (reader.ReadBoolean())
                                    animationBundleSampleA.WorldPoseAnimationId = reader.ReadInt32();
                                var animationBundleSampleAVideoAnimationsIds = new List<int>();
                                var countAnimationBundleSampleAVideoAnimationsIds = reader.ReadUInt64();
                                for(ulong k = 0; k < countAnimationBundleSampleAVideoAnimationsIds; ++k)
                                {
                                    var animationBundleSampleAVideoAnimationsId = reader.ReadInt32();
                                    animationBundleSampleAVideoAnimationsIds.Add(animationBundleSampleAVideoAnimationsId);
                                }
                                animationBundleSampleA.VideoAnimationIds = animationBundleSampleAVideoAnimationsIds;
                                // The bundle is attached only after its video ids are read.
                                clip.AnimationBundleSample = animationBundleSampleA;
                            }
                            else
                                clip.AnimationBundleSample = null;

                            // The optional brilemex id for the clip comes next.
                            if (reader.ReadBoolean())
                                clip.BrilemexId = reader.ReadInt32();
                            // Begin is always present and is read after the optional brilemex
                            // id.
                            clip.Begin = reader.ReadInt32();
                            // Group ids are a 64-bit count and that many int32 values.
                            var clipGroupIds = new List<int>();
                            var countClipGroupIds = reader.ReadUInt64();
                            for(ulong l = 0; l < countClipGroupIds; ++l)
                            {
                                var clipGroupId = reader.ReadInt32();
                                clipGroupIds.Add(clipGroupId);
                            }
                            clip.GroupIds = clipGroupIds;
                            // IsPose precedes the resting-face data.
                            clip.IsPose = reader.ReadBoolean();
                            // The resting-face blend-shape values are raw floats, so they are
                            // bounded at 4 bytes each and bulk-copied like audio samples.
                            var countRestingFaceBlendShapes = ReadCount(sizeof(float));
                            var restingFaceBlendShapes = new float[countRestingFaceBlendShapes];
                            // A short read from ReadBytes makes BlockCopy throw instead of leaving
                            // values missing.
                            System.Buffer.BlockCopy(reader.ReadBytes((int)countRestingFaceBlendShapes * sizeof(float)), 0, restingFaceBlendShapes, 0, (int)countRestingFaceBlendShapes * sizeof(float));
                            clip.RestingFaceBlendShapes = restingFaceBlendShapes;
                            // Reach animations are a 64-bit count, then per entry a target int32
                            // and a list of intervals of four floats each.
                            var reachAnimations = new List<ReachAnimation>();
                            var countReachAnimations = reader.ReadUInt64();
                            for(ulong m = 0; m < countReachAnimations; ++m)
                            {
                                // Each interval is read as From, To, TransitionFrom, TransitionTo.
                                // ToList forces the reads at this point.
                                var reachAnimation = new ReachAnimation
                                {
                                    Target = (ReachTarget)reader.ReadInt32(),
                                    Intervals = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                        _ => new IntervalWithTransition
                                        {
                                            From = reader.ReadSingle(),
                                            To = reader.ReadSingle(),
                                            TransitionFrom = reader.ReadSingle(),
                                            TransitionTo = reader.ReadSingle()
                                        }
                                    ).ToList()
                                };
                                reachAnimations.Add(reachAnimation);
                            }
                            clip.ReachAnimations = reachAnimations;
                            // Salient animations are a 64-bit count, then per entry a type and a
                            // list of poses, each pose a key type and a frame.
                            var salientAnimations = new List<SalientAnimation>();
                            var countSalientAnimations = reader.ReadUInt64();
                            for(ulong n = 0; n < countSalientAnimations; ++n)
                            {
                                // The pose list is built eagerly by ToList, so its reads happen
                                // before the next salient entry starts.
                                var salientAnimation = new SalientAnimation 
                                {
                                    Type = (SalientAnimationType)reader.ReadInt32(),
                                    Poses = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(
                                        _ => new SalientPose
                                        {
                                            Type = (KeyType)reader.ReadInt32(),
                                            Frame = reader.ReadInt32()
                                        }
                                    ).ToList()
                                };
                                salientAnimations.Add(salientAnimation);
                            }
                            clip.SalientAnimations = salientAnimations;
                            // The rotation offset is read before the position offset, each as x,
                            // y, z floats.
                            clip.RotationOffset = new UnityEngine.Vector3
                            {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle()
                            };
                            clip.PositionOffset = new UnityEngine.Vector3
                            {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle()
                            };
                            // A clip is added only after its position offset, its last field, has
                            // been read.
                            clips.Add(clip);
                        }
                    }
                    // The six track flags come after all clips, in the order sampling, locked,
                    // visible, sampling audio, reach expanded, salient expanded.
                    track.Clips = clips;
                    track.Sampling = reader.ReadBoolean();
                    track.Locked = reader.ReadBoolean();
                    track.Visible = reader.ReadBoolean();
                    track.SamplingAudio = reader.ReadBoolean();
                    track.ReachTracksExpanded = reader.ReadBoolean();
                    track.SalientTracksExpanded = reader.ReadBoolean();
                    tracks.Add(track);
                }
                timeline.Tracks = tracks;
            }
            // Annotations are a frame, a message and a set of drawn lines, where each line is a
            // list of 2D points.
            var countAnnotations = reader.ReadUInt64();
            {
                var annotations = new List<Annotation>();
                for (ulong i = 0; i < countAnnotations; ++i)
                {
                    var annotation = new Annotation();
                    annotation.Frame = reader.ReadInt32();
                    annotation.Message = reader.ReadString();
                    // 8 bytes is the smallest line: its own 64-bit point count with no points.
                    var countLines = ReadCount(sizeof(ulong));
                    var lines = new UnityEngine.Vector2[countLines][];
                    for (ulong j = 0; j < countLines; ++j)
                    {
                        // Each point is two floats, so 8 bytes. A line of 4 points needs 32 bytes.
                        var countLinesA = ReadCount(2 * sizeof(float));
                        var linesA = new UnityEngine.Vector2[countLinesA];
                        for (ulong k = 0; k < countLinesA; k++)
                        {
                            linesA[k] = new UnityEngine.Vector2
                            {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle()
                            };
                        }
                        // The lines form a jagged array whose inner arrays keep their own lengths.
                        lines[j] = linesA;
                    }
                    annotation.Lines = lines;
                    annotations.Add(annotation);
                }
                timeline.Annotations = annotations;
            }

            // The timeline's current time is always present and comes after the annotations.
            timeline.CurrentTime = reader.ReadSingle();
            // The timeline's In and Out are optional and flagged separately, like those of a take.
            if (reader.ReadBoolean())
                timeline.In = reader.ReadInt32();
            if (reader.ReadBoolean())
                timeline.Out = reader.ReadInt32();
            
            serializedProject.Timeline = timeline;

            // Skybox textures are a 64-bit count and then records of a colour texture, an optional
            // depth texture, a transform and a depth factor.
            var countMeshFromTexture = reader.ReadUInt64();
            {
                var meshFromTextures = new List<MeshFromTexture>();
                for (ulong i = 0; i < countMeshFromTexture; ++i)
                {
                    // Each texture is a width, a height, a byte count and the raw bytes. The bytes
                    // are kept as they were read and not decoded here.
                    var meshFromTexture = new MeshFromTexture();
                    var serializedTexture2DA = new SerializableTexture2D();
                    serializedTexture2DA.Width = reader.ReadInt32();
                    serializedTexture2DA.Height = reader.ReadInt32();
                    // A bound of 1 byte per element means the only checks are int range and the
                    // remaining stream length.
                    var presentSizeSerializedTexture2DAData = ReadCount(1);
                    // This reads through the reader, whose ReadBytes keeps reading until the
                    // requested count is filled or the stream ends, so the position stays aligned.
                    serializedTexture2DA.Bytes = reader.ReadBytes((int)presentSizeSerializedTexture2DAData);
                    meshFromTexture.Texture2D = serializedTexture2DA;
                    // A flag precedes the depth texture. When it is false, no depth texture bytes
                    // follow and the property is set to null.
                    if (reader.ReadBoolean())
                    {
                        var serializedTexture2DB = new SerializableTexture2D();
                        serializedTexture2DB.Width = reader.ReadInt32();
                        serializedTexture2DB.Height = reader.ReadInt32();
                        var presentSizeSerializedTexture2DBData = ReadCount(1);
                        serializedTexture2DB.Bytes = reader.ReadBytes((int)presentSizeSerializedTexture2DBData);
                        meshFromTexture.Texture2DDepth = serializedTexture2DB;
                    }
                    else
                        meshFromTexture.Texture2DDepth = null;
                    // The transform is position (x, y, z), rotation, then scale (x, y, z).
                    meshFromTexture.Position = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    // Quaternion components are read as x, y, z and then w, with w last.
                    meshFromTexture.Rotation = new UnityEngine.Quaternion
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    };
                    meshFromTexture.Scale = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    // The depth factor is the last field of each texture record.
                    meshFromTexture.DepthFactor = reader.ReadSingle();
                    meshFromTextures.Add(meshFromTexture);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.SkyboxTextures = meshFromTextures;
            }

            // 2D textures use the same record layout as the skybox textures above and fill their
            // own list.
            var countTwoDimensionalTexture = reader.ReadUInt64();
            {
                var meshFromTextures = new List<MeshFromTexture>();
                for (ulong i = 0; i < countTwoDimensionalTexture; ++i)
                {
                    var meshFromTexture = new MeshFromTexture();
                    var serializedTexture2DA = new SerializableTexture2D();
                    serializedTexture2DA.Width = reader.ReadInt32();
                    serializedTexture2DA.Height = reader.ReadInt32();
                    // Same byte-count bound and ReadBytes behaviour as the colour texture in the
                    // skybox section.
                    var presentSizeSerializedTexture2DAData = ReadCount(1);
                    serializedTexture2DA.Bytes = reader.ReadBytes((int)presentSizeSerializedTexture2DAData);
                    meshFromTexture.Texture2D = serializedTexture2DA;
                    // The depth texture here is optional in the same way as in the skybox section.
                    if (reader.ReadBoolean())
                    {
                        var serializedTexture2DB = new SerializableTexture2D();
                        serializedTexture2DB.Width = reader.ReadInt32();
                        serializedTexture2DB.Height = reader.ReadInt32();
                        var presentSizeSerializedTexture2DBData = ReadCount(1);
                        serializedTexture2DB.Bytes = reader.ReadBytes((int)presentSizeSerializedTexture2DBData);
                        meshFromTexture.Texture2DDepth = serializedTexture2DB;
                    }
                    else
                        meshFromTexture.Texture2DDepth = null;
                    meshFromTexture.Position = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    meshFromTexture.Rotation = new UnityEngine.Quaternion
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    };
                    meshFromTexture.Scale = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    meshFromTexture.DepthFactor = reader.ReadSingle();
                    meshFromTextures.Add(meshFromTexture);
                }
                // Assigned as an empty list when the count is zero.
                serializedProject.TwoDimensionalTexture = meshFromTextures;
            }

            // The directional light is the last section and is optional, behind a single flag.
            var hasDirectionalLight = reader.ReadBoolean();
            if (hasDirectionalLight)
            {
                // The light is an active flag, then position, rotation and scale in the same order
                // and widths as the texture transforms.
                var directionalLight = new SerializableDirectionalLight()
                {
                    Active = reader.ReadBoolean(),
                    Position = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    Rotation = new UnityEngine.Quaternion
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    },
                    Scale = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    }
                };
                serializedProject.DirectionalLight = directionalLight;
            }
            else
            {
                // Set explicitly so a missing light is null in the result.
                serializedProject.DirectionalLight = null;
            }

            // Returns with the reader just after the last byte consumed. Nothing checks for
            // trailing data beyond that point.
            return serializedProject;
        }
    }
}
