/*
 * Decodes a dependency-expression section into a flat list of opcode/GUID instructions and renders
 * it two ways: as a line-per-item listing, and as an infix expression rebuilt by replaying the
 * postfix opcodes on a string stack. ProcessSection fills DepexInstructions from the bytes after
 * the header. Both string properties read only that list, so they reflect the section as last
 * parsed by the constructor or by Replace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Uefi
{
    public class EfiSectionDepex : EfiSection
    {
        public enum DepexOpcode
        {
            EFI_DEP_BEFORE = 0x0,
            EFI_DEP_AFTER = 0x1,
            EFI_DEP_PUSH = 0x2,
            EFI_DEP_AND = 0x3,
            EFI_DEP_OR = 0x4,
            EFI_DEP_NOT = 0x5,
            EFI_DEP_TRUE = 0x6,
            EFI_DEP_FALSE = 0x7,
            EFI_DEP_END = 0x8,
            EFI_DEP_SOR = 0x9,
        }

        public class DepexInstruction
        {
            public DepexOpcode Opcode
            { get; set; }
            public Guid Guid
            { get; set; }
        }

        [Browsable(false)]
        public List<DepexInstruction> DepexInstructions
        { get; internal set; }

        /// <summary>
        /// Lists each opcode name on its own line. When an instruction carries a GUID, that GUID
        /// follows in upper case on the next line; opcodes that carry none keep the default GUID
        /// and print no GUID line.
        /// </summary>
        [DisplayName("DepexInstructions")]
        public string ReadOnlyDepexInstructions
        {
            get {
                String depex = String.Empty;
                foreach (DepexInstruction instruction in DepexInstructions)
                {
                    depex += instruction.Opcode.ToString() + "\n";
                    if (instruction.Guid != Guid.Empty)
                        depex += instruction.Guid.ToString().ToUpper() + "\n";
                }
                return depex;
            }
        }

        public EfiSectionDepex(EFI_COMMON_SECTION_HEADERS headers, byte[] image, int offset)
            : base(headers, image, offset)
        {
            ProcessSection();
        }
 
        /// <summary>
        /// The base call installs the new bytes first, and parsing afterwards rebuilds the
        /// instruction list from them, so the two steps cannot be swapped.
        /// </summary>
        public override void Replace(byte[] data)
        {
            base.Replace(data);
            ProcessSection();
        } 

        /// <summary>
        /// The payload length is the section size minus whichever header form is present.
        /// </summary>
        private void ProcessSection()
        {
            int headerSize = 0;
            int depexSize = 0;
            if (!IsSection2(mSectionHeaders.SectionHeader))
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader);
                depexSize = (int)GetSectionSize(mSectionHeaders.SectionHeader) - headerSize;
            }
            else
            {
                headerSize = Marshal.SizeOf(mSectionHeaders.SectionHeader2);
                depexSize = (int)GetSection2Size(mSectionHeaders.SectionHeader2) - headerSize;
            }

            DepexInstructions = new List<DepexInstruction>();

            // Each instruction is one opcode byte, and BEFORE, AFTER and PUSH are followed by a
            // 16-byte GUID, so the index advances by 1 or 17. For example, PUSH g1, PUSH g2, AND,
            // END takes 1+16+1+16+1+1 = 36 bytes and yields four instructions.
            for (int index = 0; index < depexSize; )
            {
                DepexInstruction instruction = new DepexInstruction();
                instruction.Opcode = (DepexOpcode)mBinary[mDataOffsetInBinary + headerSize + index];
                index++;
                if (instruction.Opcode == DepexOpcode.EFI_DEP_BEFORE || instruction.Opcode == DepexOpcode.EFI_DEP_AFTER || instruction.Opcode == DepexOpcode.EFI_DEP_PUSH)
                {
                    instruction.Guid = CommonMethod.ConvertDataToStructure<Guid>(mBinary, mDataOffsetInBinary + headerSize + index);
                    index += 16;
                }
                switch (instruction.Opcode)
                {
                    case DepexOpcode.EFI_DEP_BEFORE:
                        break;
                    case DepexOpcode.EFI_DEP_AFTER:
                        break;
                    case DepexOpcode.EFI_DEP_NOT:
                        break;
                    case DepexOpcode.EFI_DEP_TRUE:
                        break;
                    case DepexOpcode.EFI_DEP_FALSE:
                        break;
                    default:
                        break;
                }
                DepexInstructions.Add(instruction);
            }
        }

        /// <summary>
        /// Evaluates the instructions as postfix. PUSH, BEFORE, AFTER, TRUE and FALSE push a
        /// string; NOT wraps the top entry; AND and OR combine the top two. SOR only prefixes the
        /// result, and END and other opcodes are ignored. The result is the SOR prefix plus the
        /// entry left on top of the stack.
        /// </summary>
        public string DepexExpression
        {
            get
            {
                string depexExpression = String.Empty;
                Stack<string> depexStack = new Stack<string>();

                foreach (DepexInstruction instruction in DepexInstructions)
                {
                    if (instruction.Opcode == DepexOpcode.EFI_DEP_SOR)
                    {
                        depexExpression += "SOR ";
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_PUSH)
                    {
                        depexStack.Push(instruction.Guid.ToString().ToUpper());
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_AND || instruction.Opcode == DepexOpcode.EFI_DEP_OR)
                    {
                        string opcodeString = string.Empty;
                        // op1 is the later-pushed operand, so writing op2 first keeps source
                        // order. PUSH A, PUSH B, OR gives "A OR B", and a following PUSH C, AND
                        // gives "A OR B AND C".
                        string op1 = depexStack.Pop();
                        string op2 = depexStack.Pop();
                        if (instruction.Opcode == DepexOpcode.EFI_DEP_AND)
                        {
                            opcodeString = "AND";
                        }
                        else if (instruction.Opcode == DepexOpcode.EFI_DEP_OR)
                        {
                            opcodeString = "OR";
                        }
                        depexStack.Push(op2 + " " + opcodeString + " " + op1);

                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_BEFORE)
                    {
                        depexStack.Push("BEFORE " + instruction.Guid.ToString().ToUpper());
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_AFTER)
                    {
                        depexStack.Push("AFTER " + instruction.Guid.ToString().ToUpper());
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_NOT)
                    {
                        depexStack.Push("NOT (" + depexStack.Pop() + ")");
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_TRUE)
                    {
                        depexStack.Push("TRUE");
                    }
                    else if (instruction.Opcode == DepexOpcode.EFI_DEP_FALSE)
                    {
                        depexStack.Push("FALSE");
                    }
                }
                return depexExpression + depexStack.Pop();
            }
        }
    }
}
