using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;

#nullable enable
namespace Brilemex {
    /// <summary>Lifetime-managed view over a native DroidCam device enumeration.</summary>
    public sealed class DeviceList : IDisposable {
        /// <summary>Native enumeration pointer. Must be disposed.</summary>
        readonly nint Handle;

        /// <summary>Construct from the native enumeration pointer.</summary>
        public DeviceList(nint pointer) =>
            this.Handle = pointer;

        /// <summary>Destructor. Disposes enumeration.</summary>
        ~DeviceList() =>
            this.Release();

        /// <summary>Enumeration count.</summary>
        public int Count =>
            DroidCamNative.DeviceListGetLength(this.Handle);

        /// <summary>Element by index.</summary>
        public DeviceInfo this[int index] {
            get {
                // Count is queried natively on every access, so the bound is checked against the
                // live enumeration length. Valid indices run from 0 to Count - 1.
                if (index < 0 || index >= this.Count)
                    throw new ArgumentException("Index outside of collection range.");

                // Each string is copied from a native ANSI pointer into a new managed string on
                // every access. Handle is the native int for this entry.
                return new DeviceInfo {
                    Serial = Marshal.PtrToStringAnsi(DroidCamNative.DeviceListGetDeviceSerial(this.Handle, index)),
                    Model = Marshal.PtrToStringAnsi(DroidCamNative.DeviceListGetDeviceModel(this.Handle, index)),
                    State = Marshal.PtrToStringAnsi(DroidCamNative.DeviceListGetDeviceState(this.Handle, index)),
                    Address = Marshal.PtrToStringAnsi(DroidCamNative.DeviceListGetDeviceAddress(this.Handle, index)),
                    Handle = DroidCamNative.DeviceListGetDeviceHandle(this.Handle, index),
                };
            }
        }

        /// <inheritdoc/>
        public void Dispose() {
            // Frees the native enumeration once for an explicit Dispose.
            this.Release();
            // Stops the finalizer from calling Release a second time on the same handle.
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the native enumeration.</summary>
        void Release() =>
            DroidCamNative.DestroyDeviceList(this.Handle);

        /// <summary>Device information struct.</summary>
        public struct DeviceInfo {
            /// <summary>Model.</summary>
            public string? Model;

            /// <summary>State.</summary>
            public string? State;

            /// <summary>Handle.</summary>
            public int Handle;

            /// <summary>Port.</summary>
            public int? Port;

            /// <summary>The model, serial or address.</summary>
            public string? DisplayName =>
                this.Model ?? this.Serial ?? this.Address;

            /// <summary>Serial.</summary>
            public string? Serial;

            /// <summary>The serial or address.</summary>
            public string? Identifier =>
                this.Serial ?? this.Address;

            /// <summary>Address.</summary>
            public string? Address;


            /// <inheritdoc/>
            public override string ToString() =>
                $"serial: {this.Serial}, model: {this.Model}, state: {this.State}, address: {this.Address}, {$"{"port"}: {this.Port}, "}{$"{"handle"}: {this.Handle}"}";
        }
    }

    /// <summary>Lifetime-managed view over a native DroidCam client.</summary>
    public sealed class DroidcamReceiver : IDisposable {
        /// <summary>Native client pointer. Must be disposed.</summary>
        nint Handle;

        /// <summary>Handle to this instance, passed to the native callback.</summary>
        GCHandle Self;

        /// <summary>Delegate handed to native code, kept referenced for the process lifetime.</summary>
        static readonly DroidCamNative.FrameCallback NativeCallback = new DroidCamNative.FrameCallback(_Callback);

        /// Callback actions.
        readonly UnityEvent<FrameInfo> Callbacks = new UnityEvent<FrameInfo>();

        /// backing state for <see cref="Resolution"/>.
        DroidCamNative.StreamResolution resolution;

        /// backing state for <see cref="Format"/>.
        DroidCamNative.AudioMode format;

        /// <summary>Construct and create the native client.</summary>
        public DroidcamReceiver(DroidCamNative.StreamResolution resolution = DroidCamNative.StreamResolution.Auto, DroidCamNative.AudioMode format = DroidCamNative.AudioMode.Off, bool hardwareDecoding = true) {
            // Runs before any native client exists, so the native library is set up before
            // CreateReceiver is called.
            AndroidToolsPathInitializer.Initialize();
            this.Resolution = resolution;
            this.Format = format;
            this._HardwareDecoding = hardwareDecoding;
            // Pins this instance behind a handle whose pointer goes to the native client;
            // _Callback turns that pointer back into this object. It must exist before
            // CreateReceiver, which receives its pointer.
            this.Self = GCHandle.Alloc(this);
            // The decoding choice crosses to native code as an int, 1 for hardware and 0 for
            // software.
            this.Handle = DroidCamNative.CreateReceiver(GCHandle.ToIntPtr(this.Self), NativeCallback, this.HardwareDecoding ? 1 : 0);
        }

        /// <summary>Destructor. Disposes client.</summary>
        ~DroidcamReceiver() =>
            this.Release();

