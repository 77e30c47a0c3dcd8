using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the player afresh (no saved settings, a fixed random seed) and plays the
/// example's scene through the example's own events.
/// </summary>
public abstract class GameTest {
	protected GameTest() {
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		Program.Start();
	}

	protected static GameScene S {
		get { return GameScene.Current; }
	}

	protected static GameMaster GM {
		get { return GameMaster.GM; }
	}
}

public class MenuTests : GameTest {
	[Fact]
	public void MainMenuStartsAOnePlayerGameOnKey1() {
		Assert.True(S.MainMenu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Program.Deliver("Alpha1");
		Assert.False(S.MainMenu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GM.GetIsTwoPlayerGame());
	}
}
