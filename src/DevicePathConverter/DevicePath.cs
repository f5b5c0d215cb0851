/*
 * Converts UEFI device paths between bytes and text. ByteArrayToDevicePath cuts a byte list into
 * nodes, and ConvertDevicePathToText renders each node with ToText and joins the results.
 * ConvertTextToDevicePath goes the other way: it splits the text on "/", parses each named form
 * through FromText, and joins the argument bytes with Node. A node that FromText cannot read falls
 * back to a file path node. GetBytes rebuilds each node's header from its data length, and the
 * numeric helpers let bad text quietly become zero instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevicePathConverter
{
    /// <summary>
    /// One device path node: a type byte, a sub-type byte, a UINT16 length that counts the 4-byte
    /// header, then the node's data. Whole paths convert between their bytes and the UEFI
    /// specification's text form, nodes joined by "/". Nodes without a named text form are written
    /// as Path(type,subtype,hex). The end node is neither shown in text nor made from it; the
    /// caller writes it after the nodes.
    /// </summary>
    public class DevicePath
    {
        #region Fields
        private byte mType;
        private byte mSubType;
        /// <summary>
        /// Node data without the header; GetBytes derives the length field from its size, so no
        /// length is stored.
        /// </summary>
        private byte[] mData;
        #endregion

        #region Constants
        /// <summary>
        /// ToText switches on (type &lt;&lt; 8) | subType, so hardware type 0x01 with sub-type 0x01
        /// is case 0x0101.
        /// </summary>
        private const byte HardwareType = 0x01;
        private const byte AcpiType = 0x02;
        private const byte MessagingType = 0x03;
        private const byte MediaType = 0x04;
        private const byte BbsType = 0x05;
        private const byte EndType = 0x7F;
        private const byte EndEntireSubType = 0xFF;

        /// <summary>
        /// EISA id "PNP0A03", the PCI root bridge: product 0x0A03 over the compressed "PNP" 0x41D0.
        /// </summary>
        private const uint PciRootHid = 0x0A0341D0;
        /// <summary>
        /// FromText's Acpi case ORs this into the low half of a "PNPxxxx" id, and ToText tests the
        /// low half against it to choose that form.
        /// </summary>
        private const ushort PnpEisaId = 0x41D0;

        /// <summary>
        /// BBS device types 1 to 6 by name.
        /// </summary>
        private static readonly string[] BbsTypeNames = { null, "Floppy", "HD", "CDROM", "PCMCIA", "USB", "Network" };
        #endregion

        /// <summary>
        /// Keeps the array itself; every caller in this class passes a freshly built one.
        /// </summary>
        private DevicePath(byte type, byte subType, byte[] data)
        {
            mType = type;
            mSubType = subType;
            mData = data;
        }

        /// <summary>
        /// The node's bytes with its 4-byte header.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] bytes = new byte[4 + mData.Length];
            bytes[0] = mType;
            bytes[1] = mSubType;
            // Length is little-endian and counts the header: 6 data bytes give 10, written as 0x0A
            // then 0x00.
            bytes[2] = (byte)bytes.Length;
            bytes[3] = (byte)(bytes.Length >> 8);
            Array.Copy(mData, 0, bytes, 4, mData.Length);
            return bytes;
        }

        #region Bytes to text
        /// <summary>
        /// Splits a file path list into nodes, up to the end node. A node whose length is below
        /// the header size or runs past the data ends the list too.
        /// </summary>
        public static List<DevicePath> ByteArrayToDevicePath(byte[] filePathList)
        {
            List<DevicePath> list = new List<DevicePath>();
            int offset = 0;
            // A full 4-byte header must fit; a shorter tail is ignored.
            while (offset + 4 <= filePathList.Length)
            {
                // Little-endian UINT16 from bytes 2 and 3: 0x26, 0x00 gives 38.
                int length = filePathList[offset + 2] + (filePathList[offset + 3] << 8);
                // A length under 4 would leave offset unchanged or move it backwards and make the
                // data size negative, so it ends the list, as does a node running past the array.
                if ((filePathList[offset] == EndType && filePathList[offset + 1] == EndEntireSubType) ||
                    length < 4 || offset + length > filePathList.Length)
                {
                    break;
                }
                byte[] data = new byte[length - 4];
                Array.Copy(filePathList, offset + 4, data, 0, data.Length);
                list.Add(new DevicePath(filePathList[offset], filePathList[offset + 1], data));
                // The length includes the header, so this lands on the next node's type byte.
                offset += length;
            }
            return list;
        }

        /// <summary>
        /// An empty list gives an empty string; each node's text comes from ToText.
        /// </summary>
        public static string ConvertDevicePathToText(List<DevicePath> list)
        {
            List<string> nodes = new List<string>();
            foreach (DevicePath dp in list)
            {
                nodes.Add(dp.ToText());
            }
            return string.Join("/", nodes);
        }

        /// <summary>
        /// The node's named text form when its type, sub-type and length are known, else the
        /// generic Path(type,subtype,hex) form.
        /// </summary>
        private string ToText()
        {
            int length = mData.Length;
            // The key puts type in the high byte: messaging type 0x03 with sub-type 0x0B gives
            // 0x030B, the MAC case.
            switch ((mType << 8) | mSubType)
            {
                case 0x0101:
                    // Text shows mData[1] before mData[0]; FromText's Pci case writes them back
                    // swapped, so a round trip keeps the byte order.
                    if (length == 2) return string.Format("Pci({0},{1})", Hex(mData[1]), Hex(mData[0]));
                    // A length that does not match breaks out of the switch to the generic Path
                    // form at the end.
                    break;
                case 0x0201:
                    if (length == 8)
                    {
                        // The hid and uid are read little-endian from data offsets 0 and 4.
                        uint hid = BitConverter.ToUInt32(mData, 0);
                        uint uid = BitConverter.ToUInt32(mData, 4);
                        if (hid == PciRootHid) return "PciRoot(" + Hex(uid) + ")";
                        // Example: hid 0x050141D0 has low half 0x41D0, giving "PNP0501"; any other
                        // hid is written as "0x" with 8 hex digits.
                        string hidText = (hid & 0xFFFF) == PnpEisaId ? "PNP" + (hid >> 16).ToString("X4") : "0x" + hid.ToString("X8");
                        return "Acpi(" + hidText + "," + Hex(uid) + ")";
                    }
                    break;
                case 0x0305:
                    if (length == 2) return string.Format("USB({0},{1})", Hex(mData[0]), Hex(mData[1]));
                    break;
                case 0x030B:
                    if (length == 33)
                    {
                        // Ethernet (interface types 0 and 1) uses the first 6 of the 32 address bytes.
                        int size = mData[32] <= 1 ? 6 : 32;
                        // HexString adds no separators, so six address bytes print as 12 hex
                        // digits.
                        return "MAC(" + HexString(mData, 0, size) + "," + Hex(mData[32]) + ")";
                    }
                    break;
                case 0x030C:
                    if (length == 23)
                    {
                        // Local IP, remote IP, local port, remote port, protocol, static flag,
                        // gateway, subnet mask.
                        ushort protocol = BitConverter.ToUInt16(mData, 12);
                        // Protocol numbers other than 6 and 17 print as hex, and FromText reads
                        // them back through Number.
                        string protocolText = protocol == 6 ? "TCP" : protocol == 17 ? "UDP" : Hex(protocol);
                        // The remote address comes first in the text, with its port from offset
                        // 10; the local address is fourth, with its port from offset 8. Gateway
                        // and mask are printed without ports.
                        return "IPv4(" + Ipv4Text(4, 10) + "," + protocolText + "," + (mData[14] != 0 ? "Static" : "DHCP") + "," +
                            Ipv4Text(0, 8) + "," + Ipv4Text(15, -1) + "," + Ipv4Text(19, -1) + ")";
                    }
                    break;
                case 0x0312:
                    if (length == 6)
                    {
                        // Three little-endian UINT16 fields at offsets 0, 2 and 4, each printed in
                        // hex.
                        return string.Format("Sata({0},{1},{2})", Hex(BitConverter.ToUInt16(mData, 0)),
                            Hex(BitConverter.ToUInt16(mData, 2)), Hex(BitConverter.ToUInt16(mData, 4)));
                    }
                    break;
                // Data is a 32-bit value followed by 8 bytes, which BitConverter.ToString writes
                // dash-separated; FromText's NVMe case strips the dashes again.
                case 0x0317:
                    if (length == 12)
                    {
                        // The EUI-64 is shown in the order its bytes are stored.
                        return "NVMe(" + Hex(BitConverter.ToUInt32(mData, 0)) + "," + BitConverter.ToString(mData, 4, 8) + ")";
                    }
                    break;
                case 0x0104:
                case 0x030A:
                case 0x0403:
                    // A 16-byte GUID, then optional vendor bytes appended after a comma as plain
                    // hex only when there are any.
                    if (length >= 16)
                    {
                        // The three cases share one layout and differ only in the type byte, which
                        // picks the name.
                        string name = mType == HardwareType ? "VenHw(" : mType == MessagingType ? "VenMsg(" : "VenMedia(";
                        string vendorData = length > 16 ? "," + HexString(mData, 16, length - 16) : "";
                        return name + GuidText(0) + vendorData + ")";
                    }
                    break;
                case 0x0401:
                    if (length == 38)
                    {
                        // Partition number, start, size, 16 signature bytes, MBR type, signature type.
                        string signature;
                        // Text order is partition number in decimal, signature type, signature,
                        // start, size. For MBR only the first 4 of the 16 signature bytes are
                        // shown, as 8 hex digits.
                        if (mData[37] == 1) signature = "MBR,0x" + BitConverter.ToUInt32(mData, 20).ToString("X8");
                        else if (mData[37] == 2) signature = "GPT," + GuidText(20);
                        else signature = mData[37] + ",0";
                        return "HD(" + BitConverter.ToUInt32(mData, 0) + "," + signature + "," +
                            Hex(BitConverter.ToUInt64(mData, 4)) + "," + Hex(BitConverter.ToUInt64(mData, 12)) + ")";
                    }
                    break;
                case 0x0402:
                    if (length == 20)
                    {
                        // Boot entry, then partition start and size, read at offsets 0, 4 and 12.
                        return string.Format("CDROM({0},{1},{2})", Hex(BitConverter.ToUInt32(mData, 0)),
                            Hex(BitConverter.ToUInt64(mData, 4)), Hex(BitConverter.ToUInt64(mData, 12)));
                    }
                    break;
                case 0x0404:
                    // No length check here, so every file path node gets this form: UCS-2 cut at
                    // the first zero character, with no name or parentheses around it.
                    string path = Encoding.Unicode.GetString(mData);
                    int end = path.IndexOf('\0');
                    return end < 0 ? path : path.Substring(0, end);
                case 0x0406:
                    if (length == 16) return "FvFile(" + GuidText(0) + ")";
                    break;
                case 0x0407:
                    if (length == 16) return "Fv(" + GuidText(0) + ")";
                    break;
                case 0x0501:
                    if (length >= 4)
                    {
                        // Device type at offset 0, a UINT16 printed last at offset 2, and the
                        // ASCII description from offset 4 up to its first zero byte.
                        ushort deviceType = BitConverter.ToUInt16(mData, 0);
                        string typeText = deviceType >= 1 && deviceType <= 6 ? BbsTypeNames[deviceType] : Hex(deviceType);
                        string description = Encoding.ASCII.GetString(mData, 4, length - 4);
                        int nul = description.IndexOf('\0');
                        return "BBS(" + typeText + "," + (nul < 0 ? description : description.Substring(0, nul)) + "," +
                            Hex(BitConverter.ToUInt16(mData, 2)) + ")";
                    }
                    break;
            }
            // The fallback prints type and sub-type in decimal and the data in hex without "0x":
            // type 3, sub-type 0x18 and data AB CD give "Path(3,24,ABCD)".
            return "Path(" + mType + "," + mSubType + (length > 0 ? "," + HexString(mData, 0, length) : "") + ")";
        }

        private static string Hex(ulong value)
        {
            // Uppercase hex without leading zeros, so 0 gives "0x0" and 0x1F gives "0x1F".
            return "0x" + value.ToString("X");
        }

        private static string HexString(byte[] data, int offset, int count)
        {
            return BitConverter.ToString(data, offset, count).Replace("-", "");
        }

        private string GuidText(int offset)
        {
            byte[] guid = new byte[16];
            Array.Copy(mData, offset, guid, 0, 16);
            // Guid(byte[]) reads the first three fields little-endian, as EFI_GUIDs are stored,
            // and the text is uppercased.
            return new Guid(guid).ToString().ToUpper();
        }

        /// <summary>
        /// Dotted address at offset, followed by ":port" when the port at portOffset is not zero.
        /// </summary>
        private string Ipv4Text(int offset, int portOffset)
        {
            string text = string.Format("{0}.{1}.{2}.{3}", mData[offset], mData[offset + 1], mData[offset + 2], mData[offset + 3]);
            if (portOffset >= 0 && BitConverter.ToUInt16(mData, portOffset) != 0)
            {
                text += ":" + BitConverter.ToUInt16(mData, portOffset);
            }
            return text;
        }
        #endregion

        #region Text to bytes
        /// <summary>
        /// Reads "/"-joined text nodes. A node that is not one of the named forms is taken as a
        /// file path, and a number or GUID that does not parse gives zero, so no text throws.
        /// </summary>
        public static List<DevicePath> ConvertTextToDevicePath(string text)
        {
            List<DevicePath> list = new List<DevicePath>();
            // Empty pieces are dropped, so a leading, trailing or doubled "/" adds no node.
            foreach (string node in text.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DevicePath dp = null;
                int open = node.IndexOf('(');
                // A node needs a name before "(" and must end with ")"; anything else skips
                // FromText.
                if (open > 0 && node.EndsWith(")"))
                {
                    // The text between the parentheses is split on commas, so "Fv()" gives a
                    // single empty argument.
                    string[] args = node.Substring(open + 1, node.Length - open - 2).Split(',');
                    for (int i = 0; i < args.Length; i++)
                    {
                        args[i] = args[i].Trim();
                    }
                    dp = FromText(node.Substring(0, open), args);
                }
                // Unknown names and plain text both become a media file path node (sub-type 0x04),
                // stored as UCS-2 with a terminating zero character; "Foo(1)" is stored as that
                // literal text.
                list.Add(dp ?? new DevicePath(MediaType, 0x04, Encoding.Unicode.GetBytes(node + "\0")));
            }
            return list;
        }

        /// <summary>
        /// Builds the node a named text form stands for, or null for an unknown name. Missing
        /// arguments count as empty.
        /// </summary>
        private static DevicePath FromText(string name, string[] args)
        {
            // An index past the last argument reads as "", which Number turns into 0.
            Func<int, string> arg = i => i < args.Length ? args[i] : "";
            switch (name)
            {
                case "PciRoot":
                    return Node(AcpiType, 0x01, BitConverter.GetBytes(PciRootHid), BitConverter.GetBytes((uint)Number(arg(0))));
                case "Acpi":
                    // Inverse of ToText: "PNP0501" gives (0x0501 << 16) | 0x41D0 = 0x050141D0.
                    // Non-hex digits after "PNP" give 0 in the high half.
                    uint hid = arg(0).StartsWith("PNP") ? ((uint)Number("0x" + arg(0).Substring(3)) << 16) | PnpEisaId : (uint)Number(arg(0));
                    return Node(AcpiType, 0x01, BitConverter.GetBytes(hid), BitConverter.GetBytes((uint)Number(arg(1))));
                case "Pci":
                    // Bytes are swapped to match ToText, which prints mData[1] first.
                    return Node(HardwareType, 0x01, new byte[] { (byte)Number(arg(1)), (byte)Number(arg(0)) });
                case "USB":
                    return Node(MessagingType, 0x05, new byte[] { (byte)Number(arg(0)), (byte)Number(arg(1)) });
                case "MAC":
                    byte[] mac = new byte[33];
                    byte[] address = Bytes(arg(0));
                    // The address is zero-padded or cut to 32 bytes; odd-length or non-hex text
                    // gives an all-zero address.
                    Array.Copy(address, mac, Math.Min(address.Length, 32));
                    mac[32] = (byte)Number(arg(1));
                    return Node(MessagingType, 0x0B, mac);
                case "IPv4":
                    ushort remotePort, localPort, noPort;
                    // The first argument is the remote address and the fourth is the local one,
                    // matching ToText's order; each ":port" is taken out here.
                    byte[] remote = Ipv4(arg(0), out remotePort);
                    byte[] local = Ipv4(arg(3), out localPort);
                    ushort protocol = arg(1) == "TCP" ? (ushort)6 : arg(1) == "UDP" ? (ushort)17 : (ushort)Number(arg(1));
                    // The data is laid out as local, remote, local port, remote port, protocol,
                    // static flag, gateway and mask: 4+4+2+2+2+1+4+4 = 23 bytes, the length ToText
                    // checks for.
                    return Node(MessagingType, 0x0C, local, remote, BitConverter.GetBytes(localPort), BitConverter.GetBytes(remotePort),
                        BitConverter.GetBytes(protocol), new byte[] { (byte)(arg(2) == "Static" ? 1 : 0) },
                        Ipv4(arg(4), out noPort), Ipv4(arg(5), out noPort));
                case "Sata":
                    return Node(MessagingType, 0x12, BitConverter.GetBytes((ushort)Number(arg(0))),
                        BitConverter.GetBytes((ushort)Number(arg(1))), BitConverter.GetBytes((ushort)Number(arg(2))));
                case "NVMe":
                    byte[] eui = new byte[8];
                    byte[] euiBytes = Bytes(arg(1).Replace("-", ""));
                    // Dashes are removed first, so ToText's "00-11-..." form parses; short input
                    // is zero-padded to 8 bytes.
                    Array.Copy(euiBytes, eui, Math.Min(euiBytes.Length, 8));
                    return Node(MessagingType, 0x17, BitConverter.GetBytes((uint)Number(arg(0))), eui);
                case "VenHw":
                    // A GUID that does not parse still yields 16 bytes, so the node keeps its
                    // fixed part; the vendor bytes are optional.
                    return Node(HardwareType, 0x04, ParseGuid(arg(0)), Bytes(arg(1)));
                case "VenMsg":
                    return Node(MessagingType, 0x0A, ParseGuid(arg(0)), Bytes(arg(1)));
                case "VenMedia":
                    return Node(MediaType, 0x03, ParseGuid(arg(0)), Bytes(arg(1)));
                case "HD":
                    byte[] signature = new byte[16];
                    byte mbrType = 0;
                    byte signatureType;
                    if (arg(1) == "MBR")
                    {
                        // Only for MBR and GPT is the MBR type byte set, to the same value as the
                        // signature type.
                        mbrType = signatureType = 1;
                        BitConverter.GetBytes((uint)Number(arg(2))).CopyTo(signature, 0);
                    }
                    else if (arg(1) == "GPT")
                    {
                        mbrType = signatureType = 2;
                        // ParseGuid returns its own 16-byte array, which replaces the zeroed
                        // signature.
                        signature = ParseGuid(arg(2));
                    }
                    else
                    {
                        // Other types keep a zero signature and MBR type 0, as ToText's "n,0" form
                        // does not carry them.
                        signatureType = (byte)Number(arg(1));
                    }
                    // Laid out as partition (4), start (8), size (8), signature (16), MBR type and
                    // signature type: 38 bytes, matching ToText's offsets.
                    return Node(MediaType, 0x01, BitConverter.GetBytes((uint)Number(arg(0))), BitConverter.GetBytes(Number(arg(3))),
                        BitConverter.GetBytes(Number(arg(4))), signature, new byte[] { mbrType, signatureType });
                case "CDROM":
                    // 4 + 8 + 8 = 20 bytes, the length ToText's CDROM case checks for.
                    return Node(MediaType, 0x02, BitConverter.GetBytes((uint)Number(arg(0))), BitConverter.GetBytes(Number(arg(1))),
                        BitConverter.GetBytes(Number(arg(2))));
                case "FvFile":
                    return Node(MediaType, 0x06, ParseGuid(arg(0)));
                case "Fv":
                    return Node(MediaType, 0x07, ParseGuid(arg(0)));
                case "BBS":
                    // Index 0 of BbsTypeNames is null and cannot match text, so only names 1 to 6
                    // count; anything else is read as a number.
                    int bbsType = Array.IndexOf(BbsTypeNames, arg(0));
                    // Type, the third argument as a UINT16, then the description as ASCII with a
                    // zero byte; this puts the description at offset 4, where ToText reads it.
                    return Node(BbsType, 0x01, BitConverter.GetBytes((ushort)(bbsType > 0 ? bbsType : (int)Number(arg(0)))),
                        BitConverter.GetBytes((ushort)Number(arg(2))), Encoding.ASCII.GetBytes(arg(1) + "\0"));
                case "Path":
                    // Reads ToText's fallback form: decimal type and sub-type, then plain hex
                    // data.
                    return Node((byte)Number(arg(0)), (byte)Number(arg(1)), Bytes(arg(2)));
            }
            return null;
        }

        /// <summary>
        /// Parts are joined in argument order, so each caller lists them in the node's byte layout.
        /// </summary>
        private static DevicePath Node(byte type, byte subType, params byte[][] parts)
        {
            List<byte> data = new List<byte>();
            foreach (byte[] part in parts)
            {
                data.AddRange(part);
            }
            return new DevicePath(type, subType, data.ToArray());
        }

        /// <summary>
        /// "0x" followed by hex digits, else decimal; zero when the text does not parse.
        /// </summary>
        private static ulong Number(string text)
        {
            ulong value;
            // TryParse sets value to 0 on failure or overflow. Callers' casts then keep only the
            // low bits: (byte)Number("300") is 44.
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                ulong.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            }
            else
            {
                // NumberStyles.None accepts digits only, with no sign, spaces or separators;
                // arguments were already trimmed.
                ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
            }
            return value;
        }

        /// <summary>
        /// Hex digits to bytes; none when the text is empty or not whole hex bytes.
        /// </summary>
        private static byte[] Bytes(string hex)
        {
            // An empty array on failure keeps Node and Array.Copy callers working.
            return Uefi.CommonMethod.ConvertHexToBytes(hex) ?? new byte[0];
        }

        private static byte[] ParseGuid(string text)
        {
            Guid guid;
            // On failure guid is Guid.Empty, so 16 bytes are still returned.
            Guid.TryParse(text, out guid);
            return guid.ToByteArray();
        }

        /// <summary>
        /// "a.b.c.d" with an optional ":port" to the four address bytes.
        /// </summary>
        private static byte[] Ipv4(string text, out ushort port)
        {
            string[] hostPort = text.Split(':');
            port = hostPort.Length > 1 ? (ushort)Number(hostPort[1]) : (ushort)0;
            string[] parts = hostPort[0].Split('.');
            byte[] address = new byte[4];
            // Missing octets stay zero and octets past the fourth are ignored; "" gives 0.0.0.0.
            for (int i = 0; i < 4 && i < parts.Length; i++)
            {
                address[i] = (byte)Number(parts[i]);
            }
            return address;
        }
        #endregion
    }
}
