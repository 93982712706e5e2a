/*
 * Checks how the scenario is read and played: saving and loading after a jump or before any
 * anchor, warnings for malformed columns, and the choice cursor's wrap, on the default scenario or
 * one copied from tests/data.
 */
using Xunit;

// the rules ScriptLevel1 reads and plays a scenario by
public class ScenarioTests
{
	[Fact]
	public void a_save_after_a_jump_goes_on_from_the_anchor_jumped_to()
	{
		Game.start();
		Game.play(Game.toChoice);
		Game.play("down", "click");
		Assert.Contains("お茶を淹れて", Game.message());
		// Saving and loading right after the jump must resume from the anchor jumped to.
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.loadGameData(0);
		Game.play("wait 1", "click");
		Assert.Contains("お疲れさま", Game.message());
	}

	[Fact]
	public void a_save_before_the_first_anchor_counts_from_the_start_of_the_story()
	{
		Game.start("noanchor");
		Game.play("click");
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.loadGameData(0);
		Game.play("wait 1");
		Assert.Equal("two", Game.message());
		Game.play("click");
		Assert.Equal("three", Game.message());
	}

	[Fact]
	public void a_non_numeric_column_takes_its_default_and_a_row_whose_key_has_no_directory_is_skipped()
	{
		string log = Game.log(() => Game.start("rules"));
		Assert.Contains("レイヤー構造番号に数値以外が記述されています", log);
		Assert.Contains("◎画像設定 bg 部屋 のX座標が数値ではありません", log);
		// The X error is logged while no Y error is, and layer 6's image still shows at default x
		// 0.
		Assert.DoesNotContain("のY座標", log);
		Assert.Contains("nodirのフォルダー設定が行われていません", log);
		int bg = ScriptCGLayer.getCGLayerIdx(6);
		Assert.Equal("images/bg/room", ScriptCGLayer.getName(bg));
		Assert.Equal(ScriptCGLayer.getCamLayerX(6, 0), ScriptCGLayer.getX(bg), 1);
		// text on layer 0 is no layer: placed by screen pixels
		Assert.Equal("one", Game.message());
		Assert.Equal((33f / 640f) * 180 - 33f, ScriptText.getX(60), 3);
		Assert.Equal(-(19f / 360f) * 520 + 19f, ScriptText.getY(60), 3);
	}

	[Fact]
	public void the_choice_cursor_wraps_round_both_ways()
	{
		Game.start("rules");
		Game.play("click");
		// Up from the first of three choices wraps to the last, index 2, and down wraps back.
		Game.play("up");
		Assert.Equal(Game.choiceCursorY(2), ScriptText.getY(2880), 2);
		Game.play("down");
		Assert.Equal(Game.choiceCursorY(0), ScriptText.getY(2880), 2);
		Game.play("up");
		Assert.Equal(Game.choiceCursorY(2), ScriptText.getY(2880), 2);
	}
}
