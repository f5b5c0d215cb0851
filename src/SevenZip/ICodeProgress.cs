/*
 * Callback that receives the input and output byte counts while a coder runs.
 */
namespace SevenZip {
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    };
}
