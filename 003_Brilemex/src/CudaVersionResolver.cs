/*
 * Chooses a version string from the GPU's compute capability, which it learns by running
 * nvidia-smi and parsing its CSV output. The result is cached after the first successful query. A
 * failed query leaves the cache null, so each later call runs the process again and throws until
 * one succeeds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    public static class CudaVersionResolver
    {
        private static string? _version;

        public static string GetCudaVersion()
        {
            if (_version == null)
            {
                var version = QueryComputeCapability();

                if (version != null)
                {
                    (int major, int _) = version.Value;
                    // A major version below 8 gives "12.6" and anything else gives "12.8":
                    // capability 7.5 gives "12.6" and 8.6 gives "12.8".
                    _version = major switch
                    {
                        < 8 => "12.6",
                        _ => "12.8",
                    };
                }
            }

            return _version ?? throw new NotSupportedException();
        }

        public static (int major, int minor)? QueryComputeCapability()
        {
            try
            {
                var nvidiaSmi = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = "nvidia-smi",
                };
                nvidiaSmi.ArgumentList.Add("--query-gpu=compute_cap");
                nvidiaSmi.ArgumentList.Add("--format=csv");
                nvidiaSmi.RedirectStandardInput = false;
                nvidiaSmi.RedirectStandardOutput = true;
                nvidiaSmi.RedirectStandardError = true;

                using var smiProcess = Process.Start(nvidiaSmi)!;
                // Reading stderr on its own task keeps the process from stalling on a full error
                // pipe while stdout is read to the end.
                smiProcess.StandardError.ReadToEndAsync().ContinueWith(t =>
                {
                    if (!string.IsNullOrWhiteSpace(t.Result))
                    {
                        Debug.LogError(t.Result);
                    }
                });
                string output = smiProcess.StandardOutput.ReadToEnd();
                // The first CSV row is the header, so element 1 is the first GPU's value; for
                // example "8.6" gives (8, 6).
                string firstOutput = output.Split("\n")[1];
                var computeCap = firstOutput.Split(".");
                var major = int.Parse(computeCap[0].Trim());
                var minor = int.Parse(computeCap[1].Trim());
                return (major, minor);
            }
            catch (Win32Exception e)
            {
                Debug.LogException(e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            // Reached after any exception, such as a missing executable or unparsable output, and
            // each one is logged above.
            return null;
        }
    }
}
