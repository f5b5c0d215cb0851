using System.Collections.Generic;

namespace Uefi
{
    /// <summary>
    /// Represents a hii string package of one language.
    /// </summary>
    public class EfiUniPackage
    {
        /// <summary>
        /// Language name of this package.
        /// </summary>
        public string Language { get; internal set; }

        /// <summary>
        /// Unicode (HII) blocks of this package.
        /// </summary>
        public List<EfiUniBlock> UniBlockList { get; internal set; }

        /// <summary>
        /// Initialize a new instance of EfiUniPackage.
        /// </summary>
        /// <param name="lang"></param>
        public EfiUniPackage(string lang)
        {
            Language = lang;
            UniBlockList = new List<EfiUniBlock>();
        }

        /// <summary>
        /// Gets a string specified by its Id.
        /// </summary>
        /// <param name="stringId"></param>
        /// <returns></returns>
        public string GetString(int stringId)
        {
            // Returns the first UCS-2 string block whose id matches, so a repeated id resolves to
            // the earlier block.
            foreach (var block in UniBlockList)
            {
                switch (block.BlockType)
                {
                    case EfiUniParser.HiiBlockType.EFI_HII_SIBT_STRING_UCS2:
                        // Only UCS-2 string blocks are ever added to the list by the parser, so
                        // the cast cannot fail for this case.
                        if ((block as EfiUniStringBlock).StringId == stringId)
                        {
                            return (block as EfiUniStringBlock).StringText;
                        }
                        break;
                }
            }
            // A missing id yields an empty string rather than null, so callers cannot tell an
            // absent string from an empty one.
            return "";
        }
    }

    /// <summary>
    /// Represents the base unicode/scsu block.
    /// </summary>
    public class EfiUniBlock
    {
        /// <summary>
        /// Block type.
        /// </summary>
        public EfiUniParser.HiiBlockType BlockType { get; internal set; }

        /// <summary>
        /// Initialize a new instance of EfiUniBlock.
        /// </summary>
        /// <param name="blockType"></param>
        public EfiUniBlock(EfiUniParser.HiiBlockType blockType)
        {
            BlockType = blockType;
        }
    }

    /// <summary>
    /// Represents a block that contains a string (EFI_HII_SIBT_STRING_UCS2).
    /// </summary>
    public class EfiUniStringBlock : EfiUniBlock
    {
        /// <summary>
        /// String Id.
        /// </summary>
        public int StringId { get; internal set; }

        /// <summary>
        /// String text of this block.
        /// </summary>
        public string StringText { get; internal set; }

        /// <summary>
        /// Initialize a new instance of EfiUniStringBlock.
        /// </summary>
        /// <param name="blockType"></param>
        /// <param name="stringId"></param>
        /// <param name="strText"></param>
        public EfiUniStringBlock(
                EfiUniParser.HiiBlockType blockType,
                int stringId,
                string strText)
                : base(blockType)
        {
            // The id is the running string number the parser assigned, counting from 1 and
            // advanced by skip blocks.
            StringId = stringId;
            StringText = strText;
        }
    }
}