        /// <summary>Frame received event.</summary>
        public UnityEvent<FrameInfo> FrameReceived => this.Callbacks;

        /// <summary>Selected resolution.</summary>
        public DroidCamNative.StreamResolution Resolution { get => this.resolution; private set => this.resolution = value; }

        /// <summary>Selected format.</summary>
        public DroidCamNative.AudioMode Format { get => this.format; private set => this.format = value; }

        /// backing state for <see cref="CurrentDevice"/>.
        DeviceList.DeviceInfo selected;

        /// <summary>Hardware decoding.</summary>
        readonly bool _HardwareDecoding;

        /// <summary>Enable (or disable) hardware decoding.</summary>
        public bool HardwareDecoding => this._HardwareDecoding;

        /// <summary>Selected device.</summary>
        public DeviceList.DeviceInfo CurrentDevice { get => this.selected; private set => this.selected = value; }

        /// <summary>Activate the specified device.</summary>
        public void Activate(DeviceList.DeviceInfo deviceInformation) {
            // Logs the serial, which is null for address-only devices.
            Debug.Log($"Activating {deviceInformation.Serial} {this.Resolution} {this.Format}");
            // Stored before the native call, so CurrentDevice holds the requested device whichever
            // activation path runs.
            this.CurrentDevice = deviceInformation;
            // The IP path is taken only when there is no serial and a port is set. Every other
            // case, including no serial and no port, takes the serial path with a possibly null
            // serial.
            if (deviceInformation.Serial is null && deviceInformation.Port is { } port5)
                DroidCamNative.ActivateWithIp(this.Handle, deviceInformation.Address, port5, this.Resolution, this.Format);
            else
                DroidCamNative.Activate(this.Handle, deviceInformation.Serial, this.Resolution, this.Format);
        }

        /// <summary>Deactivate the current device.</summary>
        public void Stop() =>
            DroidCamNative.Deactivate(this.Handle);

        /// <inheritdoc/>
        public void Dispose() {
            // Destroys the client and frees the instance handle.
            this.Release();
            // Keeps the finalizer from repeating Release once Dispose has run.
            GC.SuppressFinalize(this);
        }

        /// <summary>Obtain (new) device enumeration.</summary>
        public DeviceList GetDeviceList() =>
            new DeviceList(DroidCamNative.QueryDevices(this.Handle));

        /// <summary>Set format.</summary>
        public void SetFormat(DroidCamNative.AudioMode format) {
            // The native client is destroyed and rebuilt. The new format is only stored here and
            // is passed to native code on the next Activate.
            DroidCamNative.DestroyReceiver(this.Handle);
            this.Format = format;
            // The rebuilt client gets the same instance pointer and decoding flag, so frames still
            // reach this object's FrameReceived listeners.
            this.Handle = DroidCamNative.CreateReceiver(GCHandle.ToIntPtr(this.Self), NativeCallback, this.HardwareDecoding ? 1 : 0);
        }

        /// <summary>Set resolution.</summary>
        public void SetResolution(DroidCamNative.StreamResolution resolution) {
            // Same rebuild as SetFormat. The new resolution is only used by the next Activate.
            DroidCamNative.DestroyReceiver(this.Handle);
            this.Resolution = resolution;
            // Reuses Self, so the handle allocated in the constructor stays the single one that
            // Release frees.
            this.Handle = DroidCamNative.CreateReceiver(GCHandle.ToIntPtr(this.Self), NativeCallback, this.HardwareDecoding ? 1 : 0);
        }

        /// <summary>Callback (native shim).</summary>
        [AOT.MonoPInvokeCallback(typeof(DroidCamNative.FrameCallback))]
        static void _Callback(nint instance, int stride, int width, int height, nint frame, ulong ts) {
            ((DroidcamReceiver) GCHandle.FromIntPtr(instance).Target).Callback(stride, width, height, frame, ts);
        }

        /// <summary>Callback (CLR shim).</summary>
        void Callback(int stride, int width, int height, nint frame, ulong ts) =>
            this.FrameReceived.Invoke(new FrameInfo {
                Stride = stride,
                Width = width,
                Height = height,
                FramePointer = frame,
                Timestamp = ts,
            });

        /// <summary>Destroys the native client and frees the instance handle.</summary>
        void Release() {
            // Destroys the native client before freeing the handle, so the instance pointer it
            // holds stays valid while it shuts down.
            DroidCamNative.DestroyReceiver(this.Handle);
            // After this, GCHandle.FromIntPtr on the old pointer is no longer valid, so no native
            // callback may arrive past this point.
            this.Self.Free();
        }

        /// <summary>Frame data.</summary>
        public struct FrameInfo {
            /// <summary>Frame pointer.</summary>
            public nint FramePointer;

            /// <summary>Width.</summary>
            public int Width;

            /// <summary>Height.</summary>
            public int Height;

            /// <summary>Time stamp.</summary>
            public ulong Timestamp;

            /// <summary>Stride.</summary>
            public int Stride;
        }
    }
}
