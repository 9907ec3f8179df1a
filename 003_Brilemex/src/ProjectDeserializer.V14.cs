/*
 * Rebuilds a saved project from a binary stream by reading one fixed sequence of sections: human
 * animations, facial animations, lip-sync animations, audio clips, transform animations,
 * triangulated pose animations, video animations, the next take number, brilemexs, takes and a
 * single timeline. Each list is preceded by an unsigned 64-bit count, and each nullable value is
 * preceded by a one-byte presence flag. Every animation curve is stored the same way. The Keyframe
 * size measured at the start chooses, for all curves, between one bulk byte copy and per-field
 * reads. Nothing is located by offset, so each read depends on every earlier read having consumed
 * exactly the bytes the writer produced.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Brilemex.Serialization.V14;

namespace Brilemex
{
	public static partial class ProjectDeserializer
	{
		/// <summary>
		/// Consumes the stream from its current position and returns a new SerializedProject. Every
		/// section list on it is assigned, possibly empty, and is never left null. The reader must
		/// be positioned at the human animation count. Most reads are BinaryReader primitives,
		/// which throw EndOfStreamException when the stream runs out, so a truncated stream ends in
		/// an exception rather than a partial project. Values are taken as they stand: ids, enum
		/// values and counts are not checked against each other anywhere in this method.
		/// </summary>
		private static unsafe SerializedProject ReadProjectV14( BinaryReader stream )
		{
			// Measured once and reused for every curve below. 28 is the size of seven 4-byte
			// fields (time, value, inTangent, outTangent, weightedMode, inWeight, outWeight),
			// which is exactly what one stored key occupies. When the runtime's Keyframe has that
			// size, a key's stored bytes can be copied straight over its memory. Any other size
			// sends every curve in the file through the field-by-field reads instead.
			int keySize = System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >();
			
			// The warning is suppressed inside the editor, so a size mismatch there switches to
			// the slower path silently. Outside the editor it is logged once per call, not once
			// per curve. Reading continues either way, because both paths consume the same bytes.
			if( !Application.isEditor && keySize != 28 )
			{
				Debug.LogWarning( $"Keyframe size is {keySize} bytes, expected 28 bytes. This will affect serialization speed." );
			}
			
			// Filled section by section. Each section builds its list locally and assigns it to
			// the project only after its loop has finished, so the assignment order below mirrors
			// the order of sections in the stream.
			SerializedProject serializedProject = new SerializedProject();
			
			// Counts are stored as unsigned 64-bit values, 8 bytes each, and the loop counter uses
			// the same type so the comparison needs no cast. A count of zero skips the loop body,
			// and an empty list is still assigned.
			ulong humanAnimationCount = stream.ReadUInt64();
			List< HumanAnimation > humanAnimations = new List< HumanAnimation >();
		
			for( ulong animationIndex = 0; animationIndex < humanAnimationCount; ++animationIndex )
			{
				// Each human animation is read in this order: Id, a counted set of muscle curves,
				// then five poses (body, left foot, right foot, left hand, right hand). Each pose
				// is three position curves followed by four rotation curves.
				HumanAnimation animation = new HumanAnimation();
				// A 4-byte signed id, stored as read. Nothing checks it for uniqueness against the
				// ids of earlier animations.
				animation.Id = stream.ReadInt32();

				#region Muscles Animation
				// Number of muscle curves for this animation. Unlike the pose curves, this count
				// is stored in the stream, so different animations may carry different numbers of
				// muscle curves.
				ulong muscleCurveCount = stream.ReadUInt64();

				// C# allows arrays to be created and indexed with ulong, so the count is used
				// without conversion. A count of zero gives an empty array rather than null.
				AnimationCurve[] muscles = new AnimationCurve[ muscleCurveCount ];
			
				for( ulong m = 0; m < muscleCurveCount; ++m )
				{
					// A fresh curve is created for every muscle, so no two entries share a curve
					// object.
					muscles[ m ] = new AnimationCurve();

					// Both branches consume 28 bytes per key, so the choice changes only speed,
					// not where the next read starts. A stored curve is an 8-byte key count, the
					// keys, then two 4-byte wrap modes. With n keys that is 16 + 28n bytes; for
					// example, 2 keys occupy 72 bytes.
					if( keySize == 28 )
					{
						// The key count comes first, so the array can be allocated at its final
						// size before any key bytes are read.
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							// Pinning stops the garbage collector from moving the array while raw
							// bytes are written into it through the pointer.
							fixed( Keyframe* kfPtr = keyframes )
							{
								// A fixed statement over an empty array yields a null pointer, so
								// the copy is attempted only when there is at least one key. With
								// zero keys nothing further is read here, and the curve receives
								// an empty key array.
								if( keyCount > 0 )
								{
									// Reads all keys of the curve in one call: key count times 28
									// bytes. For example, 3 keys read 84 bytes.
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									// Copies the bytes verbatim into the pinned array, so each
									// key's bytes land directly in Keyframe's own memory layout.
									// This gives correct keys only if the stream stores the fields
									// in that same in-memory order and byte order. The per-field
									// branch below spells out that same order explicitly.
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						// Assigning keys hands the whole array to the curve at once instead of
						// adding keys one at a time.
						muscles[ m ].keys = keyframes;
					}
					else
					{
						// Taken when Keyframe's size differs from 28. The same count is read, but
						// each key is rebuilt from individual reads, so the stored layout no
						// longer depends on the struct's memory layout.
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							// This field order defines the stored key layout for both branches:
							// four floats, a 32-bit weighted mode, then two floats. Reordering
							// these reads would misread every key after the first.
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							// The cast keeps any 32-bit value as it stands; it is not checked
							// against the defined WeightedMode members.
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							// Keys are stored by index, so they keep their stored order; the curve
							// receives them in that order.
							keyframes[ kIndex ] = key;
						}

						muscles[ m ].keys = keyframes;
					}
				
					// Every curve's two wrap modes follow its keys, pre-wrap first and then
					// post-wrap. Each is a 4-byte int cast to WrapMode.
					muscles[ m ].preWrapMode  = ( WrapMode )stream.ReadInt32();
					muscles[ m ].postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// The muscle array is attached only after all of its curves are complete.
				animation.Muscles = muscles;
				#endregion
				
				#region Body Animation
				// The body pose follows the muscles directly. Its seven curves have no count in
				// front of them, so the number of curves per pose is fixed by this code, not by
				// the stream. With all curves empty, the body pose begins 12 + 16m bytes into the
				// animation, where m is the muscle curve count.
				PoseAnimation bodyPose = new PoseAnimation();

				// Position is three curves, X, Y and Z, each with its own key count, so the three
				// axes may have different numbers of keys.
				PositionAnimation bodyPositionAnimation = new PositionAnimation();
				{
					bodyPositionAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyPositionAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyPositionAnimation.X.keys = keyframes;
					}

					// X's wrap modes must be read before Y's key count, because the four bytes
					// after X's keys belong to X.
					bodyPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


					// Y starts immediately after X's post-wrap mode, with no separator between
					// curves.
					bodyPositionAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyPositionAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyPositionAnimation.Y.keys = keyframes;
					}

					bodyPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


					// Z is the last of the three position curves. After its wrap modes the stream
					// moves straight on to the rotation curves.
					bodyPositionAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyPositionAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyPositionAnimation.Z.keys = keyframes;
					}

					bodyPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// Position is attached before rotation is read, matching the stream, where all
				// three position curves come before any rotation curve.
				bodyPose.Position = bodyPositionAnimation;


				// Rotation is four curves in the order X, Y, Z, W, each laid out exactly like the
				// position curves.
				RotationAnimation bodyAnimation = new RotationAnimation();
				{
					bodyAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyAnimation.X.keys = keyframes;
					}

					bodyAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

					bodyAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyAnimation.Y.keys = keyframes;
					}

					bodyAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

					bodyAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyAnimation.Z.keys = keyframes;
					}

					bodyAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					// W is the fourth and last rotation curve of the body pose. With all curves
					// empty, the whole pose occupies 7 × 16 = 112 bytes.
					bodyAnimation.W = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						bodyAnimation.W.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						bodyAnimation.W.keys = keyframes;
					}

					bodyAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
					bodyAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
				}
				
				// The pose is complete only once all seven curves have been read.
				bodyPose.Rotation = bodyAnimation;

				// With the body pose done, the next bytes belong to the left foot pose, which uses
				// the same seven-curve layout.
				animation.Body = bodyPose;
				#endregion
				
				#region Left Foot Animation
				// The left foot pose has the same order as the body pose: three position curves
				// then four rotation curves, with no count or flag between the two poses. With all
				// curves empty, it begins 124 + 16m bytes into the animation.
				PoseAnimation leftFootPose = new PoseAnimation();

				PositionAnimation leftFootPositionAnimation = new PositionAnimation();
				{
					leftFootPositionAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootPositionAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootPositionAnimation.X.keys = keyframes;
					}

					leftFootPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


					leftFootPositionAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootPositionAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootPositionAnimation.Y.keys = keyframes;
					}

					leftFootPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


					leftFootPositionAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootPositionAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootPositionAnimation.Z.keys = keyframes;
					}

					leftFootPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// The left foot position is attached first; its rotation curves follow in the
				// stream straight after Z's post-wrap mode.
				leftFootPose.Position = leftFootPositionAnimation;
				
				
				// Left foot rotation: four curves, X to W, identical in layout to the body
				// rotation.
				RotationAnimation leftFootAnimation = new RotationAnimation();
				{
					leftFootAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootAnimation.X.keys = keyframes;
					}

					leftFootAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftFootAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootAnimation.Y.keys = keyframes;
					}

					leftFootAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftFootAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootAnimation.Z.keys = keyframes;
					}

					leftFootAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftFootAnimation.W = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftFootAnimation.W.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftFootAnimation.W.keys = keyframes;
					}

					leftFootAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftFootAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
				}
				
				// After the W curve's wrap modes, the left foot pose has consumed all seven of its
				// curves.
				leftFootPose.Rotation = leftFootAnimation;
				
				// The right foot pose starts immediately after this point.
				animation.LeftFoot = leftFootPose;
				#endregion
				
				#region Right Foot Animation
				// The right foot pose is the third of the five fixed poses. With all curves empty,
				// it begins 236 + 16m bytes into the animation.
				PoseAnimation rightFootPose = new PoseAnimation();

				PositionAnimation rightFootPositionAnimation = new PositionAnimation();
				{
					rightFootPositionAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootPositionAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootPositionAnimation.X.keys = keyframes;
					}

					rightFootPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


					rightFootPositionAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootPositionAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootPositionAnimation.Y.keys = keyframes;
					}

					rightFootPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


					rightFootPositionAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootPositionAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootPositionAnimation.Z.keys = keyframes;
					}

					rightFootPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// The right foot position is complete. Its three curves have been read in X, Y, Z
				// order, each with its own count and wrap modes.
				rightFootPose.Position = rightFootPositionAnimation;
				
				
				// Right foot rotation: four curves read in X, Y, Z, W order.
				RotationAnimation rightFootAnimation = new RotationAnimation();
				{
					rightFootAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootAnimation.X.keys = keyframes;
					}

					rightFootAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightFootAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootAnimation.Y.keys = keyframes;
					}

					rightFootAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightFootAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootAnimation.Z.keys = keyframes;
					}

					rightFootAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightFootAnimation.W = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightFootAnimation.W.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightFootAnimation.W.keys = keyframes;
					}

					rightFootAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightFootAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
				}
				
				// The pose gets its rotation last, mirroring the stored order of position before
				// rotation.
				rightFootPose.Rotation = rightFootAnimation;
				
				// The fourth pose, the left hand, follows directly.
				animation.RightFoot = rightFootPose;
				#endregion
				
				#region Left Hand Animation
				// The left hand pose is the fourth fixed pose, again three position curves and
				// four rotation curves. With all curves empty, it begins 348 + 16m bytes into the
				// animation.
				PoseAnimation leftHandPose = new PoseAnimation();


				PositionAnimation leftHandPositionAnimation = new PositionAnimation();
				{
					leftHandPositionAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandPositionAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandPositionAnimation.X.keys = keyframes;
					}

					leftHandPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


					leftHandPositionAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandPositionAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandPositionAnimation.Y.keys = keyframes;
					}

					leftHandPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


					leftHandPositionAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandPositionAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandPositionAnimation.Z.keys = keyframes;
					}

					leftHandPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// The left hand position is attached before its rotation curves are read.
				leftHandPose.Position = leftHandPositionAnimation;


				// Left hand rotation: the same four-curve layout as every other pose rotation.
				RotationAnimation leftHandAnimation = new RotationAnimation();
				{
					leftHandAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandAnimation.X.keys = keyframes;
					}

					leftHandAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftHandAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandAnimation.Y.keys = keyframes;
					}

					leftHandAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftHandAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandAnimation.Z.keys = keyframes;
					}

					leftHandAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					leftHandAnimation.W = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						leftHandAnimation.W.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						leftHandAnimation.W.keys = keyframes;
					}

					leftHandAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
					leftHandAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
				}
				
				leftHandPose.Rotation = leftHandAnimation;

				// After the left hand, only the right hand pose remains in this animation.
				animation.LeftHand = leftHandPose;
				#endregion
				
				#region Right Hand Animation
				// The right hand pose is the last of the five. With all curves empty, it begins
				// 460 + 16m bytes into the animation. After its W curve comes either the next
				// human animation or the facial animation count.
				PoseAnimation rightHandPose = new PoseAnimation();


				PositionAnimation rightHandPositionAnimation = new PositionAnimation();
				{
					rightHandPositionAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandPositionAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandPositionAnimation.X.keys = keyframes;
					}

					rightHandPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


					rightHandPositionAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandPositionAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandPositionAnimation.Y.keys = keyframes;
					}

					rightHandPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


					rightHandPositionAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandPositionAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandPositionAnimation.Z.keys = keyframes;
					}

					rightHandPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
				}

				// The right hand position is attached; four rotation curves follow.
				rightHandPose.Position = rightHandPositionAnimation;


				// Right hand rotation: the final four curves of the human animation.
				RotationAnimation rightHandAnimation = new RotationAnimation();
				{
					rightHandAnimation.X = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandAnimation.X.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandAnimation.X.keys = keyframes;
					}

					rightHandAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightHandAnimation.Y = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandAnimation.Y.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandAnimation.Y.keys = keyframes;
					}

					rightHandAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightHandAnimation.Z = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandAnimation.Z.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandAnimation.Z.keys = keyframes;
					}

					rightHandAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					rightHandAnimation.W = new AnimationCurve();

					if( keySize == 28 )
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						unsafe
						{
							fixed( Keyframe* kfPtr = keyframes )
							{
								if( keyCount > 0 )
								{
									byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
								}
							}
						}

						rightHandAnimation.W.keys = keyframes;
					}
					else
					{
						ulong keyCount = stream.ReadUInt64();
						Keyframe[] keyframes = new Keyframe[ keyCount ];
					
						// Critical, get each single key
						for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
						{
							Keyframe key = new Keyframe();
						
							key.time          = stream.ReadSingle();
							key.value         = stream.ReadSingle();
							key.inTangent     = stream.ReadSingle();
							key.outTangent    = stream.ReadSingle();
							key.weightedMode  = ( WeightedMode )stream.ReadInt32();
							key.inWeight      = stream.ReadSingle();
							key.outWeight     = stream.ReadSingle();

							keyframes[ kIndex ] = key;
						}

						rightHandAnimation.W.keys = keyframes;
					}

					rightHandAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
					rightHandAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
				}
				
				rightHandPose.Rotation = rightHandAnimation;

				// All five poses are attached, and the animation's stored bytes have been fully
				// consumed.
				animation.RightHand = rightHandPose;
				#endregion


				// With every curve empty and no muscles, one human animation occupies 4 + 8 + 5 ×
				// 112 = 572 bytes. Each muscle curve adds at least 16 bytes, and each key anywhere
				// adds 28 more.
				humanAnimations.Add( animation );
			}

			// Assigned even when the count was zero, so the project always holds a list here.
			serializedProject.HumanAnimations = humanAnimations;


			#region Extract Facial Animations
			
			// Extract facial animations
			{
				// The facial section begins right after the last human animation's final curve, so
				// this count is only meaningful if every curve above consumed exactly its stored
				// bytes.
				ulong facialAnimationCount = stream.ReadUInt64();

				List< FacialAnimation > facialAnimations = new List< FacialAnimation >();
				
				for( ulong animationIndex = 0; animationIndex < facialAnimationCount; ++animationIndex )
				{
					// Each facial animation is read in this order: Id, Duration, named blend-shape
					// curves, head pose, camera pose, left eye rotation and right eye rotation.
					FacialAnimation facialAnimation = new FacialAnimation();
					

					facialAnimation.Id       = stream.ReadInt32();
					// Duration comes before the blend shapes here, whereas in lip-sync animations
					// it follows them. The two layouts are therefore not interchangeable.
					facialAnimation.Duration = stream.ReadSingle();

					// Number of named blend-shape curves. Each entry is a string name followed by
					// one curve.
					ulong blendShapeCurveCount = stream.ReadUInt64();

					// A list of name and curve pairs rather than a dictionary, so the stored order
					// is preserved and the same name may appear more than once.
					List< (string, AnimationCurve) > blendShapes = new List< (string, AnimationCurve) >();
					
					for( ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCurveCount; ++blendShapeIndex )
					{
						( string, AnimationCurve ) shape;
						
						// ReadString reads a length-prefixed string: a 7-bit encoded byte length,
						// then the bytes in the reader's encoding. The name comes before the
						// curve's key count. Both tuple fields are assigned before the tuple is
						// used, which C# requires for a struct local declared without an
						// initializer.
						shape.Item1 = stream.ReadString();
						shape.Item2 = new AnimationCurve();

						// The curve is stored with the same layout as every pose curve: count,
						// keys, then two wrap modes.
						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							shape.Item2.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							shape.Item2.keys = keyframes;
						}
						

						// The wrap modes close the entry; the next bytes are the following shape's
						// name.
						shape.Item2.preWrapMode  = ( WrapMode )stream.ReadInt32();
						shape.Item2.postWrapMode = ( WrapMode )stream.ReadInt32();

						// The tuple is a value type, so the list receives a copy holding the name
						// and a reference to the curve created above.
						blendShapes.Add( shape );
					}
					// Attached once every named curve has been read, before any head pose bytes
					// are consumed.
					facialAnimation.BlendShapes = blendShapes;
				
				
					#region Head Animation
					// The head pose follows the blend shapes: three position curves and four
					// rotation curves, the same layout as the human poses.
					PoseAnimation headPose = new PoseAnimation();

					PositionAnimation headPositionAnimation = new PositionAnimation();
					{
						headPositionAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headPositionAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headPositionAnimation.X.keys = keyframes;
						}

						headPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


						headPositionAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headPositionAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headPositionAnimation.Y.keys = keyframes;
						}

						headPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


						headPositionAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headPositionAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headPositionAnimation.Z.keys = keyframes;
						}

						headPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
					}

					// The head position is complete; the head rotation curves follow without any
					// separator.
					headPose.Position = headPositionAnimation;


					// Head rotation: four curves in X, Y, Z, W order.
					RotationAnimation headAnimation = new RotationAnimation();
					{
						headAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headAnimation.X.keys = keyframes;
						}

						headAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

						headAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headAnimation.Y.keys = keyframes;
						}

						headAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

						headAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headAnimation.Z.keys = keyframes;
						}

						headAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

						headAnimation.W = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							headAnimation.W.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							headAnimation.W.keys = keyframes;
						}

						headAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
						headAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
					}
					
					headPose.Rotation = headAnimation;

					// The head pose is stored on the facial animation, and the camera pose bytes
					// begin next.
					facialAnimation.HeadPose = headPose;
					#endregion
				
					#region Camera Animation
					// The camera pose is another full seven-curve pose, read straight after the
					// head's W curve.
					PoseAnimation cameraPose = new PoseAnimation();

					PositionAnimation cameraPositionAnimation = new PositionAnimation();
					{
						cameraPositionAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraPositionAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraPositionAnimation.X.keys = keyframes;
						}

						cameraPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


						cameraPositionAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraPositionAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraPositionAnimation.Y.keys = keyframes;
						}

						cameraPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


						cameraPositionAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraPositionAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraPositionAnimation.Z.keys = keyframes;
						}

						cameraPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
					}

					// The camera position is attached; its rotation curves follow directly.
					cameraPose.Position = cameraPositionAnimation;


					// Camera rotation: four curves, the same layout as the head rotation.
					RotationAnimation cameraAnimation = new RotationAnimation();
					{
						cameraAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraAnimation.X.keys = keyframes;
						}

						cameraAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

						cameraAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraAnimation.Y.keys = keyframes;
						}

						cameraAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

						cameraAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraAnimation.Z.keys = keyframes;
						}

						cameraAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

						cameraAnimation.W = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							cameraAnimation.W.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							cameraAnimation.W.keys = keyframes;
						}

						cameraAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
						cameraAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
					}
					
					cameraPose.Rotation = cameraAnimation;

					// After the camera pose, only the two eye rotations remain in this facial
					// animation.
					facialAnimation.CameraPose = cameraPose;
					#endregion
				
					#region Left Eye Animation
					// The eyes carry only rotation: four curves each, with no position curves
					// before them. An empty eye therefore takes 4 × 16 = 64 bytes.
					RotationAnimation leftEyeAnimation = new RotationAnimation();
					{
						leftEyeAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							leftEyeAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							leftEyeAnimation.X.keys = keyframes;
						}

						leftEyeAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						leftEyeAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

						leftEyeAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							leftEyeAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							leftEyeAnimation.Y.keys = keyframes;
						}

						leftEyeAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						leftEyeAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

						leftEyeAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							leftEyeAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							leftEyeAnimation.Z.keys = keyframes;
						}

						leftEyeAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						leftEyeAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

						leftEyeAnimation.W = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							leftEyeAnimation.W.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							leftEyeAnimation.W.keys = keyframes;
						}

						leftEyeAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
						leftEyeAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
					}

					// The left eye is complete; the right eye's X key count follows immediately.
					facialAnimation.LeftEye = leftEyeAnimation;
					#endregion
				
					#region Right Eye Animation
					// The right eye follows the left eye's W wrap modes directly and uses the same
					// four-curve layout.
					RotationAnimation rightEyeAnimation = new RotationAnimation();
					{
						rightEyeAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							rightEyeAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							rightEyeAnimation.X.keys = keyframes;
						}

						rightEyeAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						rightEyeAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();

						rightEyeAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							rightEyeAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							rightEyeAnimation.Y.keys = keyframes;
						}

						rightEyeAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						rightEyeAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

						rightEyeAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							rightEyeAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							rightEyeAnimation.Z.keys = keyframes;
						}

						rightEyeAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						rightEyeAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

						rightEyeAnimation.W = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							rightEyeAnimation.W.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							rightEyeAnimation.W.keys = keyframes;
						}

						rightEyeAnimation.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
						rightEyeAnimation.W.postWrapMode = ( WrapMode )stream.ReadInt32();
					}

					// The right eye is the last part of a facial animation.
					facialAnimation.RightEye = rightEyeAnimation;
					#endregion


					// With no blend shapes and all curves empty, one facial animation occupies 4 +
					// 4 + 8 + 2 × 112 + 2 × 64 = 368 bytes.
					facialAnimations.Add( facialAnimation );
				}


				// Assigned inside the enclosing block, after every facial animation has been read.
				serializedProject.FacialAnimations = facialAnimations;
			}
			#endregion

			#region Extract LipSync Animations
			// The lip-sync count is read outside the block that builds the list. That affects only
			// the variable's scope, not the stream order.
			ulong lipSyncAnimationCount = stream.ReadUInt64();
		
			{
				List< LipSyncAnimation > lipSyncAnimations = new List< LipSyncAnimation >();
				
				for( ulong animationIndex = 0; animationIndex < lipSyncAnimationCount; ++animationIndex )
				{
					// Each lip-sync animation is stored as Id, then named blend-shape curves, then
					// Duration.
					LipSyncAnimation animation = new LipSyncAnimation();
					

					animation.Id = stream.ReadInt32();

					// Number of name and curve pairs; each pair uses the same layout as the facial
					// blend shapes.
					ulong blendShapeCurveCount = stream.ReadUInt64();
					
					List< (string, AnimationCurve) > blendShapes = new List< (string, AnimationCurve) >();
					
					for( ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCurveCount; ++blendShapeIndex )
					{
						( string, AnimationCurve ) shape;
						
						// As in the facial section, the length-prefixed name precedes the curve's
						// key count.
						shape.Item1 = stream.ReadString();
						shape.Item2 = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							shape.Item2.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							shape.Item2.keys = keyframes;
						}
						

						// The wrap modes end each pair; the next pair's name, or the Duration,
						// follows.
						shape.Item2.preWrapMode  = ( WrapMode )stream.ReadInt32();
						shape.Item2.postWrapMode = ( WrapMode )stream.ReadInt32();

						blendShapes.Add( shape );
					}
					animation.BlendShapes = blendShapes;
					// Read only after every blend shape has been consumed. Reading it straight
					// after the Id, as the facial layout does, would misplace all the bytes that
					// follow.
					animation.Duration    = stream.ReadSingle();


					lipSyncAnimations.Add( animation );
				}


				// The lip-sync list is attached after every animation and its Duration have been
				// read.
				serializedProject.LipSyncAnimations = lipSyncAnimations;
			}
			#endregion
			
			#region Audio Clips
			// Each audio clip holds an Id, a name, a channel count, a sample rate and a block of
			// float samples, which SetData treats as interleaved across channels.
			ulong audioClipAnimationCount = stream.ReadUInt64();
			{
				List< AudioClipAnimation > audioClipAnimations = new List< AudioClipAnimation >();

				for( ulong animationIndex = 0; animationIndex < audioClipAnimationCount; ++animationIndex )
				{
					// The object initializer reads the Id before the name, matching the stored
					// order.
					AudioClipAnimation animation = new AudioClipAnimation { Id = stream.ReadInt32() };

					// Name, then channel count, then sample rate: three values read before the
					// sample count.
					string audioName     = stream.ReadString();
					int    audioChannels = stream.ReadInt32();
					int    sampleRate    = stream.ReadInt32();

					float[] audioData;
					{
						// Number of float samples across all channels together, not per channel.
						ulong floatSwapArrayLength = stream.ReadUInt64();
						float[] floatSwapArray = new float[floatSwapArrayLength];
						// Reads count × 4 bytes and copies them unchanged into the float array, so
						// each group of four bytes becomes one float in the machine's native byte
						// order. For example, 1000 samples read 4000 bytes.
						Buffer.BlockCopy(stream.ReadBytes((int) (floatSwapArrayLength * 4)), 0, floatSwapArray, 0, (int) (floatSwapArrayLength * 4));
						audioData = floatSwapArray;
					}
			
					// The length passed to Create is in samples per channel, so the total float
					// count is divided by the channel count: 96000 floats with 2 channels give a
					// 48000-sample clip. The channel count must be non-zero for this integer
					// division. The final false asks for a clip whose data is supplied directly
					// rather than streamed.
					animation.AudioClip = AudioClip.Create( audioName, audioData.Length / audioChannels, audioChannels, sampleRate, false );
					// Loads all samples in one call, starting at sample offset 0, so each clip is
					// fully populated before it is added.
					animation.AudioClip.SetData( audioData, 0 );
				
					audioClipAnimations.Add( animation );
				}

				serializedProject.AudioClipAnimations = audioClipAnimations;
			}
			#endregion
			
			#region Transform Animations
			// Each transform animation is an Id followed by one seven-curve pose.
			ulong transformAnimationCount = stream.ReadUInt64();
			{
				List< TransformAnimation > transformAnimations = new List< TransformAnimation >();
				
				for( ulong animationIndex = 0; animationIndex < transformAnimationCount; ++animationIndex )
				{
					TransformAnimation transformAnimation = new TransformAnimation();


					// The Id is the only value before the pose curves.
					transformAnimation.Id = stream.ReadInt32();
				
					#region Transform Animation
					// The transform pose has the same layout as every other pose: position X, Y,
					// Z, then rotation X, Y, Z, W.
					PoseAnimation transformPose = new PoseAnimation();

					PositionAnimation transformPositionAnimation = new PositionAnimation();
					{
						transformPositionAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformPositionAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformPositionAnimation.X.keys = keyframes;
						}

						transformPositionAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformPositionAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


						transformPositionAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformPositionAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformPositionAnimation.Y.keys = keyframes;
						}

						transformPositionAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformPositionAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


						transformPositionAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformPositionAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformPositionAnimation.Z.keys = keyframes;
						}

						transformPositionAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformPositionAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();
					}

					// The position is attached before the four rotation curves are read.
					transformPose.Position = transformPositionAnimation;


					// The rotation part of the transform pose: X, Y, Z, W.
					RotationAnimation transformAnimationInstance = new RotationAnimation();
					{
						transformAnimationInstance.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformAnimationInstance.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformAnimationInstance.X.keys = keyframes;
						}

						transformAnimationInstance.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformAnimationInstance.X.postWrapMode = ( WrapMode )stream.ReadInt32();

						transformAnimationInstance.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformAnimationInstance.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformAnimationInstance.Y.keys = keyframes;
						}

						transformAnimationInstance.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformAnimationInstance.Y.postWrapMode = ( WrapMode )stream.ReadInt32();

						transformAnimationInstance.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformAnimationInstance.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformAnimationInstance.Z.keys = keyframes;
						}

						transformAnimationInstance.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformAnimationInstance.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

						transformAnimationInstance.W = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							transformAnimationInstance.W.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							transformAnimationInstance.W.keys = keyframes;
						}

						transformAnimationInstance.W.preWrapMode  = ( WrapMode )stream.ReadInt32();
						transformAnimationInstance.W.postWrapMode = ( WrapMode )stream.ReadInt32();
					}
					
					transformPose.Rotation = transformAnimationInstance;

					// The whole pose is stored under a single property on the transform animation.
					transformAnimation.PoseAnimation = transformPose;
					#endregion


					// An empty transform animation occupies 4 + 112 = 116 bytes.
					transformAnimations.Add(transformAnimation);
				}

				serializedProject.TransformAnimations = transformAnimations;
			}
			#endregion
			
			#region Triangulated Pose Animation
			// Triangulated pose animations hold three variable-length groups of position-only
			// entries: body, left hand and right hand. Each group is preceded by its own count.
			ulong triangulatedPoseAnimationCount = stream.ReadUInt64();
			{
				List< TriangulatedPoseAnimation > triangulatedPoseAnimationAnimations = new List< TriangulatedPoseAnimation >();
				
				for( ulong animationIndex = 0; animationIndex < triangulatedPoseAnimationCount; ++animationIndex )
				{
					TriangulatedPoseAnimation triangulatedPoseAnimationAnimation = new TriangulatedPoseAnimation();
					
					// Only the Id precedes the first group count.
					triangulatedPoseAnimationAnimation.Id = stream.ReadInt32();
					
					#region Body Animation
					// Number of body position entries. Each entry is three curves, X, Y and Z,
					// with no rotation.
					ulong bodyAnimationCount = stream.ReadUInt64();

					// Sized from the stored count, so the array length always equals the number of
					// entries read.
					PositionAnimation[] bodyAnimations = new PositionAnimation[ bodyAnimationCount ];
					
					for( ulong eIndex = 0; eIndex < bodyAnimationCount; ++eIndex )
					{
						// Each entry gets new curve objects; entries share nothing.
						PositionAnimation entryAnimation = new PositionAnimation();
					
						entryAnimation.X = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							entryAnimation.X.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							entryAnimation.X.keys = keyframes;
						}

						entryAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
						entryAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


						entryAnimation.Y = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							entryAnimation.Y.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							entryAnimation.Y.keys = keyframes;
						}

						entryAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
						entryAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


						entryAnimation.Z = new AnimationCurve();

						if( keySize == 28 )
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							unsafe
							{
								fixed( Keyframe* kfPtr = keyframes )
								{
									if( keyCount > 0 )
									{
										byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
									}
								}
							}

							entryAnimation.Z.keys = keyframes;
						}
						else
						{
							ulong keyCount = stream.ReadUInt64();
							Keyframe[] keyframes = new Keyframe[ keyCount ];
						
							// Critical, get each single key
							for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
							{
								Keyframe key = new Keyframe();
							
								key.time          = stream.ReadSingle();
								key.value         = stream.ReadSingle();
								key.inTangent     = stream.ReadSingle();
								key.outTangent    = stream.ReadSingle();
								key.weightedMode  = ( WeightedMode )stream.ReadInt32();
								key.inWeight      = stream.ReadSingle();
								key.outWeight     = stream.ReadSingle();

								keyframes[ kIndex ] = key;
							}

							entryAnimation.Z.keys = keyframes;
						}

						entryAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
						entryAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();

					
						// Each entry is stored at its own index, so entry order matches stream
						// order.
						bodyAnimations[ eIndex ] = entryAnimation;
					}

					// The body array is attached before the left hand count is read.
					triangulatedPoseAnimationAnimation.BodyAnimation = bodyAnimations;
					#endregion
					
					#region Left Hand Animation
					// The left hand count follows the last body entry directly. A zero count gives
					// an empty array.
					ulong leftHandAnimationCount = stream.ReadUInt64();

					{
						// Same three-curve entry layout as the body group.
						PositionAnimation[] leftHandAnimation = new PositionAnimation[leftHandAnimationCount];

						for (ulong eIndex = 0; eIndex < leftHandAnimationCount; ++eIndex)
						{
							PositionAnimation entryAnimation = new PositionAnimation();

							entryAnimation.X = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.X.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.X.keys = keyframes;
							}

							entryAnimation.X.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.X.postWrapMode = (WrapMode) stream.ReadInt32();


							entryAnimation.Y = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.Y.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.Y.keys = keyframes;
							}

							entryAnimation.Y.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.Y.postWrapMode = (WrapMode) stream.ReadInt32();


							entryAnimation.Z = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.Z.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.Z.keys = keyframes;
							}

							entryAnimation.Z.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.Z.postWrapMode = (WrapMode) stream.ReadInt32();


							// Entries are stored by index, as in the body group.
							leftHandAnimation[eIndex] = entryAnimation;
						}

						// Attached inside its block once every left hand entry has been read.
						triangulatedPoseAnimationAnimation.LeftHandAnimation = leftHandAnimation;
					}
					#endregion
					
					#region Right Hand Animation
					// The right hand group has the same layout as the left hand group and comes
					// straight after it.
					ulong rightHandAnimationCount = stream.ReadUInt64();

					{
						PositionAnimation[] rightHandAnimation = new PositionAnimation[rightHandAnimationCount];

						for (ulong eIndex = 0; eIndex < rightHandAnimationCount; ++eIndex)
						{
							PositionAnimation entryAnimation = new PositionAnimation();

							entryAnimation.X = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.X.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.X.keys = keyframes;
							}

							entryAnimation.X.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.X.postWrapMode = (WrapMode) stream.ReadInt32();


							entryAnimation.Y = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.Y.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.Y.keys = keyframes;
							}

							entryAnimation.Y.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.Y.postWrapMode = (WrapMode) stream.ReadInt32();


							entryAnimation.Z = new AnimationCurve();

							if (keySize == 28)
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								unsafe
								{
									fixed (Keyframe* kfPtr = keyframes)
									{
										if (keyCount > 0)
										{
											byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
										}
									}
								}

								entryAnimation.Z.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[keyCount];

								// Critical, get each single key
								for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
								{
									Keyframe key = new Keyframe();

									key.time = stream.ReadSingle();
									key.value = stream.ReadSingle();
									key.inTangent = stream.ReadSingle();
									key.outTangent = stream.ReadSingle();
									key.weightedMode = (WeightedMode) stream.ReadInt32();
									key.inWeight = stream.ReadSingle();
									key.outWeight = stream.ReadSingle();

									keyframes[kIndex] = key;
								}

								entryAnimation.Z.keys = keyframes;
							}

							entryAnimation.Z.preWrapMode = (WrapMode) stream.ReadInt32();
							entryAnimation.Z.postWrapMode = (WrapMode) stream.ReadInt32();


							// Each right hand entry is placed at its stream position.
							rightHandAnimation[eIndex] = entryAnimation;
						}

						// The right hand array is the last group of a triangulated pose animation.
						triangulatedPoseAnimationAnimation.RightHandAnimation = rightHandAnimation;
					}
					#endregion
					
					// With all three counts zero, one triangulated pose animation occupies 4 + 3 ×
					// 8 = 28 bytes. Each entry adds at least 3 × 16 = 48 bytes.
					triangulatedPoseAnimationAnimations.Add(triangulatedPoseAnimationAnimation);
				}
						
				// Attached after every triangulated pose animation has been read.
				serializedProject.TriangulatedPoseAnimations = triangulatedPoseAnimationAnimations;
			}
			#endregion
			
			#region Video Animation
			// Video animations come after the triangulated poses. Each holds a fixed header, an
			// optional intrinsics calibration, a 4×4 extrinsics matrix that is always present, an
			// optional estimated-pose block, and three trailing orientation values.
			ulong videoAnimationCount = stream.ReadUInt64();
			{
				List< VideoAnimation > videoAnimations = new List< VideoAnimation >();
				
				for( ulong animationIndex = 0; animationIndex < videoAnimationCount; ++animationIndex )
				{
					VideoAnimation videoAnimation = new VideoAnimation();


					// Header order: Id, Path, Duration, Width, Height, FrameRate, SyncOffset,
					// Muted, then ResolutionIndex. Width and Height are 4-byte ints, FrameRate and
					// SyncOffset are 4-byte floats, and Muted is a single byte.
					videoAnimation.Id        = stream.ReadInt32();
					videoAnimation.Path      = stream.ReadString();
					videoAnimation.Duration  = stream.ReadSingle();
					videoAnimation.Width     = stream.ReadInt32();
					videoAnimation.Height    = stream.ReadInt32();
					videoAnimation.FrameRate = stream.ReadSingle();
					videoAnimation.SyncOffset = stream.ReadSingle();
					videoAnimation.Muted     = stream.ReadBoolean();

					videoAnimation.ResolutionIndex = stream.ReadInt32();

					// Presence flag for the calibration preset. When it is false, no calibration
					// bytes follow and the preset is set to null.
					if( stream.ReadBoolean() )
					{
						IntrinsicsCalibrationPreset calibrationPreset = new IntrinsicsCalibrationPreset();

						IntrinsicsMatrix intrinsicsMatrix = new IntrinsicsMatrix();
						
						// Intrinsics are stored row by row as twelve 8-byte doubles (three rows of
						// four), 96 bytes in all.
						intrinsicsMatrix.M00 = stream.ReadDouble();
						intrinsicsMatrix.M01 = stream.ReadDouble();
						intrinsicsMatrix.M02 = stream.ReadDouble();
						intrinsicsMatrix.M03 = stream.ReadDouble();
						
						intrinsicsMatrix.M10 = stream.ReadDouble();
						intrinsicsMatrix.M11 = stream.ReadDouble();
						intrinsicsMatrix.M12 = stream.ReadDouble();
						intrinsicsMatrix.M13 = stream.ReadDouble();
						
						intrinsicsMatrix.M20 = stream.ReadDouble();
						intrinsicsMatrix.M21 = stream.ReadDouble();
						intrinsicsMatrix.M22 = stream.ReadDouble();
						intrinsicsMatrix.M23 = stream.ReadDouble();
						
						// The matrix is attached before the distortion values are read.
						calibrationPreset.IntrinsicsMatrix = intrinsicsMatrix;
						
						DistortionCoefficients distortionCoefficients = new DistortionCoefficients();
						
						// Five doubles in the order K1, K2, P1, P2, K3, 40 bytes in all.
						distortionCoefficients.K1 = stream.ReadDouble();
						distortionCoefficients.K2 = stream.ReadDouble();
						distortionCoefficients.P1 = stream.ReadDouble();
						distortionCoefficients.P2 = stream.ReadDouble();
						distortionCoefficients.K3 = stream.ReadDouble();
						
						calibrationPreset.DistortionCoefficients = distortionCoefficients;

						// The preset's own width and height, separate from the values in the video
						// header.
						calibrationPreset.Width  = stream.ReadInt32();
						calibrationPreset.Height = stream.ReadInt32();

						// The name comes first, then a one-byte flag; that flag is the last field
						// of the optional calibration block.
						calibrationPreset.PresetName    = stream.ReadString();
						calibrationPreset.IsBuildInPreset = stream.ReadBoolean();

						videoAnimation.IntrinsicsCalibrationPreset = calibrationPreset;
					}
					else
					{
						// The null branch reads nothing, so the extrinsics start right after the
						// flag.
						videoAnimation.IntrinsicsCalibrationPreset = null;
					}

					// Read unconditionally, unlike the intrinsics: sixteen doubles in four rows of
					// four, 128 bytes.
					ExtrinsicsMatrix extrinsicsMatrix = new ExtrinsicsMatrix();
						
					extrinsicsMatrix.M00 = stream.ReadDouble();
					extrinsicsMatrix.M01 = stream.ReadDouble();
					extrinsicsMatrix.M02 = stream.ReadDouble();
					extrinsicsMatrix.M03 = stream.ReadDouble();
					
					extrinsicsMatrix.M10 = stream.ReadDouble();
					extrinsicsMatrix.M11 = stream.ReadDouble();
					extrinsicsMatrix.M12 = stream.ReadDouble();
					extrinsicsMatrix.M13 = stream.ReadDouble();
					
					extrinsicsMatrix.M20 = stream.ReadDouble();
					extrinsicsMatrix.M21 = stream.ReadDouble();
					extrinsicsMatrix.M22 = stream.ReadDouble();
					extrinsicsMatrix.M23 = stream.ReadDouble();
					
					extrinsicsMatrix.M30 = stream.ReadDouble();
					extrinsicsMatrix.M31 = stream.ReadDouble();
					extrinsicsMatrix.M32 = stream.ReadDouble();
					extrinsicsMatrix.M33 = stream.ReadDouble();
					
					// The extrinsics are stored whether or not a calibration preset was present.
					videoAnimation.ExtrinsicsMatrix = extrinsicsMatrix;


					// Presence flag for the estimated pose. When it is false, no landmark bytes
					// follow and Mocap is set to null.
					if( stream.ReadBoolean() )
					{
						// The estimated pose has three landmark groups (body, left hand, right
						// hand), each with its own count. Each landmark carries four curves.
						EstimatedPoseAnimation estimatedPoseAnimation = new EstimatedPoseAnimation();

						// Number of body landmarks, read first inside the optional block.
						ulong bodyAnimationCount = stream.ReadUInt64();

						LandmarkAnimation[] mediaPipeBodyAnimations = new LandmarkAnimation[ bodyAnimationCount ];
						
						for( ulong eIndex = 0; eIndex < bodyAnimationCount; ++eIndex )
						{
							// A landmark entry is X, Y and Z curves plus a Visibility curve, so an
							// empty entry takes 4 × 16 = 64 bytes.
							LandmarkAnimation entryAnimation = new LandmarkAnimation();

							entryAnimation.X = new AnimationCurve();

							if( keySize == 28 )
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								unsafe
								{
									fixed( Keyframe* kfPtr = keyframes )
									{
										if( keyCount > 0 )
										{
											byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
											System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										}
									}
								}

								entryAnimation.X.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								// Critical, get each single key
								for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
								{
									Keyframe key = new Keyframe();
								
									key.time          = stream.ReadSingle();
									key.value         = stream.ReadSingle();
									key.inTangent     = stream.ReadSingle();
									key.outTangent    = stream.ReadSingle();
									key.weightedMode  = ( WeightedMode )stream.ReadInt32();
									key.inWeight      = stream.ReadSingle();
									key.outWeight     = stream.ReadSingle();

									keyframes[ kIndex ] = key;
								}

								entryAnimation.X.keys = keyframes;
							}

							entryAnimation.X.preWrapMode  = ( WrapMode )stream.ReadInt32();
							entryAnimation.X.postWrapMode = ( WrapMode )stream.ReadInt32();


							entryAnimation.Y = new AnimationCurve();

							if( keySize == 28 )
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								unsafe
								{
									fixed( Keyframe* kfPtr = keyframes )
									{
										if( keyCount > 0 )
										{
											byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
											System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										}
									}
								}

								entryAnimation.Y.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								// Critical, get each single key
								for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
								{
									Keyframe key = new Keyframe();
								
									key.time          = stream.ReadSingle();
									key.value         = stream.ReadSingle();
									key.inTangent     = stream.ReadSingle();
									key.outTangent    = stream.ReadSingle();
									key.weightedMode  = ( WeightedMode )stream.ReadInt32();
									key.inWeight      = stream.ReadSingle();
									key.outWeight     = stream.ReadSingle();

									keyframes[ kIndex ] = key;
								}

								entryAnimation.Y.keys = keyframes;
							}

							entryAnimation.Y.preWrapMode  = ( WrapMode )stream.ReadInt32();
							entryAnimation.Y.postWrapMode = ( WrapMode )stream.ReadInt32();


							entryAnimation.Z = new AnimationCurve();

							if( keySize == 28 )
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								unsafe
								{
									fixed( Keyframe* kfPtr = keyframes )
									{
										if( keyCount > 0 )
										{
											byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
											System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										}
									}
								}

								entryAnimation.Z.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								// Critical, get each single key
								for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
								{
									Keyframe key = new Keyframe();
								
									key.time          = stream.ReadSingle();
									key.value         = stream.ReadSingle();
									key.inTangent     = stream.ReadSingle();
									key.outTangent    = stream.ReadSingle();
									key.weightedMode  = ( WeightedMode )stream.ReadInt32();
									key.inWeight      = stream.ReadSingle();
									key.outWeight     = stream.ReadSingle();

									keyframes[ kIndex ] = key;
								}

								entryAnimation.Z.keys = keyframes;
							}

							entryAnimation.Z.preWrapMode  = ( WrapMode )stream.ReadInt32();
							entryAnimation.Z.postWrapMode = ( WrapMode )stream.ReadInt32();


							// Visibility is the fourth curve of each landmark. It is read after Z
							// and has the same count, keys and wrap modes layout.
							entryAnimation.Visibility = new AnimationCurve();

							if( keySize == 28 )
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								unsafe
								{
									fixed( Keyframe* kfPtr = keyframes )
									{
										if( keyCount > 0 )
										{
											byte[] bytes = stream.ReadBytes( ( int )keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
											System.Runtime.InteropServices.Marshal.Copy( bytes, 0, ( System.IntPtr )kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >() );
										}
									}
								}

								entryAnimation.Visibility.keys = keyframes;
							}
							else
							{
								ulong keyCount = stream.ReadUInt64();
								Keyframe[] keyframes = new Keyframe[ keyCount ];
							
								// Critical, get each single key
								for( ulong kIndex = 0; kIndex < keyCount; ++kIndex )
								{
									Keyframe key = new Keyframe();
								
									key.time          = stream.ReadSingle();
									key.value         = stream.ReadSingle();
									key.inTangent     = stream.ReadSingle();
									key.outTangent    = stream.ReadSingle();
									key.weightedMode  = ( WeightedMode )stream.ReadInt32();
									key.inWeight      = stream.ReadSingle();
									key.outWeight     = stream.ReadSingle();

									keyframes[ kIndex ] = key;
								}

								entryAnimation.Visibility.keys = keyframes;
							}

							entryAnimation.Visibility.preWrapMode  = ( WrapMode )stream.ReadInt32();
							entryAnimation.Visibility.postWrapMode = ( WrapMode )stream.ReadInt32();
						
							// Stored at its stream index, so landmark order is preserved.
							mediaPipeBodyAnimations[ eIndex ] = entryAnimation;
						}

						// The body landmarks are attached before the left hand count is read.
						estimatedPoseAnimation.BodyAnimation = mediaPipeBodyAnimations;


						// The left hand landmark count follows the last body landmark.
						ulong leftHandAnimationCount = stream.ReadUInt64();

						{
							// Sized from the stored count; zero gives an empty array.
							LandmarkAnimation[] mediaPipeLeftHandAnimation = new LandmarkAnimation[leftHandAnimationCount];

							for (ulong eIndex = 0; eIndex < leftHandAnimationCount; ++eIndex)
							{
								LandmarkAnimation entryAnimation = new LandmarkAnimation();

								entryAnimation.X = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.X.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.X.keys = keyframes;
								}

								entryAnimation.X.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.X.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Y = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Y.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Y.keys = keyframes;
								}

								entryAnimation.Y.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Y.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Z = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Z.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Z.keys = keyframes;
								}

								entryAnimation.Z.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Z.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Visibility = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Visibility.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Visibility.keys = keyframes;
								}

								entryAnimation.Visibility.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Visibility.postWrapMode = (WrapMode) stream.ReadInt32();


								mediaPipeLeftHandAnimation[eIndex] = entryAnimation;
							}

							// The left hand array is attached inside its block once complete.
							estimatedPoseAnimation.LeftHandAnimation = mediaPipeLeftHandAnimation;
						}

						// The right hand landmark count is read after the last left hand landmark.
						ulong rightHandAnimationCount = stream.ReadUInt64();

						{
							// Same four-curve entry layout as the other landmark groups.
							LandmarkAnimation[] mediaPipeRightHandAnimation = new LandmarkAnimation[rightHandAnimationCount];

							for (ulong eIndex = 0; eIndex < rightHandAnimationCount; ++eIndex)
							{
								LandmarkAnimation entryAnimation = new LandmarkAnimation();

								entryAnimation.X = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.X.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.X.keys = keyframes;
								}

								entryAnimation.X.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.X.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Y = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Y.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Y.keys = keyframes;
								}

								entryAnimation.Y.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Y.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Z = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Z.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Z.keys = keyframes;
								}

								entryAnimation.Z.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Z.postWrapMode = (WrapMode) stream.ReadInt32();


								entryAnimation.Visibility = new AnimationCurve();

								if (keySize == 28)
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									unsafe
									{
										fixed (Keyframe* kfPtr = keyframes)
										{
											if (keyCount > 0)
											{
												byte[] bytes = stream.ReadBytes((int) keyCount * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
												System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (System.IntPtr) kfPtr, keyframes.Length * System.Runtime.CompilerServices.Unsafe.SizeOf< Keyframe >());
											}
										}
									}

									entryAnimation.Visibility.keys = keyframes;
								}
								else
								{
									ulong keyCount = stream.ReadUInt64();
									Keyframe[] keyframes = new Keyframe[keyCount];

									// Critical, get each single key
									for (ulong kIndex = 0; kIndex < keyCount; ++kIndex)
									{
										Keyframe key = new Keyframe();

										key.time = stream.ReadSingle();
										key.value = stream.ReadSingle();
										key.inTangent = stream.ReadSingle();
										key.outTangent = stream.ReadSingle();
										key.weightedMode = (WeightedMode) stream.ReadInt32();
										key.inWeight = stream.ReadSingle();
										key.outWeight = stream.ReadSingle();

										keyframes[kIndex] = key;
									}

									entryAnimation.Visibility.keys = keyframes;
								}

								entryAnimation.Visibility.preWrapMode = (WrapMode) stream.ReadInt32();
								entryAnimation.Visibility.postWrapMode = (WrapMode) stream.ReadInt32();


								mediaPipeRightHandAnimation[eIndex] = entryAnimation;
							}

							estimatedPoseAnimation.RightHandAnimation = mediaPipeRightHandAnimation;

							// Mocap is set only here, after all three landmark groups have been
							// read.
							videoAnimation.Mocap = estimatedPoseAnimation;
						}
					}
					else
					{
						// The absent branch reads nothing, so the trailing orientation values
						// follow the flag directly.
						videoAnimation.Mocap = null;
					}

					// These three values follow the optional blocks, so they are read whether or
					// not calibration or mocap data was present: an int rotation and two one-byte
					// flip flags.
					videoAnimation.Rotation    = stream.ReadInt32();
					videoAnimation.FlippedX    = stream.ReadBoolean();
					videoAnimation.FlippedY    = stream.ReadBoolean();

					// FlippedY is the last field of a video animation; the next bytes start the
					// next one or the take number.
					videoAnimations.Add( videoAnimation );
				}
			
						
				// Attached after every video animation has been read.
				serializedProject.VideoAnimations = videoAnimations;
			}
			#endregion
			
			// A single int between the video section and the brilemexs; it belongs to no list.
			serializedProject.NextAvailableTakeNumber = stream.ReadInt32();
			
			#region Brilemexs
			// Each brilemex entry holds an id, a path, offsets, blend-shape remappings, eye remap
			// values, per-bone pose offsets, an import flag and a user name.
			ulong brilemexCount = stream.ReadUInt64();
			{
				// The type is written fully qualified from global:: so that the name refers to the
				// type rather than to the Brilemex namespace this code sits in.
				List< global::Brilemex.Serialization.V14.Brilemex > brilemexs = new List< global::Brilemex.Serialization.V14.Brilemex >();
				
				for( ulong brilemexIndex = 0; brilemexIndex < brilemexCount; ++brilemexIndex )
				{
					global::Brilemex.Serialization.V14.Brilemex brilemex = new global::Brilemex.Serialization.V14.Brilemex();
					// Id then path, the path being a length-prefixed string.
					brilemex.Id   = stream.ReadInt32();
					brilemex.Path = stream.ReadString();

					// Three floats, x, y and z, for the foot offset.
					Vector3 footOffset = new Vector3();
					footOffset.x = stream.ReadSingle();
					footOffset.y = stream.ReadSingle();
					footOffset.z = stream.ReadSingle();
					brilemex.FootOffset = footOffset;

					// Four floats stored in x, y, z, w order and assigned as read. The quaternion
					// is not normalised here.
					Quaternion rotationOffset = new Quaternion();
					rotationOffset.x = stream.ReadSingle();
					rotationOffset.y = stream.ReadSingle();
					rotationOffset.z = stream.ReadSingle();
					rotationOffset.w = stream.ReadSingle();
					brilemex.RotationOffset = rotationOffset;

					// Number of remapping entries; each is a name plus a minimum and maximum
					// float.
					ulong remappingCount = stream.ReadUInt64();
					List< RemappingBlendShapeApple > remappings = new List< RemappingBlendShapeApple >();
					
					for( ulong remappingIndex = 0; remappingIndex < remappingCount; ++remappingIndex )
					{
						RemappingBlendShapeApple remapping = new RemappingBlendShapeApple();
						
						// The name is read before its two floats.
						remapping.AppleName = stream.ReadString();

						remapping.MinRemapping = stream.ReadSingle();
						remapping.MaxRemapping = stream.ReadSingle();
					
						remappings.Add( remapping );
					}
				
					// The remapping list keeps its stored order.
					brilemex.AppleNameToBlendShapeRemapping = remappings;

					// Eight floats follow the remappings: four for the left eye, then four for the
					// right, each group in the order min vertical, max vertical, min horizontal,
					// max horizontal.
					EyeRemapValues leftEyeValues = new EyeRemapValues();
					
					leftEyeValues.MinVertical   = stream.ReadSingle();
					leftEyeValues.MaxVertical   = stream.ReadSingle();
					leftEyeValues.MinHorizontal = stream.ReadSingle();
					leftEyeValues.MaxHorizontal = stream.ReadSingle();

					brilemex.LeftEyeRemapValues = leftEyeValues;
					
					// The right eye values use the same four-float order as the left eye.
					EyeRemapValues rightEyeValues = new EyeRemapValues();
					
					rightEyeValues.MinVertical   = stream.ReadSingle();
					rightEyeValues.MaxVertical   = stream.ReadSingle();
					rightEyeValues.MinHorizontal = stream.ReadSingle();
					rightEyeValues.MaxHorizontal = stream.ReadSingle();

					brilemex.RightEyeRemapValues = rightEyeValues;


					// Number of pose offset entries. Each is a 4-byte bone value cast to
					// HumanBodyBones followed by three floats, 16 bytes per entry.
					ulong poseOffsetsCount = stream.ReadUInt64();
					Dictionary< HumanBodyBones, Vector3 > poseOffsets = new Dictionary< HumanBodyBones, Vector3 >();

					for (ulong index = 0; index < poseOffsetsCount; ++index)
					{
						HumanBodyBones key = HumanBodyBones.Hips;
						Vector3        value = new Vector3();

						// The cast keeps any int as it stands.
						key = (HumanBodyBones) stream.ReadInt32();

						value = new Vector3
						{
							x = stream.ReadSingle(),
							y = stream.ReadSingle(),
							z = stream.ReadSingle()
						};
						
						// Dictionary.Add throws ArgumentException if the key is already present,
						// so each bone may appear at most once per brilemex.
						poseOffsets.Add(key, value);
					}

					brilemex.PoseOffsets = poseOffsets;


					// The import flag and the user name close each brilemex entry.
					brilemex.EnforceTPoseOnImport = stream.ReadBoolean();
					brilemex.UserName             = stream.ReadString();

					brilemexs.Add( brilemex );
				}
			
						
				// Attached after all brilemex entries have been read.
				serializedProject.Brilemexs = brilemexs;
			}
			#endregion
			
			#region Takes
			// Each take stores its identity, an optional brilemex id, recording settings, an
			// animation bundle, optional in and out points, playback and video data, and mocap
			// intervals.
			ulong takeCount = stream.ReadUInt64();
			{
				List< global::Brilemex.Serialization.V14.Take > takes = new List< global::Brilemex.Serialization.V14.Take >();
				
				for( ulong takeIndex = 0; takeIndex < takeCount; ++takeIndex )
				{
					global::Brilemex.Serialization.V14.Take take = new global::Brilemex.Serialization.V14.Take();
					

					// Id then Name, both always present.
					take.Id   = stream.ReadInt32();
					take.Name = stream.ReadString();

					// Optional values use a one-byte flag, followed by the value only when the
					// flag is true. An absent id costs 1 byte; a present one costs 5.
					if( stream.ReadBoolean() )
					{
						take.BrilemexId = stream.ReadInt32();
					}
					else
					{
						take.BrilemexId = null;
					}
					
					
					// Three one-byte flags, then a counted run of per-bone flags.
					RecordingSettings recordingSettings = new RecordingSettings();
					
					recordingSettings.Facial  = stream.ReadBoolean();
					recordingSettings.LipSync = stream.ReadBoolean();
					recordingSettings.Audio   = stream.ReadBoolean();

					ulong humanBoneCount = stream.ReadUInt64();
					
					bool[] bones = new bool[ humanBoneCount ];
					// Reads one byte per bone and copies it into the bool array, one byte per
					// element; a count of 55 reads 55 bytes. This matches how BinaryReader stores
					// a boolean, as a single byte.
					Buffer.BlockCopy(stream.ReadBytes((int) humanBoneCount), 0, bones, 0, (int) humanBoneCount);
					
					recordingSettings.HumanBones = bones;
					
					take.RecordingSettings       = recordingSettings;

					
					// The bundle holds six optional ids in a fixed order (human, facial, lip-sync,
					// audio clip, transform, triangulated pose), followed by a counted list of
					// video ids. The ids are plain ints, not checked against the animations read
					// above.
					AnimationBundle animationBundle = new AnimationBundle();

					if( stream.ReadBoolean() )
					{
						animationBundle.HumanAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.HumanAnimationId = null;
					}
					
					if( stream.ReadBoolean() )
					{
						animationBundle.FacialAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.FacialAnimationId = null;
					}
					
					if( stream.ReadBoolean() )
					{
						animationBundle.LipSyncAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.LipSyncAnimationId = null;
					}
					
					if( stream.ReadBoolean() )
					{
						animationBundle.AudioClipAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.AudioClipAnimationId = null;
					}
					
					if( stream.ReadBoolean() )
					{
						animationBundle.TransformAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.TransformAnimationId = null;
					}
					
					if( stream.ReadBoolean() )
					{
						animationBundle.TriangulatedPoseAnimationId = stream.ReadInt32();
					}
					else
					{
						animationBundle.TriangulatedPoseAnimationId = null;
					}
					
					// The video ids are not individually optional; the count alone says how many
					// 4-byte ids follow.
					ulong videoAnimationIdCount = stream.ReadUInt64();

					List< int > videoIds = new List< int >();
					for( ulong eIndex = 0; eIndex < videoAnimationIdCount; ++eIndex )
					{
						int entry = stream.ReadInt32();

						videoIds.Add( entry );
					}

					animationBundle.VideoAnimationIds = videoIds;
					
					// The bundle is attached to the take before the in and out points are read.
					take.AnimationBundle = animationBundle;


					// In and Out are each optional floats using the flag-then-value pattern.
					if( stream.ReadBoolean() )
					{
						take.In = stream.ReadSingle();
					}
					else
					{
						take.In = null;
					}

					if( stream.ReadBoolean() )
					{
						take.Out = stream.ReadSingle();
					}
					else
					{
						take.Out = null;
					}

					// CurrentTime is always present and sits between the optional Out and the
					// optional video type.
					take.CurrentTime = stream.ReadSingle();

					// The optional video animation type is stored as an int and cast to the enum
					// as it stands.
					if (stream.ReadBoolean())
					{
						take.TakeVideoAnimationType = (TakeVideoAnimationType) stream.ReadInt32();
					}
					else
					{
						take.TakeVideoAnimationType = null;
					}
					
					// Optional calibration take reference, using the same flag-then-int layout.
					if (stream.ReadBoolean())
					{
						take.CalibrationTakeReferenceId = stream.ReadInt32();
					}
					else
					{
						take.CalibrationTakeReferenceId = null;
					}
					
					// The lens preset is a plain length-prefixed string without a presence flag.
					take.CurrentLensPreset = stream.ReadString();

					// Number of intervals; each is two floats, Start then End, 8 bytes per
					// interval.
					ulong intervalCount = stream.ReadUInt64();

					List< Interval > intervals = new List< Interval >();
					for( ulong eIndex = 0; eIndex < intervalCount; ++eIndex )
					{
						Interval interval = new Interval
						{
							Start = stream.ReadSingle(),
							End   = stream.ReadSingle()
						};
						
						intervals.Add( interval );
					}
				
				
					// The interval list keeps the stored order.
					take.HumanMotionFromMocap = intervals;
					
					// IsPose is the last field of a take.
					take.IsPose = stream.ReadBoolean();
					
					
					takes.Add( take );
				}
			
						
				// Attached after every take has been read.
				serializedProject.Takes = takes;
			}
			#endregion
			
			#region Timelines
			{
				// Exactly one timeline is read, with no count or presence flag before it. It holds
				// tracks of clips, followed by the timeline's own time and its in and out points.
				Timeline timeline = new Timeline();
				

				// Number of tracks; each track is a name, a counted list of clips and three flags.
				ulong trackCount = stream.ReadUInt64();
				
				List< Track > tracks = new List< Track >();

				for( ulong trackIndex = 0; trackIndex < trackCount; ++trackIndex )
				{
					Track track = new Track();

					// The track name comes before the clip count.
					track.Name = stream.ReadString();
					
					
					// Number of clips in this track.
					ulong clipCount = stream.ReadUInt64();
					
					List< Clip > clips = new List< Clip >();
					
					for( ulong clipIndex = 0; clipIndex < clipCount; ++clipIndex )
					{
						Clip clip = new Clip();
					
					
						// Clip order: Id, Name, cropped start and end, recording settings, five
						// filter lists, take reference, optional bundle sample, optional brilemex
						// id, Begin, group ids, IsPose.
						clip.Id                 = stream.ReadInt32();
						clip.Name               = stream.ReadString();
		
						// Two floats, cropped start then cropped end, both always present.
						clip.CroppedStart       = stream.ReadSingle();
						clip.CroppedEnd         = stream.ReadSingle();
		
						
						// Recording settings use the same layout as in takes: three flags, a bone
						// count, then one byte per bone.
						RecordingSettings recordingSettings = new RecordingSettings();
					
						recordingSettings.Facial  = stream.ReadBoolean();
						recordingSettings.LipSync = stream.ReadBoolean();
						recordingSettings.Audio   = stream.ReadBoolean();

						ulong humanBoneCount = stream.ReadUInt64();
						
						bool[] bones = new bool[ humanBoneCount ];
						Buffer.BlockCopy(stream.ReadBytes((int) humanBoneCount), 0, bones, 0, (int) humanBoneCount);
						
						recordingSettings.HumanBones = bones;
						
						clip.RecordingSettings       = recordingSettings;
		
		
						// Keyframe reduction filters: a count, then one float per filter.
						ulong keyframeReductionFiltersCount = stream.ReadUInt64();

						List< KeyframeReductionFilter > keyframeReductionFilters = new List< KeyframeReductionFilter >();
						for( ulong eIndex = 0; eIndex < keyframeReductionFiltersCount; ++eIndex )
						{
							KeyframeReductionFilter entry = new KeyframeReductionFilter();
							
							entry.ReductionAmount = stream.ReadSingle();

							keyframeReductionFilters.Add( entry );
						}

						clip.KeyframeReductionFilters = keyframeReductionFilters;
						


						// Lip-sync filters store only their count. Each entry is
						// default-constructed, and no bytes are read for it.
						ulong lipSyncFiltersCount = stream.ReadUInt64();

						List< LipSyncFilter> lipSyncFilters = new List< LipSyncFilter>();
						for( ulong eIndex = 0; eIndex < lipSyncFiltersCount; ++eIndex )
						{
							LipSyncFilter entry = new LipSyncFilter();
							
							lipSyncFilters.Add( entry );
						}
						
						clip.LipSyncFilters = lipSyncFilters;
						
						
						
						// Median filters store a 4-byte unsigned window size each.
						ulong medianFiltersCount = stream.ReadUInt64();

						List< MedianFilter > medianFilters = new List< MedianFilter >();
						for( ulong eIndex = 0; eIndex < medianFiltersCount; ++eIndex )
						{
							MedianFilter entry = new MedianFilter( );

							entry.WindowSize = stream.ReadUInt32();

							medianFilters.Add( entry );
						}
						
						clip.MedianFilters = medianFilters;
						
						
						
						// One-euro filters: each is a 4-byte body part value followed by four
						// floats (frequency, minimum cutoff, beta and derivative cutoff), 20 bytes
						// per filter.
						ulong oneEuroFiltersCount = stream.ReadUInt64();

						List< OneEuroFilter > oneEuroFilters = new List< OneEuroFilter >();
						for( ulong eIndex = 0; eIndex < oneEuroFiltersCount; ++eIndex )
						{
							OneEuroFilter entry = new OneEuroFilter();
							
							// The body part int is cast to the enum as it stands.
							entry.BodyPart               = ( BodyPart )stream.ReadInt32();
							entry.Frequency              = stream.ReadSingle();
							entry.MinimumCutoffFrequency = stream.ReadSingle();
							entry.Beta                   = stream.ReadSingle();
							entry.CutoffForDerivative    = stream.ReadSingle();

							oneEuroFilters.Add( entry );
						}
						
						clip.OneEuroFilters = oneEuroFilters;



						// Foot sliding filters: a threshold then an offset, two floats per filter.
						ulong removeFootSlidingFiltersCount = stream.ReadUInt64();

						List< RemoveFootSlidingFilter> removeFootSlidingFilters = new List< RemoveFootSlidingFilter>();
						for( ulong eIndex = 0; eIndex < removeFootSlidingFiltersCount; ++eIndex )
						{
							RemoveFootSlidingFilter entry = new RemoveFootSlidingFilter();

							entry.Threshold = stream.ReadSingle();
							entry.Offset    = stream.ReadSingle();

							removeFootSlidingFilters.Add(entry);
						}

						clip.RemoveFootSlidingFilters = removeFootSlidingFilters;

						
						// Unlike the other references in a clip, the take reference id is always
						// present, with no flag.
						clip.TakeReferenceId = stream.ReadInt32();
						
						// Presence flag for a whole bundle sample. When it is true, the bundle
						// follows with the same layout as a take's bundle, including its own
						// per-id flags.
						if( stream.ReadBoolean() )
						{
							AnimationBundle animationBundleSample = new AnimationBundle();

							if( stream.ReadBoolean() )
							{
								animationBundleSample.HumanAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.HumanAnimationId = null;
							}
					
							if( stream.ReadBoolean() )
							{
								animationBundleSample.FacialAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.FacialAnimationId = null;
							}
					
							if( stream.ReadBoolean() )
							{
								animationBundleSample.LipSyncAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.LipSyncAnimationId = null;
							}
					
							if( stream.ReadBoolean() )
							{
								animationBundleSample.AudioClipAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.AudioClipAnimationId = null;
							}
					
							if( stream.ReadBoolean() )
							{
								animationBundleSample.TransformAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.TransformAnimationId = null;
							}
					
							if( stream.ReadBoolean() )
							{
								animationBundleSample.TriangulatedPoseAnimationId = stream.ReadInt32();
							}
							else
							{
								animationBundleSample.TriangulatedPoseAnimationId = null;
							}
					
					
							// Video ids inside the sample: a count, then 4-byte ints.
							ulong videoAnimationIdCount = stream.ReadUInt64();

							List< int > videoIds = new List< int >();
							for( ulong eIndex = 0; eIndex < videoAnimationIdCount; ++eIndex )
							{
								int entry = stream.ReadInt32();

								videoIds.Add( entry );
							}

							animationBundleSample.VideoAnimationIds = videoIds;
					
							clip.AnimationBundleSample = animationBundleSample;
						}
						else
						{
							// The absent branch reads nothing, so the brilemex flag follows
							// immediately.
							clip.AnimationBundleSample = null;
						}

						// Optional brilemex id, flag then value.
						if( stream.ReadBoolean() )
						{
							clip.BrilemexId = stream.ReadInt32();
						}
						else
						{
							clip.BrilemexId = null;
						}
		
		
						// Begin is read after the optional blocks, so its byte position depends on
						// which flags were set.
						clip.Begin                  = stream.ReadSingle();
						
						
						// Group ids: a count, then 4-byte ints.
						ulong clipGroupsCount = stream.ReadUInt64();
					
						List< int > clipIds = new List< int >();
						for( ulong takeIndex = 0; takeIndex < clipGroupsCount; ++takeIndex )
						{
							int entry = stream.ReadInt32();
						
							clipIds.Add( entry );
						}
							
						clip.GroupIds = clipIds;
						
						
						// IsPose closes each clip.
						clip.IsPose = stream.ReadBoolean();

						clips.Add( clip );
					}
					
					// Clips keep their stored order within the track.
					track.Clips = clips;
					
					// Three track flags follow the track's last clip: Sampling, Locked, Visible.
					track.Sampling = stream.ReadBoolean();
					track.Locked = stream.ReadBoolean();
					track.Visible = stream.ReadBoolean();

					tracks.Add( track );
				}
			
				// Tracks keep their stored order on the timeline.
				timeline.Tracks = tracks;
				
				
				// Timeline-level values come after the last track: the current time, then optional
				// In and Out.
				timeline.CurrentTime = stream.ReadSingle();

				if( stream.ReadBoolean() )
				{
					timeline.In = stream.ReadSingle();
				}
				else
				{
					timeline.In = null;
				}

				if( stream.ReadBoolean() )
				{
					timeline.Out = stream.ReadSingle();
				}
				else
				{
					timeline.Out = null;
				}

				// The timeline is assigned directly, not wrapped in a list.
				serializedProject.Timeline = timeline;
			}

			#endregion

			// The timeline's optional Out is the last value read. Any bytes after it in the stream
			// are left unread.
			return serializedProject;
		}
	}
}
