/*
 * Describes an axis convention as bit flags that record which axis is right and which is up,
 * whether each is negated, and whether forward is negated.
 */
using System;

namespace Brilemex.Serialization
{
    [Flags]
    public enum CoordinateSystem
    {
        RIGHT_X = 0x00000001,
        RIGHT_Y = 0x00000002,
        RIGHT_Z = 0x00000004,
        RIGHT_NEG = 0x00000008,
        UP_X = 0x00000010,
        UP_Y = 0x00000020,
        UP_Z = 0x00000040,
        UP_NEG = 0x00000080,
        FORWARD_NEG = 0x00000100,

        /// <summary>
        /// Unity is 0x21, which is X right and Y up with nothing negated; each later alias reuses
        /// one of these combined values.
        /// </summary>
        Unity = RIGHT_X | UP_Y,
        
        MayaY = RIGHT_X | RIGHT_NEG | UP_Y,
        MayaZ = RIGHT_X | RIGHT_NEG | UP_Z | FORWARD_NEG,

        Blender = MayaZ,

        NOT_FBX_TODO = MayaY,
        
        Gltf = MayaY,

        Adam = MayaY,
    }
}
