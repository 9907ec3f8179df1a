/*
 * A mutable value type holding one tracked point as X, Y, Z plus a visibility value. It can be
 * built from vectors, separate floats or a slice of a double array, linearly blended between two
 * points, and converted explicitly to Vector3 or Vector2.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Brilemex
{
    public struct Landmark
    {
        public float Visibility
        {
            // The readonly getters let these be read on readonly instances without a defensive
            // copy.
            readonly get => visibility;
            set => visibility = value;
        }

        public float X
        {
            readonly get => x;
            set => x = value;
        }

        public float Y
        {
            readonly get => y;
            set => y = value;
        }

        public float Z
        {
            readonly get => z;
            set => z = value;
        }

        public Vector3 Position
        {
            get => new Vector3(X, Y, Z);
            set
            {
                X = value.x;
                Y = value.y;
                Z = value.z;
            }
        }
        
        private float visibility;
        private float x;
        private float y;
        private float z;

        /// <summary>
        /// The w component is stored as Visibility. Calling this() zero-initialises the fields
        /// before the property setters run, which the struct needs because the setters are instance
        /// members.
        /// </summary>
        public Landmark(Vector4 positionAndVisibility) : this()
        {
            X = positionAndVisibility.x;
            Y = positionAndVisibility.y;
            Z = positionAndVisibility.z;
            Visibility = positionAndVisibility.w;
        }

        public Landmark(Vector3 position, float visibility) : this()
        {
            X = position.x;
            Y = position.y;
            Z = position.z;
            Visibility = visibility;
        }
        
        public Landmark(float x, float y, float z, float visibility) : this()
        {
            X = x;
            Y = y;
            Z = z;
            Visibility = visibility;
        }

        /// <summary>
        /// landmarkIndex is the offset of the first of four consecutive doubles, not a landmark
        /// number. For example, 8 reads elements 8, 9 and 10 as the position and 11 as visibility.
        /// </summary>
        public static Landmark FromDoubleArray(double[] vector, int landmarkIndex)
        {
            var result = new Landmark
            {
                Position = new Vector3
                {
                    x = (float)vector[landmarkIndex],
                    y = (float)vector[landmarkIndex + 1],
                    z = (float)vector[landmarkIndex + 2]
                },
                Visibility = (float)vector[landmarkIndex + 3]
            };
            return result;
        }

        /// <summary>
        /// Mathf.Lerp clamps t to 0..1, so t = 1.5 returns b, and t = 0.25 moves a quarter of the
        /// way from a toward b for each component and visibility.
        /// </summary>
        public static Landmark Interpolate(Landmark a, Landmark b, float t)
        {
            return new Landmark
            {
                Position = new Vector3
                {
                    x = Mathf.Lerp(a.Position.x, b.Position.x, t),
                    y = Mathf.Lerp(a.Position.y, b.Position.y, t),
                    z = Mathf.Lerp(a.Position.z, b.Position.z, t)
                },
                Visibility = Mathf.Lerp(a.Visibility, b.Visibility, t)
            };
        }

        public static explicit operator Vector3(Landmark landmark) => landmark.Position;
        /// <summary>
        /// Drops Z and visibility.
        /// </summary>
        public static explicit operator Vector2(Landmark landmark) => new Vector2(landmark.X, landmark.Y);

        public override string ToString()
        {
            return $"({nameof(X)}: {X}, {nameof(Y)}: {Y}, {nameof(Z)}: {Z}, {nameof(Visibility)}: {Visibility})";
        }
    }
}
