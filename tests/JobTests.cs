using Xunit;

// one short test a job, through the scene as the example loads it
public class JobTests
{
	[Fact]
	public void start_shows_the_first_background_window_message_and_bgm()
	{
		Game.start();
		Program.run(0.3f);
		string screen = Program.screen();
		Assert.Contains("cg room", screen);
		Assert.Contains("cg window", screen);
		Assert.Contains("sound bgm1 loop=True", screen);
		string typed = Game.message();
		Assert.StartsWith("おはよう", typed);
		Assert.True(typed.Length < 20, typed);
	}
}
