/*
 * Lists the forms a command-line switch can take for the parser.
 */
namespace SevenZip.CommandLineParser
{
  public enum SwitchType
  {
    Simple,
    PostMinus,
    LimitedPostString,
    UnLimitedPostString,
    PostChar
  }
}
