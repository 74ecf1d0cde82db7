using System.Linq;
using System.Net.NetworkInformation;

/// <summary>
/// Facts about the device the game runs on.
/// </summary>
public class PlatformUtility
{
    /// <summary>
    /// The hardware address of the first network interface that has one, as hex digits; empty when
    /// there is none.
    /// </summary>
    public static string GetMacAddress()
    {
        NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(n => n.GetPhysicalAddress().GetAddressBytes().Length > 0);
        return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
    }
}
