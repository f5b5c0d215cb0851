/*
 * Defines the shared shape of a firmware variable record on top of Binary: the attribute bit
 * values, the global variable GUID, and abstract name, vendor GUID, attribute, data and length
 * members that each storage format implements. Offset and Length report the span the variable
 * covers in the shared image, read from Binary's backing fields unless a subclass overrides them.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public abstract class EfiVariable : Binary
    {
		// Define Attribute
		public const uint EFI_VARIABLE_NON_VOLATILE = 0x00000001;
		public const uint EFI_VARIABLE_BOOTSERVICE_ACCESS = 0x00000002;
		public const uint EFI_VARIABLE_RUNTIME_ACCESS = 0x00000004;
		public const uint EFI_VARIABLE_HARDWARE_ERROR_RECORD = 0x00000008;
		public const uint EFI_VARIABLE_AUTHENTICATED_WRITE_ACCESS = 0x00000010;
		public const uint EFI_VARIABLE_TIME_BASED_AUTHENTICATED_WRITE_ACCESS = 0x00000020;
		public const uint EFI_VARIABLE_APPEND_WRITE = 0x00000040;

		// Define GUID
		public const string EfiGlobalVariableGuidString = "8BE4DF61-93CA-11D2-AA0D-00E098032B8C";
		/// <summary>
		/// Parses the string on every read, so each access returns a new, equal Guid.
		/// </summary>
		public static Guid EfiGlobalVariableGuid
		{
			get
			{
				return new Guid(EfiGlobalVariableGuidString);
			}
		}

		[Category("EFI Variable")]
		[Description("")]
		public abstract string Name { get; set; }

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(GuidToUpperTypeConverter))]
		public abstract Guid VendorGuid { get; set; }

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public abstract UInt32 Attributes { get; set; }

		[Category("EFI Variable")]
		[Description("")]
		[TypeConverter(typeof(DecimalHexTypeConverter))]
		public abstract UInt32 DataSize { get; }

		[Category("EFI Variable")]
		[Description("")]
		public abstract Byte[] Data { get; set; }

		[Browsable(false)]
		public abstract int VariableLength { get; }

		[Browsable(false)]
		public abstract bool Deleted { get; }

		[Browsable(false)]
		public override int Offset { get { return mDataOffsetInBinary; } }

		[Browsable(false)]
		public override int Length { get { return mDataLengthInBinary; } }
	}
}
