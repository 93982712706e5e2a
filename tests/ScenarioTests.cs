using Xunit;

// the rules ScriptLevel1 plays a scenario by
public class ScenarioTests
{
	[Fact]
	public void a_save_after_a_jump_goes_on_from_the_anchor_jumped_to()
	{
		Game.start();
		Game.play(Game.toChoice);
		Game.play("down", "click");
		Assert.Contains("お茶を淹れて", Game.message());
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.loadGameData(0);
		Game.play("wait 1", "click");
		Assert.Contains("お疲れさま", Game.message());
	}

	[Fact]
	public void a_save_before_the_first_anchor_counts_from_the_start_of_the_story()
	{
		Game.start("noanchor");
		Game.play("click", "click");
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.loadGameData(0);
		Game.play("wait 1");
		Assert.Equal("two", Game.message());
		Game.play("click");
		Assert.Equal("three", Game.message());
	}

	[Fact]
	public void a_character_is_saved_under_its_own_layer()
	{
		Game.start();
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.loadGameData(0);
		Assert.Equal("images/bg/room", ScriptCGLayer.getCGLayerFilename(0));
		Assert.Equal("images/chara/body", ScriptCGLayer.getCGLayerFilename(12));
	}

	[Fact]
	public void bgm_fade_out_lowers_the_volume_then_stops()
	{
		Game.start();
		Game.play(Game.toChoice);
		Game.play("down", "click", "click");
		Assert.Contains("sound bgm1 loop=True volume=0.2", Program.screen());
		Assert.DoesNotContain("bgm1", Game.play("wait 1"));
	}
}
