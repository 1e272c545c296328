// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), which no registry serves: the text window, here the console.
using System;

namespace Microsoft.SmallBasic.Library
{
	public static class TextWindow
	{
		public static void Write(Primitive data)
		{
			Console.Write(data.ToString());
		}

		public static void WriteLine(Primitive data)
		{
			Console.WriteLine(data.ToString());
		}

		public static Primitive Read()
		{
			var line = Console.ReadLine();
			if (line == null)
			{
				Environment.Exit(0);
			}
			return line;
		}
	}
}
