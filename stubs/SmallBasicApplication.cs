// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), which no registry serves: the program's start, with nothing to set up.
namespace Microsoft.SmallBasic.Library.Internal
{
	public static class SmallBasicApplication
	{
		public static void BeginProgram()
		{
		}
	}
}
