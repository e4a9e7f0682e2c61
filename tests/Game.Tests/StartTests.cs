using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartShowsTheTitleAndItsStartButtonLeadsToTheGarrison()
	{
		using (var run = new GameRun())
		{
			run.Start().Do("wait 3");
			Assert.NotNull(run.Shown("PanelTitle(Clone)/btnStart"));
			UnityEngine.PlayerPrefs.SetInt("SHOW_OPENNING", 0);
			run.Do("tap btnN", "tap PanelTitle(Clone)/btnStart", "wait 6");
			Assert.Equal("01_GarrisonScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(run.Find<PanelMain>());
		}
	}
}
