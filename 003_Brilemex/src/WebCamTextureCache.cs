using System.Collections.Generic;
using UnityEngine;
namespace Brilemex
{
    /// <summary>
    /// Holds one WebCamTexture per device, created on first use, so views share textures rather
    /// than opening a device twice.
    /// </summary>
    public static class WebCamTextureCache
    {
        static readonly Dictionary<WebCamDevice, WebCamTexture> devices = new Dictionary<WebCamDevice, WebCamTexture>();
        static bool initialized = false;

        public static WebCamTexture GetWebCamTexture(WebCamDevice webCamDevice)
        {
            Init();
            if (!devices.ContainsKey(webCamDevice))
                devices.Add(webCamDevice, new WebCamTexture(webCamDevice.name));
            return devices[webCamDevice];
        }

        static void Init()
        {
            // The device list is read only once; a camera attached later gets its entry when it
            // is first looked up.
            if (initialized) return;
            foreach (var device in WebCamTexture.devices)
            {
                devices.Add(device, new WebCamTexture(device.name));
            }
            initialized = true;
        }
    }
}
