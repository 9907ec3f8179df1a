/*
 * Wraps a native detection engine whose state lives in an unmanaged buffer. The buffer is sized by
 * the engine, initialised from a model file chosen by size, run on pinned 8-bit RGB images, and
 * destroyed on disposal. Detect copies each returned native record into a managed list. Native
 * failures surface as the exception reported by the shared native runtime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Brilemex
{

	public sealed class Detector : IDisposable
	{

        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl, EntryPoint = "detect_sizeof")]
        private static extern ulong detect_sizeof();

        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl, EntryPoint = "detect_create")]
        private static extern bool detect_create(IntPtr runtime, IntPtr state, [MarshalAs(UnmanagedType.LPUTF8Str)] string path);

        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl, EntryPoint = "detect_destroy")]
        private static extern void detect_destroy(IntPtr state);

        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl, EntryPoint = "detect_run")]
        private static extern bool detect_run(
            IntPtr runtime, IntPtr state, [In] ref Preprocessing.InputSpec detectParameter,
            out int resultCount, out IntPtr resultData);

        /// <summary>
        /// Sequential layout matches the native record that Detect reads back: four ints followed
        /// by a double score.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Detection
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
            public double Score;
        }

        public enum DetectorSize : int
        {
            Tiny = 0,
            Small = 1,
            Medium = 2,
            Large = 3,
            Huge = 4
        }

        /// <summary>
        /// The engine reports how many bytes its state needs. This buffer is allocated with the
        /// object, its address is passed to every native call, and Release frees it.
        /// </summary>
        private readonly IntPtr buffer = Marshal.AllocCoTaskMem((int)detect_sizeof());

        public IntPtr NativeBuffer
            => buffer;

        private bool disposed = false;

        public Detector(DetectorSize size)
        {
            // The model file is picked by the enum's numeric value, so Medium loads Detect2.model
            // from the installed modules folder. A true return is treated as failure.
            if (detect_create(NativeRuntime.Instance.Handle,
                NativeBuffer,
                Path.Combine(ModuleInstaller.InstalledModulesPath, $"Detect{(int)size}.model")))
            {
                throw NativeRuntime.Instance.GetLastException();
            }
        }

        public List<Detection> Detect(int width, int height, byte[] data)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(Detect));
            }
            List<Detection> result = new();
            // Pinning stops the garbage collector from moving the array while the engine reads it
            // through its raw address. The finally block unpins it even when the native call
            // throws.
            GCHandle pinnedArray = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Preprocessing.InputSpec detectParameter = new()
                {
                    DataType = Preprocessing.InputSpec.Dtype.U8,
                    DataLayout = Preprocessing.InputSpec.Layout.HWC,
                    ChannelOrder = Preprocessing.InputSpec.Order.RGB,
                    ValueRange = new()
                    {
                        type = Preprocessing.InputSpec.Range.Type.P0_P255
                    },
                    Height = height,
                    Width = width,
                    StrideBytes = pinnedArray.AddrOfPinnedObject()
                };
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(Detect));
                }
                if (detect_run(NativeRuntime.Instance.Handle, NativeBuffer, ref detectParameter,
                    out int resultCount, out IntPtr resultData))
                {
                    throw NativeRuntime.Instance.GetLastException();
                }

                {
                    result.Clear();
                    int size = Marshal.SizeOf<Detection>();
                    // Records are read at a fixed stride of the marshalled struct size. With a
                    // size of 24, record 2 starts 48 bytes past resultData. A count of zero leaves
                    // the list empty.
                    for (int i = 0; i < resultCount; i++)
                    {
                        result.Add(Marshal.PtrToStructure<Detection>(new IntPtr(resultData.ToInt64() + i * size)));
                    }
                }

            }
            finally
            {
                if (pinnedArray.IsAllocated)
                {
                    pinnedArray.Free();
                }
            }

            return result;
        }

        /// <summary>
        /// The disposed flag makes this run only once, so repeated Dispose calls destroy and free
        /// the native state a single time. Detect checks the same flag before touching the buffer.
        /// </summary>
        private void Release()
        {
            if (disposed)
            {
                return;
            }
            detect_destroy(NativeBuffer);
            Marshal.FreeCoTaskMem(NativeBuffer);
            disposed = true;
        }

        public void Dispose()
        {
            Release();
            // The native state has already been released, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        ~Detector()
        {
            Release();
        }

    }

}
