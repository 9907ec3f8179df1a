/*
 * Overwrites a Unity HumanPose with one fixed set of values: body position, body rotation and
 * every muscle from index 0 to 94. The pose is passed by reference, so the struct's fields change
 * in the caller, and an existing muscles array is filled in place rather than replaced.
 */
using UnityEngine;

namespace Brilemex
{
    public static class PoseDefaults
    {
        public static void ApplyDefaultPose(ref HumanPose pose)
        {
            // The length check runs before any write, so a pose with a wrong-sized muscles array
            // is left untouched; the exception has no message and names the parameter "muscles".
            if (pose.muscles != null && pose.muscles.Length != HumanTrait.MuscleCount)
            {
                throw new System.ArgumentException(null, nameof(pose.muscles));
            }

            // Root position and rotation are replaced outright, whatever the pose held before.
            pose.bodyPosition = new Vector3(
                -0.008033674f,
                0.9752744f,
                -0.005917701f);

            pose.bodyRotation = new Quaternion(
                0.02346011f,
                0.04093767f,
                0.005572095f,
                0.9988708f);

            // Allocation happens only for null; an array that passed the check above is reused, so
            // any other holder of that same array reference also sees the new values.
            pose.muscles ??= new float[HumanTrait.MuscleCount];

            // The writes use fixed indices 0 to 94, so they rely on HumanTrait.MuscleCount being
            // at least 95; a smaller count would make the first out-of-range write throw
            // IndexOutOfRangeException after earlier entries were already changed.
            pose.muscles[0] = -0.08400679f;
            pose.muscles[1] = 0.06760593f;
            pose.muscles[2] = -0.02853988f;
            pose.muscles[3] = -0.02895868f;
            pose.muscles[4] = 0.03956366f;
            pose.muscles[5] = -0.003345832f;
            pose.muscles[6] = -0.0566536f;
            pose.muscles[7] = 0.07941322f;
            pose.muscles[8] = -0.007784986f;
            pose.muscles[9] = -0.1406541f;
            pose.muscles[10] = 0.01149086f;
            pose.muscles[11] = -0.0007435997f;
            pose.muscles[12] = -0.1405146f;
            pose.muscles[13] = 0.0123282f;
            pose.muscles[14] = 0.00310219f;
            // Indices 15 to 20 are written as explicit zeros rather than skipped, so a reused
            // array does not keep earlier values there.
            pose.muscles[15] = 0f;
            pose.muscles[16] = 0f;
            pose.muscles[17] = 0f;
            pose.muscles[18] = 0f;
            pose.muscles[19] = 0f;
            pose.muscles[20] = 0f;
            pose.muscles[21] = 0.386114f;
            pose.muscles[22] = 0.09133993f;
            pose.muscles[23] = -0.2146151f;
            pose.muscles[24] = 0.8321237f;
            pose.muscles[25] = 0.3630952f;
            pose.muscles[26] = 0.0525939f;
            pose.muscles[27] = -0.07071152f;
            pose.muscles[28] = -0.09857013f;
            pose.muscles[29] = 0.5620852f;
            pose.muscles[30] = -0.1260166f;
            pose.muscles[31] = -0.3223895f;
            pose.muscles[32] = 0.9053176f;
            pose.muscles[33] = 0.4964061f;
            pose.muscles[34] = -0.04307455f;
            pose.muscles[35] = 0.07987336f;
            pose.muscles[36] = -0.1456577f;
            pose.muscles[37] = -0.879543f;
            pose.muscles[38] = -1.00867f;
            pose.muscles[39] = -0.5400078f;
            pose.muscles[40] = 0.2001695f;
            pose.muscles[41] = -0.4108438f;
            pose.muscles[42] = 1.056828f;
            pose.muscles[43] = 0.7425257f;
            pose.muscles[44] = -0.02213813f;
            pose.muscles[45] = 0.2105107f;
            pose.muscles[46] = -1.029648f;
            pose.muscles[47] = -0.8602105f;
            pose.muscles[48] = -0.3864957f;
            pose.muscles[49] = 0.2141737f;
            pose.muscles[50] = -0.4792057f;
            pose.muscles[51] = 0.9982113f;
            pose.muscles[52] = 0.5186122f;
            pose.muscles[53] = -0.02001474f;
            pose.muscles[54] = 0.2381823f;
            pose.muscles[55] = -1.551613f;
            pose.muscles[56] = -0.3287314f;
            pose.muscles[57] = -0.1212616f;
            pose.muscles[58] = 0.7548964f;
            pose.muscles[59] = 0.5913131f;
            pose.muscles[60] = -0.4588058f;
            pose.muscles[61] = 0.5367419f;
            pose.muscles[62] = 0.6917549f;
            pose.muscles[63] = 0.4865391f;
            pose.muscles[64] = -0.4561306f;
            pose.muscles[65] = 0.5417894f;
            pose.muscles[66] = 0.3461013f;
            pose.muscles[67] = 0.4125344f;
            pose.muscles[68] = -0.3404296f;
            pose.muscles[69] = 0.2668231f;
            pose.muscles[70] = 0.4216365f;
            pose.muscles[71] = 0.2691725f;
            pose.muscles[72] = -0.2703173f;
            pose.muscles[73] = 0.5384912f;
            pose.muscles[74] = 0.4911577f;
            pose.muscles[75] = -1.403771f;
            pose.muscles[76] = -0.3281494f;
            pose.muscles[77] = -0.2419278f;
            pose.muscles[78] = 0.7122361f;
            pose.muscles[79] = 0.6474497f;
            pose.muscles[80] = -0.2888387f;
            pose.muscles[81] = 0.5395925f;
            pose.muscles[82] = 0.6278266f;
            pose.muscles[83] = 0.4407072f;
            pose.muscles[84] = -0.433189f;
            pose.muscles[85] = 0.5347185f;
            pose.muscles[86] = 0.3421043f;
            pose.muscles[87] = 0.3788145f;
            pose.muscles[88] = -0.8117997f;
            pose.muscles[89] = 0.4620596f;
            pose.muscles[90] = 0.3184492f;
            pose.muscles[91] = 0.2648231f;
            pose.muscles[92] = -0.3558764f;
            pose.muscles[93] = 0.5363519f;
            // This is the last write; if MuscleCount were above 95, the higher entries would keep
            // what the array held before, which is zero for a freshly allocated one.
            pose.muscles[94] = 0.4021674f;
        }
    }
}
