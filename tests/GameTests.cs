using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the player afresh and plays the example's scene through its own events.
/// </summary>
public class GameTests {
	public GameTests() {
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		Program.Start();
	}

	static GameScene S {
		get { return GameScene.Current; }
	}

	[Fact]
	public void MainMenuStartsAOnePlayerGameOnKey1() {
		Assert.True(S.MainMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Program.Deliver("Alpha1");
		Assert.False(S.MainMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameMaster.GM.GetIsTwoPlayerGame());
	}
}
