/*
 * Checks the conversion between device path text and device path bytes in both directions. ToBytes
 * parses text into nodes and joins their bytes with no end node. ToText reads a byte list back and
 * prints it. The tests compare exact node layouts for named nodes and for a full boot path. They
 * also check that an unrecognised or wrongly sized node becomes the generic Path(type,subtype,hex)
 * form, that text which cannot be parsed still gives nodes whose length fields match their size,
 * and that a damaged node ends the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevicePathConverter;
using Xunit;

namespace UefiBiosEditor.Tests
{
    public class DevicePathTests
    {
        const string DiskGuid = "0B0C7B2E-1F4C-4A5D-9E01-23456789ABCD";
        const string FvGuid = "7CB8BDC9-F8EB-4F34-AAEA-3EE4AF6516A1";
        const string FileGuid = "462CAA21-7614-4503-836E-8AB6F4662331";
        /// <summary>
        /// The end-of-path node has type 0x7F, subtype 0xFF and length 4.
        /// </summary>
        static readonly byte[] EndNode = { 0x7F, 0xFF, 0x04, 0x00 };

        static byte[] ToBytes(string text)
        {
            return DevicePath.ConvertTextToDevicePath(text).SelectMany(dp => dp.GetBytes()).ToArray();
        }

        static string ToText(byte[] filePathList)
        {
            return DevicePath.ConvertDevicePathToText(DevicePath.ByteArrayToDevicePath(filePathList));
        }

        static byte[] Cat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        [Fact]
        public void BootOptionPathGoesToSpecNodesAndBack()
        {
            string text = "PciRoot(0x0)/Pci(0x1F,0x2)/Sata(0x0,0xFFFF,0x0)/HD(1,GPT," + DiskGuid + ",0x800,0x100000)/\\EFI\\BOOT\\BOOTX64.EFI";
            // Each node is type, subtype and a 16-bit length, then data. Pci stores the function
            // before the device (02 1F). Sata stores HBA port, multiplier port and LUN as 16-bit
            // values. HD stores partition number 1, two 64-bit start and size fields and the disk
            // GUID, then partition format 2 and signature type 2.
            byte[] expected = Cat(
                new byte[] { 0x02, 0x01, 0x0C, 0x00, 0xD0, 0x41, 0x03, 0x0A, 0, 0, 0, 0 },
                new byte[] { 0x01, 0x01, 0x06, 0x00, 0x02, 0x1F },
                new byte[] { 0x03, 0x12, 0x0A, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0x00, 0x00 },
                new byte[] { 0x04, 0x01, 0x2A, 0x00, 1, 0, 0, 0 },
                BitConverter.GetBytes(0x800UL), BitConverter.GetBytes(0x100000UL),
                new Guid(DiskGuid).ToByteArray(), new byte[] { 0x02, 0x02 },
                new byte[] { 0x04, 0x04, 0x30, 0x00 }, Encoding.Unicode.GetBytes("\\EFI\\BOOT\\BOOTX64.EFI\0"));

            byte[] bytes = ToBytes(text);

            Assert.Equal(expected, bytes);
            // A stored file path list ends with the end node, which the text leaves out.
            Assert.Equal(text, ToText(Cat(bytes, EndNode)));
        }

        [Theory]
        [InlineData("Acpi(PNP0501,0x1)", 0x02, 0x01, 12)]
        [InlineData("USB(0x2,0x0)", 0x03, 0x05, 6)]
        [InlineData("MAC(525400123456,0x1)", 0x03, 0x0B, 37)]
        [InlineData("IPv4(192.168.1.1:69,UDP,Static,192.168.1.20,192.168.1.254,255.255.255.0)", 0x03, 0x0C, 27)]
        [InlineData("NVMe(0x1,00-25-38-5B-91-B0-27-01)", 0x03, 0x17, 16)]
        [InlineData("HD(2,MBR,0x1234ABCD,0x3F,0x2000)", 0x04, 0x01, 42)]
        [InlineData("CDROM(0x0,0x1C,0x1000)", 0x04, 0x02, 24)]
        [InlineData("VenHw(" + FvGuid + ",0102)", 0x01, 0x04, 22)]
        [InlineData("VenMsg(" + FvGuid + ")", 0x03, 0x0A, 20)]
        [InlineData("VenMedia(" + FvGuid + ",AB)", 0x04, 0x03, 21)]
        [InlineData("BBS(CDROM,Optical Drive,0x0)", 0x05, 0x01, 22)]
        [InlineData("Fv(" + FvGuid + ")", 0x04, 0x07, 20)]
        [InlineData("FvFile(" + FileGuid + ")", 0x04, 0x06, 20)]
        public void NamedNodeHasSpecHeaderAndRoundTrips(string text, int type, int subType, int length)
        {
            byte[] bytes = ToBytes(text);

            // length is the whole node size, header included, and it must fit in the low byte
            // here.
            Assert.Equal(new byte[] { (byte)type, (byte)subType, (byte)length, 0 }, bytes.Take(4).ToArray());
            Assert.Equal(length, bytes.Length);
            Assert.Equal(text, ToText(bytes));
        }

        [Fact]
        public void IPv4FieldsLieWhereTheSpecPutsThem()
        {
            byte[] bytes = ToBytes("IPv4(10.0.0.1:69,UDP,Static,10.0.0.2:1024,10.0.0.254,255.0.0.0)");

            // Local IP, remote IP, local port, remote port, protocol, static flag, gateway, mask.
            Assert.Equal(Cat(new byte[] { 0x03, 0x0C, 27, 0, 10, 0, 0, 2, 10, 0, 0, 1, 0x00, 0x04, 69, 0, 17, 0, 1 },
                new byte[] { 10, 0, 0, 254, 255, 0, 0, 0 }), bytes);
        }

        [Fact]
        public void UnknownNodeIsShownAsGenericPathAndReadBack()
        {
            byte[] node = { 0x06, 0x09, 0x06, 0x00, 0xAB, 0xCD };

            // Type 6, subtype 9 has no named form, so it prints as decimal type and subtype
            // followed by its data in hex.
            Assert.Equal("Path(6,9,ABCD)", ToText(Cat(node, EndNode)));
            Assert.Equal(node, ToBytes("Path(6,9,ABCD)"));
        }

        [Fact]
        public void NamedNodeWithWrongLengthFallsBackToGenericPath()
        {
            // A PCI node carries 2 data bytes; with 3 the named form would drop one.
            Assert.Equal("Path(1,1,1F0200)", ToText(new byte[] { 0x01, 0x01, 0x07, 0x00, 0x1F, 0x02, 0x00 }));
        }

        [Theory]
        [InlineData("")]
        [InlineData("not a device path")]
        [InlineData("Pci(zz,)/HD(/Sata(0x1")]
        [InlineData("HD(1,GPT,not-a-guid)/)(/MAC(XYZ)")]
        public void TextThatIsNotADevicePathGivesWellFormedNodes(string text)
        {
            foreach (DevicePath dp in DevicePath.ConvertTextToDevicePath(text))
            {
                byte[] bytes = dp.GetBytes();
                // Whatever the parser makes of bad text, each node's little-endian length field
                // must equal its actual byte count.
                Assert.Equal(bytes.Length, bytes[2] + (bytes[3] << 8));
            }
        }

        [Theory]
        [InlineData(new byte[] { 0x04, 0x04, 0x02, 0x00 })]
        [InlineData(new byte[] { 0x04, 0x04, 0x40, 0x00, 0x41, 0x00 })]
        [InlineData(new byte[] { 0x01, 0x01 })]
        public void BrokenNodeEndsTheList(byte[] filePathList)
        {
            Assert.Empty(DevicePath.ByteArrayToDevicePath(filePathList));
        }
    }
}
