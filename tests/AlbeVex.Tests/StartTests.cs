using System;
using System.IO;
using AlbeVex.Example;
using Xunit;

namespace AlbeVex.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheStartPlaysTypedLinesFromTheTitleScreenIntoTheFirstMap()
		{
			TextReader oldIn = Console.In;
			TextWriter oldOut = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetIn(new StringReader("click start\nwait 3\nshow\n"));
			Console.SetOut(output);
			try { Program.Main(new string[0]); }
			finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
			string text = output.ToString();
			Assert.Contains("scene: StartScene", text);
			Assert.Contains("scene: group0", text);
			Assert.Contains("hero life 100", text);
		}
	}
}
