using UnityEngine;
using Xunit;

public class PlayTests : HostTest
{
	[Fact]
	public void AStageRunEndsOnTheScoreScreenWithTheGainedGold()
	{
		// The save of a player who has cleared 1-1-2: its score screen gave a power-up slot and the speed boost.
		PlayerPrefs.SetInt("progression", 2);
		PlayerPrefs.SetInt("upgradeLevels2", 1);
		PlayerPrefs.SetInt("upgradeLevels4", 1);
		GameData data = Program.Play(1, 1, 3, 300);
		Assert.NotNull(data);
		Assert.Equal("RBRScore", Application.loadedLevelName);
		Assert.True(Program.LastRun.totalKillAmt > 0);
		Assert.True(data.playerGainedScore > 0);
		Assert.Equal(data.playerGainedScore, data.gold);
		Assert.Equal(3, data.progression);
		Assert.Empty(Engine.Errors);
	}
}
