/*
 * Holds a primary and a secondary progress string in static volatile fields and combines them into
 * one display label.
 */
namespace Brilemex
{
    using UnityEngine;

    /// <summary>
    /// フレーム処理の進捗を格納する。
    /// </summary>
    public static class StatusContext
    {
        private static volatile string? processProgress;
        private static volatile string? effectProgress;

        /// <summary>
        /// With both set the label reads "secondary: primary", for example "Blur: 3/10"; otherwise
        /// it is the primary value alone, which may be null even when the secondary is set.
        /// </summary>
        public static string? Label => processProgress != null && effectProgress != null
            ? $"{effectProgress}: {processProgress}"
            : processProgress;

        /// <summary>
        /// 計算経過情報の変更を処理中段階にする
        /// </summary>
        public static void SetPrimary(string? progress)
        {
            processProgress = progress;
        }

        public static void SetSecondary(string? progress)
        {
            effectProgress = progress;
        }

        /// <summary>
        /// 計算経過情報を未計算にする
        /// </summary>
        public static void Reset()
        {
            processProgress = null;
            effectProgress = null;
        }
    }
}
