// Stand-in for the 7-Zip LZMA SDK's ICodeProgress (not the SDK's code): told how many bytes a coder
// has read and written so far.
namespace SevenZip
{
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}
