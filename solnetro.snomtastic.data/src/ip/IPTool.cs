using System;
using System.Net;

namespace solnetro.snomtastic.data.ip
{
    /// <summary>
    /// Classful IPv4 subnet arithmetic for one address: the class prefix (A /8, B /16, C /24),
    /// masks by prefix, and the host range of the address's network under the chosen prefix.
    /// </summary>
    public class IPTool
    {
        private readonly long address;
        private readonly int classPrefix;
        private int networkPrefix;

        /// <summary>
        /// Classful subnetting (RFC 950) leaves out a subnet field of a single bit, whose only two
        /// subnets are the reserved all-zeros and all-ones ones.
        /// </summary>
        private readonly bool firstSubNetBit = false;

        /// <summary>
        /// An address that does not parse, or one of class D or E, has no class: its prefix is -1.
        /// </summary>
        public IPTool(string ip)
        {
            IPAddress parsed;
            classPrefix = -1;
            if (IPAddress.TryParse(ip, out parsed) && parsed.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                address = IPAddressToNumber(ip);
                long firstOctet = address >> 24;
                classPrefix = firstOctet < 128 ? 8 : firstOctet < 192 ? 16 : firstOctet < 224 ? 24 : -1;
            }
            networkPrefix = classPrefix;
        }

        public long IPAddressToNumber(string ip)
        {
            byte[] bytes = IPAddress.Parse(ip).GetAddressBytes();
            return ((long)bytes[0] << 24) | ((long)bytes[1] << 16) | ((long)bytes[2] << 8) | bytes[3];
        }

        private static string NumberToIPAddress(long number)
        {
            return string.Format("{0}.{1}.{2}.{3}", (number >> 24) & 255, (number >> 16) & 255, (number >> 8) & 255, number & 255);
        }

        private static long MaskByPrefix(int prefix)
        {
            return (0xFFFFFFFFL << (32 - prefix)) & 0xFFFFFFFFL;
        }

        public int getNetworkClassPrefix()
        {
            return classPrefix;
        }

        public string getNetworkMaskByPrefix(int prefix)
        {
            return NumberToIPAddress(MaskByPrefix(prefix));
        }

        public bool isFirstSubNetBit()
        {
            return firstSubNetBit;
        }

        public void setNetworkPrefix(int prefix)
        {
            networkPrefix = prefix;
        }

        /// <summary>
        /// The first and last host address of the network; an address with no class is its own
        /// range.
        /// </summary>
        public string[] getNetworkIPRange()
        {
            if (networkPrefix < 0)
            {
                return new string[] { NumberToIPAddress(address), NumberToIPAddress(address) };
            }
            long network = address & MaskByPrefix(networkPrefix);
            long broadcast = network | (~MaskByPrefix(networkPrefix) & 0xFFFFFFFFL);
            return new string[] { NumberToIPAddress(network + 1), NumberToIPAddress(broadcast - 1) };
        }
    }
}
