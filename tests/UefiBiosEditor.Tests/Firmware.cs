using System;
using System.IO;
using System.Linq;
using System.Text;
using Uefi;
using Xunit;

// The tests that drive windows and answer dialogs must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UefiBiosEditor.Tests
{
    /// <summary>
    /// Debian's OVMF images, read in place, and the pieces of firmware the tests build.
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

        public static byte[] Erased(int length)
        {
            return Enumerable.Repeat((byte)0xFF, length).ToArray();
        }

        /// <summary>
        /// The fields in order, little-endian; a string is ASCII with its terminating 0.
        /// </summary>
        public static byte[] Bytes(params object[] fields)
        {
            return fields.SelectMany(f => f is byte b ? new[] { b } : f is ushort u ? BitConverter.GetBytes(u)
                : f is int i ? BitConverter.GetBytes(i) : f is uint n ? BitConverter.GetBytes(n)
                : f is long l ? BitConverter.GetBytes(l) : f is Guid g ? g.ToByteArray()
                : f is string s ? Encoding.ASCII.GetBytes(s + "\0") : (byte[])f).ToArray();
        }

        /// <summary>
        /// A file system volume header of 0x48 bytes: FFS2, erase polarity 1, one block map entry
        /// of one 4 KB block.
        /// </summary>
        public static byte[] VolumeHeader(long fvLength, ushort extHeaderOffset)
        {
            return Bytes(new byte[16], EfiFirmwareFile.gEfiFirmwareFileSystem2Guid, fvLength, Encoding.ASCII.GetBytes("_FVH"),
                EfiFirmwareVolume.EFI_FVB2_ERASE_POLARITY, (ushort)0x48, (ushort)0, extHeaderOffset, (byte)0, (byte)2, 1, 0x1000, 0L);
        }

        /// <summary>
        /// A volume of fvLength holding the given bytes after its header, erased to its end.
        /// </summary>
        public static byte[] Volume(int fvLength, ushort extHeaderOffset, byte[] contents)
        {
            byte[] volume = VolumeHeader(fvLength, extHeaderOffset).Concat(contents).ToArray();
            return volume.Concat(Erased(fvLength - volume.Length)).ToArray();
        }
    }
}
