using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System;

/// <summary>
/// Facts about this machine.
/// </summary>
public static class UtilsBasis
{
    /// <summary>
    /// This machine's IPv4 addresses, read from its network interfaces.
    /// </summary>
    public static string[] GetIPv4 => NetworkInterface.GetAllNetworkInterfaces()
        .SelectMany(x => x.GetIPProperties().UnicastAddresses)
        .Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork)
        .Select(x => x.Address.ToString())
        .ToArray();
}
