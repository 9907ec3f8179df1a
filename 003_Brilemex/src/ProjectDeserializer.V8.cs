/*
 * Rebuilds a SerializedProject from a binary stream in one forward pass. It reads the sections in
 * a fixed order: human, facial, lip sync, audio clip, transform, triangulated pose and video
 * animations, then the next take number, Brilemex entries, props, takes and the timeline. The
 * stream has no tags or section lengths, so each value is found only by its position, and one
 * extra or missing read shifts everything after it. Every curve uses the same encoding: a UInt64
 * keyframe count, 28 bytes per keyframe and two Int32 wrap modes. A keyframe size measured once at
 * the start chooses, for each curve, between a raw block copy and field-by-field reads.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brilemex.Serialization.V8;
using UnityEngine;
using Buffer = System.Buffer;

namespace Brilemex
{
	public static partial class ProjectDeserializer
	{
		/// <summary>
		/// Expects the reader at the first byte of the V8 body, which is the human animation count,
		/// and leaves it just past the timeline's optional out point. Nothing is caught here, so a
		/// truncated stream ends in an exception and no partly built project is returned. Every
		/// list and array is sized from a UInt64 count in the stream. A count of zero gives an
		/// empty collection, never null.
		/// </summary>
		private static unsafe SerializedProject ReadProjectV8(BinaryReader reader)
		{
			// Unsafe.SizeOf gives the in-memory size of Unity's Keyframe struct. The stream stores
			// each keyframe as seven four-byte fields, 28 bytes in all. Only when the two sizes
			// agree can a whole keyframe array be filled byte for byte. The size is measured once
			// here and then tested again before every single curve.
			var keyframeSize = Unsafe.SizeOf<Keyframe>();
			// A size other than 28 does not stop loading. Every curve then takes the
			// field-by-field branch, which consumes the same 28 bytes per keyframe, so the stream
			// is read correctly, only more slowly. The warning is logged only outside the editor;
			// inside the editor the slower path is used without notice.
			if (!Application.isEditor && keyframeSize != 28)
			{
				Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
			}
			
			// Each project property is assigned only after its whole section has been read, and in
			// the order the sections appear in the stream. Later sections are never read before
			// earlier ones are complete.
			var project = new SerializedProject();
	
			// The count is a UInt64 and the loop index is a ulong, so the loop has no int limit.
			// With every curve empty, one human animation takes 572 bytes: a 4-byte Id, an 8-byte
			// muscle count and five poses of 112 bytes. Each pose is seven curves of 16 bytes.
			var humanAnimationCount = reader.ReadUInt64();
			// The list is not presized from the count. Each entry is appended only after its
			// muscles and all five poses are complete.
			var humanAnimations     = new List<HumanAnimation>();
			for (ulong humanAnimationCountIndex = 0; humanAnimationCountIndex < humanAnimationCount; humanAnimationCountIndex++)
			{
				// The Int32 Id is the first read for each entry. The object initializer runs
				// before the muscle count is read.
				var humanAnimation = new HumanAnimation
				{
					Id = reader.ReadInt32()
				};
	
				// Muscle curves come as a UInt64 count followed by that many curves, and each
				// curve has its own keyframe count, keyframes and wrap modes. Example: two muscles
				// with 5 and 0 keyframes take 8 + (8 + 140 + 8) + (8 + 0 + 8) = 180 bytes.
				var muscleCount = reader.ReadUInt64();
				// The array is indexed directly with the ulong loop counter, which C# allows. Its
				// slots are null until each one is filled in the loop.
				var muscles     = new AnimationCurve[muscleCount];
				for (ulong muscleIndex = 0; muscleIndex < muscleCount; muscleIndex++)
				{
					// A fresh curve is made for each slot. Its keys are set first, and its two
					// wrap modes are read only after them.
					muscles[muscleIndex] = new AnimationCurve();
					
					// Bulk branch: raw stream bytes are written straight into the keyframe array's
					// memory. This is valid only because the measured struct size equals the 28
					// bytes stored per keyframe.
					if (keyframeSize == 28)
					{
						// The UInt64 count sizes the array. The array's Length then drives the
						// byte count that follows, so the two always agree.
						var muscleKeyframes = new Keyframe[reader.ReadUInt64()];
						// For zero keyframes nothing past the count is read, so an empty curve
						// costs 16 bytes: its count and its two wrap modes. Skipping the block
						// also avoids pinning an empty array, for which fixed gives a null
						// pointer.
						if (muscleKeyframes.Length > 0)
						{
							// Reads Length times 28 bytes in a single call. For 3 keyframes that
							// is 84 bytes, and for 100 keyframes 2800 bytes. The product is
							// computed in int.
							var muscleKeyframesBuffer = reader.ReadBytes(muscleKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							// Pinning stops the garbage collector from moving the array while raw
							// bytes are written into its memory. The pin is released at the
							// closing brace.
							fixed (void* muscleKeyframesPointer = muscleKeyframes)
							{
								// The bytes land in struct field order. This relies on the layout
								// matching the stream order that the other branch reads
								// explicitly: time, value, inTangent, outTangent, weightedMode,
								// inWeight, outWeight.
								Marshal.Copy(muscleKeyframesBuffer, 0, (System.IntPtr)muscleKeyframesPointer, muscleKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
						
						// Assigning keys replaces the curve's keyframes with the array contents in
						// one step. An empty array leaves the curve with no keys.
						muscles[muscleIndex].keys     = muscleKeyframes;
					}
					else
					{
						// Field-by-field branch, used whenever the struct size is not 28. It reads
						// the same count and the same 28 bytes per keyframe, so after either
						// branch the reader is at the same position.
						var keyframeCount = reader.ReadUInt64();
						var keyframes     = new Keyframe[keyframeCount];
					
						for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
						{
							// Object initializer members are assigned in the order they are
							// written, and that fixes the read order: four floats, the weighted
							// mode as an Int32, then the two weights. Reordering these lines would
							// swap fields without any error.
							var keyframe = new Keyframe
							{
								time         = reader.ReadSingle(),
								value        = reader.ReadSingle(),
								inTangent    = reader.ReadSingle(),
								outTangent   = reader.ReadSingle(),
								weightedMode = (WeightedMode)reader.ReadInt32(),
								inWeight     = reader.ReadSingle(),
								outWeight    = reader.ReadSingle()
							};

							keyframes[keyframeIndex] = keyframe;
						}
						muscles[muscleIndex].keys     = keyframes;
					}
					
					// Both branches end each curve with two Int32 wrap modes, pre before post. The
					// cast to WrapMode has no range check, so any integer in the stream is stored
					// as it is.
					muscles[muscleIndex].preWrapMode  = (WrapMode)reader.ReadInt32();
					muscles[muscleIndex].postWrapMode = (WrapMode)reader.ReadInt32();
				}
	
				// The muscle array is attached only after every muscle curve has both its keys and
				// its wrap modes.
				humanAnimation.Muscles = muscles;
	
				// Each pose is seven curves in a fixed order: position X, Y, Z, then rotation X,
				// Y, Z, W. The inner braces only limit the scope of local names and do not affect
				// the order of reads.
				var body = new PoseAnimation();
				{
					// Position X starts right after the last muscle curve's post wrap mode.
					// Sections have no separator or marker between them.
					var bodyPosition = new PositionAnimation();
					bodyPosition.X = new AnimationCurve();
					
					// keyframeSize does not change after the start, so every curve in the stream
					// takes the same branch as the muscle curves did.
					if (keyframeSize == 28)
					{
						// Same layout as a muscle curve: a UInt64 count, then count times 28 raw
						// bytes when the bulk branch applies.
						var bodyPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyPositionCurveXKeyframes.Length > 0)
						{
							var bodyPositionCurveXKeyframesBuffer = reader.ReadBytes(bodyPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyPositionCurveXKeyframesPointer = bodyPositionCurveXKeyframes)
							{
								Marshal.Copy(bodyPositionCurveXKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveXKeyframesPointer, bodyPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyPosition.X.keys = bodyPositionCurveXKeyframes;
					}
					else
					{
						// Fallback read of the X curve. It consumes exactly the bytes the bulk
						// branch would have consumed.
						var bodyPositionCurveXKeyframeCount = reader.ReadUInt64();
						var bodyPositionCurveXKeyframes = new Keyframe[bodyPositionCurveXKeyframeCount];
						
						for (ulong bodyPositionCurveXKeyframeIndex = 0; bodyPositionCurveXKeyframeIndex < bodyPositionCurveXKeyframeCount; bodyPositionCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time       = reader.ReadSingle(),
								value      = reader.ReadSingle(),
								inTangent  = reader.ReadSingle(),
								outTangent = reader.ReadSingle(),
								weightedMode = (WeightedMode)reader.ReadInt32(),
								inWeight     = reader.ReadSingle(),
								outWeight    = reader.ReadSingle()
							};

							bodyPositionCurveXKeyframes[bodyPositionCurveXKeyframeIndex] = keyframe;
						}
						
						bodyPosition.X.keys = bodyPositionCurveXKeyframes;
					}
					
					// The X curve's two wrap modes close it, and the Y curve's keyframe count
					// follows at once.
					bodyPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Position Y. With an empty X curve, Y's count starts 16 bytes after X's
					// count.
					bodyPosition.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyPositionCurveYKeyframes.Length > 0)
						{
							var bodyPositionCurveYKeyframesBuffer = reader.ReadBytes(bodyPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyPositionCurveYKeyframesPointer = bodyPositionCurveYKeyframes)
							{
								Marshal.Copy(bodyPositionCurveYKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveYKeyframesPointer, bodyPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyPosition.Y.keys = bodyPositionCurveYKeyframes;
					}
					else
					{
						var bodyPositionCurveYKeyframeCount = reader.ReadUInt64();
						var bodyPositionCurveYKeyframes = new Keyframe[bodyPositionCurveYKeyframeCount];
						
						for (ulong bodyPositionCurveYKeyframeIndex = 0; bodyPositionCurveYKeyframeIndex < bodyPositionCurveYKeyframeCount; bodyPositionCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time       = reader.ReadSingle(),
								value      = reader.ReadSingle(),
								inTangent  = reader.ReadSingle(),
								outTangent = reader.ReadSingle(),
								weightedMode = (WeightedMode)reader.ReadInt32(),
								inWeight     = reader.ReadSingle(),
								outWeight    = reader.ReadSingle()
							};

							bodyPositionCurveYKeyframes[bodyPositionCurveYKeyframeIndex] = keyframe;
						}
						
						bodyPosition.Y.keys = bodyPositionCurveYKeyframes;
					}
					
					bodyPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Position Z is the last of the three position curves. The rotation curves
					// begin right after its wrap modes.
					bodyPosition.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyPositionCurveZKeyframes.Length > 0)
						{
							var bodyPositionCurveZKeyframesBuffer = reader.ReadBytes(bodyPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyPositionCurveZKeyframesPointer = bodyPositionCurveZKeyframes)
							{
								Marshal.Copy(bodyPositionCurveZKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveZKeyframesPointer, bodyPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyPosition.Z.keys = bodyPositionCurveZKeyframes;
					}
					else
					{
						var bodyPositionCurveZKeyframeCount = reader.ReadUInt64();
						var bodyPositionCurveZKeyframes = new Keyframe[bodyPositionCurveZKeyframeCount];
						
						for (ulong bodyPositionCurveZKeyframeIndex = 0; bodyPositionCurveZKeyframeIndex < bodyPositionCurveZKeyframeCount; bodyPositionCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							bodyPositionCurveZKeyframes[bodyPositionCurveZKeyframeIndex] = keyframe;
						}
						
						bodyPosition.Z.keys = bodyPositionCurveZKeyframes;
					}
					
					bodyPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
					// The body's position part is complete: three curves, each with its own keys
					// and wrap modes.
					body.Position = bodyPosition;
				
					// Rotation is stored as four separate curves named X, Y, Z and W, not as
					// single rotation keyframes. They follow in that order, each with the usual
					// count, keyframes and wrap modes.
					var bodyRotation = new RotationAnimation();
					bodyRotation.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyRotationCurveXKeyframes.Length > 0)
						{
							var bodyRotationCurveXKeyframesBuffer = reader.ReadBytes(bodyRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyRotationCurveXKeyframesPointer = bodyRotationCurveXKeyframes)
							{
								Marshal.Copy(bodyRotationCurveXKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveXKeyframesPointer, bodyRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyRotation.X.keys     = bodyRotationCurveXKeyframes;
					}
					else
					{
						var bodyRotationCurveXKeyframeCount = reader.ReadUInt64();
						var bodyRotationCurveXKeyframes     = new Keyframe[bodyRotationCurveXKeyframeCount];

						for (ulong bodyRotationCurveXKeyframeIndex = 0; bodyRotationCurveXKeyframeIndex < bodyRotationCurveXKeyframeCount; bodyRotationCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							bodyRotationCurveXKeyframes[bodyRotationCurveXKeyframeIndex] = keyframe;
						}
						bodyRotation.X.keys     = bodyRotationCurveXKeyframes;
					}
					
					bodyRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Rotation Y is read exactly like rotation X, using whichever branch
					// keyframeSize chose at the start.
					bodyRotation.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyRotationCurveYKeyframes.Length > 0)
						{
							var bodyRotationCurveYKeyframesBuffer = reader.ReadBytes(bodyRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyRotationCurveYKeyframesPointer = bodyRotationCurveYKeyframes)
							{
								Marshal.Copy(bodyRotationCurveYKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveYKeyframesPointer, bodyRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyRotation.Y.keys     = bodyRotationCurveYKeyframes;
					}
					else
					{
						var bodyRotationCurveYKeyframeCount = reader.ReadUInt64();
						var bodyRotationCurveYKeyframes     = new Keyframe[bodyRotationCurveYKeyframeCount];

						for (ulong bodyRotationCurveYKeyframeIndex = 0; bodyRotationCurveYKeyframeIndex < bodyRotationCurveYKeyframeCount; bodyRotationCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							bodyRotationCurveYKeyframes[bodyRotationCurveYKeyframeIndex] = keyframe;
						}
						bodyRotation.Y.keys     = bodyRotationCurveYKeyframes;
					}
					
					bodyRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Rotation Z. With n keyframes this curve takes 28n + 16 bytes, for example
					// 296 bytes for 10 keyframes.
					bodyRotation.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyRotationCurveZKeyframes.Length > 0)
						{
							var bodyRotationCurveZKeyframesBuffer = reader.ReadBytes(bodyRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyRotationCurveZKeyframesPointer = bodyRotationCurveZKeyframes)
							{
								Marshal.Copy(bodyRotationCurveZKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveZKeyframesPointer, bodyRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyRotation.Z.keys     = bodyRotationCurveZKeyframes;
					}
					else
					{
						var bodyRotationCurveZKeyframeCount = reader.ReadUInt64();
						var bodyRotationCurveZKeyframes     = new Keyframe[bodyRotationCurveZKeyframeCount];

						for (ulong bodyRotationCurveZKeyframeIndex = 0; bodyRotationCurveZKeyframeIndex < bodyRotationCurveZKeyframeCount; bodyRotationCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							bodyRotationCurveZKeyframes[bodyRotationCurveZKeyframeIndex] = keyframe;
						}
						bodyRotation.Z.keys     = bodyRotationCurveZKeyframes;
					}
					
					bodyRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// W is the seventh and last curve of the body pose. After its wrap modes come
					// the left foot's curves.
					bodyRotation.W = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var bodyRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
						if (bodyRotationCurveWKeyframes.Length > 0)
						{
							var bodyRotationCurveWKeyframesBuffer = reader.ReadBytes(bodyRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* bodyRotationCurveWKeyframesPointer = bodyRotationCurveWKeyframes)
							{
								Marshal.Copy(bodyRotationCurveWKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveWKeyframesPointer, bodyRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						bodyRotation.W.keys     = bodyRotationCurveWKeyframes;
					}
					else
					{
						var bodyRotationCurveWKeyframeCount = reader.ReadUInt64();
						var bodyRotationCurveWKeyframes     = new Keyframe[bodyRotationCurveWKeyframeCount];

						for (ulong bodyRotationCurveWKeyframeIndex = 0; bodyRotationCurveWKeyframeIndex < bodyRotationCurveWKeyframeCount; bodyRotationCurveWKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							bodyRotationCurveWKeyframes[bodyRotationCurveWKeyframeIndex] = keyframe;
						}
						bodyRotation.W.keys     = bodyRotationCurveWKeyframes;
					}
					
					bodyRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
					bodyRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
					// The body pose is stored only after all seven of its curves have been read.
					body.Rotation = bodyRotation;
				}
	
				// Body is read right after the muscles. The four limb poses follow in the order
				// left foot, right foot, left hand, right hand.
				humanAnimation.Body = body;
	
				// Left foot pose: the same seven-curve layout as the body pose, read in the same
				// order.
				var leftFoot = new PoseAnimation();
				{
					// Left foot position X starts straight after the body's rotation W wrap modes.
					var leftFootPosition = new PositionAnimation();
					leftFootPosition.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootPositionCurveXKeyframes.Length > 0)
						{
							var leftFootPositionCurveXKeyframesBuffer = reader.ReadBytes(leftFootPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootPositionCurveXKeyframesPointer = leftFootPositionCurveXKeyframes)
							{
								Marshal.Copy(leftFootPositionCurveXKeyframesBuffer, 0, (System.IntPtr)leftFootPositionCurveXKeyframesPointer, leftFootPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootPosition.X.keys = leftFootPositionCurveXKeyframes;
					}
					else
					{
						var leftFootPositionCurveXKeyframeCount = reader.ReadUInt64();
						var leftFootPositionCurveXKeyframes     = new Keyframe[leftFootPositionCurveXKeyframeCount];

						for (ulong leftFootPositionCurveXKeyframeIndex = 0; leftFootPositionCurveXKeyframeIndex < leftFootPositionCurveXKeyframeCount; leftFootPositionCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootPositionCurveXKeyframes[leftFootPositionCurveXKeyframeIndex] = keyframe;
						}
						leftFootPosition.X.keys = leftFootPositionCurveXKeyframes;
					}
					
					leftFootPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left foot position Y. Like every position curve, it is read in three steps:
					// count, keyframes, wrap modes.
					leftFootPosition.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootPositionCurveYKeyframes.Length > 0)
						{
							var leftFootPositionCurveYKeyframesBuffer = reader.ReadBytes(leftFootPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootPositionCurveYKeyframesPointer = leftFootPositionCurveYKeyframes)
							{
								Marshal.Copy(leftFootPositionCurveYKeyframesBuffer, 0, (System.IntPtr)leftFootPositionCurveYKeyframesPointer, leftFootPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootPosition.Y.keys = leftFootPositionCurveYKeyframes;
					}
					else
					{
						var leftFootPositionCurveYKeyframeCount = reader.ReadUInt64();
						var leftFootPositionCurveYKeyframes     = new Keyframe[leftFootPositionCurveYKeyframeCount];

						for (ulong leftFootPositionCurveYKeyframeIndex = 0; leftFootPositionCurveYKeyframeIndex < leftFootPositionCurveYKeyframeCount; leftFootPositionCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootPositionCurveYKeyframes[leftFootPositionCurveYKeyframeIndex] = keyframe;
						}
						leftFootPosition.Y.keys = leftFootPositionCurveYKeyframes;
					}
					
					leftFootPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left foot position Z, the last position curve of this pose.
					leftFootPosition.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootPositionCurveZKeyframes.Length > 0)
						{
							var leftFootPositionCurveZKeyframesBuffer = reader.ReadBytes(leftFootPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootPositionCurveZKeyframesPointer = leftFootPositionCurveZKeyframes)
							{
								Marshal.Copy(leftFootPositionCurveZKeyframesBuffer, 0, (System.IntPtr)leftFootPositionCurveZKeyframesPointer, leftFootPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootPosition.Z.keys = leftFootPositionCurveZKeyframes;
					}
					else
					{
						var leftFootPositionCurveZKeyframeCount = reader.ReadUInt64();
						var leftFootPositionCurveZKeyframes     = new Keyframe[leftFootPositionCurveZKeyframeCount];

						for (ulong leftFootPositionCurveZKeyframeIndex = 0; leftFootPositionCurveZKeyframeIndex < leftFootPositionCurveZKeyframeCount; leftFootPositionCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootPositionCurveZKeyframes[leftFootPositionCurveZKeyframeIndex] = keyframe;
						}
						leftFootPosition.Z.keys = leftFootPositionCurveZKeyframes;
					}
					
					leftFootPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
					// The left foot position is done. Its four rotation curves come next in the
					// stream.
					leftFoot.Position = leftFootPosition;
				
					// Left foot rotation: four curves, X, Y, Z and W, in that order.
					var leftFootRotation = new RotationAnimation();
					leftFootRotation.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootRotationCurveXKeyframes.Length > 0)
						{
							var leftFootRotationCurveXKeyframesBuffer = reader.ReadBytes(leftFootRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootRotationCurveXKeyframesPointer = leftFootRotationCurveXKeyframes)
							{
								Marshal.Copy(leftFootRotationCurveXKeyframesBuffer, 0, (System.IntPtr)leftFootRotationCurveXKeyframesPointer, leftFootRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootRotation.X.keys = leftFootRotationCurveXKeyframes;
					}
					else
					{
						var leftFootRotationCurveXKeyframeCount = reader.ReadUInt64();
						var leftFootRotationCurveXKeyframes     = new Keyframe[leftFootRotationCurveXKeyframeCount];

						for (ulong leftFootRotationCurveXKeyframeIndex = 0; leftFootRotationCurveXKeyframeIndex < leftFootRotationCurveXKeyframeCount; leftFootRotationCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootRotationCurveXKeyframes[leftFootRotationCurveXKeyframeIndex] = keyframe;
						}
						leftFootRotation.X.keys = leftFootRotationCurveXKeyframes;
					}
					
					leftFootRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					leftFootRotation.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootRotationCurveYKeyframes.Length > 0)
						{
							var leftFootRotationCurveYKeyframesBuffer = reader.ReadBytes(leftFootRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootRotationCurveYKeyframesPointer = leftFootRotationCurveYKeyframes)
							{
								Marshal.Copy(leftFootRotationCurveYKeyframesBuffer, 0, (System.IntPtr)leftFootRotationCurveYKeyframesPointer, leftFootRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootRotation.Y.keys = leftFootRotationCurveYKeyframes;
					}
					else
					{
						var leftFootRotationCurveYKeyframeCount = reader.ReadUInt64();
						var leftFootRotationCurveYKeyframes     = new Keyframe[leftFootRotationCurveYKeyframeCount];

						for (ulong leftFootRotationCurveYKeyframeIndex = 0; leftFootRotationCurveYKeyframeIndex < leftFootRotationCurveYKeyframeCount; leftFootRotationCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootRotationCurveYKeyframes[leftFootRotationCurveYKeyframeIndex] = keyframe;
						}
						leftFootRotation.Y.keys = leftFootRotationCurveYKeyframes;
					}
					
					leftFootRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					leftFootRotation.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootRotationCurveZKeyframes.Length > 0)
						{
							var leftFootRotationCurveZKeyframesBuffer = reader.ReadBytes(leftFootRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootRotationCurveZKeyframesPointer = leftFootRotationCurveZKeyframes)
							{
								Marshal.Copy(leftFootRotationCurveZKeyframesBuffer, 0, (System.IntPtr)leftFootRotationCurveZKeyframesPointer, leftFootRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootRotation.Z.keys = leftFootRotationCurveZKeyframes;
					}
					else
					{
						var leftFootRotationCurveZKeyframeCount = reader.ReadUInt64();
						var leftFootRotationCurveZKeyframes     = new Keyframe[leftFootRotationCurveZKeyframeCount];

						for (ulong leftFootRotationCurveZKeyframeIndex = 0; leftFootRotationCurveZKeyframeIndex < leftFootRotationCurveZKeyframeCount; leftFootRotationCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootRotationCurveZKeyframes[leftFootRotationCurveZKeyframeIndex] = keyframe;
						}
						leftFootRotation.Z.keys = leftFootRotationCurveZKeyframes;
					}
					
					leftFootRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left foot rotation W, the pose's seventh curve. The right foot's data begins
					// right after its wrap modes.
					leftFootRotation.W = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftFootRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftFootRotationCurveWKeyframes.Length > 0)
						{
							var leftFootRotationCurveWKeyframesBuffer = reader.ReadBytes(leftFootRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftFootRotationCurveWKeyframesPointer = leftFootRotationCurveWKeyframes)
							{
								Marshal.Copy(leftFootRotationCurveWKeyframesBuffer, 0, (System.IntPtr)leftFootRotationCurveWKeyframesPointer, leftFootRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftFootRotation.W.keys = leftFootRotationCurveWKeyframes;
					}
					else
					{
						var leftFootRotationCurveWKeyframeCount = reader.ReadUInt64();
						var leftFootRotationCurveWKeyframes     = new Keyframe[leftFootRotationCurveWKeyframeCount];

						for (ulong leftFootRotationCurveWKeyframeIndex = 0; leftFootRotationCurveWKeyframeIndex < leftFootRotationCurveWKeyframeCount; leftFootRotationCurveWKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftFootRotationCurveWKeyframes[leftFootRotationCurveWKeyframeIndex] = keyframe;
						}
						leftFootRotation.W.keys = leftFootRotationCurveWKeyframes;
					}
					
					leftFootRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftFootRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
					leftFoot.Rotation = leftFootRotation;
				}
	
				// The left foot is the second of the five poses read for each human animation.
				humanAnimation.LeftFoot = leftFoot;
	
				// Right foot pose: seven curves in the same order as the body and the left foot.
				var rightFoot = new PoseAnimation();
				{
					var rightFootPosition = new PositionAnimation();
					// Right foot position X follows the left foot's rotation W wrap modes.
					rightFootPosition.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootPositionCurveXKeyframes.Length > 0)
						{
							var rightFootPositionCurveXKeyframesBuffer = reader.ReadBytes(rightFootPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootPositionCurveXKeyframesPointer = rightFootPositionCurveXKeyframes)
							{
								Marshal.Copy(rightFootPositionCurveXKeyframesBuffer, 0, (System.IntPtr)rightFootPositionCurveXKeyframesPointer, rightFootPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootPosition.X.keys = rightFootPositionCurveXKeyframes;
					}
					else
					{
						var rightFootPositionCurveXKeyframeCount = reader.ReadUInt64();
						var rightFootPositionCurveXKeyframes     = new Keyframe[rightFootPositionCurveXKeyframeCount];

						for (ulong rightFootPositionCurveXKeyframeIndex = 0; rightFootPositionCurveXKeyframeIndex < rightFootPositionCurveXKeyframeCount; rightFootPositionCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootPositionCurveXKeyframes[rightFootPositionCurveXKeyframeIndex] = keyframe;
						}
						rightFootPosition.X.keys = rightFootPositionCurveXKeyframes;
					}
					
					rightFootPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right foot position Y, read with the branch chosen once by keyframeSize.
					rightFootPosition.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootPositionCurveYKeyframes.Length > 0)
						{
							var rightFootPositionCurveYKeyframesBuffer = reader.ReadBytes(rightFootPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootPositionCurveYKeyframesPointer = rightFootPositionCurveYKeyframes)
							{
								Marshal.Copy(rightFootPositionCurveYKeyframesBuffer, 0, (System.IntPtr)rightFootPositionCurveYKeyframesPointer, rightFootPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootPosition.Y.keys = rightFootPositionCurveYKeyframes;
					}
					else
					{
						var rightFootPositionCurveYKeyframeCount = reader.ReadUInt64();
						var rightFootPositionCurveYKeyframes     = new Keyframe[rightFootPositionCurveYKeyframeCount];

						for (ulong rightFootPositionCurveYKeyframeIndex = 0; rightFootPositionCurveYKeyframeIndex < rightFootPositionCurveYKeyframeCount; rightFootPositionCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootPositionCurveYKeyframes[rightFootPositionCurveYKeyframeIndex] = keyframe;
						}
						rightFootPosition.Y.keys = rightFootPositionCurveYKeyframes;
					}
					
					rightFootPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right foot position Z closes the position part of this pose.
					rightFootPosition.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootPositionCurveZKeyframes.Length > 0)
						{
							var rightFootPositionCurveZKeyframesBuffer = reader.ReadBytes(rightFootPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootPositionCurveZKeyframesPointer = rightFootPositionCurveZKeyframes)
							{
								Marshal.Copy(rightFootPositionCurveZKeyframesBuffer, 0, (System.IntPtr)rightFootPositionCurveZKeyframesPointer, rightFootPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootPosition.Z.keys = rightFootPositionCurveZKeyframes;
					}
					else
					{
						var rightFootPositionCurveZKeyframeCount = reader.ReadUInt64();
						var rightFootPositionCurveZKeyframes     = new Keyframe[rightFootPositionCurveZKeyframeCount];

						for (ulong rightFootPositionCurveZKeyframeIndex = 0; rightFootPositionCurveZKeyframeIndex < rightFootPositionCurveZKeyframeCount; rightFootPositionCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootPositionCurveZKeyframes[rightFootPositionCurveZKeyframeIndex] = keyframe;
						}
						rightFootPosition.Z.keys = rightFootPositionCurveZKeyframes;
					}
					
					rightFootPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
					// Right foot position is done; its rotation curves follow.
					rightFoot.Position = rightFootPosition;
				
					// Right foot rotation, read as X, then Y, Z and W.
					var rightFootRotation = new RotationAnimation();
					rightFootRotation.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootRotationCurveXKeyframes.Length > 0)
						{
							var rightFootRotationCurveXKeyframesBuffer = reader.ReadBytes(rightFootRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootRotationCurveXKeyframesPointer = rightFootRotationCurveXKeyframes)
							{
								Marshal.Copy(rightFootRotationCurveXKeyframesBuffer, 0, (System.IntPtr)rightFootRotationCurveXKeyframesPointer, rightFootRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootRotation.X.keys = rightFootRotationCurveXKeyframes;
					}
					else
					{
						var rightFootRotationCurveXKeyframeCount = reader.ReadUInt64();
						var rightFootRotationCurveXKeyframes     = new Keyframe[rightFootRotationCurveXKeyframeCount];

						for (ulong rightFootRotationCurveXKeyframeIndex = 0; rightFootRotationCurveXKeyframeIndex < rightFootRotationCurveXKeyframeCount; rightFootRotationCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootRotationCurveXKeyframes[rightFootRotationCurveXKeyframeIndex] = keyframe;
						}
						rightFootRotation.X.keys = rightFootRotationCurveXKeyframes;
					}
					
					rightFootRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					rightFootRotation.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootRotationCurveYKeyframes.Length > 0)
						{
							var rightFootRotationCurveYKeyframesBuffer = reader.ReadBytes(rightFootRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootRotationCurveYKeyframesPointer = rightFootRotationCurveYKeyframes)
							{
								Marshal.Copy(rightFootRotationCurveYKeyframesBuffer, 0, (System.IntPtr)rightFootRotationCurveYKeyframesPointer, rightFootRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootRotation.Y.keys = rightFootRotationCurveYKeyframes;
					}
					else
					{
						var rightFootRotationCurveYKeyframeCount = reader.ReadUInt64();
						var rightFootRotationCurveYKeyframes     = new Keyframe[rightFootRotationCurveYKeyframeCount];

						for (ulong rightFootRotationCurveYKeyframeIndex = 0; rightFootRotationCurveYKeyframeIndex < rightFootRotationCurveYKeyframeCount; rightFootRotationCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootRotationCurveYKeyframes[rightFootRotationCurveYKeyframeIndex] = keyframe;
						}
						rightFootRotation.Y.keys = rightFootRotationCurveYKeyframes;
					}
					
					rightFootRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					rightFootRotation.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootRotationCurveZKeyframes.Length > 0)
						{
							var rightFootRotationCurveZKeyframesBuffer = reader.ReadBytes(rightFootRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootRotationCurveZKeyframesPointer = rightFootRotationCurveZKeyframes)
							{
								Marshal.Copy(rightFootRotationCurveZKeyframesBuffer, 0, (System.IntPtr)rightFootRotationCurveZKeyframesPointer, rightFootRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootRotation.Z.keys = rightFootRotationCurveZKeyframes;
					}
					else
					{
						var rightFootRotationCurveZKeyframeCount = reader.ReadUInt64();
						var rightFootRotationCurveZKeyframes     = new Keyframe[rightFootRotationCurveZKeyframeCount];

						for (ulong rightFootRotationCurveZKeyframeIndex = 0; rightFootRotationCurveZKeyframeIndex < rightFootRotationCurveZKeyframeCount; rightFootRotationCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootRotationCurveZKeyframes[rightFootRotationCurveZKeyframeIndex] = keyframe;
						}
						rightFootRotation.Z.keys = rightFootRotationCurveZKeyframes;
					}
					
					rightFootRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right foot rotation W, the last curve of the right foot. The hand poses come
					// after it.
					rightFootRotation.W = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightFootRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightFootRotationCurveWKeyframes.Length > 0)
						{
							var rightFootRotationCurveWKeyframesBuffer = reader.ReadBytes(rightFootRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightFootRotationCurveWKeyframesPointer = rightFootRotationCurveWKeyframes)
							{
								Marshal.Copy(rightFootRotationCurveWKeyframesBuffer, 0, (System.IntPtr)rightFootRotationCurveWKeyframesPointer, rightFootRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightFootRotation.W.keys = rightFootRotationCurveWKeyframes;
					}
					else
					{
						var rightFootRotationCurveWKeyframeCount = reader.ReadUInt64();
						var rightFootRotationCurveWKeyframes     = new Keyframe[rightFootRotationCurveWKeyframeCount];

						for (ulong rightFootRotationCurveWKeyframeIndex = 0; rightFootRotationCurveWKeyframeIndex < rightFootRotationCurveWKeyframeCount; rightFootRotationCurveWKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightFootRotationCurveWKeyframes[rightFootRotationCurveWKeyframeIndex] = keyframe;
						}
						rightFootRotation.W.keys = rightFootRotationCurveWKeyframes;
					}
					
					rightFootRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightFootRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
					rightFoot.Rotation = rightFootRotation;
				}
	
				// The right foot is the third of the five poses.
				humanAnimation.RightFoot = rightFoot;
	
				// Left hand pose: seven more curves in the same fixed order.
				var leftHand = new PoseAnimation();
				{
					var leftHandPosition = new PositionAnimation();
					// Left hand position X starts right after the right foot's last wrap mode.
					leftHandPosition.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandPositionCurveXKeyframes.Length > 0)
						{
							var leftHandPositionCurveXKeyframesBuffer = reader.ReadBytes(leftHandPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandPositionCurveXKeyframesPointer = leftHandPositionCurveXKeyframes)
							{
								Marshal.Copy(leftHandPositionCurveXKeyframesBuffer, 0, (System.IntPtr)leftHandPositionCurveXKeyframesPointer, leftHandPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandPosition.X.keys = leftHandPositionCurveXKeyframes;
					}
					else
					{
						var leftHandPositionCurveXKeyframeCount = reader.ReadUInt64();
						var leftHandPositionCurveXKeyframes     = new Keyframe[leftHandPositionCurveXKeyframeCount];

						for (ulong leftHandPositionCurveXKeyframeIndex = 0; leftHandPositionCurveXKeyframeIndex < leftHandPositionCurveXKeyframeCount; leftHandPositionCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandPositionCurveXKeyframes[leftHandPositionCurveXKeyframeIndex] = keyframe;
						}
						leftHandPosition.X.keys = leftHandPositionCurveXKeyframes;
					}
					
					leftHandPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left hand position Y. An empty curve here still takes 16 bytes: its count
					// and its two wrap modes.
					leftHandPosition.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandPositionCurveYKeyframes.Length > 0)
						{
							var leftHandPositionCurveYKeyframesBuffer = reader.ReadBytes(leftHandPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandPositionCurveYKeyframesPointer = leftHandPositionCurveYKeyframes)
							{
								Marshal.Copy(leftHandPositionCurveYKeyframesBuffer, 0, (System.IntPtr)leftHandPositionCurveYKeyframesPointer, leftHandPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandPosition.Y.keys = leftHandPositionCurveYKeyframes;
					}
					else
					{
						var leftHandPositionCurveYKeyframeCount = reader.ReadUInt64();
						var leftHandPositionCurveYKeyframes     = new Keyframe[leftHandPositionCurveYKeyframeCount];

						for (ulong leftHandPositionCurveYKeyframeIndex = 0; leftHandPositionCurveYKeyframeIndex < leftHandPositionCurveYKeyframeCount; leftHandPositionCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandPositionCurveYKeyframes[leftHandPositionCurveYKeyframeIndex] = keyframe;
						}
						leftHandPosition.Y.keys = leftHandPositionCurveYKeyframes;
					}
					
					leftHandPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left hand position Z.
					leftHandPosition.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandPositionCurveZKeyframes.Length > 0)
						{
							var leftHandPositionCurveZKeyframesBuffer = reader.ReadBytes(leftHandPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandPositionCurveZKeyframesPointer = leftHandPositionCurveZKeyframes)
							{
								Marshal.Copy(leftHandPositionCurveZKeyframesBuffer, 0, (System.IntPtr)leftHandPositionCurveZKeyframesPointer, leftHandPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandPosition.Z.keys = leftHandPositionCurveZKeyframes;
					}
					else
					{
						var leftHandPositionCurveZKeyframeCount = reader.ReadUInt64();
						var leftHandPositionCurveZKeyframes     = new Keyframe[leftHandPositionCurveZKeyframeCount];

						for (ulong leftHandPositionCurveZKeyframeIndex = 0; leftHandPositionCurveZKeyframeIndex < leftHandPositionCurveZKeyframeCount; leftHandPositionCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandPositionCurveZKeyframes[leftHandPositionCurveZKeyframeIndex] = keyframe;
						}
						leftHandPosition.Z.keys = leftHandPositionCurveZKeyframes;
					}
					
					leftHandPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
					// Left hand position is done; four rotation curves follow.
					leftHand.Position = leftHandPosition;
				
					// Left hand rotation, X, Y, Z, W.
					var leftHandRotation = new RotationAnimation();
					leftHandRotation.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandRotationCurveXKeyframes.Length > 0)
						{
							var leftHandRotationCurveXKeyframesBuffer = reader.ReadBytes(leftHandRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandRotationCurveXKeyframesPointer = leftHandRotationCurveXKeyframes)
							{
								Marshal.Copy(leftHandRotationCurveXKeyframesBuffer, 0, (System.IntPtr)leftHandRotationCurveXKeyframesPointer, leftHandRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandRotation.X.keys = leftHandRotationCurveXKeyframes;
					}
					else
					{
						var leftHandRotationCurveXKeyframeCount = reader.ReadUInt64();
						var leftHandRotationCurveXKeyframes     = new Keyframe[leftHandRotationCurveXKeyframeCount];

						for (ulong leftHandRotationCurveXKeyframeIndex = 0; leftHandRotationCurveXKeyframeIndex < leftHandRotationCurveXKeyframeCount; leftHandRotationCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandRotationCurveXKeyframes[leftHandRotationCurveXKeyframeIndex] = keyframe;
						}
						leftHandRotation.X.keys = leftHandRotationCurveXKeyframes;
					}
					
					leftHandRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					leftHandRotation.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandRotationCurveYKeyframes.Length > 0)
						{
							var leftHandRotationCurveYKeyframesBuffer = reader.ReadBytes(leftHandRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandRotationCurveYKeyframesPointer = leftHandRotationCurveYKeyframes)
							{
								Marshal.Copy(leftHandRotationCurveYKeyframesBuffer, 0, (System.IntPtr)leftHandRotationCurveYKeyframesPointer, leftHandRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandRotation.Y.keys = leftHandRotationCurveYKeyframes;
					}
					else
					{
						var leftHandRotationCurveYKeyframeCount = reader.ReadUInt64();
						var leftHandRotationCurveYKeyframes     = new Keyframe[leftHandRotationCurveYKeyframeCount];

						for (ulong leftHandRotationCurveYKeyframeIndex = 0; leftHandRotationCurveYKeyframeIndex < leftHandRotationCurveYKeyframeCount; leftHandRotationCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandRotationCurveYKeyframes[leftHandRotationCurveYKeyframeIndex] = keyframe;
						}
						leftHandRotation.Y.keys = leftHandRotationCurveYKeyframes;
					}
					
					leftHandRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					leftHandRotation.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandRotationCurveZKeyframes.Length > 0)
						{
							var leftHandRotationCurveZKeyframesBuffer = reader.ReadBytes(leftHandRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandRotationCurveZKeyframesPointer = leftHandRotationCurveZKeyframes)
							{
								Marshal.Copy(leftHandRotationCurveZKeyframesBuffer, 0, (System.IntPtr)leftHandRotationCurveZKeyframesPointer, leftHandRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandRotation.Z.keys = leftHandRotationCurveZKeyframes;
					}
					else
					{
						var leftHandRotationCurveZKeyframeCount = reader.ReadUInt64();
						var leftHandRotationCurveZKeyframes     = new Keyframe[leftHandRotationCurveZKeyframeCount];

						for (ulong leftHandRotationCurveZKeyframeIndex = 0; leftHandRotationCurveZKeyframeIndex < leftHandRotationCurveZKeyframeCount; leftHandRotationCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandRotationCurveZKeyframes[leftHandRotationCurveZKeyframeIndex] = keyframe;
						}
						leftHandRotation.Z.keys = leftHandRotationCurveZKeyframes;
					}
					
					leftHandRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Left hand rotation W, the last curve of the fourth pose.
					leftHandRotation.W = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var leftHandRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
						if (leftHandRotationCurveWKeyframes.Length > 0)
						{
							var leftHandRotationCurveWKeyframesBuffer = reader.ReadBytes(leftHandRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* leftHandRotationCurveWKeyframesPointer = leftHandRotationCurveWKeyframes)
							{
								Marshal.Copy(leftHandRotationCurveWKeyframesBuffer, 0, (System.IntPtr)leftHandRotationCurveWKeyframesPointer, leftHandRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						leftHandRotation.W.keys = leftHandRotationCurveWKeyframes;
					}
					else
					{
						var leftHandRotationCurveWKeyframeCount = reader.ReadUInt64();
						var leftHandRotationCurveWKeyframes     = new Keyframe[leftHandRotationCurveWKeyframeCount];

						for (ulong leftHandRotationCurveWKeyframeIndex = 0; leftHandRotationCurveWKeyframeIndex < leftHandRotationCurveWKeyframeCount; leftHandRotationCurveWKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							leftHandRotationCurveWKeyframes[leftHandRotationCurveWKeyframeIndex] = keyframe;
						}
						leftHandRotation.W.keys = leftHandRotationCurveWKeyframes;
					}
					
					leftHandRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
					leftHandRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
					leftHand.Rotation = leftHandRotation;
				}
	
				// The left hand is the fourth pose.
				humanAnimation.LeftHand = leftHand;
	
				// Right hand pose, the fifth and last pose of each human animation.
				var rightHand = new PoseAnimation();
				{
					var rightHandPosition = new PositionAnimation();
					
					// Right hand position X follows the left hand's rotation W.
					rightHandPosition.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandPositionCurveXKeyframes.Length > 0)
						{
							var rightHandPositionCurveXKeyframesBuffer = reader.ReadBytes(rightHandPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandPositionCurveXKeyframesPointer = rightHandPositionCurveXKeyframes)
							{
								Marshal.Copy(rightHandPositionCurveXKeyframesBuffer, 0, (System.IntPtr)rightHandPositionCurveXKeyframesPointer, rightHandPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandPosition.X.keys = rightHandPositionCurveXKeyframes;
					}
					else
					{
						var rightHandPositionCurveXKeyframeCount = reader.ReadUInt64();
						var rightHandPositionCurveXKeyframes     = new Keyframe[rightHandPositionCurveXKeyframeCount];

						for (ulong rightHandPositionCurveXKeyframeIndex = 0; rightHandPositionCurveXKeyframeIndex < rightHandPositionCurveXKeyframeCount; rightHandPositionCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandPositionCurveXKeyframes[rightHandPositionCurveXKeyframeIndex] = keyframe;
						}
						rightHandPosition.X.keys = rightHandPositionCurveXKeyframes;
					}
					
					rightHandPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right hand position Y.
					rightHandPosition.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandPositionCurveYKeyframes.Length > 0)
						{
							var rightHandPositionCurveYKeyframesBuffer = reader.ReadBytes(rightHandPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandPositionCurveYKeyframesPointer = rightHandPositionCurveYKeyframes)
							{
								Marshal.Copy(rightHandPositionCurveYKeyframesBuffer, 0, (System.IntPtr)rightHandPositionCurveYKeyframesPointer, rightHandPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandPosition.Y.keys = rightHandPositionCurveYKeyframes;
					}
					else
					{
						var rightHandPositionCurveYKeyframeCount = reader.ReadUInt64();
						var rightHandPositionCurveYKeyframes     = new Keyframe[rightHandPositionCurveYKeyframeCount];

						for (ulong rightHandPositionCurveYKeyframeIndex = 0; rightHandPositionCurveYKeyframeIndex < rightHandPositionCurveYKeyframeCount; rightHandPositionCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandPositionCurveYKeyframes[rightHandPositionCurveYKeyframeIndex] = keyframe;
						}
						rightHandPosition.Y.keys = rightHandPositionCurveYKeyframes;
					}
					
					rightHandPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right hand position Z.
					rightHandPosition.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandPositionCurveZKeyframes.Length > 0)
						{
							var rightHandPositionCurveZKeyframesBuffer = reader.ReadBytes(rightHandPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandPositionCurveZKeyframesPointer = rightHandPositionCurveZKeyframes)
							{
								Marshal.Copy(rightHandPositionCurveZKeyframesBuffer, 0, (System.IntPtr)rightHandPositionCurveZKeyframesPointer, rightHandPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandPosition.Z.keys = rightHandPositionCurveZKeyframes;
					}
					else
					{
						var rightHandPositionCurveZKeyframeCount = reader.ReadUInt64();
						var rightHandPositionCurveZKeyframes     = new Keyframe[rightHandPositionCurveZKeyframeCount];

						for (ulong rightHandPositionCurveZKeyframeIndex = 0; rightHandPositionCurveZKeyframeIndex < rightHandPositionCurveZKeyframeCount; rightHandPositionCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandPositionCurveZKeyframes[rightHandPositionCurveZKeyframeIndex] = keyframe;
						}
						rightHandPosition.Z.keys = rightHandPositionCurveZKeyframes;
					}
					
					rightHandPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();

					// Right hand position is done; its rotation follows.
					rightHand.Position = rightHandPosition;
				
					// Right hand rotation, four curves in X, Y, Z, W order.
					var rightHandRotation = new RotationAnimation();
					rightHandRotation.X = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandRotationCurveXKeyframes.Length > 0)
						{
							var rightHandRotationCurveXKeyframesBuffer = reader.ReadBytes(rightHandRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandRotationCurveXKeyframesPointer = rightHandRotationCurveXKeyframes)
							{
								Marshal.Copy(rightHandRotationCurveXKeyframesBuffer, 0, (System.IntPtr)rightHandRotationCurveXKeyframesPointer, rightHandRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandRotation.X.keys = rightHandRotationCurveXKeyframes;
					}
					else
					{
						var rightHandRotationCurveXKeyframeCount = reader.ReadUInt64();
						var rightHandRotationCurveXKeyframes     = new Keyframe[rightHandRotationCurveXKeyframeCount];

						for (ulong rightHandRotationCurveXKeyframeIndex = 0; rightHandRotationCurveXKeyframeIndex < rightHandRotationCurveXKeyframeCount; rightHandRotationCurveXKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandRotationCurveXKeyframes[rightHandRotationCurveXKeyframeIndex] = keyframe;
						}
						rightHandRotation.X.keys = rightHandRotationCurveXKeyframes;
					}
					
					rightHandRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
					
					rightHandRotation.Y = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandRotationCurveYKeyframes.Length > 0)
						{
							var rightHandRotationCurveYKeyframesBuffer = reader.ReadBytes(rightHandRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandRotationCurveYKeyframesPointer = rightHandRotationCurveYKeyframes)
							{
								Marshal.Copy(rightHandRotationCurveYKeyframesBuffer, 0, (System.IntPtr)rightHandRotationCurveYKeyframesPointer, rightHandRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandRotation.Y.keys = rightHandRotationCurveYKeyframes;
					}
					else
					{
						var rightHandRotationCurveYKeyframeCount = reader.ReadUInt64();
						var rightHandRotationCurveYKeyframes     = new Keyframe[rightHandRotationCurveYKeyframeCount];

						for (ulong rightHandRotationCurveYKeyframeIndex = 0; rightHandRotationCurveYKeyframeIndex < rightHandRotationCurveYKeyframeCount; rightHandRotationCurveYKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandRotationCurveYKeyframes[rightHandRotationCurveYKeyframeIndex] = keyframe;
						}
						rightHandRotation.Y.keys = rightHandRotationCurveYKeyframes;
					}
					
					rightHandRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
					
					rightHandRotation.Z = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandRotationCurveZKeyframes.Length > 0)
						{
							var rightHandRotationCurveZKeyframesBuffer = reader.ReadBytes(rightHandRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandRotationCurveZKeyframesPointer = rightHandRotationCurveZKeyframes)
							{
								Marshal.Copy(rightHandRotationCurveZKeyframesBuffer, 0, (System.IntPtr)rightHandRotationCurveZKeyframesPointer, rightHandRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandRotation.Z.keys = rightHandRotationCurveZKeyframes;
					}
					else
					{
						var rightHandRotationCurveZKeyframeCount = reader.ReadUInt64();
						var rightHandRotationCurveZKeyframes     = new Keyframe[rightHandRotationCurveZKeyframeCount];

						for (ulong rightHandRotationCurveZKeyframeIndex = 0; rightHandRotationCurveZKeyframeIndex < rightHandRotationCurveZKeyframeCount; rightHandRotationCurveZKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandRotationCurveZKeyframes[rightHandRotationCurveZKeyframeIndex] = keyframe;
						}
						rightHandRotation.Z.keys = rightHandRotationCurveZKeyframes;
					}
					
					rightHandRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
					
					// Right hand rotation W is the final curve of a human animation. The next
					// entry's Id, or the facial count, follows it.
					rightHandRotation.W = new AnimationCurve();
					
					if (keyframeSize == 28)
					{
						var rightHandRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
						if (rightHandRotationCurveWKeyframes.Length > 0)
						{
							var rightHandRotationCurveWKeyframesBuffer = reader.ReadBytes(rightHandRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							fixed (void* rightHandRotationCurveWKeyframesPointer = rightHandRotationCurveWKeyframes)
							{
								Marshal.Copy(rightHandRotationCurveWKeyframesBuffer, 0, (System.IntPtr)rightHandRotationCurveWKeyframesPointer, rightHandRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
							}
						}
					
						rightHandRotation.W.keys = rightHandRotationCurveWKeyframes;
					}
					else
					{
						var rightHandRotationCurveWKeyframeCount = reader.ReadUInt64();
						var rightHandRotationCurveWKeyframes     = new Keyframe[rightHandRotationCurveWKeyframeCount];

						for (ulong rightHandRotationCurveWKeyframeIndex = 0; rightHandRotationCurveWKeyframeIndex < rightHandRotationCurveWKeyframeCount; rightHandRotationCurveWKeyframeIndex++)
						{
							var keyframe = new Keyframe
							{
								time           = reader.ReadSingle(),
								value          = reader.ReadSingle(),
								inTangent      = reader.ReadSingle(),
								outTangent     = reader.ReadSingle(),
								weightedMode   = (WeightedMode)reader.ReadInt32(),
								inWeight       = reader.ReadSingle(),
								outWeight      = reader.ReadSingle()
							};

							rightHandRotationCurveWKeyframes[rightHandRotationCurveWKeyframeIndex] = keyframe;
						}
						rightHandRotation.W.keys = rightHandRotationCurveWKeyframes;
					}
					
					rightHandRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
					rightHandRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

					rightHand.Rotation = rightHandRotation;
				}
	
				// With the right hand attached, all five poses and the muscles of this entry are
				// set.
				humanAnimation.RightHand = rightHand;
	
				// The entry is appended only when it is complete. An exception partway through
				// abandons the whole read, not just this entry.
				humanAnimations.Add(humanAnimation);
			}
	
			// Human animations are done. The facial animation count follows directly after the
			// last right hand curve.
			project.HumanAnimations = humanAnimations;
	
			// UInt64 count of facial animations. With everything empty, one facial animation takes
			// 248 bytes: Id 4, blend shape count 8, head pose 112, duration 4, muscle count 8 and
			// body pose 112.
			var facialCount = reader.ReadUInt64();
			{
				// Every later section is read inside nested scopes opened from here on. The
				// nesting only limits how long variables live and does not change the order of
				// reads.
				var facialAnimations = new List<FacialAnimation>();
				for (ulong facialCountIndex = 0; facialCountIndex < facialCount; facialCountIndex++)
				{
					// Each facial entry starts with an Int32 Id, just as a human animation does.
					var facial = new FacialAnimation
					{
						Id = reader.ReadInt32()
					};
					// Blend shape count. Each blend shape is a name string followed by one curve
					// in the shared curve encoding.
					var blendShapeCount = reader.ReadUInt64();
					// Stored as a list of name and curve pairs in stream order. Duplicate names
					// are kept as separate entries.
					var blendShapes     = new List<(string, AnimationCurve)>();
					
					// Each name is read with ReadString, which takes a 7-bit encoded length prefix
					// and then the bytes in the reader's encoding. The name comes before the
					// curve's keyframe count.
					for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; blendShapeIndex++)
					{
						(string, AnimationCurve) blendShape = (reader.ReadString(), new AnimationCurve());
						
						// The curve after the name uses the same two branches as every other
						// curve.
						if (keyframeSize == 28)
						{
							// Keyframe count of this blend shape's curve.
							var curveKeyframes = new Keyframe[reader.ReadUInt64()];
							if (curveKeyframes.Length > 0)
							{
								var curveKeyframesBuffer = reader.ReadBytes(curveKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* curveKeyframesPointer = curveKeyframes)
								{
									Marshal.Copy(curveKeyframesBuffer, 0, (System.IntPtr)curveKeyframesPointer, curveKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							// Item2 holds a reference to the curve created with the name. Setting
							// its keys here therefore updates the curve that the tuple carries,
							// even though the tuple itself is a value type.
							blendShape.Item2.keys = curveKeyframes;
						}
						else
						{
							// Fallback branch for the blend shape curve, consuming 28 bytes per
							// keyframe like the bulk branch.
							var curveKeyframeCount = reader.ReadUInt64();
							var curveKeyframes     = new Keyframe[curveKeyframeCount];

							for (ulong curveKeyframeIndex = 0; curveKeyframeIndex < curveKeyframeCount; curveKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};
								curveKeyframes[curveKeyframeIndex] = keyframe;
							}
							blendShape.Item2.keys = curveKeyframes;
						}
						
						// The wrap modes are set through the same reference before the pair is
						// added, so the stored pair sees them.
						blendShape.Item2.preWrapMode  = (WrapMode)reader.ReadInt32();
						blendShape.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

						// The tuple is copied into the list, but the copy holds the same curve
						// reference, so the keys and wrap modes travel with it.
						blendShapes.Add(blendShape);
					}
					// Blend shapes come before the head pose in each facial entry.
					facial.BlendShapes = blendShapes;
					
					// Head pose: seven curves, position X, Y, Z then rotation X, Y, Z, W, read the
					// same way as a human animation pose.
					var headTransform = new PoseAnimation();
					{
						var headTransformPosition = new PositionAnimation();
						
						// Head position X follows the last blend shape's post wrap mode. With no
						// blend shapes, it follows the 8-byte zero count.
						headTransformPosition.X = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformPositionCurveXKeyframes.Length > 0)
							{
								var headTransformPositionCurveXKeyframesBuffer = reader.ReadBytes(headTransformPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformPositionCurveXKeyframesPointer = headTransformPositionCurveXKeyframes)
								{
									Marshal.Copy(headTransformPositionCurveXKeyframesBuffer, 0, (System.IntPtr)headTransformPositionCurveXKeyframesPointer, headTransformPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformPosition.X.keys = headTransformPositionCurveXKeyframes;
						}
						else
						{
							var headTransformPositionCurveXKeyframeCount = reader.ReadUInt64();
							var headTransformPositionCurveXKeyframes = new Keyframe[headTransformPositionCurveXKeyframeCount];
							
							for (ulong headTransformPositionCurveXKeyframeIndex = 0; headTransformPositionCurveXKeyframeIndex < headTransformPositionCurveXKeyframeCount; headTransformPositionCurveXKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformPositionCurveXKeyframes[headTransformPositionCurveXKeyframeIndex] = keyframe;
							}
							
							headTransformPosition.X.keys = headTransformPositionCurveXKeyframes;
						}
						
						headTransformPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();

						// Head position Y.
						headTransformPosition.Y = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformPositionCurveYKeyframes.Length > 0)
							{
								var headTransformPositionCurveYKeyframesBuffer = reader.ReadBytes(headTransformPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformPositionCurveYKeyframesPointer = headTransformPositionCurveYKeyframes)
								{
									Marshal.Copy(headTransformPositionCurveYKeyframesBuffer, 0, (System.IntPtr)headTransformPositionCurveYKeyframesPointer, headTransformPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformPosition.Y.keys = headTransformPositionCurveYKeyframes;
						}
						else
						{
							var headTransformPositionCurveYKeyframeCount = reader.ReadUInt64();
							var headTransformPositionCurveYKeyframes = new Keyframe[headTransformPositionCurveYKeyframeCount];
							
							for (ulong headTransformPositionCurveYKeyframeIndex = 0; headTransformPositionCurveYKeyframeIndex < headTransformPositionCurveYKeyframeCount; headTransformPositionCurveYKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformPositionCurveYKeyframes[headTransformPositionCurveYKeyframeIndex] = keyframe;
							}
							
							headTransformPosition.Y.keys = headTransformPositionCurveYKeyframes;
						}
						
						headTransformPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
						
						// Head position Z, the last position curve of the head pose.
						headTransformPosition.Z = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformPositionCurveZKeyframes.Length > 0)
							{
								var headTransformPositionCurveZKeyframesBuffer = reader.ReadBytes(headTransformPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformPositionCurveZKeyframesPointer = headTransformPositionCurveZKeyframes)
								{
									Marshal.Copy(headTransformPositionCurveZKeyframesBuffer, 0, (System.IntPtr)headTransformPositionCurveZKeyframesPointer, headTransformPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformPosition.Z.keys = headTransformPositionCurveZKeyframes;
						}
						else
						{
							var headTransformPositionCurveZKeyframeCount = reader.ReadUInt64();
							var headTransformPositionCurveZKeyframes = new Keyframe[headTransformPositionCurveZKeyframeCount];
							
							for (ulong headTransformPositionCurveZKeyframeIndex = 0; headTransformPositionCurveZKeyframeIndex < headTransformPositionCurveZKeyframeCount; headTransformPositionCurveZKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformPositionCurveZKeyframes[headTransformPositionCurveZKeyframeIndex] = keyframe;
							}
							
							headTransformPosition.Z.keys = headTransformPositionCurveZKeyframes;
						}
						
						headTransformPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
						// Head position is complete; its rotation curves follow.
						headTransform.Position = headTransformPosition;
					
						// Head rotation, four curves named X, Y, Z and W.
						var headTransformRotation = new RotationAnimation();
						
						headTransformRotation.X = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformRotationCurveXKeyframes.Length > 0)
							{
								var headTransformRotationCurveXKeyframesBuffer = reader.ReadBytes(headTransformRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformRotationCurveXKeyframesPointer = headTransformRotationCurveXKeyframes)
								{
									Marshal.Copy(headTransformRotationCurveXKeyframesBuffer, 0, (System.IntPtr)headTransformRotationCurveXKeyframesPointer, headTransformRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformRotation.X.keys = headTransformRotationCurveXKeyframes;
						}
						else
						{
							var headTransformRotationCurveXKeyframeCount = reader.ReadUInt64();
							var headTransformRotationCurveXKeyframes     = new Keyframe[headTransformRotationCurveXKeyframeCount];

							for (ulong headTransformRotationCurveXKeyframeIndex = 0; headTransformRotationCurveXKeyframeIndex < headTransformRotationCurveXKeyframeCount; headTransformRotationCurveXKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformRotationCurveXKeyframes[headTransformRotationCurveXKeyframeIndex] = keyframe;
							}
							headTransformRotation.X.keys = headTransformRotationCurveXKeyframes;
						}
						
						headTransformRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

						headTransformRotation.Y = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformRotationCurveYKeyframes.Length > 0)
							{
								var headTransformRotationCurveYKeyframesBuffer = reader.ReadBytes(headTransformRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformRotationCurveYKeyframesPointer = headTransformRotationCurveYKeyframes)
								{
									Marshal.Copy(headTransformRotationCurveYKeyframesBuffer, 0, (System.IntPtr)headTransformRotationCurveYKeyframesPointer, headTransformRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformRotation.Y.keys = headTransformRotationCurveYKeyframes;
						}
						else
						{
							var headTransformRotationCurveYKeyframeCount = reader.ReadUInt64();
							var headTransformRotationCurveYKeyframes     = new Keyframe[headTransformRotationCurveYKeyframeCount];

							for (ulong headTransformRotationCurveYKeyframeIndex = 0; headTransformRotationCurveYKeyframeIndex < headTransformRotationCurveYKeyframeCount; headTransformRotationCurveYKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformRotationCurveYKeyframes[headTransformRotationCurveYKeyframeIndex] = keyframe;
							}
							headTransformRotation.Y.keys = headTransformRotationCurveYKeyframes;
						}
						
						headTransformRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
						
						headTransformRotation.Z = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformRotationCurveZKeyframes.Length > 0)
							{
								var headTransformRotationCurveZKeyframesBuffer = reader.ReadBytes(headTransformRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformRotationCurveZKeyframesPointer = headTransformRotationCurveZKeyframes)
								{
									Marshal.Copy(headTransformRotationCurveZKeyframesBuffer, 0, (System.IntPtr)headTransformRotationCurveZKeyframesPointer, headTransformRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformRotation.Z.keys = headTransformRotationCurveZKeyframes;
						}
						else
						{
							var headTransformRotationCurveZKeyframeCount = reader.ReadUInt64();
							var headTransformRotationCurveZKeyframes     = new Keyframe[headTransformRotationCurveZKeyframeCount];

							for (ulong headTransformRotationCurveZKeyframeIndex = 0; headTransformRotationCurveZKeyframeIndex < headTransformRotationCurveZKeyframeCount; headTransformRotationCurveZKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								headTransformRotationCurveZKeyframes[headTransformRotationCurveZKeyframeIndex] = keyframe;
							}
							headTransformRotation.Z.keys = headTransformRotationCurveZKeyframes;
						}
						
						headTransformRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
						
						// Head rotation W, the last curve of the head pose.
						headTransformRotation.W = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var headTransformRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
							if (headTransformRotationCurveWKeyframes.Length > 0)
							{
								var headTransformRotationCurveWKeyframesBuffer = reader.ReadBytes(headTransformRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* headTransformRotationCurveWKeyframesPointer = headTransformRotationCurveWKeyframes)
								{
									Marshal.Copy(headTransformRotationCurveWKeyframesBuffer, 0, (System.IntPtr)headTransformRotationCurveWKeyframesPointer, headTransformRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
						
							headTransformRotation.W.keys = headTransformRotationCurveWKeyframes;
						}
						else
						{
							var headTransformRotationCurveWKeyframeCount = reader.ReadUInt64();
							var headTransformRotationCurveWKeyframes     = new Keyframe[headTransformRotationCurveWKeyframeCount];

							for (ulong headTransformRotationCurveWKeyframeIndex = 0; headTransformRotationCurveWKeyframeIndex < headTransformRotationCurveWKeyframeCount; headTransformRotationCurveWKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};
								headTransformRotationCurveWKeyframes[headTransformRotationCurveWKeyframeIndex] = keyframe;
							}
							headTransformRotation.W.keys     = headTransformRotationCurveWKeyframes;
						}
						
						headTransformRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
						headTransformRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
						headTransform.Rotation = headTransformRotation;
					}
	
					// The head pose is attached before the duration is read.
					facial.HeadTransform = headTransform;
					
					// Duration is a single float placed between the head pose and the muscle
					// curves. In lip sync entries, by contrast, the duration is the last field.
					facial.Duration = reader.ReadSingle();
					
					// Facial muscle curves are encoded exactly like human animation muscles: a
					// UInt64 count, then one full curve each.
					var muscleCount = reader.ReadUInt64();
					// Sized from the count; its slots are null until each one is filled.
					var muscles     = new AnimationCurve[muscleCount];
	
					for (ulong muscleIndex = 0; muscleIndex < muscleCount; muscleIndex++)
					{
						// A fresh curve is made for each slot before its keys are read.
						muscles[muscleIndex] = new AnimationCurve();
						
						// Same branch choice as every other curve, fixed once by keyframeSize.
						if (keyframeSize == 28)
						{
							var muscleKeyframes = new Keyframe[reader.ReadUInt64()];
							if (muscleKeyframes.Length > 0)
							{
								var muscleKeyframesBuffer = reader.ReadBytes(muscleKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* muscleKeyframesPointer = muscleKeyframes)
								{
									Marshal.Copy(muscleKeyframesBuffer, 0, (System.IntPtr)muscleKeyframesPointer, muscleKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							muscles[muscleIndex].keys     = muscleKeyframes;
						}
						else
						{
							var keyframeCount = reader.ReadUInt64();
							var keyframes     = new Keyframe[keyframeCount];
				
							for (ulong keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								keyframes[keyframeIndex] = keyframe;
							}
							
							muscles[muscleIndex].keys     = keyframes;
						}
						
						// Pre then post wrap mode, both Int32 and cast without a range check.
						muscles[muscleIndex].preWrapMode  = (WrapMode)reader.ReadInt32();
						muscles[muscleIndex].postWrapMode = (WrapMode)reader.ReadInt32();
					}
	
					// Facial muscles are stored before the body pose that ends each facial entry.
					facial.Muscles = muscles;
	
					// Body pose of the facial entry: the same seven curves as a human body pose.
					// It is the last part of each facial animation.
					var body = new PoseAnimation();
					{
						var bodyPosition = new PositionAnimation();
						
						// Body position X follows the last facial muscle curve.
						bodyPosition.X = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyPositionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyPositionCurveXKeyframes.Length > 0)
							{
								var bodyPositionCurveXKeyframesBuffer = reader.ReadBytes(bodyPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyPositionCurveXKeyframesPointer = bodyPositionCurveXKeyframes)
								{
									Marshal.Copy(bodyPositionCurveXKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveXKeyframesPointer, bodyPositionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyPosition.X.keys = bodyPositionCurveXKeyframes;
						}
						else
						{
							var bodyPositionCurveXKeyframeCount = reader.ReadUInt64();
							var bodyPositionCurveXKeyframes = new Keyframe[bodyPositionCurveXKeyframeCount];
							
							for (ulong bodyPositionCurveXKeyframeIndex = 0; bodyPositionCurveXKeyframeIndex < bodyPositionCurveXKeyframeCount; bodyPositionCurveXKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyPositionCurveXKeyframes[bodyPositionCurveXKeyframeIndex] = keyframe;
							}
							bodyPosition.X.keys = bodyPositionCurveXKeyframes;
						}
						
						bodyPosition.X.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
						
						// Body position Y.
						bodyPosition.Y = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyPositionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyPositionCurveYKeyframes.Length > 0)
							{
								var bodyPositionCurveYKeyframesBuffer = reader.ReadBytes(bodyPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyPositionCurveYKeyframesPointer = bodyPositionCurveYKeyframes)
								{
									Marshal.Copy(bodyPositionCurveYKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveYKeyframesPointer, bodyPositionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyPosition.Y.keys = bodyPositionCurveYKeyframes;
						}
						else
						{
							var bodyPositionCurveYKeyframeCount = reader.ReadUInt64();
							var bodyPositionCurveYKeyframes = new Keyframe[bodyPositionCurveYKeyframeCount];
							
							for (ulong bodyPositionCurveYKeyframeIndex = 0; bodyPositionCurveYKeyframeIndex < bodyPositionCurveYKeyframeCount; bodyPositionCurveYKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyPositionCurveYKeyframes[bodyPositionCurveYKeyframeIndex] = keyframe;
							}
							bodyPosition.Y.keys = bodyPositionCurveYKeyframes;
						}
						
						bodyPosition.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
						
						// Body position Z, the last position curve.
						bodyPosition.Z = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyPositionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyPositionCurveZKeyframes.Length > 0)
							{
								var bodyPositionCurveZKeyframesBuffer = reader.ReadBytes(bodyPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyPositionCurveZKeyframesPointer = bodyPositionCurveZKeyframes)
								{
									Marshal.Copy(bodyPositionCurveZKeyframesBuffer, 0, (System.IntPtr)bodyPositionCurveZKeyframesPointer, bodyPositionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyPosition.Z.keys = bodyPositionCurveZKeyframes;
						}
						else
						{
							var bodyPositionCurveZKeyframeCount = reader.ReadUInt64();
							var bodyPositionCurveZKeyframes = new Keyframe[bodyPositionCurveZKeyframeCount];
							
							for (ulong bodyPositionCurveZKeyframeIndex = 0; bodyPositionCurveZKeyframeIndex < bodyPositionCurveZKeyframeCount; bodyPositionCurveZKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyPositionCurveZKeyframes[bodyPositionCurveZKeyframeIndex] = keyframe;
							}
							bodyPosition.Z.keys = bodyPositionCurveZKeyframes;
						}
						
						bodyPosition.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
	
						// The facial body's position part is complete.
						body.Position = bodyPosition;
						
						// Facial body rotation, read as four curves X, Y, Z and W.
						var bodyRotation = new RotationAnimation();
						
						bodyRotation.X = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyRotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyRotationCurveXKeyframes.Length > 0)
							{
								var bodyRotationCurveXKeyframesBuffer = reader.ReadBytes(bodyRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyRotationCurveXKeyframesPointer = bodyRotationCurveXKeyframes)
								{
									Marshal.Copy(bodyRotationCurveXKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveXKeyframesPointer, bodyRotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyRotation.X.keys = bodyRotationCurveXKeyframes;
						}
						else
						{
							var bodyRotationCurveXKeyframeCount = reader.ReadUInt64();
							var bodyRotationCurveXKeyframes     = new Keyframe[bodyRotationCurveXKeyframeCount];
    
							for (ulong bodyRotationCurveXKeyframeIndex = 0; bodyRotationCurveXKeyframeIndex < bodyRotationCurveXKeyframeCount; bodyRotationCurveXKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyRotationCurveXKeyframes[bodyRotationCurveXKeyframeIndex] = keyframe;
							}
							bodyRotation.X.keys = bodyRotationCurveXKeyframes;
						}
						
						bodyRotation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
						
						bodyRotation.Y = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyRotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyRotationCurveYKeyframes.Length > 0)
							{
								var bodyRotationCurveYKeyframesBuffer = reader.ReadBytes(bodyRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyRotationCurveYKeyframesPointer = bodyRotationCurveYKeyframes)
								{
									Marshal.Copy(bodyRotationCurveYKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveYKeyframesPointer, bodyRotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyRotation.Y.keys = bodyRotationCurveYKeyframes;
						}
						else
						{
							var bodyRotationCurveYKeyframeCount = reader.ReadUInt64();
							var bodyRotationCurveYKeyframes     = new Keyframe[bodyRotationCurveYKeyframeCount];
    
							for (ulong bodyRotationCurveYKeyframeIndex = 0; bodyRotationCurveYKeyframeIndex < bodyRotationCurveYKeyframeCount; bodyRotationCurveYKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyRotationCurveYKeyframes[bodyRotationCurveYKeyframeIndex] = keyframe;
							}
							bodyRotation.Y.keys = bodyRotationCurveYKeyframes;
						}
						
						bodyRotation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
						
						bodyRotation.Z = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyRotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyRotationCurveZKeyframes.Length > 0)
							{
								var bodyRotationCurveZKeyframesBuffer = reader.ReadBytes(bodyRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyRotationCurveZKeyframesPointer = bodyRotationCurveZKeyframes)
								{
									Marshal.Copy(bodyRotationCurveZKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveZKeyframesPointer, bodyRotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyRotation.Z.keys = bodyRotationCurveZKeyframes;
						}
						else
						{
							var bodyRotationCurveZKeyframeCount = reader.ReadUInt64();
							var bodyRotationCurveZKeyframes     = new Keyframe[bodyRotationCurveZKeyframeCount];
    
							for (ulong bodyRotationCurveZKeyframeIndex = 0; bodyRotationCurveZKeyframeIndex < bodyRotationCurveZKeyframeCount; bodyRotationCurveZKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyRotationCurveZKeyframes[bodyRotationCurveZKeyframeIndex] = keyframe;
							}
							bodyRotation.Z.keys = bodyRotationCurveZKeyframes;
						}
						
						bodyRotation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
						
						// Body rotation W. After its wrap modes comes either the next facial
						// entry's Id or the lip sync count.
						bodyRotation.W = new AnimationCurve();
						
						if (keyframeSize == 28)
						{
							var bodyRotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
							if (bodyRotationCurveWKeyframes.Length > 0)
							{
								var bodyRotationCurveWKeyframesBuffer = reader.ReadBytes(bodyRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								fixed (void* bodyRotationCurveWKeyframesPointer = bodyRotationCurveWKeyframes)
								{
									Marshal.Copy(bodyRotationCurveWKeyframesBuffer, 0, (System.IntPtr)bodyRotationCurveWKeyframesPointer, bodyRotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
								}
							}
							
							bodyRotation.W.keys = bodyRotationCurveWKeyframes;
						}
						else
						{
							var bodyRotationCurveWKeyframeCount = reader.ReadUInt64();
							var bodyRotationCurveWKeyframes     = new Keyframe[bodyRotationCurveWKeyframeCount];
    
							for (ulong bodyRotationCurveWKeyframeIndex = 0; bodyRotationCurveWKeyframeIndex < bodyRotationCurveWKeyframeCount; bodyRotationCurveWKeyframeIndex++)
							{
								var keyframe = new Keyframe
								{
									time           = reader.ReadSingle(),
									value          = reader.ReadSingle(),
									inTangent      = reader.ReadSingle(),
									outTangent     = reader.ReadSingle(),
									weightedMode   = (WeightedMode)reader.ReadInt32(),
									inWeight       = reader.ReadSingle(),
									outWeight      = reader.ReadSingle()
								};

								bodyRotationCurveWKeyframes[bodyRotationCurveWKeyframeIndex] = keyframe;
							}
							bodyRotation.W.keys = bodyRotationCurveWKeyframes;
						}
						
						bodyRotation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
						bodyRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
    
						body.Rotation = bodyRotation;
					}
	
					// Body is the final field set on a facial animation.
					facial.Body = body;
	
					// The entry is appended only after its body pose is complete.
					facialAnimations.Add(facial);
				}
				// Facial animations are done; the lip sync count follows.
				project.FacialAnimations = facialAnimations;
	
				// UInt64 lip sync count. It is read inside the facial scope, but that scope only
				// affects variable lifetimes, not the stream position.
				var lipSynCount = reader.ReadUInt64();
				{
					// Built up in stream order and assigned to the project after the loop.
					var lipSyncAnimations = new List<LipSyncAnimation>();
					for (ulong lipSyncCountIndex = 0; lipSyncCountIndex < lipSynCount; lipSyncCountIndex++)
					{
						// Each lip sync entry starts with its Int32 Id.
						var lipSync = new LipSyncAnimation { Id = reader.ReadInt32() };
	
						// Blend shapes use the same name-plus-curve layout as facial blend shapes.
						// Example: a four-letter ASCII name under the reader's default UTF-8
						// encoding and 2 keyframes take 5 + 8 + 56 + 8 = 77 bytes.
						var blendShapeCount = reader.ReadUInt64();
						var blendShapes     = new List<(string, AnimationCurve)>();
						// One pass per blend shape, reading the name first and then its curve.
						for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; blendShapeIndex++)
						{
							(string, AnimationCurve) blendShape = (reader.ReadString(), new AnimationCurve());

							// The curve after the name uses the shared keyframe encoding and the
							// same branch choice.
							if (keyframeSize == 28)
							{
								var curveKeyframes = new Keyframe[reader.ReadUInt64()];
								if (curveKeyframes.Length > 0)
								{
									var curveKeyframesBuffer = reader.ReadBytes(curveKeyframes.Length * Unsafe.SizeOf<Keyframe>());
									fixed (void* curveKeyframesPointer = curveKeyframes)
									{
										Marshal.Copy(curveKeyframesBuffer, 0, (System.IntPtr)curveKeyframesPointer, curveKeyframes.Length * Unsafe.SizeOf<Keyframe>());
									}
								}
						
								// Keys are set through the curve reference held in the tuple.
								blendShape.Item2.keys = curveKeyframes;
							}
							else
							{
								var curveKeyframeCount = reader.ReadUInt64();
								var curveKeyframes     = new Keyframe[curveKeyframeCount];

								for (ulong curveKeyframeIndex = 0; curveKeyframeIndex < curveKeyframeCount; curveKeyframeIndex++)
								{
									var keyframe = new Keyframe
									{
										time           = reader.ReadSingle(),
										value          = reader.ReadSingle(),
										inTangent      = reader.ReadSingle(),
										outTangent     = reader.ReadSingle(),
										weightedMode   = (WeightedMode)reader.ReadInt32(),
										inWeight       = reader.ReadSingle(),
										outWeight      = reader.ReadSingle()
									};

									curveKeyframes[curveKeyframeIndex] = keyframe;
								}
								blendShape.Item2.keys = curveKeyframes;
							}
							
							// The wrap modes close this blend shape's curve.
							blendShape.Item2.preWrapMode  = (WrapMode)reader.ReadInt32();
							blendShape.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

							// The tuple copy keeps the curve reference, so the curve's state is
							// preserved.
							blendShapes.Add(blendShape);
						}
	
						// Blend shapes are attached before the duration is read.
						lipSync.BlendShapes  = blendShapes;
						// Duration is the final field of a lip sync entry, so the next Id, or the
						// audio clip count, follows right after this float.
						lipSync.Duration     = reader.ReadSingle();
						// Appended only when complete.
						lipSyncAnimations.Add(lipSync);
					}

					// Lip sync is done; audio clips follow.
					project.LipSyncAnimations = lipSyncAnimations;

					// Audio clip count. Each clip is an Id, a name, the channel count, the
					// frequency, a sample count and the raw float samples.
					var audioClipCount = reader.ReadUInt64();
					{
						// Built up in stream order and assigned to the project after the loop.
						var audioClipAnimations = new List<AudioClipAnimation>();
						for (ulong audioClipCountIndex = 0; audioClipCountIndex < audioClipCount; audioClipCountIndex++)
						{
							// Id comes first, before the clip's own fields.
							var audioClipAnimation = new AudioClipAnimation { Id = reader.ReadInt32() };
	
							// The name is passed to AudioClip.Create as the name of the clip.
							var name        = reader.ReadString();
							// channels is used as a divisor in AudioClip.Create's length argument,
							// so a stored value of zero throws DivideByZeroException.
							var channels    = reader.ReadInt32();
							// Frequency in samples per second, passed unchanged to
							// AudioClip.Create.
							var frequency   = reader.ReadInt32();
							// The total float count across all channels, not a per-channel count.
							var sampleCount = reader.ReadUInt64();
							// The float array is sized from the count before any sample bytes are
							// read.
							var sampleData  = new float[sampleCount];
							// Samples are four-byte floats stored back to back. BlockCopy copies
							// raw bytes into the float array, so the byte count is sampleCount
							// times 4; for example, 96000 samples read 384000 bytes.
							Buffer.BlockCopy(reader.ReadBytes((int)(sampleCount * 4)), 0, sampleData, 0, (int)(sampleCount * 4));
							// lengthSamples is per channel: 96000 floats with 2 channels give
							// 48000 frames, which is one second at 48000 Hz. The final false
							// creates a clip that is not streamed.
							audioClipAnimation.AudioClip = AudioClip.Create(name, sampleData.Length / channels, channels, frequency, false);
							// SetData at offset 0 fills the clip with interleaved samples, so the
							// stored samples must alternate channel by channel to match channels.
							audioClipAnimation.AudioClip.SetData(sampleData, 0);
	
							// Appended after its data is set.
							audioClipAnimations.Add(audioClipAnimation);
						}

						// Audio clips are done; transform animations follow.
						project.AudioClipAnimations = audioClipAnimations;

						// Transform animation count. Each entry is an Int32 Id and one seven-curve
						// pose, which takes 116 bytes when every curve is empty.
						var transformCount = reader.ReadUInt64();
						{
							// Built up in stream order and assigned to the project after the loop.
							var transformAnimations = new List<TransformAnimation>();
							for (ulong transformCountIndex = 0; transformCountIndex < transformCount; transformCountIndex++)
							{
								// Each entry starts with its Int32 Id.
								var transform = new TransformAnimation { Id = reader.ReadInt32() };

								// The pose layout matches the human poses: position X, Y, Z then
								// rotation X, Y, Z, W.
								var poseAnimation = new PoseAnimation();
								{
									var positionAnimation = new PositionAnimation();
									
									// Position X follows the entry's Id.
									positionAnimation.X = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveXKeyframes.Length > 0)
										{
											var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
											{
												Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									else
									{
										var positionCurveXKeyframeCount = reader.ReadUInt64();
										var positionCurveXKeyframes = new Keyframe[positionCurveXKeyframeCount];
										for (ulong positionCurveXKeyframeIndex = 0; positionCurveXKeyframeIndex < positionCurveXKeyframeCount; positionCurveXKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveXKeyframes[positionCurveXKeyframeIndex] = keyframe;
										}
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									
									positionAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Position Y.
									positionAnimation.Y = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveYKeyframes.Length > 0)
										{
											var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
											{
												Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									else
									{
										var positionCurveYKeyframeCount = reader.ReadUInt64();
										var positionCurveYKeyframes     = new Keyframe[positionCurveYKeyframeCount];
										
										for (ulong positionCurveYKeyframeIndex = 0; positionCurveYKeyframeIndex < positionCurveYKeyframeCount; positionCurveYKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveYKeyframes[positionCurveYKeyframeIndex] = keyframe;
										}
										
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									
									positionAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Position Z, the last position curve.
									positionAnimation.Z = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveZKeyframes.Length > 0)
										{
											var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
											{
												Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									else
									{
										var positionCurveZKeyframeCount = reader.ReadUInt64();
										var positionCurveZKeyframes     = new Keyframe[positionCurveZKeyframeCount];
										
										for (ulong positionCurveZKeyframeIndex = 0; positionCurveZKeyframeIndex < positionCurveZKeyframeCount; positionCurveZKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveZKeyframes[positionCurveZKeyframeIndex] = keyframe;
										}
										
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									
									positionAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();
	
									// The position part of the transform pose is complete.
									poseAnimation.Position = positionAnimation;
									
									// Rotation: four curves, X, Y, Z and W.
									var rotationAnimation = new RotationAnimation();
									
									rotationAnimation.X = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var rotationCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
										if (rotationCurveXKeyframes.Length > 0)
										{
											var rotationCurveXKeyframesBuffer = reader.ReadBytes(rotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* rotationCurveXKeyframesPointer = rotationCurveXKeyframes)
											{
												Marshal.Copy(rotationCurveXKeyframesBuffer, 0, (System.IntPtr)rotationCurveXKeyframesPointer, rotationCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										rotationAnimation.X.keys = rotationCurveXKeyframes;
									}
									else
									{
										var rotationCurveXKeyframeCount = reader.ReadUInt64();
										var rotationCurveXKeyframes     = new Keyframe[rotationCurveXKeyframeCount];
										for (ulong rotationCurveXKeyframeIndex = 0; rotationCurveXKeyframeIndex < rotationCurveXKeyframeCount; rotationCurveXKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											rotationCurveXKeyframes[rotationCurveXKeyframeIndex] = keyframe;
										}
										
										rotationAnimation.X.keys = rotationCurveXKeyframes;
									}
									
									rotationAnimation.X.preWrapMode  = (WrapMode)reader.ReadInt32();
									rotationAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();
									
									rotationAnimation.Y = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var rotationCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
										if (rotationCurveYKeyframes.Length > 0)
										{
											var rotationCurveYKeyframesBuffer = reader.ReadBytes(rotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* rotationCurveYKeyframesPointer = rotationCurveYKeyframes)
											{
												Marshal.Copy(rotationCurveYKeyframesBuffer, 0, (System.IntPtr)rotationCurveYKeyframesPointer, rotationCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										rotationAnimation.Y.keys = rotationCurveYKeyframes;
									}
									else
									{
										var rotationCurveYKeyframeCount = reader.ReadUInt64();
										var rotationCurveYKeyframes     = new Keyframe[rotationCurveYKeyframeCount];
										for (ulong rotationCurveYKeyframeIndex = 0; rotationCurveYKeyframeIndex < rotationCurveYKeyframeCount; rotationCurveYKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											rotationCurveYKeyframes[rotationCurveYKeyframeIndex] = keyframe;
										}
										
										rotationAnimation.Y.keys = rotationCurveYKeyframes;
									}
									
									rotationAnimation.Y.preWrapMode  = (WrapMode)reader.ReadInt32();
									rotationAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
									
									rotationAnimation.Z = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var rotationCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
										if (rotationCurveZKeyframes.Length > 0)
										{
											var rotationCurveZKeyframesBuffer = reader.ReadBytes(rotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* rotationCurveZKeyframesPointer = rotationCurveZKeyframes)
											{
												Marshal.Copy(rotationCurveZKeyframesBuffer, 0, (System.IntPtr)rotationCurveZKeyframesPointer, rotationCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										rotationAnimation.Z.keys = rotationCurveZKeyframes;
									}
									else
									{
										var rotationCurveZKeyframeCount = reader.ReadUInt64();
										var rotationCurveZKeyframes     = new Keyframe[rotationCurveZKeyframeCount];
										
										for (ulong rotationCurveZKeyframeIndex = 0; rotationCurveZKeyframeIndex < rotationCurveZKeyframeCount; rotationCurveZKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											rotationCurveZKeyframes[rotationCurveZKeyframeIndex] = keyframe;
										}
										
										rotationAnimation.Z.keys = rotationCurveZKeyframes;
									}
									
									rotationAnimation.Z.preWrapMode  = (WrapMode)reader.ReadInt32();
									rotationAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
									
									// Rotation W is the last curve of a transform entry.
									rotationAnimation.W = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var rotationCurveWKeyframes = new Keyframe[reader.ReadUInt64()];
										if (rotationCurveWKeyframes.Length > 0)
										{
											var rotationCurveWKeyframesBuffer = reader.ReadBytes(rotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* rotationCurveWKeyframesPointer = rotationCurveWKeyframes)
											{
												Marshal.Copy(rotationCurveWKeyframesBuffer, 0, (System.IntPtr)rotationCurveWKeyframesPointer, rotationCurveWKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										rotationAnimation.W.keys = rotationCurveWKeyframes;
									}
									else
									{
										var rotationCurveWKeyframeCount = reader.ReadUInt64();
										var rotationCurveWKeyframes     = new Keyframe[rotationCurveWKeyframeCount];
										for (ulong rotationCurveWKeyframeIndex = 0; rotationCurveWKeyframeIndex < rotationCurveWKeyframeCount; rotationCurveWKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											rotationCurveWKeyframes[rotationCurveWKeyframeIndex] = keyframe;
										}
										
										rotationAnimation.W.keys = rotationCurveWKeyframes;
									}
									
									rotationAnimation.W.preWrapMode  = (WrapMode)reader.ReadInt32();
									rotationAnimation.W.postWrapMode = (WrapMode)reader.ReadInt32();
	
									poseAnimation.Rotation = rotationAnimation;
								}
	
								// The pose is the only payload of a transform entry besides its
								// Id.
								transform.PoseAnimation = poseAnimation;
	
								// Appended once its seven curves are read.
								transformAnimations.Add(transform);
							}

							// Transform animations are done; triangulated poses follow.
							project.TransformAnimations = transformAnimations;

							// Triangulated pose count. Each entry is an Id and three arrays of
							// position animations, each array led by its own UInt64 count. An
							// entry with three empty arrays takes 28 bytes.
							var triangulatedPoseCount = reader.ReadUInt64();
							// Built up in stream order and assigned to the project after the loop.
							var triangulatedPoseAnimations = new List<TriangulatedPoseAnimation>();
							for (ulong triangulatedPoseAnimationIndex = 0; triangulatedPoseAnimationIndex < triangulatedPoseCount; triangulatedPoseAnimationIndex++)
							{
								// Each entry starts with its Int32 Id.
								var triangulatedAnimation = new TriangulatedPoseAnimation { Id = reader.ReadInt32() };

								// Element count for BodyAnimation. Each element is three position
								// curves, which take 48 bytes when all three are empty.
								var jumpPositionAnimationCount = reader.ReadUInt64();
								// The array is sized from the count and indexed with the ulong
								// loop counter.
								var jumpPositionAnimation = new PositionAnimation[jumpPositionAnimationCount];
								for (ulong jumpPositionAnimationIndex = 0; jumpPositionAnimationIndex < jumpPositionAnimationCount; jumpPositionAnimationIndex++)
								{
									// Each element is a fresh PositionAnimation with X, Y and Z
									// curves only.
									var positionAnimation = new PositionAnimation();
									
									// X curve of this element.
									positionAnimation.X = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveXKeyframes.Length > 0)
										{
											var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
											{
												Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									else
									{
										var positionCurveXKeyframeCount = reader.ReadUInt64();
										var positionCurveXKeyframes = new Keyframe[positionCurveXKeyframeCount];
										for (ulong positionCurveXKeyframeIndex = 0; positionCurveXKeyframeIndex < positionCurveXKeyframeCount; positionCurveXKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveXKeyframes[positionCurveXKeyframeIndex] = keyframe;
										}
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									
									positionAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Y curve of this element.
									positionAnimation.Y = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveYKeyframes.Length > 0)
										{
											var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
											{
												Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									else
									{
										var positionCurveYKeyframeCount = reader.ReadUInt64();
										var positionCurveYKeyframes     = new Keyframe[positionCurveYKeyframeCount];
        
										for (ulong positionCurveYKeyframeIndex = 0; positionCurveYKeyframeIndex < positionCurveYKeyframeCount; positionCurveYKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveYKeyframes[positionCurveYKeyframeIndex] = keyframe;
										}
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									
									positionAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Z curve, which closes the element.
									positionAnimation.Z = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveZKeyframes.Length > 0)
										{
											var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
											{
												Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									else
									{
										var positionCurveZKeyframeCount = reader.ReadUInt64();
										var positionCurveZKeyframes     = new Keyframe[positionCurveZKeyframeCount];
										for (ulong positionCurveZKeyframeIndex = 0; positionCurveZKeyframeIndex < positionCurveZKeyframeCount; positionCurveZKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveZKeyframes[positionCurveZKeyframeIndex] = keyframe;
										}
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									
									positionAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();

									// Stored at the loop index, so stream order becomes array
									// order.
									jumpPositionAnimation[jumpPositionAnimationIndex] = positionAnimation;
								}
								// The body array is set before the next count is read.
								triangulatedAnimation.BodyAnimation = jumpPositionAnimation;

								// Handle left hand animations
								var fingerNodeCount     = reader.ReadUInt64();
								// Sized by the count just read. Each element becomes one entry of
								// LeftHandAnimation.
								var fingerNodeKeyframes = new PositionAnimation[fingerNodeCount];
								// Same three-curve element layout as the body array.
								for (ulong fingerKeyframeIndex = 0; fingerKeyframeIndex < fingerNodeCount; fingerKeyframeIndex++)
								{
									// Fresh position animation per element.
									var positionAnimation = new PositionAnimation();
									
									// X curve of this element.
									positionAnimation.X = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveXKeyframes.Length > 0)
										{
											var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
											{
												Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									else
									{
										var positionCurveXKeyframeCount = reader.ReadUInt64();
										var positionCurveXKeyframes     = new Keyframe[positionCurveXKeyframeCount];
        
										for (ulong positionCurveXKeyframeIndex = 0; positionCurveXKeyframeIndex < positionCurveXKeyframeCount; positionCurveXKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveXKeyframes[positionCurveXKeyframeIndex] = keyframe;
										}
										
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									
									positionAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Y curve.
									positionAnimation.Y = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveYKeyframes.Length > 0)
										{
											var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
											{
												Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									else
									{
										var positionCurveYKeyframeCount = reader.ReadUInt64();
										var positionCurveYKeyframes     = new Keyframe[positionCurveYKeyframeCount];
        
										for (ulong positionCurveYKeyframeIndex = 0; positionCurveYKeyframeIndex < positionCurveYKeyframeCount; positionCurveYKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveYKeyframes[positionCurveYKeyframeIndex] = keyframe;
										}
										
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									
									positionAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Z curve.
									positionAnimation.Z = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveZKeyframes.Length > 0)
										{
											var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
											{
												Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									else
									{
										var positionCurveZKeyframeCount = reader.ReadUInt64();
										var positionCurveZKeyframes     = new Keyframe[positionCurveZKeyframeCount];
        
										for (ulong positionCurveZKeyframeIndex = 0; positionCurveZKeyframeIndex < positionCurveZKeyframeCount; positionCurveZKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveZKeyframes[positionCurveZKeyframeIndex] = keyframe;
										}
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									
									positionAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();

									// Stored at the loop index.
									fingerNodeKeyframes[fingerKeyframeIndex] = positionAnimation;
								}
								// The left array is set before the right array's count is read.
								triangulatedAnimation.LeftHandAnimation = fingerNodeKeyframes;

								// Handle right hand animations
								var rightFingerNodeCount     = reader.ReadUInt64();
								// Right array: the same three-curve elements as the left array,
								// with its own UInt64 count.
								var rightFingerNodeKeyframes = new PositionAnimation[rightFingerNodeCount];
								for (ulong rightFingerKeyframeIndex = 0; rightFingerKeyframeIndex < rightFingerNodeCount; rightFingerKeyframeIndex++)
								{
									// Fresh position animation per element.
									var positionAnimation = new PositionAnimation();
									
									// X curve of this element.
									positionAnimation.X = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveXKeyframes.Length > 0)
										{
											var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
											{
												Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									else
									{
										var positionCurveXKeyframeCount = reader.ReadUInt64();
										var positionCurveXKeyframes     = new Keyframe[positionCurveXKeyframeCount];
        
										for (ulong positionCurveXKeyframeIndex = 0; positionCurveXKeyframeIndex < positionCurveXKeyframeCount; positionCurveXKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveXKeyframes[positionCurveXKeyframeIndex] = keyframe;
										}
										
										positionAnimation.X.keys = positionCurveXKeyframes;
									}
									
									positionAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Y curve.
									positionAnimation.Y = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveYKeyframes.Length > 0)
										{
											var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
											{
												Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									else
									{
										var positionCurveYKeyframeCount = reader.ReadUInt64();
										var positionCurveYKeyframes     = new Keyframe[positionCurveYKeyframeCount];
        
										for (ulong positionCurveYKeyframeIndex = 0; positionCurveYKeyframeIndex < positionCurveYKeyframeCount; positionCurveYKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveYKeyframes[positionCurveYKeyframeIndex] = keyframe;
										}
										positionAnimation.Y.keys = positionCurveYKeyframes;
									}
									
									positionAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
									
									// Z curve, the last of the element.
									positionAnimation.Z = new AnimationCurve();
									
									if (keyframeSize == 28)
									{
										var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
										if (positionCurveZKeyframes.Length > 0)
										{
											var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
											{
												Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
											}
										}
							
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									else
									{
										var positionCurveZKeyframeCount = reader.ReadUInt64();
										var positionCurveZKeyframes     = new Keyframe[positionCurveZKeyframeCount];
        
										for (ulong positionCurveZKeyframeIndex = 0; positionCurveZKeyframeIndex < positionCurveZKeyframeCount; positionCurveZKeyframeIndex++)
										{
											var keyframe = new Keyframe
											{
												time           = reader.ReadSingle(),
												value          = reader.ReadSingle(),
												inTangent      = reader.ReadSingle(),
												outTangent     = reader.ReadSingle(),
												weightedMode   = (WeightedMode)reader.ReadInt32(),
												inWeight       = reader.ReadSingle(),
												outWeight      = reader.ReadSingle()
											};

											positionCurveZKeyframes[positionCurveZKeyframeIndex] = keyframe;
										}
										positionAnimation.Z.keys = positionCurveZKeyframes;
									}
									
									positionAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
									positionAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();

									rightFingerNodeKeyframes[rightFingerKeyframeIndex] = positionAnimation;
								}
								// The right array is the last field of a triangulated entry.
								triangulatedAnimation.RightHandAnimation = rightFingerNodeKeyframes;

								// Appended once all three arrays are read.
								triangulatedPoseAnimations.Add(triangulatedAnimation);
							}

							// Triangulated poses are done; videos follow.
							project.TriangulatedPoseAnimations = triangulatedPoseAnimations;

							// Video count. Each video has fixed fields, an optional intrinsics
							// preset, an always-present extrinsics matrix, optional mocap data and
							// three closing fields.
							var videoCount          = reader.ReadUInt64();
							// Built up in stream order and assigned to the project after the loop.
							var videoAnimations     = new List<VideoAnimation>();
							for (ulong videoCountIndex = 0; videoCountIndex < videoCount; videoCountIndex++)
							{
								// Properties are set one by one in stream order, so the order of
								// these statements is the order of the format.
								var videoAnimation = new VideoAnimation();
								// Id comes first, then the path string.
								videoAnimation.Id               = reader.ReadInt32();
								videoAnimation.Path             = reader.ReadString();
								// Duration, then Width and Height as Int32.
								videoAnimation.Duration         = reader.ReadSingle();
								videoAnimation.Width            = reader.ReadInt32();
								videoAnimation.Height           = reader.ReadInt32();
								// FrameRate and SyncOffset are floats.
								videoAnimation.FrameRate        = reader.ReadSingle();
								videoAnimation.SyncOffset       = reader.ReadSingle();
								// Muted is a single byte, where any nonzero value reads as true.
								videoAnimation.Muted            = reader.ReadBoolean();
								// ResolutionIndex is the last fixed field before the intrinsics
								// flag.
								videoAnimation.ResolutionIndex  = reader.ReadInt32();
								// Presence flag byte. When it is true, a full intrinsics preset
								// follows; when false, nothing is read for it.
								if (reader.ReadBoolean())
								{
									// The preset is built field by field and attached only when
									// complete.
									var preset = new IntrinsicsCalibrationPreset();
									// Intrinsics are twelve floats named M00 to M23, read row by
									// row: M00 to M03, then M10 to M13, then M20 to M23. That is
									// 48 bytes.
									var intrinsicsMatrix = new IntrinsicsMatrix();
									intrinsicsMatrix.M00 = reader.ReadSingle();
									intrinsicsMatrix.M01 = reader.ReadSingle();
									intrinsicsMatrix.M02 = reader.ReadSingle();
									intrinsicsMatrix.M03 = reader.ReadSingle();
									intrinsicsMatrix.M10 = reader.ReadSingle();
									intrinsicsMatrix.M11 = reader.ReadSingle();
									intrinsicsMatrix.M12 = reader.ReadSingle();
									intrinsicsMatrix.M13 = reader.ReadSingle();
									intrinsicsMatrix.M20 = reader.ReadSingle();
									intrinsicsMatrix.M21 = reader.ReadSingle();
									intrinsicsMatrix.M22 = reader.ReadSingle();
									intrinsicsMatrix.M23 = reader.ReadSingle();
									// The matrix is attached before the distortion coefficients
									// are read.
									preset.IntrinsicsMatrix = intrinsicsMatrix;
									
									// Five floats in stream order K1, K2, P1, P2, K3. K3 comes
									// after the P values, not next to K2.
									var distortionCoefficients = new DistortionCoefficients();
									distortionCoefficients.K1 = reader.ReadSingle();
									distortionCoefficients.K2 = reader.ReadSingle();
									distortionCoefficients.P1 = reader.ReadSingle();
									distortionCoefficients.P2 = reader.ReadSingle();
									distortionCoefficients.K3 = reader.ReadSingle();
									// 20 bytes of coefficients in all.
									preset.DistortionCoefficients = distortionCoefficients;

									// Preset width and height, then the name and a flag.
									preset.Width = reader.ReadInt32();
									preset.Height = reader.ReadInt32();
									// The preset name is a length-prefixed string.
									preset.PresetName = reader.ReadString();
									// A single flag byte ends the preset.
									preset.IsBuildInPreset = reader.ReadBoolean();
									// Attached only after every preset field is read.
									videoAnimation.IntrinsicsCalibrationPreset = preset;
								}
								else
								{
									// Flag false: no preset bytes are in the stream, and the
									// property is set to null explicitly.
									videoAnimation.IntrinsicsCalibrationPreset = null;
								}
								
								// Extrinsics are always present, unlike intrinsics: sixteen
								// floats, M00 to M33 row by row, 64 bytes.
								var extrinsicsMatrix = new ExtrinsicsMatrix();
								extrinsicsMatrix.M00 = reader.ReadSingle();
								extrinsicsMatrix.M01 = reader.ReadSingle();
								extrinsicsMatrix.M02 = reader.ReadSingle();
								extrinsicsMatrix.M03 = reader.ReadSingle();
								extrinsicsMatrix.M10 = reader.ReadSingle();
								extrinsicsMatrix.M11 = reader.ReadSingle();
								extrinsicsMatrix.M12 = reader.ReadSingle();
								extrinsicsMatrix.M13 = reader.ReadSingle();
								extrinsicsMatrix.M20 = reader.ReadSingle();
								extrinsicsMatrix.M21 = reader.ReadSingle();
								extrinsicsMatrix.M22 = reader.ReadSingle();
								extrinsicsMatrix.M23 = reader.ReadSingle();
								// The fourth row, M30 to M33, exists only here. The intrinsics
								// matrix has three rows.
								extrinsicsMatrix.M30 = reader.ReadSingle();
								extrinsicsMatrix.M31 = reader.ReadSingle();
								extrinsicsMatrix.M32 = reader.ReadSingle();
								extrinsicsMatrix.M33 = reader.ReadSingle();
								// Attached before the mocap flag is read.
								videoAnimation.ExtrinsicsMatrix = extrinsicsMatrix;
								
								// Presence flag for mocap data. When true, three arrays of
								// landmark animations follow: body, then left, then right.
								if (reader.ReadBoolean())
								{
									// Filled array by array and attached only when all three are
									// read.
									var estimatedPoseAnimation = new EstimatedPoseAnimation();
	
									// Body landmark count. Each landmark is four curves: X, Y, Z
									// and Visibility.
									var bodyAnimation = reader.ReadUInt64();
									// Sized from the count and indexed with the ulong loop
									// counter.
									var bodyAnimationKeyframes = new LandmarkAnimation[bodyAnimation];
	
									// One landmark animation per pass.
									for (ulong bodyAnimationFrame = 0; bodyAnimationFrame < bodyAnimation; bodyAnimationFrame++)
									{
										// Each landmark takes 64 bytes when all four curves are
										// empty.
										var landmarkAnimation = new LandmarkAnimation();
										// X curve of this landmark.
										landmarkAnimation.X = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveXKeyframes.Length > 0)
											{
												var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
												{
													Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
								
											landmarkAnimation.X.keys = positionCurveXKeyframes;
										}
										else
										{
											// Fallback branch. The compCX names are local to this
											// block.
											var compCXKeyframeCount = reader.ReadUInt64();
											var compCXKeyframeNodes = new Keyframe[compCXKeyframeCount];
											for (ulong compCXKeyframeIndex = 0; compCXKeyframeIndex < compCXKeyframeCount; compCXKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time = reader.ReadSingle(),
													value = reader.ReadSingle(),
													inTangent = reader.ReadSingle(),
													outTangent = reader.ReadSingle(),
													weightedMode = (WeightedMode)reader.ReadInt32(),
													inWeight = reader.ReadSingle(),
													outWeight = reader.ReadSingle()
												};
												compCXKeyframeNodes[compCXKeyframeIndex] = keyframe;
											}
											landmarkAnimation.X.keys = compCXKeyframeNodes;
										}
										
										landmarkAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Y curve of this landmark.
										landmarkAnimation.Y = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveYKeyframes.Length > 0)
											{
												var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
												{
													Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Y.keys = positionCurveYKeyframes;
										}
										else
										{
											var compCYKeyframeCount = reader.ReadUInt64();
											var compCYKeyframeNodes = new Keyframe[compCYKeyframeCount];
											for (ulong compCYKeyframeIndex = 0; compCYKeyframeIndex < compCYKeyframeCount; compCYKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												compCYKeyframeNodes[compCYKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Y.keys = compCYKeyframeNodes;
										}
										
										landmarkAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Z curve of this landmark.
										landmarkAnimation.Z = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveZKeyframes.Length > 0)
											{
												var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
												{
													Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Z.keys = positionCurveZKeyframes;
										}
										else
										{
											var compCZKeyframeCount = reader.ReadUInt64();
											var compCZKeyframeNodes = new Keyframe[compCZKeyframeCount];
											for (ulong compCZKeyframeIndex = 0; compCZKeyframeIndex < compCZKeyframeCount; compCZKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};

												compCZKeyframeNodes[compCZKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Z.keys = compCZKeyframeNodes;
										}
										
										landmarkAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Visibility is the fourth curve and uses the same
										// encoding as the coordinates.
										landmarkAnimation.Visibility = new AnimationCurve();
										
										// Same branch choice for the visibility curve.
										if (keyframeSize == 28)
										{
											var positionCurveCKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveCKeyframes.Length > 0)
											{
												var positionCurveCKeyframesBuffer = reader.ReadBytes(positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveCKeyframesPointer = positionCurveCKeyframes)
												{
													Marshal.Copy(positionCurveCKeyframesBuffer, 0, (System.IntPtr)positionCurveCKeyframesPointer, positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Visibility.keys = positionCurveCKeyframes;
										}
										else
										{
											var compCKeyframeCount = reader.ReadUInt64();
											var compCKeyframeNodes = new Keyframe[compCKeyframeCount];
											for (ulong compCKeyframeIndex = 0; compCKeyframeIndex < compCKeyframeCount; compCKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};

												compCKeyframeNodes[compCKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Visibility.keys = compCKeyframeNodes;
										}
										
										// The wrap modes close the landmark's last curve.
										landmarkAnimation.Visibility.preWrapMode  = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
	
										// Stored at the loop index.
										bodyAnimationKeyframes[bodyAnimationFrame] = landmarkAnimation;
									}
									// The body landmarks are attached before the next count is
									// read.
									estimatedPoseAnimation.BodyAnimation = bodyAnimationKeyframes;
	
									// lha is the element count of lhak, which becomes
									// LeftHandAnimation. Each element has the same four-curve
									// layout.
									var lha = reader.ReadUInt64();
									// Sized from lha before any curves are read.
									var lhak = new LandmarkAnimation[lha];
	
									for (ulong leftHandAnimationFrame = 0; leftHandAnimationFrame < lha; leftHandAnimationFrame++)
									{
										// Fresh landmark animation per element.
										var landmarkAnimation = new LandmarkAnimation();
										// X curve.
										landmarkAnimation.X = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveXKeyframes.Length > 0)
											{
												var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
												{
													Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.X.keys = positionCurveXKeyframes;
										}
										else
										{
											// Fallback branch. The lac names are local to this
											// block.
											var lacXKeyframeCount = reader.ReadUInt64();
											var lacXKeyframeNodes = new Keyframe[lacXKeyframeCount];
											for (ulong lacXKeyframeIndex = 0; lacXKeyframeIndex < lacXKeyframeCount; lacXKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												lacXKeyframeNodes[lacXKeyframeIndex] = keyframe;
											}
											landmarkAnimation.X.keys = lacXKeyframeNodes;
										}
										
										landmarkAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Y curve.
										landmarkAnimation.Y = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveYKeyframes.Length > 0)
											{
												var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
												{
													Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Y.keys = positionCurveYKeyframes;
										}
										else
										{
											var lacYKeyframeCount = reader.ReadUInt64();
											var lacYKeyframeNodes = new Keyframe[lacYKeyframeCount];
											for (ulong lacYKeyframeIndex = 0; lacYKeyframeIndex < lacYKeyframeCount; lacYKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												lacYKeyframeNodes[lacYKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Y.keys = lacYKeyframeNodes;
										}
										
										landmarkAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Z curve.
										landmarkAnimation.Z = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveZKeyframes.Length > 0)
											{
												var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
												{
													Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Z.keys = positionCurveZKeyframes;
										}
										else
										{
											var lacZKeyframeCount = reader.ReadUInt64();
											var lacZKeyframeNodes = new Keyframe[lacZKeyframeCount];
											for (ulong lacZKeyframeIndex = 0; lacZKeyframeIndex < lacZKeyframeCount; lacZKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												lacZKeyframeNodes[lacZKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Z.keys = lacZKeyframeNodes;
										}
										
										landmarkAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Visibility curve, the fourth of this element.
										landmarkAnimation.Visibility = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveCKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveCKeyframes.Length > 0)
											{
												var positionCurveCKeyframesBuffer = reader.ReadBytes(positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveCKeyframesPointer = positionCurveCKeyframes)
												{
													Marshal.Copy(positionCurveCKeyframesBuffer, 0, (System.IntPtr)positionCurveCKeyframesPointer, positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Visibility.keys = positionCurveCKeyframes;
										}
										else
										{
											var lacKeyframeCount = reader.ReadUInt64();
											var lacKeyframeNodes = new Keyframe[lacKeyframeCount];
											for (ulong lacKeyframeIndex = 0; lacKeyframeIndex < lacKeyframeCount; lacKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												lacKeyframeNodes[lacKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Visibility.keys = lacKeyframeNodes;
										}
										
										landmarkAnimation.Visibility.preWrapMode  = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
	
										// Stored at the loop index.
										lhak[leftHandAnimationFrame] = landmarkAnimation;
									}
									// Attached before rha is read.
									estimatedPoseAnimation.LeftHandAnimation = lhak;
	
									// rha and rhak work the same way for RightHandAnimation: a
									// UInt64 count, then that many four-curve landmarks.
									var rha = reader.ReadUInt64();
									var rhak = new LandmarkAnimation[rha];
	
									for (ulong rightHandAnimationFrame = 0; rightHandAnimationFrame < rha; rightHandAnimationFrame++)
									{
										// Fresh landmark animation per element.
										var landmarkAnimation = new LandmarkAnimation();
										// X curve.
										landmarkAnimation.X = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveXKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveXKeyframes.Length > 0)
											{
												var positionCurveXKeyframesBuffer = reader.ReadBytes(positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveXKeyframesPointer = positionCurveXKeyframes)
												{
													Marshal.Copy(positionCurveXKeyframesBuffer, 0, (System.IntPtr)positionCurveXKeyframesPointer, positionCurveXKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.X.keys = positionCurveXKeyframes;
										}
										else
										{
											var racXKeyframeCount = reader.ReadUInt64();
											var racXKeyframeNodes = new Keyframe[racXKeyframeCount];
											for (ulong racXKeyframeIndex = 0; racXKeyframeIndex < racXKeyframeCount; racXKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												racXKeyframeNodes[racXKeyframeIndex] = keyframe;
											}
											landmarkAnimation.X.keys = racXKeyframeNodes;
										}
										
										landmarkAnimation.X.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.X.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Y curve.
										landmarkAnimation.Y = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveYKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveYKeyframes.Length > 0)
											{
												var positionCurveYKeyframesBuffer = reader.ReadBytes(positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveYKeyframesPointer = positionCurveYKeyframes)
												{
													Marshal.Copy(positionCurveYKeyframesBuffer, 0, (System.IntPtr)positionCurveYKeyframesPointer, positionCurveYKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Y.keys = positionCurveYKeyframes;
										}
										else
										{
											var racYKeyframeCount = reader.ReadUInt64();
											var racYKeyframeNodes = new Keyframe[racYKeyframeCount];
											for (ulong racYKeyframeIndex = 0; racYKeyframeIndex < racYKeyframeCount; racYKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												racYKeyframeNodes[racYKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Y.keys = racYKeyframeNodes;
										}
										
										landmarkAnimation.Y.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Y.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Z curve.
										landmarkAnimation.Z = new AnimationCurve();
										
										if (keyframeSize == 28) 
										{
											var positionCurveZKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveZKeyframes.Length > 0)
											{
												var positionCurveZKeyframesBuffer = reader.ReadBytes(positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveZKeyframesPointer = positionCurveZKeyframes)
												{
													Marshal.Copy(positionCurveZKeyframesBuffer, 0, (System.IntPtr)positionCurveZKeyframesPointer, positionCurveZKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Z.keys = positionCurveZKeyframes;
										}
										else
										{
											var racZKeyframeCount = reader.ReadUInt64();
											var racZKeyframeNodes = new Keyframe[racZKeyframeCount];
											for (ulong racZKeyframeIndex = 0; racZKeyframeIndex < racZKeyframeCount; racZKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												racZKeyframeNodes[racZKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Z.keys = racZKeyframeNodes;
										}
										
										landmarkAnimation.Z.preWrapMode      = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Z.postWrapMode     = (WrapMode)reader.ReadInt32();
										
										// Visibility curve, the last of the element.
										landmarkAnimation.Visibility = new AnimationCurve();
										
										if (keyframeSize == 28)
										{
											var positionCurveCKeyframes = new Keyframe[reader.ReadUInt64()];
											if (positionCurveCKeyframes.Length > 0)
											{
												var positionCurveCKeyframesBuffer = reader.ReadBytes(positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												fixed (void* positionCurveCKeyframesPointer = positionCurveCKeyframes)
												{
													Marshal.Copy(positionCurveCKeyframesBuffer, 0, (System.IntPtr)positionCurveCKeyframesPointer, positionCurveCKeyframes.Length * Unsafe.SizeOf<Keyframe>());
												}
											}
							
											landmarkAnimation.Visibility.keys = positionCurveCKeyframes;
										}
										else
										{
											var racKeyframeCount = reader.ReadUInt64();
											var racKeyframeNodes = new Keyframe[racKeyframeCount];
											for (ulong racKeyframeIndex = 0; racKeyframeIndex < racKeyframeCount; racKeyframeIndex++)
											{
												var keyframe = new Keyframe
												{
													time           = reader.ReadSingle(),
													value          = reader.ReadSingle(),
													inTangent      = reader.ReadSingle(),
													outTangent     = reader.ReadSingle(),
													weightedMode   = (WeightedMode)reader.ReadInt32(),
													inWeight       = reader.ReadSingle(),
													outWeight      = reader.ReadSingle()
												};
												racKeyframeNodes[racKeyframeIndex] = keyframe;
											}
											landmarkAnimation.Visibility.keys = racKeyframeNodes;
										}
										
										landmarkAnimation.Visibility.preWrapMode  = (WrapMode)reader.ReadInt32();
										landmarkAnimation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
	
										// Stored at the loop index.
										rhak[rightHandAnimationFrame] = landmarkAnimation;
									}
									// The right array is the last part of the mocap block.
									estimatedPoseAnimation.RightHandAnimation = rhak;
	
									// Attached only when all three landmark arrays are complete.
									videoAnimation.Mocap = estimatedPoseAnimation;
								}
								else
								{
									// Flag false: no landmark bytes, and Mocap is set to null
									// explicitly.
									videoAnimation.Mocap = null;
								}
								// Rotation is an Int32 read after the optional mocap block. It is
								// always present.
								videoAnimation.Rotation = reader.ReadInt32();
								// Two single-byte flags close each video entry.
								videoAnimation.FlippedX  = reader.ReadBoolean();
								videoAnimation.FlippedY  = reader.ReadBoolean();
								// Appended once its closing flags are read.
								videoAnimations.Add(videoAnimation);
							}

							// Videos are done.
							project.VideoAnimations = videoAnimations;

							// NextAvailableTakeNumber is a bare Int32 between the video section
							// and the Brilemex entries.
							project.NextAvailableTakeNumber = reader.ReadInt32();

							// Count of Brilemex entries, read as a UInt64.
							var brilemexCount = reader.ReadUInt64();
							{
								// Built up in stream order and assigned to the project after the
								// loop.
								var brilemexs = new List<Serialization.V8.Brilemex>();
								for (ulong brilemexCountIndex = 0; brilemexCountIndex < brilemexCount; brilemexCountIndex++)
								{
									// Initializer order fixes the reads: Id, Path, three floats
									// for FootOffset, then four for RotationOffset. Constructor
									// arguments are evaluated left to right, so the Vector3 gets
									// x, y, z and the Quaternion x, y, z, w in stream order. Each
									// entry is 32 bytes plus its path string.
									var brilemex = new Serialization.V8.Brilemex
									{
										Id             = reader.ReadInt32(),
										Path           = reader.ReadString(),
										FootOffset     = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
										RotationOffset = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle())
									};
									// Appended in stream order.
									brilemexs.Add(brilemex);
								}

								// Brilemex entries are done; props follow.
								project.Brilemexs = brilemexs;

								// Prop count.
								var propCount = reader.ReadUInt64();
								{
									// Built up in stream order and assigned to the project after
									// the loop.
									var props = new List<Prop>();
									for (ulong propCountIndex = 0; propCountIndex < propCount; propCountIndex++)
									{
										// Each prop is just an Int32 Id and a path string.
										var prop = new Prop
										{
											Id   = reader.ReadInt32(),
											Path = reader.ReadString()
										};
										// Appended in stream order.
										props.Add(prop);
									}

									// Props are done; takes follow.
									project.Props = props;

									// Take count. Each take has an Id and name, an optional
									// AnimatableId, recording settings, an animation bundle,
									// optional in and out points, a current time, optional type
									// and calibration reference, a lens preset name and intervals.
									var takeCount = reader.ReadUInt64();
									{
										// Built up in stream order and assigned to the project
										// after the loop.
										var takes = new List<Take>();
										for (ulong takeCountIndex = 0; takeCountIndex < takeCount; takeCountIndex++)
										{
											// Id, then the name string.
											var take = new Take
											{
												Id   = reader.ReadInt32(),
												Name = reader.ReadString()
											};

											// Presence flag byte. When true, an Int32 AnimatableId
											// follows; otherwise nothing is read and the property
											// keeps the value a new Take starts with.
											if (reader.ReadBoolean())
											{
												take.AnimatableId = reader.ReadInt32();
											}

											// Seven flag bytes in fixed order: Facial, LipSync,
											// Audio, UpperBody, Fingers, LowerBody, Video.
											// Swapping any two initializer lines would swap
											// settings.
											var recordingSettings = new RecordingSettings
											{
												Facial = reader.ReadBoolean(),
												LipSync = reader.ReadBoolean(),
												Audio = reader.ReadBoolean(),
												UpperBody = reader.ReadBoolean(),
												Fingers = reader.ReadBoolean(),
												LowerBody = reader.ReadBoolean(),
												Video = reader.ReadBoolean(),
											};

											// Settings are attached before the animation bundle is
											// read.
											take.RecordingSettings = recordingSettings;
											
											
											// Six optional Int32 ids, each behind its own flag
											// byte, then a list of video ids. Example: with only
											// the human id present, 1 + 4 + 5 flag bytes = 10
											// bytes come before the video id count.
											var animationBundle = new AnimationBundle();

											// Human animation id flag and value.
											if (reader.ReadBoolean())
											{
												animationBundle.HumanAnimationId = reader.ReadInt32();
											}

											// Facial animation id, optional in the same way.
											if (reader.ReadBoolean())
											{
												animationBundle.FacialAnimationId = reader.ReadInt32();
											}

											// Lip sync animation id, optional.
											if (reader.ReadBoolean())
											{
												animationBundle.LipSyncAnimationId = reader.ReadInt32();
											}

											// Audio clip animation id, optional.
											if (reader.ReadBoolean())
											{
												animationBundle.AudioClipAnimationId = reader.ReadInt32();
											}

											// Transform animation id, optional.
											if (reader.ReadBoolean())
											{
												animationBundle.TransformAnimationId = reader.ReadInt32();
											}

											// Triangulated pose animation id, the last optional id
											// before the video id list.
											if (reader.ReadBoolean())
											{
												animationBundle.TriangulatedPoseAnimationId = reader.ReadInt32();
											}

											// Video ids are not optional. They come as a UInt64
											// count followed by one Int32 each, and repeated ids
											// are kept.
											var videoArraySize           = reader.ReadUInt64();
											// Kept in stream order.
											var videoAnimationIdAnimationIds = new List<int>();
											for (ulong index = 0; index < videoArraySize; index++)
											{
												var id = reader.ReadInt32();
												videoAnimationIdAnimationIds.Add(id);
											}

											// Attached after all ids are read.
											animationBundle.VideoAnimationIds = videoAnimationIdAnimationIds;

											// The bundle is attached before the in point flag.
											take.AnimationBundle = animationBundle;

											// Optional in point: a flag byte, then a float only
											// when the flag is set.
											if (reader.ReadBoolean())
											{
												take.In = reader.ReadSingle();
											}

											// Optional out point, stored the same way as the in
											// point.
											if (reader.ReadBoolean())
											{
												take.Out = reader.ReadSingle();
											}

											// CurrentTime is always present.
											take.CurrentTime = reader.ReadSingle();

											// Optional TakeVideoAnimationType, stored as an Int32
											// and cast without a range check.
											if (reader.ReadBoolean())
											{
												take.TakeVideoAnimationType = (TakeVideoAnimationType)reader.ReadInt32();
											}

											// Optional calibration take reference id.
											if (reader.ReadBoolean())
											{
												take.CalibrationTakeReferenceId = reader.ReadInt32();
											}

											// CurrentLensPreset is always read as a string, even
											// when it is empty.
											take.CurrentLensPreset = reader.ReadString();

											// Interval count for HumanMotionFromMocap. Each
											// interval is 8 bytes.
											var intervalCount      = reader.ReadUInt64();
											// Kept in stream order, with no sorting or merging.
											var humanMotionFromMocap = new List<Interval>();
											for (ulong intervalCountIndex = 0; intervalCountIndex < intervalCount; intervalCountIndex++)
											{
												// Start then End. No check is made that Start is
												// before End.
												var interval = new Interval
												{
													Start = reader.ReadSingle(),
													End   = reader.ReadSingle()
												};
												humanMotionFromMocap.Add(interval);
											}

											// The intervals are the last field of a take.
											take.HumanMotionFromMocap = humanMotionFromMocap;

											// Appended once its intervals are read.
											takes.Add(take);
										}

										// Takes are done; the timeline follows.
										project.Takes = takes;

										// Created before the track count so that tracks, current
										// time and in and out points can be set on it as they are
										// read.
										var timeline = new Timeline();

										// Track count.
										var trackCount = reader.ReadUInt64();
										{
											// Built up in stream order and assigned to the
											// timeline after the loop.
											var tracks = new List<Track>();
											for (ulong trackCountIndex = 0; trackCountIndex < trackCount; trackCountIndex++)
											{
												// Each track starts with its name string.
												var track = new Track
												{
													Name = reader.ReadString()
												};

												// Clip count for this track.
												var clipCount = reader.ReadUInt64();
												{
													// Built up in stream order and assigned to the track
													// after the loop.
													var clips = new List<Clip>();
													for (ulong clipCountIndex = 0; clipCountIndex < clipCount; clipCountIndex++)
													{
														// Name, CroppedStart, CroppedEnd, in that order.
														var clip = new Clip
														{
															Name = reader.ReadString(),
															CroppedStart = reader.ReadSingle(),
															CroppedEnd = reader.ReadSingle()
														};

														// The same seven-flag order as a take's recording
														// settings.
														var clipRecordingSettings = new RecordingSettings
														{
															Facial = reader.ReadBoolean(),
															LipSync = reader.ReadBoolean(),
															Audio = reader.ReadBoolean(),
															UpperBody = reader.ReadBoolean(),
															Fingers = reader.ReadBoolean(),
															LowerBody = reader.ReadBoolean(),
															Video = reader.ReadBoolean()
														};

														// Attached before the filter lists are read.
														clip.RecordingSettings = clipRecordingSettings;

														// Five filter lists follow in a fixed order:
														// keyframe reduction, lip sync, median, one euro,
														// remove foot sliding. Each is a UInt64 count and
														// then its entries.
														var keyframeReductionFilterCount = reader.ReadUInt64();
														{
															var keyframeReductionFilters = new List<KeyframeReductionFilter>();
															for (ulong index = 0; index < keyframeReductionFilterCount; index++)
															{
																// One float per filter, so each entry is 4 bytes.
																var keyframeReductionFilter = new KeyframeReductionFilter
																{
																	ReductionAmount = reader.ReadSingle()
																};
																// Appended in stream order.
																keyframeReductionFilters.Add(keyframeReductionFilter);
															}

															clip.KeyframeReductionFilters = keyframeReductionFilters;
														}
														
														// Lip sync filters carry no data: only the count is
														// stored, and each entry is a default-constructed
														// LipSyncFilter. Three filters therefore cost just
														// the 8-byte count.
														var lipSyncFilterCount = reader.ReadUInt64();
														{
															var lipSyncFilters = new List<LipSyncFilter>();
															for (ulong index = 0; index < lipSyncFilterCount; index++)
															{
																// Nothing is read for each entry.
																LipSyncFilter lipSyncFilter = new();
																lipSyncFilters.Add(lipSyncFilter);
															}

															clip.LipSyncFilters = lipSyncFilters;
														}
														
														// Median filter count.
														var medianFilterCount = reader.ReadUInt64();
														{
															var medianFilters = new List<MedianFilter>();
															for (ulong index = 0; index < medianFilterCount; index++)
															{
																// WindowSize is a UInt32, 4 bytes per filter.
																var medianFilter = new MedianFilter
																{
																	WindowSize = reader.ReadUInt32()
																};
																medianFilters.Add(medianFilter);
															}

															clip.MedianFilters = medianFilters;
														}

														// One euro filter count.
														var euroFilterCount = reader.ReadUInt64();
														{
															var euroFilters = new List<OneEuroFilter>();
															for (ulong index = 0; index < euroFilterCount; index++)
															{
																// 20 bytes per entry: the body part as an Int32 cast
																// without a range check, then four floats. Two
																// filters take 8 + 40 = 48 bytes.
																var euroFilter = new OneEuroFilter
																{
																	BodyPart             = (BodyPart)reader.ReadInt32(),
																	Frequency            = reader.ReadSingle(),
																	MinimumCutoffFrequency = reader.ReadSingle(),
																	Beta                 = reader.ReadSingle(),
																	CutoffForDerivative  = reader.ReadSingle()
																};
																euroFilters.Add(euroFilter);
															}

															clip.OneEuroFilters = euroFilters;
														}

														// Remove foot sliding filter count.
														var removeFootSlidingFilterCount = reader.ReadUInt64();
														{
															var removeFootSlidingFilters = new List<RemoveFootSlidingFilter>();
															for (ulong index = 0; index < removeFootSlidingFilterCount; index++)
															{
																// Threshold then Offset, 8 bytes per filter.
																var footSlidingFilter = new RemoveFootSlidingFilter
																{
																	Threshold = reader.ReadSingle(),
																	Offset    = reader.ReadSingle()
																};
																removeFootSlidingFilters.Add(footSlidingFilter);
															}

															clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
														}

														// TakeReferenceId is always present, unlike the
														// optional ids that follow.
														clip.TakeReferenceId = reader.ReadInt32();

														// Optional bundle sample. When its flag is set, it
														// uses exactly the same layout as a take's bundle.
														if (reader.ReadBoolean())
														{
															// Filled flag by flag before being attached.
															var animationBundleSample = new AnimationBundle();

															// Human id flag and value.
															if (reader.ReadBoolean())
															{
																animationBundleSample.HumanAnimationId = reader.ReadInt32();
															}

															// Facial id, optional.
															if (reader.ReadBoolean())
															{
																animationBundleSample.FacialAnimationId = reader.ReadInt32();
															}

															// Lip sync id, optional.
															if (reader.ReadBoolean())
															{
																animationBundleSample.LipSyncAnimationId = reader.ReadInt32();
															}

															// Audio clip id, optional.
															if (reader.ReadBoolean())
															{
																animationBundleSample.AudioClipAnimationId = reader.ReadInt32();
															}

															// Transform id, optional.
															if (reader.ReadBoolean())
															{
																animationBundleSample.TransformAnimationId = reader.ReadInt32();
															}

															// Triangulated pose id, optional.
															if (reader.ReadBoolean())
															{
																animationBundleSample.TriangulatedPoseAnimationId = reader.ReadInt32();
															}

															// Video id count, always present inside the sample.
															var videoSampleLength     = reader.ReadUInt64();
															var videoSampleAnimationIds = new List<int>();
															for (ulong index = 0; index < videoSampleLength; index++)
															{
																var id = reader.ReadInt32();
																videoSampleAnimationIds.Add(id);
															}

															animationBundleSample.VideoAnimationIds = videoSampleAnimationIds;

															// Attached only when the sample's flag was set;
															// otherwise the clip keeps its initial value.
															clip.AnimationBundleSample = animationBundleSample;
														}

														// Optional AnimatableId behind a flag byte.
														if (reader.ReadBoolean())
														{
															clip.AnimatableId = reader.ReadInt32();
														}

														// Begin is the last field of a clip.
														clip.Begin = reader.ReadSingle();

														// Appended once Begin is read.
														clips.Add(clip);
													}
													// Clips are attached before the track flags are
													// read.
													track.Clips = clips;
												}

												// After its clips, each track ends with three
												// one-byte flags: Sampling, Locked, Visible.
												track.Sampling = reader.ReadBoolean();

												track.Locked  = reader.ReadBoolean();

												track.Visible = reader.ReadBoolean();

												// Appended after the three flags.
												tracks.Add(track);
											}
	
											// All tracks are attached to the timeline.
											timeline.Tracks = tracks;
										}
										
										// The timeline's CurrentTime follows the last track.
										timeline.CurrentTime = reader.ReadSingle();
										
										// Optional in point behind a flag byte.
										if (reader.ReadBoolean())
										{
											timeline.In = reader.ReadSingle();
										}

										// Optional out point, the final value read from the
										// stream.
										if (reader.ReadBoolean())
										{
											timeline.Out = reader.ReadSingle();
										}

										// The timeline is the last section of the project.
										project.Timeline = timeline;
									}
								}
							}
						}
					}
				}
			}

			// Reached only after every section has been read. Any bytes left after the timeline
			// are not read.
			return project;
		}
	}
}
