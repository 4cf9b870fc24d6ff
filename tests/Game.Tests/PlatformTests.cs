using System.Linq;
using LanreTro;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void LeaderboardDataListsTheEntriesOfTheReplyBody()
	{
		var data = new LeaderboardData("{\"sid\":\"s\",\"body\":[{\"userPlayTag\":\"ann\",\"score\":120,\"position\":1},{\"userPlayTag\":\"bob\",\"score\":80,\"position\":2}],\"time\":\"1\"}");

		Assert.Equal(new[] { "1 ann 120", "2 bob 80" }, data.GetEntries().Select(e => e.position + " " + e.userPlayTag + " " + e.score));
	}
}
