/*
 * Declares P/Invoke entry points into the native droidcam_receiver library, with every native
 * object crossing as an opaque nint. QueryDevices returns a device-list handle that the
 * DeviceListGet functions read by index and DestroyDeviceList takes. CreateReceiver returns a
 * receiver handle that Activate, ActivateWithIp, Deactivate and DestroyReceiver take. The enums
 * and FrameCallback fix the values and callback shape that the native side receives.
 */
using System.Runtime.InteropServices;

namespace Brilemex
{
    public static class DroidCamNative
    {
        private const string LibraryName = "droidcam_receiver";

        /// <summary>
        /// The address is marshalled as a null-terminated ANSI string, and the enums cross as their
        /// int values.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "Activate")]
        public static extern void Activate(nint receiver, [MarshalAs(UnmanagedType.LPStr)] string address, StreamResolution resolution, AudioMode audio);

        [DllImport(LibraryName, EntryPoint = "ActivateWithIp")]
        public static extern void ActivateWithIp(nint receiver, [MarshalAs(UnmanagedType.LPStr)] string ip, int port, StreamResolution resolution, AudioMode audio);

        /// <summary>
        /// The delegate passed here must stay referenced from managed code while native code may
        /// call it, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "CreateReceiver")]
        public static extern nint CreateReceiver(nint context, FrameCallback callback, int id);

        [DllImport(LibraryName, EntryPoint = "Deactivate")]
        public static extern void Deactivate(nint receiver);

        [DllImport(LibraryName, EntryPoint = "Deinitialize")]
        public static extern void Deinitialize();

        [DllImport(LibraryName, EntryPoint = "DestroyDeviceList")]
        public static extern void DestroyDeviceList(nint deviceList);

        [DllImport(LibraryName, EntryPoint = "DestroyReceiver")]
        public static extern void DestroyReceiver(nint receiver);

        /// <summary>
        /// The address, model, serial and state getters return raw native pointers that callers
        /// must convert to strings themselves.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "DeviceListGetDeviceAddress")]
        public static extern nint DeviceListGetDeviceAddress(nint deviceList, int index);

        [DllImport(LibraryName, EntryPoint = "DeviceListGetDeviceHandle")]
        public static extern int DeviceListGetDeviceHandle(nint deviceList, int index);

        [DllImport(LibraryName, EntryPoint = "DeviceListGetDeviceModel")]
        public static extern nint DeviceListGetDeviceModel(nint deviceList, int index);

        [DllImport(LibraryName, EntryPoint = "DeviceListGetDeviceSerial")]
        public static extern nint DeviceListGetDeviceSerial(nint deviceList, int index);

        [DllImport(LibraryName, EntryPoint = "DeviceListGetDeviceState")]
        public static extern nint DeviceListGetDeviceState(nint deviceList, int index);

        [DllImport(LibraryName, EntryPoint = "DeviceListGetLength")]
        public static extern int DeviceListGetLength(nint deviceList);

        [DllImport(LibraryName, EntryPoint = "Initialize")]
        public static extern void Initialize();

        [DllImport(LibraryName, EntryPoint = "QueryDevices")]
        public static extern nint QueryDevices(nint context);

        public enum StreamResolution
        {
            Auto = 0,
            Low = 1,
            Medium = 2,
            High = 3,
        }

        public enum AudioMode
        {
            Off = 0,
            On = 1,
        }

        /// <summary>
        /// The pointer made from this delegate uses Cdecl, and each frame arrives as a native data
        /// pointer with its width, height, format code and timestamp.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FrameCallback(nint context, int width, int height, int format, nint data, ulong timestamp);
    }
}
