using System.IO;

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// Debian's OVMF images, read in place.
    /// </summary>
    static class Firmware
    {
        public const string OvmfPath = "/usr/share/ovmf/OVMF.fd";
        public const string VarsPath = "/usr/share/OVMF/OVMF_VARS.fd";
        public const string VarsMsPath = "/usr/share/OVMF/OVMF_VARS.ms.fd";

        public static byte[] Read(string path)
        {
            return File.ReadAllBytes(path);
        }
    }
}
