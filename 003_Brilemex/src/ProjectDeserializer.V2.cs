/*
 * Rebuilds a version 2 project from a binary stream by reading every field in one fixed order with
 * a BinaryReader. The order is the id counters, the animatables, the visible ids, the takes with
 * all their optional animations, poses and calibration, and finally the timeline of tracks and
 * clips. An optional value is stored as a boolean presence flag followed by the value. Every
 * animation curve uses one layout: a keyframe count, the keyframes, then two wrap modes.
 * ReadProjectV2 sizes every array through ReadV2Count, which checks a count against the bytes
 * still left before anything is allocated. The stream as read here carries no field tags, so the
 * read order must match the writer exactly; reading one field too many or too few shifts every
 * later value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brilemex.Serialization;
using UnityEngine;
using V2 = Brilemex.Serialization.V2;

namespace Brilemex
{
	public static partial class ProjectDeserializer
	{
		/// <summary>
		/// Reads the whole project in a single forward pass and returns it. Nothing is skipped,
		/// looked up or validated across sections, so ids are not checked against one another.
		/// Truncated data in a fixed-size field surfaces as the reader's EndOfStreamException, and
		/// ReadV2Count raises the same exception type for a count that cannot fit.
		/// </summary>
		private static V2.SerializedProject ReadProjectV2(BinaryReader r)
		{
			// The serialized size of one keyframe. The slow path below reads six 4-byte floats and
			// one 4-byte int per keyframe, so 7 × 4 = 28 bytes. The same value is the element size
			// passed to ReadV2Count for keyframe counts, and it is the per-keyframe byte count the
			// fast path copies.
			const int keyframeExpectedSize = 28;
			// A curve holds at least its keyframe count and its two wrap modes.
			const ulong curveMinimumSize = sizeof(ulong) + 2 * sizeof(int);
			// The in-memory size of the Keyframe struct in the running engine. When it equals 28,
			// the keyframe bytes from the stream are copied straight over a Keyframe array;
			// otherwise each keyframe is built field by field. The value is computed once, so
			// every curve in one read takes the same path.
			int keyframeActualSize = System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>();

			// The warning is only logged outside the editor; inside the editor a mismatch falls
			// back to the slow path without any message. In both cases reading continues, and the
			// mismatch only selects the per-field path for every curve.
			if (!Application.isEditor && keyframeActualSize != keyframeExpectedSize)
			{
				// Performance warning.
				Debug.LogWarning($"Keyframe size is {keyframeActualSize} bytes, expected {keyframeExpectedSize} bytes. This will affect serialization speed.");
			}

			// The two id counters come first as two 4-byte ints. Object initializer members run in
			// the order written, so NextAvailableId is read before NextAvailableTakeNumber;
			// swapping the two lines would swap the values.
			V2.SerializedProject p = new()
			{
				NextAvailableId = r.ReadInt32(),
				NextAvailableTakeNumber = r.ReadInt32()
			};

			// Animatables
			ulong animatableCount = r.ReadUInt64();
			// The animatable count is read raw, not through ReadV2Count, and nothing is
			// preallocated from it. The list grows one element at a time, so a count larger than
			// the data ends in the reader's end-of-stream exception at the first missing field.
			List<V2.Animatable> animatables = new();
			for (ulong i = 0; i < animatableCount; i++)
			{
				// Each animatable starts with a 4-byte type value, which is cast to the
				// discriminator enum without a range check. After it come the id and a
				// length-prefixed path string.
				V2.Animatable animatable = new()
				{
					Type = (V2.Animatable.TypeDiscriminator)r.ReadInt32(),
					Id = r.ReadInt32(),
					Path = r.ReadString()
				};

				// An element size of 1 makes ReadV2Count compare the byte count directly with the
				// bytes left. It also caps the count at int.MaxValue, which keeps the int cast two
				// lines below from wrapping.
				ulong bytesLength = ReadV2Count(r, 1);
				animatable.Bytes = new byte[bytesLength];
				// The payload is read from the underlying stream into the exactly sized array. Its
				// bytes are kept as they are and are not interpreted in this method.
				ReadFully(r.BaseStream, animatable.Bytes, (int)bytesLength);

				animatables.Add(animatable);
			}
			p.Animatables = animatables;

			// VisibleAnimatableIds
			ulong visibleAnimatableIdsLength = r.ReadUInt64();
			List<int> visibleAnimatableIds = new();
			// Visible ids are a plain count followed by that many 4-byte ints. Duplicates and ids
			// with no matching animatable are kept as read.
			for (ulong i = 0; i < visibleAnimatableIdsLength; i++)
			{
				int id = r.ReadInt32();
				visibleAnimatableIds.Add(id);
			}
			p.VisibleAnimatableIds = visibleAnimatableIds;

			// Takes
			ulong takeCount = r.ReadUInt64();
			List<V2.Take> takes = new();
			// Each take is one long run of sections in a fixed order. It holds a name, an optional
			// animatable id, the recording settings, nine optional animation blocks, two optional
			// poses, optional calibration, optional in and out points, and the current time.
			for (ulong i = 0; i < takeCount; i++)
			{
				// The take name is a length-prefixed string and is the first field of every take.
				V2.Take t = new()
				{
					Name = r.ReadString()
				};
				// Presence flag pattern: true means a value follows, false means nothing follows
				// and the field is set to null. The else branch consumes no bytes.
				if (r.ReadBoolean())
				{
					t.AnimatableId = r.ReadInt32();
				}
				else
				{
					t.AnimatableId = null;
				}
				// Six single-byte booleans read in initializer order. The order Facial, LipSync,
				// Audio, UpperBody, Fingers, LowerBody must match the writer, because the stream
				// holds no names for them.
				V2.RecordingSettings recordingSettings = new()
				{
					Facial = r.ReadBoolean(),
					LipSync = r.ReadBoolean(),
					Audio = r.ReadBoolean(),
					UpperBody = r.ReadBoolean(),
					Fingers = r.ReadBoolean(),
					LowerBody = r.ReadBoolean()
				};
				t.RecordingSettings = recordingSettings;

				// HumanAnimation
				if (r.ReadBoolean())
				{
					// A human animation holds its id, the muscle curve array, and then five pose
					// animations in the order body, left foot, right foot, left hand, right hand.
					// None of these poses has its own presence flag, so all five are read once the
					// outer flag is true.
					V2.HumanAnimation animation = new();

					animation.Id = r.ReadInt32();

					// Curve counts use the 16-byte minimum curve size, so a count is rejected when
					// even empty curves could not fit. For example, with 100 bytes left at most
					// 100 / 16 = 6 curves are accepted.
					ulong animationMusclesLength = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] muscles = new AnimationCurve[animationMusclesLength];
					for (ulong j = 0; j < animationMusclesLength; j++)
					{
						// Every slot gets a new AnimationCurve before its keys are set, so no
						// element of the array is left null, even for a curve with no keyframes.
						muscles[j] = new AnimationCurve();

						// Both branches consume the same 28 bytes per keyframe from the stream.
						// The branch only changes how those bytes become Keyframe values, so
						// choosing one or the other never moves where the next field starts.
						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							// The keyframe count was checked at 28 bytes per keyframe, so count ×
							// 28 fits in the data left and stays at or below int.MaxValue. The int
							// casts in the read and the copy below rely on that.
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							// An empty curve skips the read and the copy. Fixing an empty array
							// would give a null pointer, and the curve simply receives a
							// zero-length keys array.
							if (keyframeCount > 0)
							{
								// Reads all keyframes of the curve in one call: count × 28 bytes,
								// so 3 keyframes take 84 bytes.
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									// Pinning the array keeps the garbage collector from moving it
									// while the raw pointer is in use. The pointer is valid only
									// inside this block.
									fixed (void* dstPtr = keyframes)
									{
										// Copies the raw bytes over the pinned keyframes, so each
										// field takes its value from the stream bytes at its
										// offset in the struct. This matches the slow path only
										// while the struct's field order and byte order are the
										// same as the stream's. ToArray makes another copy of the
										// buffer before Marshal.Copy runs.
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							// The curve receives all its keys in one assignment. The wrap modes
							// are set only afterwards because they follow the keyframes in the
							// stream.
							muscles[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							// The slow path fills the same-sized array one keyframe at a time,
							// reading exactly the 28 bytes the fast path would copy.
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								// Fields are read in initializer order, which is the stream order:
								// time, value, in tangent, out tangent, the weighted mode as an
								// int, then in weight and out weight. The mode is cast to
								// WeightedMode without a range check.
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							muscles[j].keys = keyframes;
						}

						// Each curve ends with its pre-wrap and post-wrap modes as two ints cast
						// without a range check. A whole curve therefore takes 8 + 28 × keys + 8
						// bytes, so a curve with 2 keys takes 72 bytes; the fixed 16 of that is
						// curveMinimumSize.
						muscles[j].preWrapMode = (WrapMode)r.ReadInt32();
						muscles[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					// The muscle array keeps the stream's order. Index j here is the j-th curve
					// written, and no name or mapping is stored with it.
					animation.Muscles = muscles;

					// Body
					V2.PoseAnimation body = new();
					{
						// A pose animation is two curve arrays, position curves first and rotation
						// curves second, each with its own checked count. The code accepts any
						// number of curves per array, including none.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						// Position curves are stored on the pose before the rotation count is
						// read, because the rotation array starts right after the last position
						// curve's wrap modes.
						body.Position = position;

						// The rotation array has its own count and the same per-curve layout as
						// the position array.
						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						body.Rotation = rotation;
						// The body pose is attached to the animation here. The left foot pose
						// follows directly in the stream.
						animation.Body = body;
					}

					// LeftFoot
					V2.PoseAnimation leftFoot = new();
					{
						// The left foot pose has the same layout as the body pose: a position
						// curve array followed by a rotation curve array.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						leftFoot.Position = position;

						// The rotation array of the left foot follows its last position curve,
						// with its own checked count.
						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						leftFoot.Rotation = rotation;
						animation.LeftFoot = leftFoot;
					}

					// RightFoot
					V2.PoseAnimation rightFoot = new();
					{
						// The right foot pose repeats the same two-array layout, positions first
						// and rotations second.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						rightFoot.Position = position;

						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						rightFoot.Rotation = rotation;
						animation.RightFoot = rightFoot;
					}

					// LeftHand
					V2.PoseAnimation leftHand = new();
					{
						// The left hand pose uses the same two-array layout as the feet and the
						// body.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						leftHand.Position = position;

						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						leftHand.Rotation = rotation;
						animation.LeftHand = leftHand;
					}

					// RightHand
					V2.PoseAnimation rightHand = new();
					{
						// The right hand pose is the last of the five, and its rotation curves end
						// the human block.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						rightHand.Position = position;

						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						rightHand.Rotation = rotation;
						animation.RightHand = rightHand;
					}
					// The human animation is attached to the take only after all five poses have
					// been read.
					t.HumanAnimation = animation;
				}
				else
				{
					// With the flag false, none of the human block is present and reading
					// continues with the facial flag.
					t.HumanAnimation = null;
				}

				// FacialAnimation
				if (r.ReadBoolean())
				{
					// A facial animation holds its id, named blend shape curves, a head transform
					// pose, a duration, and two optional extras: muscles and a body pose.
					V2.FacialAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					// The blend shape count is read raw, since entries are appended to a list.
					// Each entry is a length-prefixed name followed by one curve in the usual
					// layout.
					ulong blendShapesLength = r.ReadUInt64();
					List<(string name, AnimationCurve curve)> blendShapes = new();
					for (ulong j = 0; j < blendShapesLength; j++)
					{
						// The name is read before the curve, so a blend shape entry takes the
						// string's bytes plus 16 + 28 × keys bytes.
						string name = r.ReadString();
						AnimationCurve curve = new();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							curve.keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							curve.keys = keyframes;
						}

						curve.preWrapMode = (WrapMode)r.ReadInt32();
						curve.postWrapMode = (WrapMode)r.ReadInt32();

						// Names are stored with their curves as tuples in stream order. Duplicate
						// names stay as separate entries.
						blendShapes.Add((name, curve));
					}
					animation.BlendShapes = blendShapes;

					// HeadTransform
					V2.PoseAnimation headTransform = new();
					{
						// The head transform pose has no presence flag of its own and is read
						// whenever the facial block is present.
						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						headTransform.Position = position;

						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						headTransform.Rotation = rotation;
						animation.HeadTransform = headTransform;
					}

					// Duration
					animation.Duration = r.ReadSingle();

					// Optional muscles
					if (r.ReadBoolean())
					{
						// Optional muscles reuse the human muscle layout: a checked curve count
						// followed by that many curves. A false flag leaves Muscles null and
						// consumes no curve data.
						ulong musclesLength = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] muscles = new AnimationCurve[musclesLength];
						for (ulong j = 0; j < musclesLength; j++)
						{
							muscles[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								muscles[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								muscles[j].keys = keyframes;
							}

							muscles[j].preWrapMode = (WrapMode)r.ReadInt32();
							muscles[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						animation.Muscles = muscles;
					}
					else
					{
						// Null here means the stream stored no muscle curves for this facial
						// animation, which is different from an empty array read with a count of
						// 0.
						animation.Muscles = null;
					}

					// Optional body
					if (r.ReadBoolean())
					{
						// The optional body is a pose animation with the same shape as the
						// required poses: position curves, then rotation curves.
						V2.PoseAnimation body = new();

						ulong positionCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] position = new AnimationCurve[positionCount];
						for (ulong j = 0; j < positionCount; j++)
						{
							position[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								position[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								position[j].keys = keyframes;
							}

							position[j].preWrapMode = (WrapMode)r.ReadInt32();
							position[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						body.Position = position;

						ulong rotationCount = ReadV2Count(r, curveMinimumSize);
						AnimationCurve[] rotation = new AnimationCurve[rotationCount];
						for (ulong j = 0; j < rotationCount; j++)
						{
							rotation[j] = new AnimationCurve();

							if (keyframeActualSize == keyframeExpectedSize)
							{
								// FAST PATH
								// Read directly into Keyframes
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];

								if (keyframeCount > 0)
								{
									ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
									unsafe
									{
										fixed (void* dstPtr = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
										}
									}
								}

								rotation[j].keys = keyframes;
							}
							else
							{
								// SLOW PATH
								// Read fields individually
								ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
								Keyframe[] keyframes = new Keyframe[keyframeCount];
								for (ulong k = 0; k < keyframeCount; k++)
								{
									Keyframe kf = new()
									{
										time = r.ReadSingle(),
										value = r.ReadSingle(),
										inTangent = r.ReadSingle(),
										outTangent = r.ReadSingle(),
										weightedMode = (WeightedMode)r.ReadInt32(),
										inWeight = r.ReadSingle(),
										outWeight = r.ReadSingle()
									};
									keyframes[k] = kf;
								}
								rotation[j].keys = keyframes;
							}

							rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
							rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
						}
						body.Rotation = rotation;

						animation.Body = body;
					}
					else
					{
						// Only the presence byte was read for an absent body, so the facial block
						// ends right after it.
						animation.Body = null;
					}

					// The facial animation is attached only after its optional body, the last part
					// of the block, has been read.
					t.FacialAnimation = animation;
				}
				else
				{
					t.FacialAnimation = null;
				}

				// LipSyncAnimation
				if (r.ReadBoolean())
				{
					// Lip sync uses the same blend shape layout as the facial block, followed by a
					// duration. It has no pose, muscle or body sections.
					V2.LipSyncAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					// Like the facial count, this count only limits the loop, and a count larger
					// than the data ends in the reader's end-of-stream exception.
					ulong blendShapesLength = r.ReadUInt64();
					List<(string name, AnimationCurve curve)> blendShapes = new();
					for (ulong j = 0; j < blendShapesLength; j++)
					{
						string name = r.ReadString();
						AnimationCurve curve = new();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							curve.keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							curve.keys = keyframes;
						}

						curve.preWrapMode = (WrapMode)r.ReadInt32();
						curve.postWrapMode = (WrapMode)r.ReadInt32();

						blendShapes.Add((name, curve));
					}
					animation.BlendShapes = blendShapes;

					// Duration
					animation.Duration = r.ReadSingle();

					// The duration is the last field of the lip sync block.
					t.LipSyncAnimation = animation;
				}
				else
				{
					t.LipSyncAnimation = null;
				}

				// AudioClipAnimation
				if (r.ReadBoolean())
				{
					// The audio block stores an id, a clip name, the channel count, the sample
					// rate, and then the float samples behind a checked count.
					V2.AudioClipAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					// The name is used only as the name of the clip created below.
					string name = r.ReadString();
					int numChannels = r.ReadInt32();
					int sampleRate = r.ReadInt32();
					// Sample counts are checked at 4 bytes per float, so samplesLength × 4 stays
					// within the bytes left and at or below int.MaxValue. The int casts on the
					// next line rely on that.
					ulong samplesLength = ReadV2Count(r, sizeof(float));
					float[] samples = new float[samplesLength];
					// BlockCopy moves the raw bytes into the float array without converting them
					// one by one. For 3 samples it reads and copies 12 bytes.
					Buffer.BlockCopy(r.ReadBytes((int)(samplesLength * 4)), 0, samples, 0, (int)(samplesLength * 4)); // float = 4 bytes
					// The clip length passed here is the number of frames per channel, the total
					// number of floats divided by the channel count. The clip is created without
					// streaming, and the data is set starting at offset 0.
					animation.AudioClip = AudioClip.Create(name, samples.Length / numChannels, numChannels, sampleRate, false);
					// With 96,000 samples and 2 channels, the clip above is created with 48,000
					// frames. A stored channel count of 0 makes that integer division throw
					// DivideByZeroException before any clip exists.
					animation.AudioClip.SetData(samples, 0);

					// The audio clip is created during deserialization, so it exists once this
					// method returns.
					t.AudioClipAnimation = animation;
				}
				else
				{
					t.AudioClipAnimation = null;
				}

				// TransformAnimation
				if (r.ReadBoolean())
				{
					// A transform animation is an id followed by a single pose animation, position
					// curves then rotation curves. The headset, both controller and
					// head-relative-to-phone sections that follow use the same type and byte
					// layout.
					V2.TransformAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					V2.PoseAnimation poseAnimation = new();
					// The position count is checked with the 16-byte minimum curve size, the same
					// as the poses of the human block.
					ulong positionCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] position = new AnimationCurve[positionCount];
					for (ulong j = 0; j < positionCount; j++)
					{
						position[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							position[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							position[j].keys = keyframes;
						}

						position[j].preWrapMode = (WrapMode)r.ReadInt32();
						position[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Position = position;

					// The rotation curves follow the position curves with their own count.
					ulong rotationCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] rotation = new AnimationCurve[rotationCount];
					for (ulong j = 0; j < rotationCount; j++)
					{
						rotation[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							rotation[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							rotation[j].keys = keyframes;
						}

						rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
						rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Rotation = rotation;
					animation.PoseAnimation = poseAnimation;
					// Only the transform section sets this field; the following sections fill
					// their own fields with the same type.
					t.TransformAnimation = animation;
				}
				else
				{
					t.TransformAnimation = null;
				}

				// HeadsetAnimation
				if (r.ReadBoolean())
				{
					// The headset section is stored as a transform animation with the same layout
					// as the block above.
					V2.TransformAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					V2.PoseAnimation poseAnimation = new();
					ulong positionCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] position = new AnimationCurve[positionCount];
					for (ulong j = 0; j < positionCount; j++)
					{
						position[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							position[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							position[j].keys = keyframes;
						}

						position[j].preWrapMode = (WrapMode)r.ReadInt32();
						position[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Position = position;

					ulong rotationCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] rotation = new AnimationCurve[rotationCount];
					for (ulong j = 0; j < rotationCount; j++)
					{
						rotation[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							rotation[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							rotation[j].keys = keyframes;
						}

						rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
						rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Rotation = rotation;
					animation.PoseAnimation = poseAnimation;
					t.HeadsetAnimation = animation;
				}
				else
				{
					t.HeadsetAnimation = null;
				}

				// LeftControllerAnimation
				if (r.ReadBoolean())
				{
					// The left controller section is another transform animation with the same
					// layout.
					V2.TransformAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					V2.PoseAnimation poseAnimation = new();
					ulong positionCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] position = new AnimationCurve[positionCount];
					for (ulong j = 0; j < positionCount; j++)
					{
						position[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							position[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							position[j].keys = keyframes;
						}

						position[j].preWrapMode = (WrapMode)r.ReadInt32();
						position[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Position = position;

					ulong rotationCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] rotation = new AnimationCurve[rotationCount];
					for (ulong j = 0; j < rotationCount; j++)
					{
						rotation[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							rotation[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							rotation[j].keys = keyframes;
						}

						rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
						rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Rotation = rotation;
					animation.PoseAnimation = poseAnimation;
					t.LeftControllerAnimation = animation;
				}
				else
				{
					t.LeftControllerAnimation = null;
				}

				// RightControllerAnimation
				if (r.ReadBoolean())
				{
					// The right controller section has the same layout as the left controller
					// section.
					V2.TransformAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					V2.PoseAnimation poseAnimation = new();
					ulong positionCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] position = new AnimationCurve[positionCount];
					for (ulong j = 0; j < positionCount; j++)
					{
						position[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}
							
							position[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							position[j].keys = keyframes;
						}

						position[j].preWrapMode = (WrapMode)r.ReadInt32();
						position[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Position = position;

					ulong rotationCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] rotation = new AnimationCurve[rotationCount];
					for (ulong j = 0; j < rotationCount; j++)
					{
						rotation[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							rotation[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							rotation[j].keys = keyframes;
						}

						rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
						rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Rotation = rotation;
					animation.PoseAnimation = poseAnimation;
					t.RightControllerAnimation = animation;
				}
				else
				{
					t.RightControllerAnimation = null;
				}

				// HeadRelativeToPhoneAnimation
				if (r.ReadBoolean())
				{
					// Head-relative-to-phone is the last transform animation section of a take.
					V2.TransformAnimation animation = new()
					{
						Id = r.ReadInt32()
					};
					V2.PoseAnimation poseAnimation = new();
					ulong positionCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] position = new AnimationCurve[positionCount];
					for (ulong j = 0; j < positionCount; j++)
					{
						position[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							position[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							position[j].keys = keyframes;
						}

						position[j].preWrapMode = (WrapMode)r.ReadInt32();
						position[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Position = position;

					ulong rotationCount = ReadV2Count(r, curveMinimumSize);
					AnimationCurve[] rotation = new AnimationCurve[rotationCount];
					for (ulong j = 0; j < rotationCount; j++)
					{
						rotation[j] = new AnimationCurve();

						if (keyframeActualSize == keyframeExpectedSize)
						{
							// FAST PATH
							// Read directly into Keyframes
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];

							if (keyframeCount > 0)
							{
								ReadOnlySpan<byte> buffer = r.ReadBytes((int)(keyframeCount * (ulong)keyframeExpectedSize));
								unsafe
								{
									fixed (void* dstPtr = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(buffer.ToArray(), 0, new(dstPtr), (int)(keyframeCount * (ulong)keyframeExpectedSize));
									}
								}
							}

							rotation[j].keys = keyframes;
						}
						else
						{
							// SLOW PATH
							// Read fields individually
							ulong keyframeCount = ReadV2Count(r, keyframeExpectedSize);
							Keyframe[] keyframes = new Keyframe[keyframeCount];
							for (ulong k = 0; k < keyframeCount; k++)
							{
								Keyframe kf = new()
								{
									time = r.ReadSingle(),
									value = r.ReadSingle(),
									inTangent = r.ReadSingle(),
									outTangent = r.ReadSingle(),
									weightedMode = (WeightedMode)r.ReadInt32(),
									inWeight = r.ReadSingle(),
									outWeight = r.ReadSingle()
								};
								keyframes[k] = kf;
							}
							rotation[j].keys = keyframes;
						}

						rotation[j].preWrapMode = (WrapMode)r.ReadInt32();
						rotation[j].postWrapMode = (WrapMode)r.ReadInt32();
					}
					poseAnimation.Rotation = rotation;
					animation.PoseAnimation = poseAnimation;
					t.HeadRelativeToPhoneAnimation = animation;
				}
				else
				{
					t.HeadRelativeToPhoneAnimation = null;
				}

				// VRPhonePose
				if (r.ReadBoolean())
				{
					// A phone pose is seven floats: position x, y, z, then rotation x, y, z, w,
					// read in initializer order. The values are stored as read, and the rotation
					// is not normalized here.
					t.VRPhonePose = new()
					{
						position = new()
						{
							x = r.ReadSingle(),
							y = r.ReadSingle(),
							z = r.ReadSingle()
						},
						rotation = new()
						{
							x = r.ReadSingle(),
							y = r.ReadSingle(),
							z = r.ReadSingle(),
							w = r.ReadSingle()
						}
					};
				}
				else
				{
					t.VRPhonePose = null;
				}

				// ARPhonePose
				if (r.ReadBoolean())
				{
					// The AR pose has the same seven-float layout as the VR pose and its own
					// presence flag.
					t.ARPhonePose = new()
					{
						position = new()
						{
							x = r.ReadSingle(),
							y = r.ReadSingle(),
							z = r.ReadSingle()
						},
						rotation = new()
						{
							x = r.ReadSingle(),
							y = r.ReadSingle(),
							z = r.ReadSingle(),
							w = r.ReadSingle()
						}
					};
				}
				else
				{
					t.ARPhonePose = null;
				}

				// CalibrationLengths
				if (r.ReadBoolean())
				{
					// Calibration opens with a scale and then eight optional targets: head, left
					// hand, right hand, pelvis, left foot, right foot, left leg goal, right leg
					// goal. After them come the pelvis right vector, two weights and the eight
					// body lengths.
					V2.CalibrationLengths cl = new();
					V2.CalibrationData cd = new()
					{
						Scale = r.ReadSingle()
					};
					// Each target has two booleans with different roles. This flag says whether
					// the target is stored at all; the Used flag inside is read only when it is
					// true, and is kept as a value. A present target takes 1 + 12 + 16 = 29 bytes
					// after the presence byte.
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget head = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.Head = head;
					}
					else
					{
						// An absent target costs only its presence byte, and the next target's
						// flag follows directly.
						cd.Head = null;
					}
					// The left hand target uses the same 29-byte layout as the head target.
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget leftHand = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.LeftHand = leftHand;
					}
					else
					{
						cd.LeftHand = null;
					}
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget rightHand = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.RightHand = rightHand;
					}
					else
					{
						cd.RightHand = null;
					}
					// The pelvis target sits between the hands and the feet in the stream, so it
					// has to stay in this position.
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget pelvis = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.Pelvis = pelvis;
					}
					else
					{
						cd.Pelvis = null;
					}
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget leftFoot = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.LeftFoot = leftFoot;
					}
					else
					{
						cd.LeftFoot = null;
					}
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget rightFoot = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.RightFoot = rightFoot;
					}
					else
					{
						cd.RightFoot = null;
					}
					// The two leg goal targets come last among the optional targets, left before
					// right.
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget leftLegGoal = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.LeftLegGoal = leftLegGoal;
					}
					else
					{
						cd.LeftLegGoal = null;
					}
					if (r.ReadBoolean())
					{
						V2.CalibrationDataTarget rightLegGoal = new()
						{
							Used = r.ReadBoolean(),
							LocalPosition = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle()
							},
							LocalRotation = new()
							{
								x = r.ReadSingle(),
								y = r.ReadSingle(),
								z = r.ReadSingle(),
								w = r.ReadSingle()
							}
						};
						cd.RightLegGoal = rightLegGoal;
					}
					else
					{
						cd.RightLegGoal = null;
					}
					// The pelvis right vector is not optional. It always follows the last target's
					// flag, even when every target was absent.
					cd.PelvisTargetRight = new Vector3
					{
						x = r.ReadSingle(),
						y = r.ReadSingle(),
						z = r.ReadSingle()
					};
					// The position weight comes before the rotation weight, and both are stored as
					// read without clamping.
					cd.PelvisPositionWeight = r.ReadSingle();
					cd.PelvisRotationWeight = r.ReadSingle();
					cl.CalibrationData = cd;
					// The eight length floats follow the calibration data directly, in the order
					// shoulder height, outer shoulder width, upper arm, lower arm, upper leg,
					// lower leg, chest, neck.
					cl.ShoulderHeight = r.ReadSingle();
					cl.OuterShoulderWidth = r.ReadSingle();
					cl.UpperArmLength = r.ReadSingle();
					cl.LowerArmLength = r.ReadSingle();
					cl.UpperLegLength = r.ReadSingle();
					cl.LowerLegLength = r.ReadSingle();
					cl.ChestLength = r.ReadSingle();
					cl.NeckLength = r.ReadSingle();
					t.CalibrationLengths = cl;
				}
				else
				{
					t.CalibrationLengths = null;
				}

				// In/Out
				if (r.ReadBoolean())
				{
					// In and out points are each optional floats, so a take without them keeps
					// null rather than 0.
					t.In = r.ReadSingle();
				}
				else
				{
					t.In = null;
				}
				if (r.ReadBoolean())
				{
					t.Out = r.ReadSingle();
				}
				else
				{
					t.Out = null;
				}

				// CurrentTime
				t.CurrentTime = r.ReadSingle();

				// A take is appended only after its current time, its last field, has been read.
				takes.Add(t);
			}
			p.Takes = takes;

			// Timeline
			V2.Timeline timeline = new();
			// The timeline follows the last take. Its track count and each track's clip count are
			// read raw, and the lists grow as entries are read.
			ulong trackCount = r.ReadUInt64();
			List<V2.Track> tracks = new();
			for (ulong i = 0; i < trackCount; i++)
			{
				// Each track is a length-prefixed name followed by its clips.
				V2.Track track = new()
				{
					Name = r.ReadString()
				};
				ulong clipCount = r.ReadUInt64();
				List<V2.Clip> clips = new();
				for (ulong j = 0; j < clipCount; j++)
				{
					// A clip refers to animations only through optional ids and carries no curve
					// data. Its recording settings use the same six-boolean layout as a take's.
					V2.Clip clip = new()
					{
						Name = r.ReadString()
					};
					// The animatable id uses the same presence-flag pattern as in a take, and it
					// is not checked against the animatable list.
					if (r.ReadBoolean())
					{
						clip.AnimatableId = r.ReadInt32();
					}
					else
					{
						clip.AnimatableId = null;
					}
					V2.RecordingSettings recordingSettings = new()
					{
						Facial = r.ReadBoolean(),
						LipSync = r.ReadBoolean(),
						Audio = r.ReadBoolean(),
						UpperBody = r.ReadBoolean(),
						Fingers = r.ReadBoolean(),
						LowerBody = r.ReadBoolean()
					};
					clip.RecordingSettings = recordingSettings;
					// Five optional animation ids follow in the order human, facial, lip sync,
					// audio clip and transform. No ids for headset or controller sections are read
					// for a clip.
					if (r.ReadBoolean())
					{
						clip.HumanAnimationId = r.ReadInt32();
					}
					else
					{
						clip.HumanAnimationId = null;
					}
					if (r.ReadBoolean())
					{
						clip.FacialAnimationId = r.ReadInt32();
					}
					else
					{
						clip.FacialAnimationId = null;
					}
					if (r.ReadBoolean())
					{
						clip.LipSyncAnimationId = r.ReadInt32();
					}
					else
					{
						clip.LipSyncAnimationId = null;
					}
					if (r.ReadBoolean())
					{
						clip.AudioClipAnimationId = r.ReadInt32();
					}
					else
					{
						clip.AudioClipAnimationId = null;
					}
					if (r.ReadBoolean())
					{
						clip.TransformAnimationId = r.ReadInt32();
					}
					else
					{
						clip.TransformAnimationId = null;
					}
					// Three floats close each clip: begin, cropped start and cropped end. They are
					// stored as read, without checking their order.
					clip.Begin = r.ReadSingle();
					clip.CroppedStart = r.ReadSingle();
					clip.CroppedEnd = r.ReadSingle();
					clips.Add(clip);
				}
				// The clips are attached to the track only after its last clip has been read.
				track.Clips = clips;
				tracks.Add(track);
			}
			timeline.Tracks = tracks;
			// The timeline's current time comes after all tracks. It is followed by the timeline's
			// own optional in and out points, which are the last bytes this method reads.
			timeline.CurrentTime = r.ReadSingle();
			if (r.ReadBoolean())
			{
				timeline.In = r.ReadSingle();
			}
			else
			{
				timeline.In = null;
			}
			if (r.ReadBoolean())
			{
				timeline.Out = r.ReadSingle();
			}
			else
			{
				timeline.Out = null;
			}
			p.Timeline = timeline;

			// The reader is left just after the timeline's out value. Any bytes after it are
			// neither read nor checked.
			return p;
		}

		// Reads an element count and makes sure the stream can still hold that many elements.
		private static ulong ReadV2Count(BinaryReader r, ulong elementSize)
		{
			// The 8-byte count is read before it is checked, so the reader has already moved past
			// the count even when the count is rejected.
			ulong count = r.ReadUInt64();
			Stream stream = r.BaseStream;
			// For a seekable stream the bytes left are length minus position, clamped at zero. For
			// a stream that cannot seek, ulong.MaxValue turns the remaining-bytes test off, which
			// leaves only the int.MaxValue cap.
			ulong remaining = stream.CanSeek ? (ulong)Math.Max(0L, stream.Length - stream.Position) : ulong.MaxValue;
			// Dividing instead of multiplying count by elementSize avoids ulong overflow for huge
			// counts. Integer division floors, so with 100 bytes left and an element size of 28,
			// 100 / 28 = 3, and a count of 4 is rejected. The second test caps count × elementSize
			// at int.MaxValue; for keyframes that is 76,695,844. elementSize must not be 0, and
			// every call here passes 1, 4, 16 or 28.
			if (count > remaining / elementSize || count > (ulong)int.MaxValue / elementSize)
			{
				// EndOfStreamException is the same type BinaryReader throws on truncated
				// fixed-size reads, so callers can handle a bad count and missing bytes with one
				// catch.
				throw new EndOfStreamException($"Element count {count} does not fit in the remaining data.");
			}
			// The returned count is at most int.MaxValue / elementSize, so callers can allocate an
			// array of this length and cast count × elementSize to int.
			return count;
		}
	}
}
