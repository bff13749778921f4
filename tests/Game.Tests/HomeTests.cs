using UnityEngine;
using Xunit;

public class HomeTests : Play
{
	[Fact]
	public void StartShowsTheLogoAndButtonsOneByOne()
	{
		run("wait 0.6");
		Assert.Null(find<UIButton>("PlayButton"));
		run("wait 2");
		Assert.True(clickable("PlayButton"));
		Assert.True(clickable("TwitterIcon"));
	}
}
