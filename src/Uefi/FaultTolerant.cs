/*
 * Reads a fault-tolerant write region from a firmware image. The constructor parses the working
 * block header at the region start, places the spare area after the header and write queue, then
 * walks the queue and turns each write header into an object. Each queue entry is a write header
 * followed by its write records, so the walk moves past the header plus NumberOfWrites records of
 * record size plus PrivateDataSize. It stops at the queue end or at a header whose caller ID is
 * all FF bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class FaultTolerant : Binary
    {
		// Define constants
		public const byte WORKING_BLOCK_VALID = 0x1;
		public const byte WORKING_BLOCK_INVALID = 0x2;
		public const byte FTW_VALID_STATE = 0x1;
		public const byte FTW_INVALID_STATE = 0x2;

		[Browsable(false)]
		public EfiFaultTolerantWorkingBlockHeader WorkingBlockHeader { get; internal set; }
        [Browsable(false)]
        public List<EfiFaultTolerantWriteHeader> WriteHeaders { get; internal set; }
        public EfiFaultTolerantSpare Spare { get; internal set; }

        public FaultTolerant(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER header, byte[] image, int offset, int size)
		{
			mBinary = image;
			mDataOffsetInBinary = offset;
			mDataLengthInBinary = size;
			WorkingBlockHeader = new EfiFaultTolerantWorkingBlockHeader(header, image, offset);
            WriteHeaders = new List<EfiFaultTolerantWriteHeader>();
            // The spare area starts right after the header plus WriteQueueSize bytes and takes the
            // rest of the region.
            Spare = new EfiFaultTolerantSpare(image, offset + ((int)WorkingBlockHeader.WriteQueueSize + Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER))), size - ((int)WorkingBlockHeader.WriteQueueSize + Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER))));
			if ((WorkingBlockHeader.WorkingBlockValid != WORKING_BLOCK_VALID) || (WorkingBlockHeader.WorkingBlockInvalid == WORKING_BLOCK_VALID))
			{
			}

			int writeHeaderOffset = 0;
			while (writeHeaderOffset < (int)WorkingBlockHeader.WriteQueueSize)
			{
                EFI_FAULT_TOLERANT_WRITE_HEADER writeHeader = CommonMethod.ConvertDataToStructure<EFI_FAULT_TOLERANT_WRITE_HEADER>(mBinary, offset + Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER)) + writeHeaderOffset);
                if (writeHeader.CallerId == Guid.Parse("FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF"))
				{
					break;
				}

                EfiFaultTolerantWriteHeader efiWriteHeader = new EfiFaultTolerantWriteHeader(writeHeader, mBinary, offset + Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WORKING_BLOCK_HEADER)) + writeHeaderOffset);
                WriteHeaders.Add(efiWriteHeader);
                writeHeaderOffset += Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WRITE_HEADER));
                // Example: with NumberOfWrites 2 and PrivateDataSize 8, the walk skips 2 × (record
                // size + 8) bytes after the header.
                writeHeaderOffset += (int)writeHeader.NumberOfWrites * (Marshal.SizeOf(typeof(EFI_FAULT_TOLERANT_WRITE_RECORD)) + (int)writeHeader.PrivateDataSize);
            }
        }
    }
}
