using Xunit;

// saves through ScriptSaveData and PlayerPrefs
public class SaveTests
{
	[Fact]
	public void clearing_saves_empties_the_slots_kept_in_memory()
	{
		Game.start();
		Game.play("click", "click", "click");
		Assert.StartsWith("今日の予定", Game.message());
		ScriptHisyo.saveGameData(0);
		ScriptHisyo.initGameData();
		ScriptHisyo.saveGameData(1);
		ScriptHisyo.loadGameData(0);
		Game.play("wait 1");
		Assert.StartsWith("おはよう", Game.message());
	}
}
