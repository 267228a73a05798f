// The host started as the program starts it, then driven by its commands.
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void BootsThroughTheOpeningToTheMenu()
	{
		Host.Start(TestGame.NewDataPath(), p => TestGame.Fresh(p));
		Assert.Equal("BeginAnimation", Application.loadedLevelName);
		Host.Execute("wait 4");
		Assert.Equal("", Host.Execute("tap"));
		Host.Execute("wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.StartsWith("scene Menu", Host.Execute("show"));
		Assert.Empty(EngineHost.Exceptions);
		Host.Quit();
	}
}
