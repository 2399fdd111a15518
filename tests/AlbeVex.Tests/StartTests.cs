using System;
using System.IO;
using AlbeVex.Example;
using Xunit;

namespace AlbeVex.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheStartPlaysTypedLinesFromTheTitleScreenThroughTheTutorialToTheBase()
		{
			// A new player: into the tutorial map, the move lesson, the practice gun (enter bar), the end pad; the
			// gun's skill (its skill bar), the shoot lesson (the shoot stick is pushed), the hero's skill, the end
			// pad; at the base through the dialogue to the level NPC.
			string session = "click start|wait 16|show|move 1 1|wait 0.3|move 0 0|wait 2|"
				+ "move -0.25 0.97|wait 0.85|move 0 0|wait 1|click EnterBar|wait 3|move 1 0|wait 1|move 0 0|wait 11|"
				+ "click SkillBar2|wait 1|shoot|wait 15|shoot off|wait 2|move -0.99 0.11|wait 0.7|move 0 0|wait 2|"
				+ "shoot|wait 15|shoot off|wait 12|move 0.47 0.88|wait 1|move 0 0|wait 5|click SkillBar1|wait 3|"
				+ "move -0.98 -0.20|wait 1|move 0 0|wait 8|"
				+ "click UIDialogue(Clone)|wait 5|click UIDialogue(Clone)|wait 1|"
				+ "move 0.89 0.45|wait 2.2|move 0 0|wait 1|click EnterBar|wait 2|show|";
			TextReader oldIn = Console.In;
			TextWriter oldOut = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetIn(new StringReader(session.Replace('|', '\n')));
			Console.SetOut(output);
			try { Program.Main(new string[0]); }
			finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
			string text = output.ToString();
			Assert.Contains("scene: StartScene", text);
			Assert.Contains("scene: group0", text);
			Assert.Contains("hero life 100", text);
			Assert.Contains("scene: archor", text);
			Assert.Contains("EnterBar enters LevelNpc", text);
			Assert.Contains("StartGame", text);
		}
	}
}
