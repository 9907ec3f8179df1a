/*
 * Drives a remote-tools pop-up. It resolves an IP address through NetworkAddressResolver, creates
 * a RemoteToolsServer in Start, polls it each frame and writes a connection status line. Typing
 * into the IP field asks the server's tunneling client to reconnect to the entered address once
 * the text passes a shape check and parses. The server is disposed when the panel is destroyed.
 */
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using TMPro;
using Brilemex.RemoteTools;

namespace Brilemex
{
    public sealed class RemoteToolsPopUpPanel : MonoBehaviour
    { 
        /// <summary>
        /// Looks the Image up again on every access rather than caching it.
        /// </summary>
        Image backgroundImage => GetComponent<Image>();
        [SerializeField] TMP_InputField ipInputField;
        [SerializeField] TMP_Text textStatusDisplay;
        RemoteToolsServer remoteServerMonoBehaviour;
        [CanBeNull]
        string ipAddress = null;

        /// <summary>
        /// Hides the background and every direct child but leaves this GameObject active, so Update
        /// keeps polling the server.
        /// </summary>
        public void HideAll()
        {
            backgroundImage.enabled = false;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            remoteServerMonoBehaviour.Dispose();
        }

        void OnDisable()
        {
            ipInputField.onValueChanged.RemoveListener(OnIPInputFieldValueChanged);
        }

        void OnEnable()
        {
            ipInputField.onValueChanged.AddListener(OnIPInputFieldValueChanged);
        }

        void OnIPInputFieldValueChanged([NotNull] string value)
        {
            // Reads the field's text rather than the value argument. All three checks must pass
            // (not blank, at least three periods, parseable by IPAddress.TryParse); otherwise no
            // reconnect is attempted.
            if (!string.IsNullOrWhiteSpace(ipInputField.text) && IPAddressIsValidStructure(ipInputField.text) && IPAddress.TryParse(ipInputField.text, out IPAddress connectionIpAddress))
            {
                remoteServerMonoBehaviour.TunnelingClient.RetryConnect(connectionIpAddress);
            }
        }

        void Start()
        {
            // May return null; Update keeps retrying until an address is found.
            ipAddress = NetworkAddressResolver.GetIPAddress();
            remoteServerMonoBehaviour = new RemoteToolsServer(FindAnyObjectByType<CurrentProject>());
        }

        void Update()
        {
            // While the app is blocked, nothing is polled and the status text stays as it was.
            if (AppState.IsBlocked)
                return;
            if (ipAddress == null)
            {
                ipAddress = NetworkAddressResolver.GetIPAddress();
            }

            remoteServerMonoBehaviour.PollEvents();

            // Branches run in priority order and the first match wins. With text typed but no
            // client attempt under way, the status reports an invalid address even while the
            // server is listening.
            if (remoteServerMonoBehaviour.server.IsTunnelingConnected)
            {
                textStatusDisplay.text = $"Connected to {remoteServerMonoBehaviour.server.NumberOfConnections} client(s)";
            }
            else if (remoteServerMonoBehaviour.TunnelingClient.IsConnected)
            {
                textStatusDisplay.text = $"Connected to {remoteServerMonoBehaviour.TunnelingClient.ConnectedAddress}";
            }
            else if (remoteServerMonoBehaviour.TunnelingClient.ClientIP != null)
            {
                textStatusDisplay.text = $"Trying to connect to {remoteServerMonoBehaviour.TunnelingClient.ClientIP}...";
            }
            else if (!string.IsNullOrWhiteSpace(ipInputField.text))
            {
                textStatusDisplay.text = $"Invalid IP address {ipInputField.text}.";
            }
            else if (!remoteServerMonoBehaviour.server.IsListening)
            {
                textStatusDisplay.text = $"Failed to bind on port {11182}.";
            }
            else if (ipAddress == null)
            {
                textStatusDisplay.text = "Unable to get IP address.";
            }
            else
            {
                textStatusDisplay.text = $"Waiting for connections on {ipAddress}.";
            }
        }

        static bool IPAddressIsValidStructure([NotNull] string ipAddress)
        {
            int periodCount = 0;
            foreach (var c in ipAddress)
            {
                if (c == '.') ++periodCount;
            }
            // Only periods are counted: two periods return false, and three or more return true
            // whatever else the string holds, so TryParse still has to validate it.
            return periodCount >= 3;
        }
    }
}
