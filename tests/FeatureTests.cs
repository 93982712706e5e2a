/*
 * Drives the whole game one feature at a time. Each test calls Game.start, which restores the
 * scripts' static fields, clears or keeps the prefs file, loads the scene and runs 0.5 s. The test
 * then feeds typed commands through Game.play or Program.command, or sets Input and calls
 * Engine.step itself. Results are read from Program.screen's printed lines, from Game.message,
 * which joins message window 1's text slots, and from the scripts' own getters. Saves carry over
 * only where a test calls PlayerPrefs.Save and then starts with keepSaves set.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

// one short test for each thing the game does, through the scene as the example loads it
public class FeatureTests
{
	[Fact]
	public void start_shows_the_first_background_window_message_and_bgm()
	{
		Game.start();
		string screen = Program.screen();
		Assert.Contains("cg room", screen);
		Assert.Contains("cg window", screen);
		Assert.Contains("sound bgm1 loop=True", screen);
		string typed = Game.message();
		Assert.StartsWith("おはよう", typed);
		// After 0.5 s the message is still being typed, so only a short start of it shows.
		Assert.True(typed.Length < 20, typed);
	}

	[Fact]
	public void read_on_shows_the_message_whole_finishes_fades_and_runs_to_the_next_wait()
	{
		Game.start();
		Game.press("Fire1");
		// One frame of Fire1 while the message is typing shows it whole rather than moving on.
		Assert.Equal("おはようございます。秘書のヒショです。今日も一日よろしくお願いします。", Game.message());
		Program.run(0.3f);
		// A second press 0.3 s later finishes the BGM fade and layer 12's fade, both now at full
		// value, while the message stays.
		Game.press("Fire1");
		Assert.Equal(1f, Game.bgm().volume);
		Assert.Equal(1f, ScriptCGLayer.getA(ScriptCGLayer.getCGLayerIdx(12)));
		Assert.StartsWith("おはよう", Game.message());
		Game.play("wait 0.3", "click");
		Assert.StartsWith("今日の予定", Game.message());
		// The wheel reads on like a click: the next message ends with （手帳をめくる）.
		Game.play("wheel");
		Assert.EndsWith("（手帳をめくる）", Game.message());
	}

	[Fact]
	public void messages_type_a_character_a_tick_wrap_break_add_take_their_colour_and_voice()
	{
		Game.start();
		// Start's 25 frames have typed 12 characters; run(0.04f) is two frames of 0.02 s and adds
		// exactly one more.
		Assert.Equal("おはようございます。秘書", Game.message());
		Program.run(0.04f);
		Assert.Equal("おはようございます。秘書の", Game.message());
		Game.press("Fire1");
		// Lines use text slots three apart (60, 63, 66, ...), and the first line breaks after 22
		// characters, at 今日も.
		Assert.Equal("おはようございます。秘書のヒショです。今日も", ScriptText.getStr(60));
		Assert.Equal("一日よろしくお願いします。", ScriptText.getStr(63));
		string screen = Program.screen();
		// The message is drawn in font2 in colour F0F0FF, and its voice v001 plays once, not
		// looping.
		Assert.Contains("text font2 #F0F0FF", screen);
		Assert.Contains("sound v001 loop=False", screen);
		// Two clicks replace the page with a two-line message; the next click keeps that page and
		// adds a line in slot 66.
		Game.play("click", "click");
		Assert.Equal("今日の予定です。", ScriptText.getStr(60));
		Assert.Equal("午前は会議、午後は来客があります。", ScriptText.getStr(63));
		Game.play("click");
		Assert.Equal("今日の予定です。", ScriptText.getStr(60));
		Assert.Equal("（手帳をめくる）", ScriptText.getStr(66));
	}

	[Fact]
	public void backgrounds_show_on_their_layer_and_fade_in_cross_fades_from_the_old_one()
	{
		Game.start();
		Assert.Equal("images/bg/room", ScriptCGLayer.getCGLayerFilename(0));
		Game.play("click", "click", "click", "click", "click");
		// Five clicks put the evening on layer 0 and move the room to layer 1, which 1.5 s after
		// the command has an alpha between 0.7 and 0.8.
		Assert.Equal("images/bg/evening", ScriptCGLayer.getCGLayerFilename(0));
		Assert.Equal("images/bg/room", ScriptCGLayer.getCGLayerFilename(1));
		Assert.InRange(ScriptCGLayer.getA(ScriptCGLayer.getCGLayerIdx(1)), 0.7f, 0.8f);
		// Two more seconds end the cross-fade and layer 1 holds no object, so its index is -1.
		Game.play("wait 2");
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(1));
	}

	[Fact]
	public void a_character_shows_its_eyes_at_their_offset_and_blinks()
	{
		Game.start();
		Assert.Equal("images/chara/body", ScriptCGLayer.getCGLayerFilename(12));
		int eyes = ScriptCGLayer.getCGLayerIdx(15);
		Assert.Equal("images/chara/eyes_open", ScriptCGLayer.getName(eyes));
		// The last argument is the number of decimal places the two floats must agree to.
		Assert.Equal(ScriptCGLayer.getCamLayerX(15, 440 + 120), ScriptCGLayer.getX(eyes), 2);
		Assert.Equal(ScriptCGLayer.getCamLayerY(15, 720 - 220 - 40), ScriptCGLayer.getY(eyes), 2);
		Assert.DoesNotContain("eyes_closed1", Program.screen());
		bool blinked = false;
		// Up to 300 frames, 6 s, are stepped one at a time so a blink shorter than a command's 1.5
		// s is not missed.
		for (int f = 0; f < 300 && !blinked; f++) {
			Engine.step(Program.FRAME);
			blinked = Program.screen().Contains("cg eyes_closed1");
		}
		Assert.True(blinked);
	}

	[Fact]
	public void a_model_is_put_under_the_camera()
	{
		Game.start();
		string screen = Game.play("click", "click", "click", "click", "click");
		// Model coordinates print with at most one decimal, so whole numbers print bare.
		Assert.Contains("model models/globe at (0, -10, 40)", screen);
		GameObject model = Engine.scene.Find(go => go.name == "models/globe");
		Assert.Same(GameObject.Find("Main Camera").transform, model.transform.parent);
		// the model has an object of its own: the camera keeps its slot, and the model turns in degrees
		Assert.Same(GameObject.Find("Main Camera"), ScriptObject.allobj[0]);
		// Angles set on model 0 in degrees must come back within two decimal places.
		ScriptModelData.setRot(0, 10f, 20f, 30f);
		Assert.Equal(10f, ScriptModelData.getRotX(0), 2);
		Assert.Equal(20f, ScriptModelData.getRotY(0), 2);
		Assert.Equal(30f, ScriptModelData.getRotZ(0), 2);
	}

	[Fact]
	public void bgm_plays_on_its_channel_looping_and_fades_in_and_out()
	{
		Game.start();
		Assert.Equal("bgm1", Game.bgm().clip.name);
		Assert.True(Game.bgm().loop);
		// Shortly after start the BGM volume is between 0.2 and 0.3, still fading in.
		Assert.InRange(Game.bgm().volume, 0.2f, 0.3f);
		Game.play(Game.toChoice);
		// After the second choice the BGM still plays at that volume while it fades out; one more
		// second stops it.
		Game.play("down", "click", "click");
		Assert.True(Game.bgm().isPlaying);
		Assert.InRange(Game.bgm().volume, 0.2f, 0.3f);
		Game.play("wait 1");
		Assert.False(Game.bgm().isPlaying);
	}

	[Fact]
	public void flow_waits_jumps_skips_comments_and_rereads_on_an_unknown_anchor()
	{
		// Uses the flow scenario from tests/data: one click leaves "two" shown, and two clicks
		// after "three" lead back to "one".
		Game.start("flow");
		Assert.Equal("one", Game.message());
		Game.play("click");
		Assert.Equal("two", Game.message());
		Game.play("click");
		Assert.Equal("two", Game.message());
		Game.play("click");
		Assert.Equal("three", Game.message());
		Game.play("click", "click");
		Assert.Equal("one", Game.message());
	}

	[Fact]
	public void choices_show_a_cursor_moved_by_keys_and_mouse_and_run_on_from_the_chosen_anchor()
	{
		Game.start();
		string screen = Game.play(Game.toChoice);
		Assert.Contains("\"お茶にする\"", screen);
		Assert.Contains("\"仕事を続ける\"", screen);
		Game.play("down");
		// The choice cursor is the ♥ in text slot 2880; Game.choiceCursorY gives its height on
		// each choice.
		Assert.Equal("♥", ScriptText.getStr(2880));
		Assert.Equal(Game.choiceCursorY(0), ScriptText.getY(2880), 2);
		// Moving the mouse over the second choice moves the cursor without a click; the click
		// after runs that choice's branch.
		Game.play("mouse 600 620");
		Assert.Equal(Game.choiceCursorY(1), ScriptText.getY(2880), 2);
		Game.play("click");
		Assert.Equal("では、もう少し頑張りましょう。", Game.message());
	}

	[Fact]
	public void jump_hides_the_message_window_and_shows_it_again()
	{
		Game.start();
		Game.play("click");
		// Jump hides the window and every text; a second jump brings both back with the message as
		// it was.
		string hidden = Game.play("jump");
		Assert.DoesNotContain("cg window", hidden);
		Assert.DoesNotContain("text ", hidden);
		string shown = Game.play("jump");
		Assert.Contains("cg window", shown);
		Assert.Contains("\"一日よろしくお願いします。\"", shown);
	}

	[Fact]
	public void the_system_menu_opens_moves_its_cursor_opens_a_sub_menu_and_closes()
	{
		Game.start();
		string screen = Game.play("menu");
		// The open menu covers the screen with a fill rectangle on layer 100, and its cursor, slot
		// 1080, stands level with slot 600.
		Assert.Contains("cg fill 1280,720", screen);
		Assert.True(0 <= ScriptCGLayer.getCGLayerIdx(100));
		Assert.Contains("\"Save\"", screen);
		Assert.Contains("\"Close\"", screen);
		Assert.Equal(ScriptText.getY(600), ScriptText.getY(1080));
		Game.play("down");
		// Button slots are 60 apart: down puts the cursor on 660, and the mouse at height 450 puts
		// it on 720.
		Assert.Equal(ScriptText.getY(660), ScriptText.getY(1080));
		Game.play("mouse 600 450");
		Assert.Equal(ScriptText.getY(720), ScriptText.getY(1080));
		Assert.Contains("\"Japanese\"", Game.play("click"));
		Assert.Contains("\"Close\"", Game.play("click"));
		// A click at height 312 closes the menu and frees layer 100.
		Game.play("mouse 600 312", "click");
		Assert.False(ScriptSystemMenu.gettruemenu());
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(100));
		// Menu pressed twice leaves the menu closed, and reading then goes on.
		Game.play("click", "menu", "menu");
		Assert.False(ScriptSystemMenu.gettruemenu());
		Game.play("click");
		Assert.StartsWith("今日の予定", Game.message());
	}

	[Fact]
	public void a_save_loads_back_what_was_shown_goes_on_and_lasts_to_the_next_start()
	{
		Game.start();
		Game.play("click", "click");
		// This menu pass comes two clicks before the load at 480, which must bring back that
		// earlier screen: room, body, window, 今日の予定です。 and bgm1.
		Game.play("menu", "click", "click", "menu");
		Game.play("click", "click");
		string screen = Game.play("menu", "down", "click", "click");
		foreach (string shown in new[] { "cg room", "cg body", "cg window", "\"今日の予定です。\"", "sound bgm1" }) {
			Assert.Contains(shown, screen);
		}
		Game.play("click");
		Assert.EndsWith("（手帳をめくる）", Game.message());
		// Writing the prefs and restarting with keepSaves shows the save lasts into a new start.
		PlayerPrefs.Save();
		Game.start(null, true);
		Game.play("menu", "down", "click", "click");
		Assert.StartsWith("今日の予定", Game.message());
	}

	[Fact]
	public void clearing_saves_deletes_every_save()
	{
		Game.start();
		Game.play("click", "click", "click");
		Game.play("menu", "click", "click", "menu");
		Game.play("menu", "down", "down", "down", "click");
		Game.play("menu", "click", "down", "click", "menu");
		Game.play("menu", "down", "click", "click");
		// After the clear, loading gives the opening message, not the one from the saved later
		// point.
		Assert.StartsWith("おはよう", Game.message());
	}

	[Fact]
	public void the_menu_starts_in_the_device_language_and_switches_language()
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		// The UI culture is Japanese only while Game.start runs, yet the menu later shows セーブ, so
		// the language is taken at start.
		try { Game.start(); } finally { CultureInfo.CurrentUICulture = before; }
		Assert.Contains("\"セーブ\"", Game.play("menu"));
		Game.play("down", "down", "click");
		Assert.Contains("\"Back\"", Game.play("click"));
		// The sub menu's wording switches between Back and 戻る as the language changes.
		Assert.Contains("\"戻る\"", Game.play("down", "click"));
	}

	[Fact]
	public void getWord_looks_words_up_and_falls_back()
	{
		Game.start();
		Assert.Equal("セーブ", ScriptLocalize.getWord("Save", "JAPANESE"));
		// A word missing for that language, or an unknown language, falls back to the word itself.
		Assert.Equal("Save", ScriptLocalize.getWord("Save", "KLINGON"));
		Assert.Equal("English", ScriptLocalize.getWord("English", "JAPANESE"));
		Assert.Equal("Nothing", ScriptLocalize.getWord("Nothing", "JAPANESE"));
		ScriptLocalize.setLang("JAPANESE");
		// After setLang, getWord without a language uses JAPANESE.
		Assert.Equal("ロード", ScriptLocalize.getWord("Load"));
	}

	[Fact]
	public void the_controller_turns_input_into_flags_and_a_cursor()
	{
		Game.start();
		Input.axes["Vertical"] = 1f;
		Engine.step(Program.FRAME);
		Assert.True(ScriptController.menu_up);
		Input.axes.Clear();
		// A frame with no input lies between inputs, so each input follows a frame without it.
		Engine.step(Program.FRAME);
		// The key named "[2]" gives menu_down and clears menu_up.
		Input.held.Add("[2]");
		Engine.step(Program.FRAME);
		Assert.True(ScriptController.menu_down);
		Assert.False(ScriptController.menu_up);
		Input.held.Clear();
		Input.held.Add("Fire1");
		Engine.step(Program.FRAME);
		Assert.True(ScriptController.reading);
		Input.held.Clear();
		// Holding Fire1 sets reading; the frame after it is released sets menu_enter.
		Engine.step(Program.FRAME);
		Assert.True(ScriptController.menu_enter);
		Input.axes["Mouse ScrollWheel"] = -1f;
		Input.mousePosition = new Vector3(100f, 200f, 0f);
		Engine.step(Program.FRAME);
		// With enableMouseScrollWheel set, the wheel also sets reading, and the mouse position
		// becomes the cursor.
		Assert.True(ScriptController.enableMouseScrollWheel && ScriptController.reading);
		Assert.Equal(100, ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X));
		Assert.Equal(200, ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_Y));
		Input.axes.Clear();
		Input.held.Add("[8]");
		Input.mousePosition = new Vector3(-5f, 200f, 0f);
		Engine.step(Program.FRAME);
		// A negative x leaves the cursor x at 100, while "[8]" gives menu_up.
		Assert.Equal(100, ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.CURSOR_X));
		Assert.True(ScriptController.menu_up);
	}

	[Fact]
	public void hisyo_calls_for_plug_ins_show_text_rects_sound_and_read_keys()
	{
		Game.start();
		ScriptHisyo.showText(2000, 640, 360, "hello", 0xFF0000);
		Assert.Equal("hello", ScriptText.getStr(2000));
		// Screen pixel (640, 360) maps to the camera's centre, so the text stands at 0, 0.
		Assert.Equal(0f, ScriptText.getX(2000), 3);
		Assert.Equal(0f, ScriptText.getY(2000), 3);
		ScriptHisyo.showRectLayer(90, 0, 0, 200, 100, 0x00FF00, 51);
		int idx = ScriptCGLayer.getCGLayerIdx(90);
		Assert.Equal(200, ScriptHisyo.getCGLayerWidth(90));
		Assert.Equal(100, ScriptHisyo.getCGLayerHeight(90));
		// Alpha is given out of 255: 51 / 255 = 0.2.
		Assert.Equal(0.2f, ScriptCGLayer.getA(idx), 3);
		ScriptHisyo.fitCGLayer(90, (int)ScriptHisyo.UNITE.HEIGHT);
		// Fitting the 200 by 100 rectangle to the 720-pixel height scales it by 7.2, giving width
		// 1440.
		Assert.Equal(ScriptCGLayer.getCamLayerW(90, 1440), ScriptCGLayer.getScaleX(idx), 2);
		ScriptHisyo.resizeCGLayer(90, 0.5f);
		// Resizing by 0.5 starts from the rectangle's own 100-pixel height, not the fitted one, so
		// it gives 50.
		Assert.Equal(ScriptCGLayer.getCamLayerH(90, 50), ScriptCGLayer.getScaleY(idx), 2);
		float y = ScriptCGLayer.getY(ScriptCGLayer.getCGLayerIdx(15));
		ScriptHisyo.hoseiCGChara(12, 15, 0, 10);
		Assert.Equal(ScriptCGLayer.getCamLayerY(15, 720 - (y + 10) - 40), ScriptCGLayer.getY(ScriptCGLayer.getCGLayerIdx(15)), 2);
		ScriptController.menu_up = true;
		Assert.True(ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_UP));
		Assert.False(ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.MENU_DOWN));
		// KEY_MENU.NO has no cursor value and gives -1.
		Assert.Equal(-1, ScriptHisyo.getCursor((int)ScriptHisyo.KEY_MENU.NO));
		// A loop count of -1 plays looping at full volume; hiding channel 2 removes that line from
		// the screen.
		ScriptHisyo.showSound("voice/v001", 2, -1);
		Assert.Contains("sound v001 loop=True volume=1.00", Program.screen());
		ScriptHisyo.hideSound(2);
		Assert.DoesNotContain("sound v001 loop=True", Program.screen());
	}

	[Fact]
	public void parameters_keep_numbers_texts_and_item_names_and_say_when_out_of_range()
	{
		Game.start();
		ScriptParameter.setInt(5, 42);
		// String ids start at MAX_INT, after the int ids.
		ScriptParameter.setStr(ScriptParameter.MAX_INT + 3, "名前");
		ScriptParameter.setKoumoku(7, "HP");
		Assert.Equal(42, ScriptParameter.getInt(5));
		Assert.Equal("名前", ScriptParameter.getStr(ScriptParameter.MAX_INT + 3));
		Assert.Equal("HP", ScriptParameter.getKoumoku(7));
		// Out-of-range reads return -1 or an empty string and log a Japanese message to standard
		// error, which Game.log captures.
		string log = Game.log(() => {
			Assert.Equal(-1, ScriptParameter.getInt(ScriptParameter.MAX_INT));
			Assert.Equal("", ScriptParameter.getStr(3));
			Assert.Equal("", ScriptParameter.getStr(ScriptParameter.MAX_INT + 512));
		});
		Assert.Contains("MAX_INTの数が不十分です", log);
		Assert.Contains("先頭IDはMAX_INTです", log);
		Assert.Contains("MAX_STRの数が不十分です", log);
	}

	[Fact]
	public void save_data_slots_go_through_player_prefs_to_the_next_start_and_are_deleted()
	{
		Game.start();
		ScriptSaveData.setInt(3, 7);
		ScriptSaveData.setFloat(2, 1.5f);
		ScriptSaveData.setString(1, "あいう");
		Hashtable table = new Hashtable();
		table["key"] = "value";
		ScriptSaveData.setHashtable(4, table);
		ScriptSaveData.saveAll();
		PlayerPrefs.Save();
		// The values go through saveAll and PlayerPrefs.Save into the prefs file, and a start with
		// keepSaves reads them back.
		Game.start(null, true);
		Assert.Equal(7, ScriptSaveData.getInt(3));
		Assert.Equal(1.5f, ScriptSaveData.getFloat(2));
		Assert.Equal("あいう", ScriptSaveData.getString(1));
		Assert.Equal("value", ScriptSaveData.getHashtable(4)["key"]);
		ScriptSaveData.deleteAll();
		Assert.Equal(0, ScriptSaveData.getInt(3));
		// After deleteAll an int reads 0 and a table comes back empty, not null.
		Assert.Equal(0, ScriptSaveData.getHashtable(4).Count);
	}

	[Fact]
	public void the_light_is_directional_and_dim()
	{
		Game.start();
		// The light's object is found through its index in ScriptObject.allobj.
		Light light = ScriptObject.allobj[ScriptLight.getObjIdx(0)].light;
		Assert.Equal(LightType.Directional, light.type);
		Assert.Equal(0.001f, light.intensity);
	}
}
