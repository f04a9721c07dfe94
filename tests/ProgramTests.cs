/*
 * Runs Main with console output captured and checks all four printed lines. The last two cases
 * expect an empty or null user id to print the account id a-1 instead, and gender x to print as 0.
 */
using System;
using System.IO;
using Xunit;

public class ProgramTests
{
	[Theory]
	[InlineData("u-7", "2", "avatar: Mia u-7 1")]
	[InlineData("", "x", "avatar: Mia a-1 0")]
	[InlineData(null, "x", "avatar: Mia a-1 0")]
	public void EntersTheKTVSpaceAndLeavesItByTheBackButton(string userId, string gender, string avatar)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Program.Main(new[] { "Mia", userId, "a-1", gender });
		Assert.Equal(avatar + "\ncamera: 2.95 -1 0, follows Main Camera: True\nsinger room shown with the singer: True\navatar released: True\n", output.ToString());
	}
}
