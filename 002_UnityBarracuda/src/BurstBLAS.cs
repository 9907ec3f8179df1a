/*
 * Declares BurstBLAS, a class holding no state whose only member is an empty public constructor.
 */
using UnityEngine;
using UnityEngine.Assertions;
using Unity.Jobs;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Barracuda;
using Unity.Burst;

namespace Unity.Barracuda
{
    /// <summary>
    /// Preserve keeps this type from being removed by Unity's managed code stripping.
    /// </summary>
    [UnityEngine.Scripting.Preserve]
    public class BurstBLAS
    {
        public BurstBLAS()
        {
        }
    }
}
