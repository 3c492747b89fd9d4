using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheMainMenu()
	{
		Game.Boot();
		Assert.Equal(MainState.menu, Global.mainState);
		Assert.Equal(MenuState.main, Global.menu.state);
		Assert.Contains("[button] New game", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheStartButtonStartsAGame()
	{
		Player p = Game.Start();
		Assert.NotNull(p);
		Assert.Equal(MainState.game, Global.mainState);
		Assert.Equal(ContainerType.home, p.containerObject.container.type);
		Assert.Contains("[label] Score", Engine.ScreenText());
		Assert.Empty(Engine.errors);
	}
}
