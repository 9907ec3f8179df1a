/*
 * Rebuilds a version 28 project object from a binary stream by reading every field in one fixed
 * order with no field tags, so each read must match what was written, byte for byte and in
 * sequence. ReadProjectV28 fills a fresh result section by section: frame rate and save info, then
 * human, facial, lip-sync, audio, world-pose and video animations, Brilemex entries, takes, the
 * timeline, two texture-mesh lists and an optional directional light. The nested braces only scope
 * locals and do not change the order of reads. Every animation curve is stored as a 64-bit key
 * count, the keys, then pre- and post-wrap modes as 32-bit integers. Keys are either bulk-copied
 * or decoded field by field, depending on the runtime Keyframe size. Optional values carry a
 * leading boolean presence flag, and collections carry a leading 64-bit count.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Brilemex
{
	/// <summary>
	/// Reads a version 28 serialized project from a binary stream.
	/// </summary>
	public static partial class ProjectDeserializer
	{
		/// <summary>
		/// The reader must already sit at the first byte of the frame rate; nothing here reads or
		/// checks a version marker. The stream is consumed strictly forward. A primitive read such
		/// as ReadInt32, ReadSingle or ReadUInt64 past the end throws EndOfStreamException, and the
		/// partly built result is then abandoned. The method is marked unsafe only for the pointer
		/// used to bulk-copy keyframe bytes into key arrays.
		/// </summary>
		private static unsafe global::Brilemex.Serialization.V28.SerializedProject ReadProjectV28(BinaryReader reader)
		{
			// The result is filled property by property in stream order and is handed back only
			// after the optional directional light, which is the last section read.
			global::Brilemex.Serialization.V28.SerializedProject result = new global::Brilemex.Serialization.V28.SerializedProject();

			// Unsafe.SizeOf gives the runtime size of Unity's Keyframe struct. The stream stores
			// each key as seven 4-byte values (time, value, in tangent, out tangent, weighted
			// mode, in weight, out weight), so one key takes 7 × 4 = 28 bytes. Raw bytes can be
			// copied into the struct only when it has exactly that size. The value is computed
			// once and reused by every curve below, so all curves in one call take the same
			// branch.
			int keyframeSize = Unsafe.SizeOf<Keyframe>();
			// The warning is limited to non-editor runs; in the editor a size mismatch goes
			// straight to the slower field-by-field path without logging. Both paths consume the
			// same bytes, so a mismatch changes speed, not the data that is read.
			if (!Application.isEditor && keyframeSize != 28)
			{
				Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
			}

			// The project rate is a rational made of two 32-bit integers, numerator first. For
			// example, 30 and 1 mean 30 per second, and 30000 and 1001 mean about 29.97. Both
			// values are stored exactly as read, including a zero denominator.
			global::Brilemex.Serialization.V28.Rational frameRate = default;
			frameRate.Numerator = reader.ReadInt32();
			frameRate.Denominator = reader.ReadInt32();
			result.FrameRate = frameRate;
			// Both strings use BinaryReader's length-prefixed format, a 7-bit-encoded byte length
			// followed by UTF-8 text. They are read as application name, then timestamp. The
			// timestamp is kept as text and is not parsed.
			result.LastSavedByApplicationName = reader.ReadString();
			result.LastSavedTimestamp = reader.ReadString();
			// Every collection in the file starts with an unsigned 64-bit count. Each iteration
			// below reads one whole human animation: an Id, the muscle curves, then five pose
			// groups (body, left foot, right foot, left hand, right hand) of seven curves each. A
			// count of 0 leaves the list empty, and the facial section's count is the next thing
			// read.
			ulong humanAnimationsCount = reader.ReadUInt64();
			// An animation is added to this list only after its last curve, the right-hand
			// rotation W curve, has been read.
			var humanAnimations = new List<global::Brilemex.Serialization.V28.HumanAnimation>();
			for (ulong i = 0; i < humanAnimationsCount; i++)
			{
				// Each iteration gets its own animation object, so list entries never share state.
				var humanAnimation = new global::Brilemex.Serialization.V28.HumanAnimation();
				// The Id is stored as read. Nothing here checks it for uniqueness, so two
				// animations with the same Id both end up in the list.
				humanAnimation.Id = reader.ReadInt32();
				{
					// The muscle count comes from the stream and sets the array length directly; a
					// count of 3 yields three curve records read back to back. A count of 0 gives
					// an empty array, and the body pose begins immediately after the count.
					ulong musclesCount = reader.ReadUInt64();
					// The array is sized up front from the stream count and filled by index below;
					// it is not a list, so its length is final here.
					var muscles = new AnimationCurve[musclesCount];

					// Muscle curves are read in index order, so the element at index n holds the
					// n-th curve record after the count.
					for (ulong muscleIndex = 0; muscleIndex < musclesCount; muscleIndex++)
					{
						// A fresh AnimationCurve is created for each muscle before its keys are
						// read, so no two array slots share a curve object.
						muscles[muscleIndex] = new AnimationCurve();
						// Because keyframeSize is fixed for the whole call, this test picks the
						// same branch for every curve in the file. When it equals 28, the
						// in-memory Keyframe layout matches the stream record and the bytes can be
						// copied straight in.
						if (keyframeSize == 28)
						{
							// The 64-bit key count is used directly as the array length. A count
							// of 10 gives ten default keys, which the copy below fills from 10 ×
							// 28 = 280 bytes.
							var keyframes = new Keyframe[reader.ReadUInt64()];
							// An empty array is skipped because fixing a zero-length array yields
							// a null pointer, and there is nothing to copy anyway. The empty array
							// is still assigned as the curve's keys after this block.
							if (keyframes.Length > 0)
							{
								// The byte count is recomputed from the array length and the
								// struct size, which is 28 on this branch, so the read takes
								// exactly one key record per array element.
								var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
								// fixed pins the key array so the garbage collector cannot move it
								// while raw memory is written through the pointer; the pin is
								// released when the block ends.
								fixed (void* keyframesPointer = keyframes)
								{
									// Marshal.Copy writes the bytes over the pinned keys in memory
									// order. The stream must therefore hold each key's fields in
									// the same order and byte layout as the Keyframe struct; the
									// fallback branch spells out that field order.
									System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
										0,
										new System.IntPtr(keyframesPointer),
										keyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}

							// Setting keys gives the curve its whole key set in one assignment
							// instead of adding keys one at a time.
							muscles[muscleIndex].keys = keyframes;
						}
						else
						{
							// Fallback path for a Keyframe of any size other than 28. It consumes
							// the same bytes as the fast path, a count followed by 28 bytes per
							// key, but decodes each field with its own typed read in the record's
							// field order.
							ulong keyframeCount = reader.ReadUInt64();
							// A zero count leaves an empty array and the loop body does not run;
							// the two wrap modes are still read afterwards.
							var keyframes = new Keyframe[keyframeCount];
							for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
							{
								// Starting from default zeroes every field, so any Keyframe field
								// that the stream does not carry keeps its default value.
								Keyframe keyframe = default;
								// Time, value and the two tangents are the first four floats of
								// the record, at byte offsets 0, 4, 8 and 12.
								keyframe.time = reader.ReadSingle();
								keyframe.value = reader.ReadSingle();
								keyframe.inTangent = reader.ReadSingle();
								keyframe.outTangent = reader.ReadSingle();
								// The weighted mode is the 32-bit integer at byte offset 16, after
								// the four floats, and is cast to WeightedMode. C# enum casts do
								// not validate, so an undefined number is kept as it is.
								keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
								// The two weights are the last floats of the record, at offsets 20
								// and 24, which brings the record to 28 bytes.
								keyframe.inWeight = reader.ReadSingle();
								keyframe.outWeight = reader.ReadSingle();
								// Keyframe is a value type, so the filled local is copied into the
								// array slot here; the next iteration starts from a fresh default.
								keyframes[keyframeIndex] = keyframe;
							}

							// Both branches end with the same assignment, so the wrap-mode reads
							// that follow do not depend on which path ran.
							muscles[muscleIndex].keys = keyframes;
						}

						// Two 32-bit wrap modes, pre then post, close every curve record. They are
						// cast to WrapMode without validation. A muscle curve with 2 keys
						// therefore takes 8 (count) + 2 × 28 + 8 = 72 bytes.
						muscles[muscleIndex].preWrapMode = (WrapMode)reader.ReadInt32();
						// The post-wrap mode is the last field of the curve record; the next byte
						// belongs to the next muscle curve, or to body position X after the final
						// muscle.
						muscles[muscleIndex].postWrapMode = (WrapMode)reader.ReadInt32();
					}

					// The array is stored on the animation only after all muscle curves have been
					// read.
					humanAnimation.Muscles = muscles;
				}
				{
					// Body pose: a position group of X, Y and Z curves, then a rotation group of
					// X, Y, Z and W curves, giving seven curve records back to back. Every record
					// has the same shape, so reading them in a different order would silently put
					// data on the wrong axis rather than fail.
					var body = new global::Brilemex.Serialization.V28.PoseAnimation();
					{
						// Position group: three curve records in X, Y, Z order, each built the
						// same way as a muscle curve.
						var position = new global::Brilemex.Serialization.V28.PositionAnimation();
						{
							// Body position X is the first curve after the last muscle curve's
							// post-wrap mode.
							position.X = new AnimationCurve();
							// The same curve reader is written out inline for every curve in the
							// file, in both branches, so any change to the curve record format has
							// to be repeated in each copy.
							if (keyframeSize == 28)
							{
								// For 5 keys this allocates five keys, and the copy below consumes
								// 5 × 28 = 140 bytes.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									// Same size expression as the copy length below: key count
									// times the runtime struct size, which is 28 on this branch.
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										// The copy length equals the byte count requested from the
										// reader, so a full read fills every key exactly.
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								// Body position X now holds its keys; its two wrap modes are read
								// next.
								position.X.keys = keyframes;
							}
							else
							{
								// Field-by-field path for body position X, used only when
								// keyframeSize is not 28.
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									// Each decoded key goes into the slot matching its position in
									// the stream, so key order is kept as written.
									keyframes[keyframeIndex] = keyframe;
								}

								position.X.keys = keyframes;
							}

							// Pre- and post-wrap modes for body position X; the byte after these
							// two integers begins body position Y's key count.
							position.X.preWrapMode = (WrapMode)reader.ReadInt32();
							position.X.postWrapMode = (WrapMode)reader.ReadInt32();
							// Body position Y is the second of the body's seven curves.
							position.Y = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// An empty curve still takes 16 bytes in the stream: 8 for the
								// zero count and 8 for the two wrap modes, with no key bytes
								// between them.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									// The pointer is valid only inside this block, which is why
									// the copy happens here and the key assignment happens after
									// the block.
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								position.Y.keys = keyframes;
							}
							else
							{
								// Per-key decoding for body position Y reads time, value, in
								// tangent, out tangent, weighted mode, in weight and out weight,
								// exactly 28 bytes per key.
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								position.Y.keys = keyframes;
							}

							// Wrap modes for body position Y; body position Z's count follows.
							position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
							position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
							// Body position Z is the last of the three position curves.
							position.Z = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// For 1 key this reads 28 bytes after the 8-byte count, giving the
								// curve a single key.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								position.Z.keys = keyframes;
							}
							else
							{
								// The count read here is the same 64-bit value the fast path uses
								// as the array length, so both branches agree on how many keys
								// follow.
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								position.Z.keys = keyframes;
							}

							// Closing field of the position group. After these 8 bytes the next
							// data is body rotation X.
							position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
							position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
						}
						// The position group is attached once all three of its curves have been
						// read.
						body.Position = position;
						// Rotation group: four curve records in X, Y, Z, W order, one more than
						// the position group. Together the two groups make up the body's seven
						// curves.
						var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
						{
							// Body rotation X is the fourth body curve.
							rotation.X = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// For 12 keys this consumes 12 × 28 = 336 bytes after the count.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								rotation.X.keys = keyframes;
							}
							else
							{
								// The decoding loop uses a 64-bit index to match the 64-bit count
								// stored in the stream.
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								rotation.X.keys = keyframes;
							}

							// Wrap modes for body rotation X.
							rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
							rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
							// Body rotation Y is the fifth body curve.
							rotation.Y = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// A curve with 4 keys takes 8 + 4 × 28 + 8 = 128 bytes in total,
								// counting the count and both wrap modes.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								rotation.Y.keys = keyframes;
							}
							else
							{
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								rotation.Y.keys = keyframes;
							}

							// Wrap modes for body rotation Y; rotation Z begins right after.
							rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
							rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
							// Body rotation Z is the sixth body curve.
							rotation.Z = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// Each rotation component has its own key array, so the four
								// components may have different key counts and key times.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								rotation.Z.keys = keyframes;
							}
							else
							{
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								rotation.Z.keys = keyframes;
							}

							// Wrap modes for body rotation Z.
							rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
							rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
							// Body rotation W is the seventh and last body curve, with the same
							// record shape as the other three rotation curves.
							rotation.W = new AnimationCurve();
							if (keyframeSize == 28)
							{
								// For 0 keys nothing is copied and the curve gets an empty key
								// array, but the two wrap modes are still read.
								var keyframes = new Keyframe[reader.ReadUInt64()];
								if (keyframes.Length > 0)
								{
									var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* keyframesPointer = keyframes)
									{
										System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
											0,
											new System.IntPtr(keyframesPointer),
											keyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}

								rotation.W.keys = keyframes;
							}
							else
							{
								ulong keyframeCount = reader.ReadUInt64();
								var keyframes = new Keyframe[keyframeCount];
								for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
								{
									Keyframe keyframe = default;
									keyframe.time = reader.ReadSingle();
									keyframe.value = reader.ReadSingle();
									keyframe.inTangent = reader.ReadSingle();
									keyframe.outTangent = reader.ReadSingle();
									keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
									keyframe.inWeight = reader.ReadSingle();
									keyframe.outWeight = reader.ReadSingle();
									keyframes[keyframeIndex] = keyframe;
								}

								rotation.W.keys = keyframes;
							}

							// After W's wrap modes the body pose is complete, and the left foot
							// pose starts with the next byte.
							rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
							rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
						}
						// The rotation group is attached only after its fourth curve has been
						// read.
						body.Rotation = rotation;
						// The body pose is stored on the animation before the foot poses are read.
						humanAnimation.Body = body;
					}
					{
						// Left foot pose: the same seven-curve layout as the body, position X, Y,
						// Z then rotation X, Y, Z, W. If every curve had 3 keys, the pose would
						// take 7 × (8 + 3 × 28 + 8) = 7 × 100 = 700 bytes.
						var leftFoot = new global::Brilemex.Serialization.V28.PoseAnimation();
						{
							// Left foot position group: three curves, X, Y and Z.
							var position = new global::Brilemex.Serialization.V28.PositionAnimation();
							{
								// Left foot position X, the first left foot curve, directly after
								// the body rotation W wrap modes.
								position.X = new AnimationCurve();
								if (keyframeSize == 28)
								{
									// The key count is read inline as the array length; the copy
									// below then fills that many 28-byte records.
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									position.X.keys = keyframes;
								}
								else
								{
									// Fallback decoding for left foot position X, consuming the
									// same 28 bytes per key.
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									position.X.keys = keyframes;
								}

								// Wrap modes for left foot position X.
								position.X.preWrapMode = (WrapMode)reader.ReadInt32();
								position.X.postWrapMode = (WrapMode)reader.ReadInt32();
								// Left foot position Y.
								position.Y = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									position.Y.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									position.Y.keys = keyframes;
								}

								// Wrap modes for left foot position Y.
								position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
								position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
								// Left foot position Z, the last of the left foot's position
								// curves.
								position.Z = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									position.Z.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									position.Z.keys = keyframes;
								}

								// After this post-wrap mode the left foot rotation group begins.
								position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
								position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
							}
							// The position group is attached before rotation is read.
							leftFoot.Position = position;
							// Left foot rotation group: four curves, X, Y, Z and W.
							var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
							{
								// Left foot rotation X.
								rotation.X = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									rotation.X.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									rotation.X.keys = keyframes;
								}

								rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
								rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
								// Left foot rotation Y.
								rotation.Y = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									rotation.Y.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									rotation.Y.keys = keyframes;
								}

								rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
								rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
								// Left foot rotation Z.
								rotation.Z = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									rotation.Z.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									rotation.Z.keys = keyframes;
								}

								rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
								rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
								// Left foot rotation W, the seventh and last left foot curve.
								rotation.W = new AnimationCurve();
								if (keyframeSize == 28)
								{
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									rotation.W.keys = keyframes;
								}
								else
								{
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									rotation.W.keys = keyframes;
								}

								// These wrap modes end the left foot pose; the right foot pose
								// follows.
								rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
								rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
							}
							// Rotation is attached to the left foot pose once W is done.
							leftFoot.Rotation = rotation;
							// The left foot pose is stored on the animation before the right foot
							// is read.
							humanAnimation.LeftFoot = leftFoot;
						}
						{
							// Right foot pose, the third of the five pose groups, with the same
							// seven curves in the same order.
							var rightFoot = new global::Brilemex.Serialization.V28.PoseAnimation();
							{
								// Right foot position group: X, Y, Z.
								var position = new global::Brilemex.Serialization.V28.PositionAnimation();
								{
									// Right foot position X.
									position.X = new AnimationCurve();
									if (keyframeSize == 28)
									{
										// For 7 keys the copy below consumes 7 × 28 = 196 bytes.
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.X.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.X.keys = keyframes;
									}

									position.X.preWrapMode = (WrapMode)reader.ReadInt32();
									position.X.postWrapMode = (WrapMode)reader.ReadInt32();
									// Right foot position Y.
									position.Y = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.Y.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.Y.keys = keyframes;
									}

									position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
									position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
									// Right foot position Z.
									position.Z = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.Z.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.Z.keys = keyframes;
									}

									// Wrap modes for right foot position Z; the right foot
									// rotation group follows.
									position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
									position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
								}
								// The position group is attached once its three curves are read.
								rightFoot.Position = position;
								// Right foot rotation group: X, Y, Z, W.
								var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
								{
									// Right foot rotation X.
									rotation.X = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.X.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.X.keys = keyframes;
									}

									rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
									// Right foot rotation Y.
									rotation.Y = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.Y.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.Y.keys = keyframes;
									}

									rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
									// Right foot rotation Z.
									rotation.Z = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.Z.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.Z.keys = keyframes;
									}

									rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
									// Right foot rotation W, the last right foot curve.
									rotation.W = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.W.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.W.keys = keyframes;
									}

									// These wrap modes end the right foot pose; the left hand pose
									// follows.
									rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
								}
								// Rotation is attached to the right foot pose.
								rightFoot.Rotation = rotation;
								// The right foot pose is stored before the hand poses are read.
								humanAnimation.RightFoot = rightFoot;
							}
							{
								// Left hand pose, the fourth pose group: seven curves, position X,
								// Y, Z then rotation X, Y, Z, W.
								var leftHand = new global::Brilemex.Serialization.V28.PoseAnimation();
								{
									// Left hand position group.
									var position = new global::Brilemex.Serialization.V28.PositionAnimation();
									{
										// Left hand position X.
										position.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.X.keys = keyframes;
										}
										else
										{
											// The fallback consumes the same bytes as the fast
											// path for left hand position X, so a file reads the
											// same whichever path runs.
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.X.keys = keyframes;
										}

										position.X.preWrapMode = (WrapMode)reader.ReadInt32();
										position.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left hand position Y.
										position.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.Y.keys = keyframes;
										}

										position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left hand position Z.
										position.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.Z.keys = keyframes;
										}

										// End of the left hand position group.
										position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// The position group is attached before rotation is read.
									leftHand.Position = position;
									// Left hand rotation group: X, Y, Z, W.
									var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
									{
										// Left hand rotation X.
										rotation.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.X.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.X.keys = keyframes;
										}

										rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left hand rotation Y.
										rotation.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.Y.keys = keyframes;
										}

										rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left hand rotation Z.
										rotation.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.Z.keys = keyframes;
										}

										rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left hand rotation W, the last left hand curve.
										rotation.W = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.W.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.W.keys = keyframes;
										}

										// These wrap modes end the left hand pose; the right hand
										// pose follows.
										rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// Rotation is attached to the left hand pose.
									leftHand.Rotation = rotation;
									// The left hand pose is stored before the right hand is read.
									humanAnimation.LeftHand = leftHand;
								}
								{
									// Right hand pose, the fifth and final pose group of a human
									// animation, with the same seven curves. With the body and
									// four limb poses, each human animation holds 5 × 7 = 35 pose
									// curves plus its muscle curves.
									var rightHand = new global::Brilemex.Serialization.V28.PoseAnimation();
									{
										// Right hand position group.
										var position = new global::Brilemex.Serialization.V28.PositionAnimation();
										{
											// Right hand position X.
											position.X = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												position.X.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												position.X.keys = keyframes;
											}

											position.X.preWrapMode = (WrapMode)reader.ReadInt32();
											position.X.postWrapMode = (WrapMode)reader.ReadInt32();
											// Right hand position Y.
											position.Y = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												position.Y.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												position.Y.keys = keyframes;
											}

											position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
											position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
											// Right hand position Z.
											position.Z = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												position.Z.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												position.Z.keys = keyframes;
											}

											// End of the right hand position group.
											position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
											position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
										}
										// The position group is attached before rotation is read.
										rightHand.Position = position;
										// Right hand rotation group: X, Y, Z, W.
										var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
										{
											// Right hand rotation X.
											rotation.X = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												rotation.X.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												rotation.X.keys = keyframes;
											}

											rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
											rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
											// Right hand rotation Y.
											rotation.Y = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												rotation.Y.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												rotation.Y.keys = keyframes;
											}

											rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
											rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
											// Right hand rotation Z.
											rotation.Z = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												rotation.Z.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												rotation.Z.keys = keyframes;
											}

											rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
											rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
											// Right hand rotation W, the very last curve of a
											// human animation record.
											rotation.W = new AnimationCurve();
											if (keyframeSize == 28)
											{
												var keyframes = new Keyframe[reader.ReadUInt64()];
												if (keyframes.Length > 0)
												{
													var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
													fixed (void* keyframesPointer = keyframes)
													{
														System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
															0,
															new System.IntPtr(keyframesPointer),
															keyframes.Length * Unsafe.SizeOf<Keyframe>());
													}
												}

												rotation.W.keys = keyframes;
											}
											else
											{
												ulong keyframeCount = reader.ReadUInt64();
												var keyframes = new Keyframe[keyframeCount];
												for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
												{
													Keyframe keyframe = default;
													keyframe.time = reader.ReadSingle();
													keyframe.value = reader.ReadSingle();
													keyframe.inTangent = reader.ReadSingle();
													keyframe.outTangent = reader.ReadSingle();
													keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
													keyframe.inWeight = reader.ReadSingle();
													keyframe.outWeight = reader.ReadSingle();
													keyframes[keyframeIndex] = keyframe;
												}

												rotation.W.keys = keyframes;
											}

											// After this post-wrap mode either the next human
											// animation's Id begins or, after the last one, the
											// facial count.
											rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
											rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
										}
										// Rotation is attached to the right hand pose.
										rightHand.Rotation = rotation;
										// The right hand pose is the last pose stored on the
										// animation.
										humanAnimation.RightHand = rightHand;
										// The animation is added only here, after its final curve.
										// This line sits deep inside the nested blocks but still
										// runs once per loop iteration.
										humanAnimations.Add(humanAnimation);
									}
								}
							}
						}
					}
				}
			}

			// The human list is stored even when empty, and the facial section's count follows
			// immediately.
			result.HumanAnimations = humanAnimations;
			{
				// Facial section: a count, then per animation an Id, a list of named blend-shape
				// curves, the head pose and camera pose (seven curves each), and left and right
				// eye rotation groups (four curves each).
				ulong facialAnimationsCount = reader.ReadUInt64();
				{
					// Facial animations are appended in stream order, so list position matches
					// record position.
					var facialAnimations = new List<global::Brilemex.Serialization.V28.FacialAnimation>();
					for (ulong i = 0; i < facialAnimationsCount; i++)
					{
						var facialAnimation = new global::Brilemex.Serialization.V28.FacialAnimation();
						// The facial Id is stored as read, with no uniqueness check.
						facialAnimation.Id = reader.ReadInt32();
						{
							// Blend shapes are a count followed by name-and-curve pairs. Each pair
							// is a length-prefixed name followed by one curve record.
							ulong blendShapesCount = reader.ReadUInt64();
							// A list of tuples, not a dictionary, so duplicate names are kept and
							// their order is preserved.
							var blendShapes = new List<(string Name, AnimationCurve AnimationCurve)>();
							for (ulong blendShapesIndex = 0; blendShapesIndex < blendShapesCount; blendShapesIndex++)
							{
								(string Name, AnimationCurve AnimationCurve) blendShape = default;
								// The name comes before its curve. A 4-character ASCII name takes
								// 1 length byte plus 4 bytes, and the curve's key count starts
								// right after.
								blendShape.Name = reader.ReadString();
								// Each blend shape gets its own curve before its keys are read.
								blendShape.AnimationCurve = new AnimationCurve();
								if (keyframeSize == 28)
								{
									// A blend-shape curve with 20 keys consumes 20 × 28 = 560
									// bytes here.
									var keyframes = new Keyframe[reader.ReadUInt64()];
									if (keyframes.Length > 0)
									{
										var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
										fixed (void* keyframesPointer = keyframes)
										{
											System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
												0,
												new System.IntPtr(keyframesPointer),
												keyframes.Length * Unsafe.SizeOf<Keyframe>());
										}
									}

									blendShape.AnimationCurve.keys = keyframes;
								}
								else
								{
									// Fallback decoding for a blend-shape curve, in the same field
									// order as every other curve.
									ulong keyframeCount = reader.ReadUInt64();
									var keyframes = new Keyframe[keyframeCount];
									for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
									{
										Keyframe keyframe = default;
										keyframe.time = reader.ReadSingle();
										keyframe.value = reader.ReadSingle();
										keyframe.inTangent = reader.ReadSingle();
										keyframe.outTangent = reader.ReadSingle();
										keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
										keyframe.inWeight = reader.ReadSingle();
										keyframe.outWeight = reader.ReadSingle();
										keyframes[keyframeIndex] = keyframe;
									}

									blendShape.AnimationCurve.keys = keyframes;
								}

								// Blend-shape wrap modes close the pair; the next pair's name, or
								// the head pose after the last pair, follows.
								blendShape.AnimationCurve.preWrapMode = (WrapMode)reader.ReadInt32();
								blendShape.AnimationCurve.postWrapMode = (WrapMode)reader.ReadInt32();
								// The tuple is a value type and is copied into the list together
								// with its curve reference.
								blendShapes.Add(blendShape);
							}

							// Blend shapes are stored before the poses are read.
							facialAnimation.BlendShapes = blendShapes;
						}
						{
							// Head pose: position X, Y, Z then rotation X, Y, Z, W, the same
							// seven-curve layout as the human poses. It starts right after the
							// last blend shape's post-wrap mode.
							var headPose = new global::Brilemex.Serialization.V28.PoseAnimation();
							{
								// Head position group.
								var position = new global::Brilemex.Serialization.V28.PositionAnimation();
								{
									// Head position X.
									position.X = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.X.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.X.keys = keyframes;
									}

									position.X.preWrapMode = (WrapMode)reader.ReadInt32();
									position.X.postWrapMode = (WrapMode)reader.ReadInt32();
									// Head position Y.
									position.Y = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.Y.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.Y.keys = keyframes;
									}

									position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
									position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
									// Head position Z.
									position.Z = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										position.Z.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										position.Z.keys = keyframes;
									}

									position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
									position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
								}
								// The head position group is attached before rotation is read.
								headPose.Position = position;
								// Head rotation group: X, Y, Z, W.
								var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
								{
									// Head rotation X.
									rotation.X = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.X.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.X.keys = keyframes;
									}

									rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
									// Head rotation Y.
									rotation.Y = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.Y.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.Y.keys = keyframes;
									}

									rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
									// Head rotation Z.
									rotation.Z = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.Z.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.Z.keys = keyframes;
									}

									rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
									// Head rotation W, the last head pose curve.
									rotation.W = new AnimationCurve();
									if (keyframeSize == 28)
									{
										var keyframes = new Keyframe[reader.ReadUInt64()];
										if (keyframes.Length > 0)
										{
											var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* keyframesPointer = keyframes)
											{
												System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
													0,
													new System.IntPtr(keyframesPointer),
													keyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}

										rotation.W.keys = keyframes;
									}
									else
									{
										ulong keyframeCount = reader.ReadUInt64();
										var keyframes = new Keyframe[keyframeCount];
										for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
										{
											Keyframe keyframe = default;
											keyframe.time = reader.ReadSingle();
											keyframe.value = reader.ReadSingle();
											keyframe.inTangent = reader.ReadSingle();
											keyframe.outTangent = reader.ReadSingle();
											keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
											keyframe.inWeight = reader.ReadSingle();
											keyframe.outWeight = reader.ReadSingle();
											keyframes[keyframeIndex] = keyframe;
										}

										rotation.W.keys = keyframes;
									}

									rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
									rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
								}
								// Rotation is attached to the head pose.
								headPose.Rotation = rotation;
								// The head pose is stored before the camera pose is read.
								facialAnimation.HeadPose = headPose;
							}
							{
								// Camera pose: another seven-curve pose with the same layout, read
								// directly after the head pose.
								var cameraPose = new global::Brilemex.Serialization.V28.PoseAnimation();
								{
									// Camera position group.
									var position = new global::Brilemex.Serialization.V28.PositionAnimation();
									{
										// Camera position X.
										position.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.X.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.X.keys = keyframes;
										}

										position.X.preWrapMode = (WrapMode)reader.ReadInt32();
										position.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Camera position Y.
										position.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.Y.keys = keyframes;
										}

										position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Camera position Z.
										position.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											position.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											position.Z.keys = keyframes;
										}

										position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// The camera position group is attached before rotation is
									// read.
									cameraPose.Position = position;
									// Camera rotation group: X, Y, Z, W.
									var rotation = new global::Brilemex.Serialization.V28.RotationAnimation();
									{
										// Camera rotation X.
										rotation.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.X.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.X.keys = keyframes;
										}

										rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Camera rotation Y.
										rotation.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.Y.keys = keyframes;
										}

										rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Camera rotation Z.
										rotation.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.Z.keys = keyframes;
										}

										rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
										// Camera rotation W, the last camera pose curve.
										rotation.W = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rotation.W.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rotation.W.keys = keyframes;
										}

										rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
										rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// Rotation is attached to the camera pose.
									cameraPose.Rotation = rotation;
									// The camera pose is stored before the eyes are read.
									facialAnimation.CameraPose = cameraPose;
								}
								{
									// The left eye stores only a rotation group of four curves, X,
									// Y, Z and W, and no position group, unlike the head and
									// camera poses.
									var leftEye = new global::Brilemex.Serialization.V28.RotationAnimation();
									{
										// Left eye X.
										leftEye.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											leftEye.X.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											leftEye.X.keys = keyframes;
										}

										leftEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
										leftEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left eye Y.
										leftEye.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											leftEye.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											leftEye.Y.keys = keyframes;
										}

										leftEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										leftEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left eye Z.
										leftEye.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											leftEye.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											leftEye.Z.keys = keyframes;
										}

										leftEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										leftEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
										// Left eye W, the last of the left eye's four curves.
										leftEye.W = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											leftEye.W.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											leftEye.W.keys = keyframes;
										}

										leftEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
										leftEye.W.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// The eye group is attached directly to the facial animation
									// rather than wrapped in a pose.
									facialAnimation.LeftEye = leftEye;
									// The right eye has the same four-curve layout and follows the
									// left eye immediately.
									var rightEye = new global::Brilemex.Serialization.V28.RotationAnimation();
									{
										// Right eye X.
										rightEye.X = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rightEye.X.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rightEye.X.keys = keyframes;
										}

										rightEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
										rightEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
										// Right eye Y.
										rightEye.Y = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rightEye.Y.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rightEye.Y.keys = keyframes;
										}

										rightEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
										rightEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
										// Right eye Z.
										rightEye.Z = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rightEye.Z.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rightEye.Z.keys = keyframes;
										}

										rightEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
										rightEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
										// Right eye W, the last curve of a facial animation
										// record.
										rightEye.W = new AnimationCurve();
										if (keyframeSize == 28)
										{
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											rightEye.W.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											rightEye.W.keys = keyframes;
										}

										rightEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
										rightEye.W.postWrapMode = (WrapMode)reader.ReadInt32();
									}
									// The right eye is the last part stored on the facial
									// animation.
									facialAnimation.RightEye = rightEye;
									// The facial animation is added only after its right eye W
									// curve has been read.
									facialAnimations.Add(facialAnimation);
								}
							}
						}
					}

					// The facial list is stored even when empty, and the lip-sync count follows.
					result.FacialAnimations = facialAnimations;
					{
						// Lip-sync section: a count, then per animation an Id and a list of named
						// blend-shape curves, in the same layout as the facial blend shapes but
						// with no poses or eyes.
						ulong lipSyncAnimationsCount = reader.ReadUInt64();
						{
							var lipSyncAnimations = new List<global::Brilemex.Serialization.V28.LipSyncAnimation>();
							for (ulong i = 0; i < lipSyncAnimationsCount; i++)
							{
								var lipSyncAnimation = new global::Brilemex.Serialization.V28.LipSyncAnimation();
								// The lip-sync Id is stored as read.
								lipSyncAnimation.Id = reader.ReadInt32();
								{
									// The blend-shape count for this lip-sync animation; 0 gives
									// an empty list and the next animation's Id follows.
									ulong blendShapesCount = reader.ReadUInt64();
									var blendShapes = new List<(string Name, AnimationCurve AnimationCurve)>();
									for (ulong blendShapesIndex = 0; blendShapesIndex < blendShapesCount; blendShapesIndex++)
									{
										(string Name, AnimationCurve AnimationCurve) blendShape = default;
										// The blend-shape name precedes its curve, exactly as in
										// the facial section.
										blendShape.Name = reader.ReadString();
										blendShape.AnimationCurve = new AnimationCurve();
										if (keyframeSize == 28)
										{
											// For 2 keys this consumes 56 bytes after the count.
											var keyframes = new Keyframe[reader.ReadUInt64()];
											if (keyframes.Length > 0)
											{
												var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* keyframesPointer = keyframes)
												{
													System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
														0,
														new System.IntPtr(keyframesPointer),
														keyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}

											blendShape.AnimationCurve.keys = keyframes;
										}
										else
										{
											ulong keyframeCount = reader.ReadUInt64();
											var keyframes = new Keyframe[keyframeCount];
											for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
											{
												Keyframe keyframe = default;
												keyframe.time = reader.ReadSingle();
												keyframe.value = reader.ReadSingle();
												keyframe.inTangent = reader.ReadSingle();
												keyframe.outTangent = reader.ReadSingle();
												keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
												keyframe.inWeight = reader.ReadSingle();
												keyframe.outWeight = reader.ReadSingle();
												keyframes[keyframeIndex] = keyframe;
											}

											blendShape.AnimationCurve.keys = keyframes;
										}

										// Wrap modes close this blend-shape curve.
										blendShape.AnimationCurve.preWrapMode = (WrapMode)reader.ReadInt32();
										blendShape.AnimationCurve.postWrapMode = (WrapMode)reader.ReadInt32();
										// Each pair is appended in stream order.
										blendShapes.Add(blendShape);
									}

									// Blend shapes are the only content of a lip-sync animation.
									lipSyncAnimation.BlendShapes = blendShapes;
								}
								// The lip-sync animation is added once its blend shapes are read.
								lipSyncAnimations.Add(lipSyncAnimation);
							}

							// The lip-sync list is stored, and the audio section's count follows.
							result.LipSyncAnimations = lipSyncAnimations;
							{
								// Audio section: each entry is an Id, a clip name, a channel
								// count, a frequency and a float sample array. The array is turned
								// into a Unity AudioClip during the read.
								ulong audioClipAnimationsCount = reader.ReadUInt64();
								{
									var audioClipAnimations = new List<global::Brilemex.Serialization.V28.AudioClipAnimation>();
									for (ulong i = 0; i < audioClipAnimationsCount; i++)
									{
										// The object initializer reads the Id before the following
										// statements run, which matches the stream order.
										var audioClipAnimation = new global::Brilemex.Serialization.V28.AudioClipAnimation { Id = reader.ReadInt32() };
										// The name is a length-prefixed string and becomes the
										// clip's name.
										string name = reader.ReadString();
										// Channels and then frequency are 32-bit integers, passed
										// straight to AudioClip.Create.
										int channels = reader.ReadInt32();
										int frequency = reader.ReadInt32();
										float[] samples;
										{
											// Samples are stored as a 64-bit count of 32-bit
											// floats, followed by count × 4 raw bytes.
											ulong sampleCount = reader.ReadUInt64();
											// The float array is sized from the count; the raw
											// bytes are then copied into it.
											float[] sampleData = new float[sampleCount];
											// BlockCopy copies the raw bytes into the float array,
											// so the floats are taken in the machine's byte order.
											// The byte count is cast to int: 96,000 samples take
											// 384,000 bytes.
											System.Buffer.BlockCopy(reader.ReadBytes((int)(sampleCount * 4)), 0, sampleData, 0, (int)(sampleCount * 4));
											samples = sampleData;
										}
										// The length per channel is the total sample count divided
										// by the channel count. For example, 96,000 interleaved
										// floats over 2 channels give 48,000 samples per channel,
										// which is one second at a frequency of 48,000. Integer
										// division drops any remainder. The final false argument
										// creates a non-streamed clip, which is filled in full
										// below.
										audioClipAnimation.AudioClip = AudioClip.Create(name, samples.Length / channels, channels, frequency, false);
										// SetData writes all samples into the clip starting at
										// sample offset 0.
										audioClipAnimation.AudioClip.SetData(samples, 0);
										// The finished clip animation is added in stream order.
										audioClipAnimations.Add(audioClipAnimation);
									}

									// The audio list is stored, and the world-pose count follows.
									result.AudioClipAnimations = audioClipAnimations;
									{
										// World-pose section: a count, then per animation an Id
										// and an array of position groups. Each group has three
										// curves, X, Y and Z, with no rotation.
										ulong worldPoseAnimationsCount = reader.ReadUInt64();
										{
											var worldPoseAnimations = new List<global::Brilemex.Serialization.V28.WorldPoseAnimation>();
											for (ulong i = 0; i < worldPoseAnimationsCount; i++)
											{
												var worldPoseAnimation = new global::Brilemex.Serialization.V28.WorldPoseAnimation();
												// The world-pose Id is stored as read.
												worldPoseAnimation.Id = reader.ReadInt32();
												{
													// The number of position groups in this world-pose
													// animation; each group is three curve records.
													ulong positionAnimationsCount = reader.ReadUInt64();
													// The array is sized from the count and filled by
													// index, so group n is the n-th group in the stream.
													var positionAnimations = new global::Brilemex.Serialization.V28.PositionAnimation[positionAnimationsCount];

													for (ulong cIndex = 0; cIndex < positionAnimationsCount; cIndex++)
													{
														// A new group object per index keeps the array slots
														// independent.
														var positionAnimation = new global::Brilemex.Serialization.V28.PositionAnimation();
														// World-pose position X for this group.
														positionAnimation.X = new AnimationCurve();
														if (keyframeSize == 28)
														{
															// For 3 keys this consumes 84 bytes after the count.
															var keyframes = new Keyframe[reader.ReadUInt64()];
															if (keyframes.Length > 0)
															{
																var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																fixed (void* keyframesPointer = keyframes)
																{
																	System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																		0,
																		new System.IntPtr(keyframesPointer),
																		keyframes.Length * Unsafe.SizeOf<Keyframe>());
																}
															}

															positionAnimation.X.keys = keyframes;
														}
														else
														{
															ulong keyframeCount = reader.ReadUInt64();
															var keyframes = new Keyframe[keyframeCount];
															for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
															{
																Keyframe keyframe = default;
																keyframe.time = reader.ReadSingle();
																keyframe.value = reader.ReadSingle();
																keyframe.inTangent = reader.ReadSingle();
																keyframe.outTangent = reader.ReadSingle();
																keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																keyframe.inWeight = reader.ReadSingle();
																keyframe.outWeight = reader.ReadSingle();
																keyframes[keyframeIndex] = keyframe;
															}

															positionAnimation.X.keys = keyframes;
														}

														// Wrap modes for this group's X curve.
														positionAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
														positionAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();
														// World-pose position Y for this group.
														positionAnimation.Y = new AnimationCurve();
														if (keyframeSize == 28)
														{
															var keyframes = new Keyframe[reader.ReadUInt64()];
															if (keyframes.Length > 0)
															{
																var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																fixed (void* keyframesPointer = keyframes)
																{
																	System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																		0,
																		new System.IntPtr(keyframesPointer),
																		keyframes.Length * Unsafe.SizeOf<Keyframe>());
																}
															}

															positionAnimation.Y.keys = keyframes;
														}
														else
														{
															ulong keyframeCount = reader.ReadUInt64();
															var keyframes = new Keyframe[keyframeCount];
															for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
															{
																Keyframe keyframe = default;
																keyframe.time = reader.ReadSingle();
																keyframe.value = reader.ReadSingle();
																keyframe.inTangent = reader.ReadSingle();
																keyframe.outTangent = reader.ReadSingle();
																keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																keyframe.inWeight = reader.ReadSingle();
																keyframe.outWeight = reader.ReadSingle();
																keyframes[keyframeIndex] = keyframe;
															}

															positionAnimation.Y.keys = keyframes;
														}

														// Wrap modes for this group's Y curve.
														positionAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
														positionAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
														// World-pose position Z, the last curve of the
														// group.
														positionAnimation.Z = new AnimationCurve();
														if (keyframeSize == 28)
														{
															var keyframes = new Keyframe[reader.ReadUInt64()];
															if (keyframes.Length > 0)
															{
																var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																fixed (void* keyframesPointer = keyframes)
																{
																	System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																		0,
																		new System.IntPtr(keyframesPointer),
																		keyframes.Length * Unsafe.SizeOf<Keyframe>());
																}
															}

															positionAnimation.Z.keys = keyframes;
														}
														else
														{
															ulong keyframeCount = reader.ReadUInt64();
															var keyframes = new Keyframe[keyframeCount];
															for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
															{
																Keyframe keyframe = default;
																keyframe.time = reader.ReadSingle();
																keyframe.value = reader.ReadSingle();
																keyframe.inTangent = reader.ReadSingle();
																keyframe.outTangent = reader.ReadSingle();
																keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																keyframe.inWeight = reader.ReadSingle();
																keyframe.outWeight = reader.ReadSingle();
																keyframes[keyframeIndex] = keyframe;
															}

															positionAnimation.Z.keys = keyframes;
														}

														positionAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
														positionAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
														// The group is stored once its three curves are
														// read.
														positionAnimations[cIndex] = positionAnimation;
													}

													// The array is attached after all groups are read.
													worldPoseAnimation.PositionAnimations = positionAnimations;
												}
												// The world-pose animation is added in stream order.
												worldPoseAnimations.Add(worldPoseAnimation);
											}

											// The world-pose list is stored, and the video count
											// follows.
											result.WorldPoseAnimations = worldPoseAnimations;
											{
												// Video section: a count, then per video a fixed
												// header, an optional intrinsics preset, a 4×4
												// extrinsics matrix that is always present, optional
												// mocap landmark data, and three orientation fields.
												ulong videoAnimationsCount = reader.ReadUInt64();
												{
													var videoAnimations = new List<global::Brilemex.Serialization.V28.VideoAnimation>();
													for (ulong i = 0; i < videoAnimationsCount; i++)
													{
														var videoAnimation = new global::Brilemex.Serialization.V28.VideoAnimation();
														// The video Id is stored as read.
														videoAnimation.Id = reader.ReadInt32();
														// The path is a length-prefixed string; it is kept
														// as text and nothing here opens it.
														videoAnimation.Path = reader.ReadString();
														// Duration, width and height are 32-bit integers
														// read in this order; no units are applied here.
														videoAnimation.Duration = reader.ReadInt32();
														videoAnimation.Width = reader.ReadInt32();
														videoAnimation.Height = reader.ReadInt32();
														// The video's own rate uses the same
														// numerator-then-denominator layout as the project
														// rate.
														global::Brilemex.Serialization.V28.Rational videoFrameRate = default;
														videoFrameRate.Numerator = reader.ReadInt32();
														videoFrameRate.Denominator = reader.ReadInt32();
														videoAnimation.FrameRate = videoFrameRate;
														// The sync offset is a signed 32-bit integer.
														videoAnimation.SyncOffset = reader.ReadInt32();
														// Muted is one byte; BinaryReader treats any nonzero
														// byte as true.
														videoAnimation.Muted = reader.ReadBoolean();
														// The resolution index is a 32-bit integer, stored
														// as read.
														videoAnimation.ResolutionIndex = reader.ReadInt32();
														// IntrinsicsCalibrationPreset (nested)
														if (reader.ReadBoolean())
														{
															// Present only when the preceding flag is true: a
															// 3×4 intrinsic matrix of twelve doubles (96 bytes),
															// five distortion doubles (40 bytes), width, height,
															// a preset name and a built-in flag.
															var intrinsicsCalibrationPreset = new global::Brilemex.Serialization.V28.IntrinsicsCalibrationPreset();
															var intrinsicMatrix = new global::Brilemex.Serialization.V28.IntrinsicMatrix();
															// Matrix entries are read row by row, going by the
															// field names: M00 to M03, then M10 to M13, then M20
															// to M23.
															intrinsicMatrix.M00 = reader.ReadDouble();
															intrinsicMatrix.M01 = reader.ReadDouble();
															intrinsicMatrix.M02 = reader.ReadDouble();
															intrinsicMatrix.M03 = reader.ReadDouble();
															intrinsicMatrix.M10 = reader.ReadDouble();
															intrinsicMatrix.M11 = reader.ReadDouble();
															intrinsicMatrix.M12 = reader.ReadDouble();
															intrinsicMatrix.M13 = reader.ReadDouble();
															intrinsicMatrix.M20 = reader.ReadDouble();
															intrinsicMatrix.M21 = reader.ReadDouble();
															intrinsicMatrix.M22 = reader.ReadDouble();
															intrinsicMatrix.M23 = reader.ReadDouble();
															// The matrix is attached before the distortion
															// values are read.
															intrinsicsCalibrationPreset.IntrinsicMatrix = intrinsicMatrix;
															var distortionCoefficients = new global::Brilemex.Serialization.V28.DistortionCoefficients();
															// Distortion values are read as K1, K2, P1, P2, K3,
															// so P1 and P2 come between K2 and K3.
															distortionCoefficients.K1 = reader.ReadDouble();
															distortionCoefficients.K2 = reader.ReadDouble();
															distortionCoefficients.P1 = reader.ReadDouble();
															distortionCoefficients.P2 = reader.ReadDouble();
															distortionCoefficients.K3 = reader.ReadDouble();
															intrinsicsCalibrationPreset.DistortionCoefficients = distortionCoefficients;
															// The preset's width and height are 32-bit integers,
															// separate from the video's own width and height.
															intrinsicsCalibrationPreset.Width = reader.ReadInt32();
															intrinsicsCalibrationPreset.Height = reader.ReadInt32();
															// The preset name is a length-prefixed string.
															intrinsicsCalibrationPreset.PresetName = reader.ReadString();
															// The built-in flag is one byte and is the last
															// field of the preset.
															intrinsicsCalibrationPreset.IsBuiltInPreset = reader.ReadBoolean();
															videoAnimation.IntrinsicsCalibrationPreset = intrinsicsCalibrationPreset;
														}
														else
														{
															// When the flag is false no preset bytes follow, and
															// the property is set to null explicitly.
															videoAnimation.IntrinsicsCalibrationPreset = null;
														}
														// The extrinsics matrix has no presence flag:
														// sixteen doubles, 128 bytes, read row by row from
														// M00 through M33.
														var extrinsicsMatrix = new global::Brilemex.Serialization.V28.ExtrinsicsMatrix();
														extrinsicsMatrix.M00 = reader.ReadDouble();
														extrinsicsMatrix.M01 = reader.ReadDouble();
														extrinsicsMatrix.M02 = reader.ReadDouble();
														extrinsicsMatrix.M03 = reader.ReadDouble();
														extrinsicsMatrix.M10 = reader.ReadDouble();
														extrinsicsMatrix.M11 = reader.ReadDouble();
														extrinsicsMatrix.M12 = reader.ReadDouble();
														extrinsicsMatrix.M13 = reader.ReadDouble();
														extrinsicsMatrix.M20 = reader.ReadDouble();
														extrinsicsMatrix.M21 = reader.ReadDouble();
														extrinsicsMatrix.M22 = reader.ReadDouble();
														extrinsicsMatrix.M23 = reader.ReadDouble();
														extrinsicsMatrix.M30 = reader.ReadDouble();
														extrinsicsMatrix.M31 = reader.ReadDouble();
														extrinsicsMatrix.M32 = reader.ReadDouble();
														extrinsicsMatrix.M33 = reader.ReadDouble();
														// The extrinsics matrix is stored before the mocap
														// flag is read.
														videoAnimation.ExtrinsicsMatrix = extrinsicsMatrix;
														// Mocap (nested)
														if (reader.ReadBoolean())
														{
															// Mocap data, present only when flagged: a type
															// value as a 32-bit integer, then a count and that
															// many landmark records.
															var mocap = new global::Brilemex.Serialization.V28.MocapPoseAnimation();
															// The type is cast to the discriminator enum without
															// validation.
															mocap.Type = (global::Brilemex.Serialization.V28.MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32();
															{
																// The number of landmark records; each one is four
																// curve records.
																ulong landmarksCount = reader.ReadUInt64();
																// The array is sized from the count and filled by
																// index.
																var landmarksAnimation = new global::Brilemex.Serialization.V28.LandmarkAnimation[landmarksCount];

																for (ulong cIndex = 0; cIndex < landmarksCount; cIndex++)
																{
																	// Each landmark holds four curves, X, Y, Z and
																	// Visibility, in that order.
																	var landmarkAnimation = new global::Brilemex.Serialization.V28.LandmarkAnimation();
																	// Landmark X.
																	landmarkAnimation.X = new AnimationCurve();
																	if (keyframeSize == 28)
																	{
																		// For 30 keys this consumes 30 × 28 = 840 bytes
																		// after the count.
																		var keyframes = new Keyframe[reader.ReadUInt64()];
																		if (keyframes.Length > 0)
																		{
																			var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			fixed (void* keyframesPointer = keyframes)
																			{
																				System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																					0,
																					new System.IntPtr(keyframesPointer),
																					keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			}
																		}

																		landmarkAnimation.X.keys = keyframes;
																	}
																	else
																	{
																		ulong keyframeCount = reader.ReadUInt64();
																		var keyframes = new Keyframe[keyframeCount];
																		for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
																		{
																			Keyframe keyframe = default;
																			keyframe.time = reader.ReadSingle();
																			keyframe.value = reader.ReadSingle();
																			keyframe.inTangent = reader.ReadSingle();
																			keyframe.outTangent = reader.ReadSingle();
																			keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																			keyframe.inWeight = reader.ReadSingle();
																			keyframe.outWeight = reader.ReadSingle();
																			keyframes[keyframeIndex] = keyframe;
																		}

																		landmarkAnimation.X.keys = keyframes;
																	}

																	// Wrap modes for landmark X.
																	landmarkAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
																	landmarkAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();
																	// Landmark Y.
																	landmarkAnimation.Y = new AnimationCurve();
																	if (keyframeSize == 28)
																	{
																		var keyframes = new Keyframe[reader.ReadUInt64()];
																		if (keyframes.Length > 0)
																		{
																			var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			fixed (void* keyframesPointer = keyframes)
																			{
																				System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																					0,
																					new System.IntPtr(keyframesPointer),
																					keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			}
																		}

																		landmarkAnimation.Y.keys = keyframes;
																	}
																	else
																	{
																		ulong keyframeCount = reader.ReadUInt64();
																		var keyframes = new Keyframe[keyframeCount];
																		for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
																		{
																			Keyframe keyframe = default;
																			keyframe.time = reader.ReadSingle();
																			keyframe.value = reader.ReadSingle();
																			keyframe.inTangent = reader.ReadSingle();
																			keyframe.outTangent = reader.ReadSingle();
																			keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																			keyframe.inWeight = reader.ReadSingle();
																			keyframe.outWeight = reader.ReadSingle();
																			keyframes[keyframeIndex] = keyframe;
																		}

																		landmarkAnimation.Y.keys = keyframes;
																	}

																	landmarkAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
																	landmarkAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
																	// Landmark Z.
																	landmarkAnimation.Z = new AnimationCurve();
																	if (keyframeSize == 28)
																	{
																		var keyframes = new Keyframe[reader.ReadUInt64()];
																		if (keyframes.Length > 0)
																		{
																			var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			fixed (void* keyframesPointer = keyframes)
																			{
																				System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																					0,
																					new System.IntPtr(keyframesPointer),
																					keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			}
																		}

																		landmarkAnimation.Z.keys = keyframes;
																	}
																	else
																	{
																		ulong keyframeCount = reader.ReadUInt64();
																		var keyframes = new Keyframe[keyframeCount];
																		for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
																		{
																			Keyframe keyframe = default;
																			keyframe.time = reader.ReadSingle();
																			keyframe.value = reader.ReadSingle();
																			keyframe.inTangent = reader.ReadSingle();
																			keyframe.outTangent = reader.ReadSingle();
																			keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																			keyframe.inWeight = reader.ReadSingle();
																			keyframe.outWeight = reader.ReadSingle();
																			keyframes[keyframeIndex] = keyframe;
																		}

																		landmarkAnimation.Z.keys = keyframes;
																	}

																	landmarkAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
																	landmarkAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
																	// Visibility is a fourth curve with the same record
																	// shape as X, Y and Z.
																	landmarkAnimation.Visibility = new AnimationCurve();
																	if (keyframeSize == 28)
																	{
																		var keyframes = new Keyframe[reader.ReadUInt64()];
																		if (keyframes.Length > 0)
																		{
																			var keyframeBytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			fixed (void* keyframesPointer = keyframes)
																			{
																				System.Runtime.InteropServices.Marshal.Copy(keyframeBytes,
																					0,
																					new System.IntPtr(keyframesPointer),
																					keyframes.Length * Unsafe.SizeOf<Keyframe>());
																			}
																		}

																		landmarkAnimation.Visibility.keys = keyframes;
																	}
																	else
																	{
																		ulong keyframeCount = reader.ReadUInt64();
																		var keyframes = new Keyframe[keyframeCount];
																		for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
																		{
																			Keyframe keyframe = default;
																			keyframe.time = reader.ReadSingle();
																			keyframe.value = reader.ReadSingle();
																			keyframe.inTangent = reader.ReadSingle();
																			keyframe.outTangent = reader.ReadSingle();
																			keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
																			keyframe.inWeight = reader.ReadSingle();
																			keyframe.outWeight = reader.ReadSingle();
																			keyframes[keyframeIndex] = keyframe;
																		}

																		landmarkAnimation.Visibility.keys = keyframes;
																	}

																	// These wrap modes end one landmark record; the next
																	// landmark, or the rotation field after the last
																	// one, follows.
																	landmarkAnimation.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
																	landmarkAnimation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
																	// The landmark is stored at its stream index.
																	landmarksAnimation[cIndex] = landmarkAnimation;
																}

																// The landmark array is attached to the mocap
																// object.
																mocap.LandmarksAnimation = landmarksAnimation;
															}
															// The mocap data is stored on the video.
															videoAnimation.Mocap = mocap;
														}
														else
														{
															// When the flag is false no mocap bytes follow, and
															// the property is set to null.
															videoAnimation.Mocap = null;
														}
														// Rotation is a 32-bit integer; the two flip flags
														// that follow are single bytes.
														videoAnimation.Rotation = reader.ReadInt32();
														videoAnimation.FlippedX = reader.ReadBoolean();
														videoAnimation.FlippedY = reader.ReadBoolean();
														// The video is added after its flip flags, the last
														// fields of its record.
														videoAnimations.Add(videoAnimation);
													}
													// The video list is stored even when empty.
													result.VideoAnimations = videoAnimations;
													// A single 32-bit integer sits between the video
													// list and the Brilemex list.
													result.NextAvailableTakeNumber = reader.ReadInt32();
													{
														// Brilemex section: a count, then per entry an Id, a
														// model type, a path, blend-shape remapping records,
														// left and right eye remap values, per-bone pose
														// offsets, a T-pose flag and a user name.
														ulong brilemexsCount = reader.ReadUInt64();
														{
															var brilemexs = new List<global::Brilemex.Serialization.V28.Brilemex>();
															for (ulong i = 0; i < brilemexsCount; i++)
															{
																var brilemex = new global::Brilemex.Serialization.V28.Brilemex();
																brilemex.Id = reader.ReadInt32();
																// The model type is cast from a 32-bit integer
																// without validation.
																brilemex.ModelType = (global::Brilemex.Serialization.V28.BrilemexModelType)reader.ReadInt32();
																// The path is a length-prefixed string.
																brilemex.Path = reader.ReadString();
																{
																	// The remapping count; each record is a string
																	// followed by two floats.
																	ulong remappingCount = reader.ReadUInt64();
																	var blendShapeRemappings = new List<global::Brilemex.Serialization.V28.RemappingBlendShapeApple>();

																	for (ulong cIndex = 0; cIndex < remappingCount; cIndex++)
																	{
																		// Object initializer members are evaluated in
																		// written order, which fixes the stream order: name
																		// string, then minimum float, then maximum float.
																		var remapping = new global::Brilemex.Serialization.V28.RemappingBlendShapeApple { AppleName = reader.ReadString(), MinRemapping = reader.ReadSingle(), MaxRemapping = reader.ReadSingle() };
																		blendShapeRemappings.Add(remapping);
																	}
																	// Remappings are kept as a list in stream order.
																	brilemex.AppleNameToBlendShapeRemapping = blendShapeRemappings;
																}
																// Eye remap values are four floats per eye, 16
																// bytes, in the order min vertical, max vertical,
																// min horizontal, max horizontal, with the left eye
																// first.
																var leftEyeRemapValues = new global::Brilemex.Serialization.V28.EyeRemapValues();
																leftEyeRemapValues.MinVertical = reader.ReadSingle();
																leftEyeRemapValues.MaxVertical = reader.ReadSingle();
																leftEyeRemapValues.MinHorizontal = reader.ReadSingle();
																leftEyeRemapValues.MaxHorizontal = reader.ReadSingle();
																brilemex.LeftEyeRemapValues = leftEyeRemapValues;
																// The right eye uses the same four-float layout
																// immediately after the left.
																var rightEyeRemapValues = new global::Brilemex.Serialization.V28.EyeRemapValues();
																rightEyeRemapValues.MinVertical = reader.ReadSingle();
																rightEyeRemapValues.MaxVertical = reader.ReadSingle();
																rightEyeRemapValues.MinHorizontal = reader.ReadSingle();
																rightEyeRemapValues.MaxHorizontal = reader.ReadSingle();
																brilemex.RightEyeRemapValues = rightEyeRemapValues;
																{
																	// Pose offsets are a count, then per entry a bone as
																	// a 32-bit integer followed by three floats, 16
																	// bytes per entry.
																	ulong poseOffsetsCount = reader.ReadUInt64();
																	var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();
																	for (ulong cIndex = 0; cIndex < poseOffsetsCount; cIndex++)
																	{
																		// The bone is cast to HumanBodyBones without
																		// validation.
																		HumanBodyBones bone = (HumanBodyBones)reader.ReadInt32();
																		// Initializer order fixes the x, y, z read order.
																		Vector3 offset = new Vector3 { x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle() };
																		// Dictionary.Add throws ArgumentException when the
																		// same bone appears twice, which abandons the whole
																		// read.
																		poseOffsets.Add(bone, offset);
																	}
																	brilemex.PoseOffsets = poseOffsets;
																}
																// The T-pose flag is one byte.
																brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
																// The user name is a length-prefixed string and the
																// last field of a Brilemex entry.
																brilemex.UserName = reader.ReadString();
																brilemexs.Add(brilemex);
															}

															// The Brilemex list is stored, and the take count
															// follows.
															result.Brilemexs = brilemexs;
															{
																// Takes section: a count, then per take the fields
																// below. Optional integers are stored as a boolean
																// flag, followed by the value only when the flag is
																// true.
																ulong takesCount = reader.ReadUInt64();
																{
																	var takes = new List<global::Brilemex.Serialization.V28.Take>();
																	for (ulong i = 0; i < takesCount; i++)
																	{
																		var take = new global::Brilemex.Serialization.V28.Take();
																		take.Id = reader.ReadInt32();
																		// The take name is a length-prefixed string.
																		take.Name = reader.ReadString();
																		// Nullable<int> BrilemexId
																		if (reader.ReadBoolean())
																		{
																			// With the flag true, a 32-bit integer follows.
																			take.BrilemexId = reader.ReadInt32();
																		}
																		else
																		{
																			// With the flag false no integer follows, and the
																			// next byte starts the recording settings.
																			take.BrilemexId = null;
																		}
																		// Recording settings are three boolean flags
																		// (facial, lip sync, audio), then a bone mask.
																		var recordingSettings = new global::Brilemex.Serialization.V28.RecordingSettings();
																		recordingSettings.Facial = reader.ReadBoolean();
																		recordingSettings.LipSync = reader.ReadBoolean();
																		recordingSettings.Audio = reader.ReadBoolean();
																		{
																			// The bone mask is a count followed by one byte per
																			// bool, which Buffer.BlockCopy copies straight into
																			// the bool array.
																			ulong humanBonesCount = reader.ReadUInt64();
																			var humanBones = new bool[humanBonesCount];
																			// The byte count equals the element count because
																			// each bool occupies one byte here; the count is
																			// cast to int.
																			System.Buffer.BlockCopy(reader.ReadBytes((int)(humanBonesCount)), 0, humanBones, 0, (int)(humanBonesCount));
																			recordingSettings.HumanBones = humanBones;
																		}
																		take.RecordingSettings = recordingSettings;
																		// The animation bundle holds five optional animation
																		// ids, each a flag plus value, in the order human,
																		// facial, lip sync, audio clip, world pose, followed
																		// by a list of video ids. If only the human id is
																		// present, that takes 1 + 4 bytes plus four single
																		// false bytes, 9 bytes before the video count.
																		var animationBundle = new global::Brilemex.Serialization.V28.AnimationBundle();
																		if (reader.ReadBoolean())
																		{
																			animationBundle.HumanAnimationId = reader.ReadInt32();
																		}
																		else
																		{
																			animationBundle.HumanAnimationId = null;
																		}
																		if (reader.ReadBoolean())
																		{
																			animationBundle.FacialAnimationId = reader.ReadInt32();
																		}
																		else
																		{
																			animationBundle.FacialAnimationId = null;
																		}
																		if (reader.ReadBoolean())
																		{
																			animationBundle.LipSyncAnimationId = reader.ReadInt32();
																		}
																		else
																		{
																			animationBundle.LipSyncAnimationId = null;
																		}
																		if (reader.ReadBoolean())
																		{
																			animationBundle.AudioClipAnimationId = reader.ReadInt32();
																		}
																		else
																		{
																			animationBundle.AudioClipAnimationId = null;
																		}
																		if (reader.ReadBoolean())
																		{
																			animationBundle.WorldPoseAnimationId = reader.ReadInt32();
																		}
																		else
																		{
																			animationBundle.WorldPoseAnimationId = null;
																		}
																		{
																			// Video ids are a count followed by that many 32-bit
																			// integers; the list keeps their order and any
																			// duplicates.
																			ulong videoAnimationIdsCount = reader.ReadUInt64();
																			var videoAnimationIds = new List<int>();
																			for (ulong cIndex = 0; cIndex < videoAnimationIdsCount; cIndex++)
																			{
																				int videoAnimationId = reader.ReadInt32();
																				videoAnimationIds.Add(videoAnimationId);
																			}
																			animationBundle.VideoAnimationIds = videoAnimationIds;
																		}
																		// The bundle is stored before the take's in and out
																		// points.
																		take.AnimationBundle = animationBundle;
																		// Nullable<int> In
																		if (reader.ReadBoolean())
																		{
																			// In is present only when its flag is true.
																			take.In = reader.ReadInt32();
																		}
																		else
																		{
																			take.In = null;
																		}
																		// Nullable<int> Out
																		if (reader.ReadBoolean())
																		{
																			// Out follows In with the same flag-then-value
																			// layout.
																			take.Out = reader.ReadInt32();
																		}
																		else
																		{
																			take.Out = null;
																		}
																		// The current time is a float, unlike In and Out,
																		// which are optional integers.
																		take.CurrentTime = reader.ReadSingle();
																		// Nullable<int> CalibrationTakeReferenceId
																		if (reader.ReadBoolean())
																		{
																			// The calibration take reference uses the same
																			// optional-integer layout.
																			take.CalibrationTakeReferenceId = reader.ReadInt32();
																		}
																		else
																		{
																			take.CalibrationTakeReferenceId = null;
																		}
																		// The lens preset is a length-prefixed string.
																		take.CurrentLensPreset = reader.ReadString();
																		{
																			// Intervals are a count, then two 32-bit integers
																			// each, From then To, so n intervals take 8 + 8n
																			// bytes.
																			ulong intervalsCount = reader.ReadUInt64();
																			var humanMotionFromMocap = new List<global::Brilemex.Serialization.V28.Interval>();
																			for (ulong cIndex = 0; cIndex < intervalsCount; cIndex++)
																			{
																				var interval = new global::Brilemex.Serialization.V28.Interval { From = reader.ReadInt32(), To = reader.ReadInt32() };
																				humanMotionFromMocap.Add(interval);
																			}
																			take.HumanMotionFromMocap = humanMotionFromMocap;
																		}
																		// IsPose is one byte and the last field of a take.
																		take.IsPose = reader.ReadBoolean();
																		// The take is added in stream order.
																		takes.Add(take);
																	}

																	// The take list is stored, and the timeline follows.
																	result.Takes = takes;
																	{
																		// The timeline is a single object, not a collection:
																		// a list of tracks, then a current time and optional
																		// in and out points.
																		var timeline = new global::Brilemex.Serialization.V28.Timeline();
																		{
																			// The track count; each track holds a name, a clip
																			// list and six flags.
																			ulong tracksCount = reader.ReadUInt64();
																			{
																				var tracks = new List<global::Brilemex.Serialization.V28.Track>();
																				for (ulong i = 0; i < tracksCount; i++)
																				{
																					var track = new global::Brilemex.Serialization.V28.Track();
																					// The track name is a length-prefixed string.
																					track.Name = reader.ReadString();
																					{
																						// The clip count for this track; each clip record is
																						// long and is read field by field below.
																						ulong clipsCount = reader.ReadUInt64();
																						var clips = new List<global::Brilemex.Serialization.V28.Clip>();
																						for (ulong clipIndex = 0; clipIndex < clipsCount; clipIndex++)
																						{
																							var clip = new global::Brilemex.Serialization.V28.Clip();
																							// The clip Id is stored as read.
																							clip.Id = reader.ReadInt32();
																							clip.Name = reader.ReadString();
																							// Crop start and end are 32-bit integers read after
																							// the name.
																							clip.CroppedStart = reader.ReadInt32();
																							clip.CroppedEnd = reader.ReadInt32();
																							// Each clip repeats the same recording-settings
																							// layout as a take: three flags and a bone mask.
																							var recordingSettings = new global::Brilemex.Serialization.V28.RecordingSettings();
																							recordingSettings.Facial = reader.ReadBoolean();
																							recordingSettings.LipSync = reader.ReadBoolean();
																							recordingSettings.Audio = reader.ReadBoolean();
																							{
																								ulong humanBonesCount = reader.ReadUInt64();
																								var humanBones = new bool[humanBonesCount];
																								System.Buffer.BlockCopy(reader.ReadBytes((int)(humanBonesCount)), 0, humanBones, 0, (int)(humanBonesCount));
																								recordingSettings.HumanBones = humanBones;
																							}
																							clip.RecordingSettings = recordingSettings;
																							{
																								// Five filter lists follow in a fixed order:
																								// keyframe reduction, lip sync, median, one-euro and
																								// remove foot sliding. Each list is a count followed
																								// by its records.
																								ulong filtersCount = reader.ReadUInt64();
																								var keyframeReductionFilters = new List<global::Brilemex.Serialization.V28.KeyframeReductionFilter>();

																								for (ulong cIndex = 0; cIndex < filtersCount; cIndex++)
																								{
																									// A keyframe reduction filter is a single float.
																									var filter = new global::Brilemex.Serialization.V28.KeyframeReductionFilter { ReductionAmount = reader.ReadSingle() };
																									keyframeReductionFilters.Add(filter);
																								}
																								clip.KeyframeReductionFilters = keyframeReductionFilters;
																							}
																							{
																								// A lip-sync filter has no stored fields: only the
																								// count is read, and that many empty filters are
																								// created, so a count of 3 consumes just the 8 count
																								// bytes.
																								ulong filtersCount = reader.ReadUInt64();
																								var lipSyncFilters = new List<global::Brilemex.Serialization.V28.LipSyncFilter>();

																								for (ulong cIndex = 0; cIndex < filtersCount; cIndex++)
																								{
																									var filter = new global::Brilemex.Serialization.V28.LipSyncFilter();
																									lipSyncFilters.Add(filter);
																								}
																								clip.LipSyncFilters = lipSyncFilters;
																							}
																							{
																								ulong filtersCount = reader.ReadUInt64();
																								var medianFilters = new List<global::Brilemex.Serialization.V28.MedianFilter>();

																								for (ulong cIndex = 0; cIndex < filtersCount; cIndex++)
																								{
																									// A median filter is one unsigned 32-bit window
																									// size.
																									var filter = new global::Brilemex.Serialization.V28.MedianFilter { WindowSize = reader.ReadUInt32() };
																									medianFilters.Add(filter);
																								}
																								clip.MedianFilters = medianFilters;
																							}
																							{
																								ulong filtersCount = reader.ReadUInt64();
																								var oneEuroFilters = new List<global::Brilemex.Serialization.V28.OneEuroFilter>();

																								for (ulong cIndex = 0; cIndex < filtersCount; cIndex++)
																								{
																									// A one-euro filter is 20 bytes: a body-part
																									// integer, then four floats (frequency, minimum
																									// cutoff, beta and derivative cutoff), read in
																									// initializer order.
																									var filter = new global::Brilemex.Serialization.V28.OneEuroFilter { BodyPart = (global::Brilemex.Serialization.V28.BodyPart)reader.ReadInt32(), Frequency = reader.ReadSingle(), MinimumCutoffFrequency = reader.ReadSingle(), Beta = reader.ReadSingle(), CutoffForDerivative = reader.ReadSingle() };
																									oneEuroFilters.Add(filter);
																								}
																								clip.OneEuroFilters = oneEuroFilters;
																							}
																							{
																								ulong filtersCount = reader.ReadUInt64();
																								var removeFootSlidingFilters = new List<global::Brilemex.Serialization.V28.RemoveFootSlidingFilter>();

																								for (ulong cIndex = 0; cIndex < filtersCount; cIndex++)
																								{
																									// A remove-foot-sliding filter is two floats,
																									// threshold then offset.
																									var filter = new global::Brilemex.Serialization.V28.RemoveFootSlidingFilter { Threshold = reader.ReadSingle(), Offset = reader.ReadSingle() };
																									removeFootSlidingFilters.Add(filter);
																								}
																								clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
																							}
																							// The take reference is a plain integer and is not
																							// flagged as optional.
																							clip.TakeReferenceId = reader.ReadInt32();
																							// AnimationBundle (nested)
																							if (reader.ReadBoolean())
																							{
																								// The clip's bundle is optional as a whole; when
																								// present, it has the same layout as a take's
																								// bundle.
																								var animationBundle = new global::Brilemex.Serialization.V28.AnimationBundle();
																								if (reader.ReadBoolean())
																								{
																									animationBundle.HumanAnimationId = reader.ReadInt32();
																								}
																								else
																								{
																									animationBundle.HumanAnimationId = null;
																								}
																								if (reader.ReadBoolean())
																								{
																									animationBundle.FacialAnimationId = reader.ReadInt32();
																								}
																								else
																								{
																									animationBundle.FacialAnimationId = null;
																								}
																								if (reader.ReadBoolean())
																								{
																									animationBundle.LipSyncAnimationId = reader.ReadInt32();
																								}
																								else
																								{
																									animationBundle.LipSyncAnimationId = null;
																								}
																								if (reader.ReadBoolean())
																								{
																									animationBundle.AudioClipAnimationId = reader.ReadInt32();
																								}
																								else
																								{
																									animationBundle.AudioClipAnimationId = null;
																								}
																								if (reader.ReadBoolean())
																								{
																									animationBundle.WorldPoseAnimationId = reader.ReadInt32();
																								}
																								else
																								{
																									animationBundle.WorldPoseAnimationId = null;
																								}
																								{
																									ulong videoAnimationIdsCount = reader.ReadUInt64();
																									var videoAnimationIds = new List<int>();
																									for (ulong cIndex = 0; cIndex < videoAnimationIdsCount; cIndex++)
																									{
																										int videoAnimationId = reader.ReadInt32();
																										videoAnimationIds.Add(videoAnimationId);
																									}
																									animationBundle.VideoAnimationIds = videoAnimationIds;
																								}
																								// The sampled bundle is stored on the clip.
																								clip.AnimationBundleSample = animationBundle;
																							}
																							else
																							{
																								// When the flag is false no bundle bytes follow.
																								clip.AnimationBundleSample = null;
																							}
																							// Nullable<int> BrilemexId
																							if (reader.ReadBoolean())
																							{
																								// The clip's Brilemex id is an optional integer.
																								clip.BrilemexId = reader.ReadInt32();
																							}
																							else
																							{
																								clip.BrilemexId = null;
																							}
																							// Begin is a 32-bit integer.
																							clip.Begin = reader.ReadInt32();
																							{
																								// Group ids are a count followed by 32-bit integers,
																								// kept in order.
																								ulong groupIdsCount = reader.ReadUInt64();
																								var groupIds = new List<int>();
																								for (ulong cIndex = 0; cIndex < groupIdsCount; cIndex++)
																								{
																									int groupId = reader.ReadInt32();
																									groupIds.Add(groupId);
																								}
																								clip.GroupIds = groupIds;
																							}
																							// IsPose is one byte.
																							clip.IsPose = reader.ReadBoolean();
																							{
																								// Resting-face values are a 64-bit count of floats,
																								// followed by count × 4 raw bytes; 10 values take 40
																								// bytes.
																								ulong blendShapesCount = reader.ReadUInt64();
																								var restingFaceBlendShapes = new float[blendShapesCount];
																								// BlockCopy moves the raw bytes into the float array
																								// in machine byte order.
																								System.Buffer.BlockCopy(reader.ReadBytes((int)(blendShapesCount * 4)), 0, restingFaceBlendShapes, 0, (int)(blendShapesCount * 4));
																								clip.RestingFaceBlendShapes = restingFaceBlendShapes;
																							}
																							{
																								// Reach animations are a count, then per animation a
																								// target integer and a list of transition intervals.
																								ulong reachAnimationsCount = reader.ReadUInt64();
																								var reachAnimations = new List<global::Brilemex.Serialization.V28.ReachAnimation>();

																								for (ulong cIndex = 0; cIndex < reachAnimationsCount; cIndex++)
																								{
																									var reachAnimation = new global::Brilemex.Serialization.V28.ReachAnimation();
																									// The target is cast from a 32-bit integer without
																									// validation.
																									reachAnimation.Target = (global::Brilemex.Serialization.V28.ReachTarget)reader.ReadInt32();
																									{
																										ulong intervalsCount = reader.ReadUInt64();
																										var intervals = new List<global::Brilemex.Serialization.V28.IntervalWithTransition>();

																										for (ulong intervalIndex = 0; intervalIndex < intervalsCount; intervalIndex++)
																										{
																											// Each interval is four floats, 16 bytes: from, to,
																											// transition from and transition to.
																											var interval = new global::Brilemex.Serialization.V28.IntervalWithTransition { From = reader.ReadSingle(), To = reader.ReadSingle(), TransitionFrom = reader.ReadSingle(), TransitionTo = reader.ReadSingle() };
																											intervals.Add(interval);
																										}
																										reachAnimation.Intervals = intervals;
																									}
																									// The reach animation is added after its intervals.
																									reachAnimations.Add(reachAnimation);
																								}
																								// Reach animations are stored before the salient
																								// list is read.
																								clip.ReachAnimations = reachAnimations;
																							}
																							{
																								// Salient animations are a count, then per animation
																								// a type integer and a list of poses.
																								ulong salientAnimationsCount = reader.ReadUInt64();
																								{
																									var salientAnimations = new List<global::Brilemex.Serialization.V28.SalientAnimation>();
																									for (ulong salientIndex = 0; salientIndex < salientAnimationsCount; salientIndex++)
																									{
																										var salientAnimation = new global::Brilemex.Serialization.V28.SalientAnimation();
																										// The type is cast without validation.
																										salientAnimation.Type = (global::Brilemex.Serialization.V28.SalientAnimationType)reader.ReadInt32();
																										{
																											ulong posesCount = reader.ReadUInt64();
																											var poses = new List<global::Brilemex.Serialization.V28.SalientPose>();
																											for (ulong poseIndex = 0; poseIndex < posesCount; poseIndex++)
																											{
																												// A salient pose is only a 32-bit frame number.
																												var pose = new global::Brilemex.Serialization.V28.SalientPose { Frame = reader.ReadInt32() };
																												poses.Add(pose);
																											}
																											salientAnimation.Poses = poses;
																										}
																										salientAnimations.Add(salientAnimation);
																									}
																									// The salient list is stored on the clip.
																									clip.SalientAnimations = salientAnimations;
																								}
																								{
																									// The rotation offset, then the position offset,
																									// three floats each. They are read inside the
																									// salient block's braces, but still once per clip,
																									// after the salient list.
																									UnityEngine.Vector3 rotationOffset = default;
																									rotationOffset.x = reader.ReadSingle();
																									rotationOffset.y = reader.ReadSingle();
																									rotationOffset.z = reader.ReadSingle();
																									clip.RotationOffset = rotationOffset;
																								}
																								{
																									// The position offset is the last field of a clip
																									// record.
																									UnityEngine.Vector3 positionOffset = default;
																									positionOffset.x = reader.ReadSingle();
																									positionOffset.y = reader.ReadSingle();
																									positionOffset.z = reader.ReadSingle();
																									clip.PositionOffset = positionOffset;
																								}
																								// The clip is added after its position offset.
																								clips.Add(clip);
																							}
																						}
																						// The clips are stored before the track flags are
																						// read.
																						track.Clips = clips;
																					}
																					// Six track flags follow the clips, one byte each,
																					// in the order sampling, locked, visible, sampling
																					// audio, reach tracks expanded and salient tracks
																					// expanded.
																					track.Sampling = reader.ReadBoolean();
																					track.Locked = reader.ReadBoolean();
																					track.Visible = reader.ReadBoolean();
																					track.SamplingAudio = reader.ReadBoolean();
																					track.ReachTracksExpanded = reader.ReadBoolean();
																					track.SalientTracksExpanded = reader.ReadBoolean();
																					// The track is added after its last flag.
																					tracks.Add(track);
																				}
																				// The tracks are stored on the timeline.
																				timeline.Tracks = tracks;
																			}
																		}
																		// The timeline time is a float; In and Out follow as
																		// optional integers.
																		timeline.CurrentTime = reader.ReadSingle();
																		// Nullable<int> In
																		if (reader.ReadBoolean())
																		{
																			timeline.In = reader.ReadInt32();
																		}
																		else
																		{
																			timeline.In = null;
																		}
																		// Nullable<int> Out
																		if (reader.ReadBoolean())
																		{
																			timeline.Out = reader.ReadInt32();
																		}
																		else
																		{
																			timeline.Out = null;
																		}
																		// The timeline is stored, and the skybox count
																		// follows.
																		result.Timeline = timeline;
																		{
																			// Skybox section: a count, then per entry a colour
																			// texture, an optional depth texture, a transform
																			// and a depth factor.
																			ulong skyboxTexturesCount = reader.ReadUInt64();
																			{
																				var skyboxTextures = new List<global::Brilemex.Serialization.V28.MeshFromTexture>();
																				for (ulong i = 0; i < skyboxTexturesCount; i++)
																				{
																					var meshFromTexture = new global::Brilemex.Serialization.V28.MeshFromTexture();
																					var texture = new global::Brilemex.Serialization.V28.SerializableTexture2D();
																					// A texture is its width and height, a 64-bit byte
																					// count and that many bytes.
																					texture.Width = reader.ReadInt32();
																					texture.Height = reader.ReadInt32();
																					ulong byteCount = reader.ReadUInt64();
																					// The byte count sizes the array and is cast to int
																					// when passed to ReadFully.
																					texture.Bytes = new byte[byteCount];
																					// The bytes are filled by ReadFully from
																					// reader.BaseStream rather than through
																					// reader.ReadBytes, with the target array and byte
																					// count passed in.
																					ReadFully(reader.BaseStream, texture.Bytes, (int)byteCount);
																					// The colour texture is stored before the depth flag
																					// is read.
																					meshFromTexture.Texture2D = texture;
																					// Texture2DDepth (nested)
																					if (reader.ReadBoolean())
																					{
																						// When present, the depth texture has the same
																						// layout as the colour texture.
																						var depthTexture = new global::Brilemex.Serialization.V28.SerializableTexture2D();
																						depthTexture.Width = reader.ReadInt32();
																						depthTexture.Height = reader.ReadInt32();
																						ulong depthByteCount = reader.ReadUInt64();
																						depthTexture.Bytes = new byte[depthByteCount];
																						ReadFully(reader.BaseStream, depthTexture.Bytes, (int)depthByteCount);
																						meshFromTexture.Texture2DDepth = depthTexture;
																					}
																					else
																					{
																						// When the flag is false no depth bytes follow.
																						meshFromTexture.Texture2DDepth = null;
																					}
																					{
																						// The position is three floats.
																						UnityEngine.Vector3 position = default;
																						position.x = reader.ReadSingle();
																						position.y = reader.ReadSingle();
																						position.z = reader.ReadSingle();
																						meshFromTexture.Position = position;
																					}
																					{
																						// Quaternion components are read in the order x, y,
																						// z, w, with w last, and are stored without
																						// normalising.
																						UnityEngine.Quaternion rotation = default;
																						rotation.x = reader.ReadSingle();
																						rotation.y = reader.ReadSingle();
																						rotation.z = reader.ReadSingle();
																						rotation.w = reader.ReadSingle();
																						meshFromTexture.Rotation = rotation;
																					}
																					{
																						// The scale is three floats.
																						UnityEngine.Vector3 scale = default;
																						scale.x = reader.ReadSingle();
																						scale.y = reader.ReadSingle();
																						scale.z = reader.ReadSingle();
																						meshFromTexture.Scale = scale;
																					}
																					// The depth factor is a float and the last field of
																					// the entry.
																					meshFromTexture.DepthFactor = reader.ReadSingle();
																					// The entry is added in stream order.
																					skyboxTextures.Add(meshFromTexture);
																				}
																				// Skybox entries are stored, and the two-dimensional
																				// texture count follows.
																				result.SkyboxTextures = skyboxTextures;
																				{
																					// Two-dimensional textures use exactly the same
																					// record layout as the skybox entries.
																					ulong twoDimensionalTexturesCount = reader.ReadUInt64();
																					{
																						var twoDimensionalTextures = new List<global::Brilemex.Serialization.V28.MeshFromTexture>();
																						for (ulong i = 0; i < twoDimensionalTexturesCount; i++)
																						{
																							var meshFromTexture = new global::Brilemex.Serialization.V28.MeshFromTexture();
																							var texture = new global::Brilemex.Serialization.V28.SerializableTexture2D();
																							texture.Width = reader.ReadInt32();
																							texture.Height = reader.ReadInt32();
																							ulong byteCount = reader.ReadUInt64();
																							texture.Bytes = new byte[byteCount];
																							// The texture bytes are read the same way as for
																							// skybox entries.
																							ReadFully(reader.BaseStream, texture.Bytes, (int)byteCount);
																							meshFromTexture.Texture2D = texture;
																							// Texture2DDepth (nested)
																							if (reader.ReadBoolean())
																							{
																								var depthTexture = new global::Brilemex.Serialization.V28.SerializableTexture2D();
																								depthTexture.Width = reader.ReadInt32();
																								depthTexture.Height = reader.ReadInt32();
																								ulong depthByteCount = reader.ReadUInt64();
																								depthTexture.Bytes = new byte[depthByteCount];
																								ReadFully(reader.BaseStream, depthTexture.Bytes, (int)depthByteCount);
																								meshFromTexture.Texture2DDepth = depthTexture;
																							}
																							else
																							{
																								meshFromTexture.Texture2DDepth = null;
																							}
																							{
																								UnityEngine.Vector3 position = default;
																								position.x = reader.ReadSingle();
																								position.y = reader.ReadSingle();
																								position.z = reader.ReadSingle();
																								meshFromTexture.Position = position;
																							}
																							{
																								UnityEngine.Quaternion rotation = default;
																								rotation.x = reader.ReadSingle();
																								rotation.y = reader.ReadSingle();
																								rotation.z = reader.ReadSingle();
																								rotation.w = reader.ReadSingle();
																								meshFromTexture.Rotation = rotation;
																							}
																							{
																								UnityEngine.Vector3 scale = default;
																								scale.x = reader.ReadSingle();
																								scale.y = reader.ReadSingle();
																								scale.z = reader.ReadSingle();
																								meshFromTexture.Scale = scale;
																							}
																							// The depth factor closes each two-dimensional
																							// entry.
																							meshFromTexture.DepthFactor = reader.ReadSingle();
																							twoDimensionalTextures.Add(meshFromTexture);
																						}
																						// The list is stored, and the optional light
																						// follows.
																						result.TwoDimensionalTexture = twoDimensionalTextures;
																						// DirectionalLight (nested)
																						if (reader.ReadBoolean())
																						{
																							// The directional light, when flagged present, is an
																							// active flag, then position, rotation and scale in
																							// the same float layout as the texture transforms,
																							// with no depth factor.
																							var directionalLight = new global::Brilemex.Serialization.V28.SerializableDirectionalLight();
																							directionalLight.Active = reader.ReadBoolean();
																							{
																								UnityEngine.Vector3 position = default;
																								position.x = reader.ReadSingle();
																								position.y = reader.ReadSingle();
																								position.z = reader.ReadSingle();
																								directionalLight.Position = position;
																							}
																							{
																								UnityEngine.Quaternion rotation = default;
																								rotation.x = reader.ReadSingle();
																								rotation.y = reader.ReadSingle();
																								rotation.z = reader.ReadSingle();
																								rotation.w = reader.ReadSingle();
																								directionalLight.Rotation = rotation;
																							}
																							{
																								UnityEngine.Vector3 scale = default;
																								scale.x = reader.ReadSingle();
																								scale.y = reader.ReadSingle();
																								scale.z = reader.ReadSingle();
																								directionalLight.Scale = scale;
																							}
																							result.DirectionalLight = directionalLight;
																						}
																						else
																						{
																							// When the flag is false no light bytes follow.
																							result.DirectionalLight = null;
																						}
																						// The result is returned after the light. Nothing
																						// after it is read, so any trailing bytes remain
																						// unread in the stream.
																						return result;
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
