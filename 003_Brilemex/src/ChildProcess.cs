using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Brilemex
{
    /// <summary>
    /// A child program started without a window, with the streams its caller asks for redirected.
    /// Wraps <see cref="Process"/> the way <see cref="PythonProcessLauncher"/> starts the Python
    /// worker, but runs the given executable directly.
    /// </summary>
    public sealed class ChildProcess : IDisposable
    {
        private readonly Process process;

        private ChildProcess(Process process) => this.process = process;

        /// <summary>
        /// Starts <paramref name="executable"/> with each argument passed as one argv entry.
        /// A null working directory starts the child in this process's current directory.
        /// </summary>
        public static ChildProcess Start(string executable, IEnumerable<string> arguments, string workingDirectory,
            bool redirectInput, bool redirectOutput, bool redirectError,
            IDictionary<string, string> environmentVariables)
        {
            var startInfo = new ProcessStartInfo(executable)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardInput = redirectInput,
                RedirectStandardOutput = redirectOutput,
                RedirectStandardError = redirectError,
                WorkingDirectory = workingDirectory ?? "",
            };
            foreach (var argument in arguments)
                startInfo.ArgumentList.Add(argument);
            if (environmentVariables != null)
                foreach (var kv in environmentVariables)
                    startInfo.Environment[kv.Key] = kv.Value;
            return new ChildProcess(Process.Start(startInfo));
        }

        /// <summary>Starts ffmpeg (or ffprobe) at <paramref name="ffmpegPath"/>; see <see cref="Start"/>.</summary>
        public static ChildProcess BeginFfmpegProcess(string ffmpegPath, IEnumerable<string> arguments, string workingDirectory,
            bool redirectInput, bool redirectOutput, bool redirectError,
            IDictionary<string, string> environmentVariables)
            => Start(ffmpegPath, arguments, workingDirectory, redirectInput, redirectOutput, redirectError, environmentVariables);

        public StreamWriter StandardInput => process.StandardInput;

        public StreamReader StandardOutput => process.StandardOutput;

        public StreamReader StandardError => process.StandardError;

        public int ExitCode => process.ExitCode;

        public bool HasExited() => process.HasExited;

        public void Kill() => process.Kill(true);

        public void WaitForExit() => process.WaitForExit();

        public void WaitUntilExit() => process.WaitForExit();

        public void Dispose() => process.Dispose();
    }
}
