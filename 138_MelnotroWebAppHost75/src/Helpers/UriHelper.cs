using System;
using Melnotro.WebAppHost75.Constants;

namespace Melnotro.WebAppHost75.Helpers
{
    public static class UriHelper
    {
        /// <summary>
        /// The part of the address after the base address when the address lies under it, a "www."
        /// host matching the host without it; any other address is returned as it is.
        /// </summary>
        public static string GetRelativeAddress(string baseAddress, string address)
        {
            if (string.IsNullOrEmpty(baseAddress) || string.IsNullOrEmpty(address))
            {
                return address;
            }

            var plainBase = WithoutWww(baseAddress);
            var plainAddress = WithoutWww(address);
            return plainAddress.StartsWith(plainBase, StringComparison.OrdinalIgnoreCase)
                ? plainAddress.Substring(plainBase.Length)
                : address;
        }

        /// <summary>
        /// An address under the base address is told under the scene's address, so the host finds the
        /// scene again; any other address is returned as it is.
        /// </summary>
        public static string GetSceneBasedAddress(string sceneAddress, string baseAddress, string address)
        {
            var relativeAddress = GetRelativeAddress(baseAddress, address);
            return relativeAddress == address ? address : sceneAddress + relativeAddress;
        }

        private static string WithoutWww(string address)
        {
            return address.Replace("://" + UriConsts.WwwPart, "://");
        }
    }
}
