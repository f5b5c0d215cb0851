using System.IO;
using Xunit;

// The tests that drive windows and answer dialogs must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
