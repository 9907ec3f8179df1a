/*
 * Cleans a sequence of pose frames by handing them to an external Python "harmony" process and
 * reading back repaired frames of the same count. ResolveModelPath picks the folder holding
 * harmony_model.pt, and RepairFramesAsync launches the process with that folder in its
 * environment. Stream then writes a header and every frame, reads progress updates until the
 * process signals it is done, and reads the cleaned frames and one score per frame. PackFrame and
 * UnpackFrame map each frame to and from a flat array of 179 floats. On any failure other than
 * cancellation, the caller gets the input frames back unchanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    public static class HarmonyRepairer
    {
        /// <summary>
        /// First value written to the stream, ahead of the frame rate and frame count.
        /// </summary>
        const int MagicNumber = 1;
        /// <summary>
        /// Per-frame layout: 3 hips position + 3 hips rotation + 57 joints × 3 (joints 1..57) + 2
        /// planted flags = 179.
        /// </summary>
        const int FrameDimensions = 179;
        const int JointCount = 58;

        public static string ModelDirectory => Path.Combine(ModuleInstaller.InstalledModulesPath, "Harmony2");

        /// <summary>
        /// The environment variable wins only if its trimmed value names a folder that contains
        /// harmony_model.pt. Otherwise the installed module folder is used, and null means neither
        /// folder has the file.
        /// </summary>
        public static string ResolveModelPath()
        {
            string env = System.Environment.GetEnvironmentVariable("BRILEMEX_HARMONY_MODEL")?.Trim();
            if (HasModelFile(env))
                return env;
            if (!HasModelFile(ModelDirectory))
                return null;
            return ModelDirectory;
        }

        /// <summary>
        /// Re-resolves on each access, so the file checks run every time.
        /// </summary>
        public static bool IsAvailable => ResolveModelPath() != null;

        public static Task<PoseFrame[]> RepairFramesAsync(PoseFrame[] frames, double secondsPerFrame, IProgress<float> progressCallback = null, CancellationToken cancellationToken = default)
        {
            return Task.Run(() =>
            {
                string model = ResolveModelPath();
                // Fewer than two frames, or no model, returns the same array without starting a
                // process.
                if (model == null || frames.Length < 2)
                    return frames;

                const string command = "harmony";
                var environment = new System.Collections.Generic.Dictionary<string, string>();
                environment["BRILEMEX_HARMONY_MODEL"] = model;
                using Process process = PythonProcessLauncher.RunForceModule(command, environment, true, true, true, ModuleInstaller.InstalledModulesPath);
                // Reading stderr in the background lets the process keep writing to it while
                // stdout is consumed, and the text is available for the warning below.
                Task<string> stderr = process.StandardError.ReadToEndAsync();
                try
                {
                    using var client = new BinaryStreamCodec(
                        process.StandardOutput.BaseStream,
                        process.StandardInput.BaseStream,
                        1024,
                        314572800);
                    return Stream(client, frames, 1.0 / secondsPerFrame, progressCallback, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates to the caller instead of falling back to the tracked
                    // frames.
                    throw;
                }
                catch (Exception e)
                {
                    if (!process.HasExited)
                        process.Kill();
                    Debug.LogWarning($"Harmony couldn't clean this take, so it's left as tracked.\n{e}\n{stderr.Result}");
                    // Failures return the original frames, so callers always get a usable result.
                    return frames;
                }
                finally
                {
                    // Also runs after success and cancellation, so the child process never
                    // outlives this call.
                    if (!process.HasExited)
                        process.Kill();
                }
            }, cancellationToken);
        }

        /// <summary>
        /// The order must match the process: magic, fps, count, then count × 179 floats. Replies
        /// are (true, progress)* then false, then count, count × 179 floats, and count scores.
        /// </summary>
        static PoseFrame[] Stream(BinaryStreamCodec client, PoseFrame[] frames, double framesPerSecond, IProgress<float> progressCallback, CancellationToken cancellationToken)
        {
            client.WriteInt32(MagicNumber);
            client.WriteDouble(framesPerSecond);
            client.WriteInt32(frames.Length);
            float[] values = new float[FrameDimensions];
            foreach (PoseFrame frame in frames)
            {
                PackFrame(frame, values);
                foreach (float value in values)
                    client.WriteSingle(value);
            }
            client.Flush();

            while (client.ReadBool())
            {
                float progress = client.ReadSingle();
                // Cancellation is only checked between progress messages, so it cannot interrupt
                // the initial write or the final read.
                cancellationToken.ThrowIfCancellationRequested();
                progressCallback?.Report(progress);
            }

            int count = client.ReadInt32();
            if (count != frames.Length)
                throw new Exception($"Harmony sent {count} frames back, expected {frames.Length}.");
            PoseFrame[] cleaned = new PoseFrame[count];
            for (int index = 0; index < count; index++)
            {
                for (int dimension = 0; dimension < FrameDimensions; dimension++)
                    values[dimension] = client.ReadSingle();
                cleaned[index] = UnpackFrame(values);
            }
            // Scores above 0.99 are only counted for the log message; they do not change the
            // returned frames.
            int gated = 0;
            for (int index = 0; index < count; index++)
                if (client.ReadSingle() > 0.99f)
                    gated++;
            Debug.Log($"Harmony repaired {gated} of {count} frames.");
            return cleaned;
        }

        static void PackFrame(PoseFrame frame, float[] values)
        {
            SetVector(values, 0, frame.HipsPosition);
            SetVector(values, 3, frame.HipsRotation);
            for (int index = 1; index < JointCount; index++)
                SetVector(values, 6 + ((index - 1) * 3), frame.JointRotations[index]);
            values[177] = frame.PlantedLeft;
            values[178] = frame.PlantedRight;
        }

        static PoseFrame UnpackFrame(float[] values)
        {
            // Element 0 is never assigned, so it stays Vector3.zero in every unpacked frame.
            var jointAngles = new Vector3[JointCount];
            for (int index = 1; index < JointCount; index++)
                jointAngles[index] = GetVector(values, 6 + ((index - 1) * 3));
            return new PoseFrame(
                GetVector(values, 0),
                GetVector(values, 3),
                jointAngles,
                values[177],
                values[178]);
        }

        static void SetVector(float[] values, int offset, Vector3 value)
        {
            values[offset] = value.x;
            values[offset + 1] = value.y;
            values[offset + 2] = value.z;
        }

        static Vector3 GetVector(float[] values, int offset)
        {
            return new Vector3(values[offset], values[offset + 1], values[offset + 2]);
        }

        internal static bool HasModelFile(string folder)
        {
            return !string.IsNullOrWhiteSpace(folder)
                && File.Exists(Path.Combine(folder, "harmony_model.pt"));
        }
    }
}
