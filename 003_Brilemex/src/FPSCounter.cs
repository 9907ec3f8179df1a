/*
 * Shows a frame rate averaged over the last 50 frames in a text field. The digit strings are built
 * once, so each frame's update makes no new string.
 */
using TMPro;
using UnityEngine;

namespace Brilemex
{
   public sealed class FPSCounter : MonoBehaviour
    {
        [SerializeField] private TMP_Text fpsText;
        
        private static string[] GenerateArrayOfStringFromZeroTo999() 
        {
            var result = new string[1000];
            for (var i = 0; i < result.Length; i++) result[i] = i.ToString();
            // The last entry reads "999+", so after clamping any rate of 999 or above shows that
            // entry.
            result[result.Length - 1] = $"{result.Length - 1}+";
            return result;
        }

        private readonly string[] cachedFPSStrings = GenerateArrayOfStringFromZeroTo999();

        private float[] fpsAccumulator;
        private int fpsNextPeriod;
        
        private void Awake()
        {
            fpsAccumulator = new float[50];
        }

        private float GetFps()
        {
            var total = 0f;
            foreach (var t in fpsAccumulator) total += t;
            // The average rate is the frame count divided by the total time. For example, 50
            // frames of 0.02 s total 1 s, giving 50 / 1 = 50.
            return fpsAccumulator.Length / total;
        }
        
        private void Update()
        {
            fpsAccumulator[fpsNextPeriod] = Time.unscaledDeltaTime;
            // Wrapping the write index makes the array a ring that keeps only the latest 50 frame
            // times.
            fpsNextPeriod = (fpsNextPeriod + 1) % fpsAccumulator.Length;

            int fps = Mathf.RoundToInt(GetFps());
            if (fps < 0) fps = 0;
            if (fps > cachedFPSStrings.Length - 1) fps = cachedFPSStrings.Length - 1;
            
            fpsText.text = cachedFPSStrings[fps];
        }
    }
}
