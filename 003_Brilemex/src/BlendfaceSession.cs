/*
 * Runs a Python module as a child process and trades image chunks for blend shape weights through
 * its standard input and output. The constructor starts the process and wraps both pipes in a
 * codec. Each Exchange writes one chunk, flushes and reads one reply. A failed exchange marks the
 * session stopped and rethrows with the process's stderr text. Only Dispose releases the codec and
 * the process.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Brilemex.Packets;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Assertions;
using MonoProcess = System.Diagnostics.Process;

namespace Brilemex
{
    public sealed class BlendfaceSession : IDisposable
    {
        private readonly Task<string> stderrTask;
        private readonly MonoProcess process;
        private readonly BinaryStreamCodec codec;
        private bool disposed;
        private volatile bool isRunning = true;

        public bool IsRunning
        {
            get { return isRunning; }
        }

        public BlendfaceSession()
        {
            process = PythonProcessLauncher.RunForceModule(
                "blendface",
                null,
                true,
                true,
                true,
                ModuleInstaller.InstalledModulesPath
            );
            // Stderr is read to its end in the background from the start, so its full text is
            // ready to attach when an exchange fails.
            stderrTask = process.StandardError.ReadToEndAsync();
            codec = new BinaryStreamCodec
            (
                process.StandardOutput.BaseStream,
                process.StandardInput.BaseStream,
                1024,
                300 * 1024 * 1024 // 300 MB
            );
        }

        public void Dispose()
        {
            if (disposed) return;
            if (!process.HasExited)
            {
                process.Kill();
            }

            codec.Dispose();
            process.Dispose();
            disposed = true;
        }

        /// <summary>
        /// Kills the process if it is still running and marks this session as no longer running.
        /// </summary>
        public void Stop()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }

            isRunning = false;
        }

        public BlendShapeWeights Exchange(ImageChunk chunk)
        {
            try
            {
                var weights = Transfer
                (
                    chunk,
                    codec
                );
                return weights;
            }
            catch (Exception e)
            {
                isRunning = false;
                // Result blocks until stderr reaches its end, which happens once the process exits
                // or closes it.
                throw new Exception(stderrTask.Result, e);
            }
        }

        private static BlendShapeWeights Transfer(
            ImageChunk chunk, BinaryStreamCodec stream)
        {
            chunk.Write(stream);
            stream.Flush();
            // A false flag means there are no weights for this chunk, and the method returns null.
            // A true flag is followed by one unused float and then 51 weights, each scaled by 100,
            // so 0.25 becomes 25.
            if (stream.ReadBool())
            {
                var weights = new BlendShapeWeights();
                stream.ReadSingle();
                for (var i = 0; i < 51; i++)
                {
                    weights[i] = stream.ReadSingle() * 100;
                }

                return weights;
            }

            return null;
        }
    }
}
