using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using JetBrains.Annotations;

namespace Brilemex
{
    public static class LocalNetworkAddress
    {
        [CanBeNull]
        public static string GetLocalIPAddress()
        {
            // Matched against the interface name, case-sensitive, to skip common virtual and VPN
            // adapters.
            string[] excludedInterfacePatterns =
            {
                "VirtualBox", "VMware", "WireGuard", "TunnelBear", "ExpressVPN"
            };

            // Iterate over the network interfaces
            IPAddress selectedAddress = null;
            // Returns the first qualifying address in the order the OS lists interfaces, so on
            // machines with several adapters the result depends on that order.
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only wired and Wi-Fi adapters are considered; other interface types are never
                // examined.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                    networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    // Exclude specific interface types
                    bool isExcluded = false;
                    foreach (string pattern in excludedInterfacePatterns)
                    {
                        if (networkInterface.Name.Contains(pattern))
                        {
                            isExcluded = true;
                            break;
                        }
                    }

                    if (isExcluded)
                        continue;

                    // Iterate over the unicast addresses for each network interface
                    foreach (UnicastIPAddressInformation unicastAddress in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        // Check if the unicast address is IPv4 (exclude IPv6)
                        if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            // Exclude loopback addresses and link-local addresses
                            if (!IPAddress.IsLoopback(unicastAddress.Address) &&
                                !unicastAddress.Address.ToString().StartsWith("169.254."))
                            {
                                // 169.254.x.x is the IPv4 link-local range given when no DHCP
                                // lease is obtained, so it is skipped as unreachable from other
                                // machines.
                                selectedAddress = unicastAddress.Address;
                                break;
                            }
                        }
                    }
                }

                // Exit the loop if an address is selected
                if (selectedAddress != null)
                    break;
            }

            // Return the selected IP address as a string
            return selectedAddress?.ToString();
        }
    }
}
