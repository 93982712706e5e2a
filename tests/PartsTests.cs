using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// the parts the features rest on: CG layers, message windows and the system menu
public class PartsTests
{
	[Fact]
	public void cg_layers_hand_out_ten_objects_and_reuse_a_hidden_one()
	{
		Game.start();
		// Hiding all layers first leaves all ten objects free.
		ScriptCGLayer.hideCGLayerAll();
		HashSet<int> used = new HashSet<int>();
		for (int layer = 0; layer < 10; layer++) {
			ScriptCGLayer.showCGLayer("images/bg/room", layer, 640, 0, ScriptCGLayer.ANCHOR.LOWER_CENTER);
			used.Add(ScriptCGLayer.getCGLayerIdx(layer));
		}
		// Each of the ten layers got its own object.
		Assert.Equal(10, used.Count);
		// with none left, an eleventh image, a rectangle and the indicator show nothing
		ScriptLevel1.showCG("images/bg/evening", 60, 0, 0, "フェードイン");
		ScriptCGLayer.showRectLayer(100, 0, 0, 1280, 720);
		ScriptLevel1.showIndicator();
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(60));
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(100));
		Assert.Equal(-1, ScriptObject.findName("nothing"));
		int freed = ScriptCGLayer.getCGLayerIdx(4);
		ScriptCGLayer.hideCGLayer(4);
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(4));
		ScriptCGLayer.showCGLayer("images/bg/evening", 50, 640, 0, ScriptCGLayer.ANCHOR.LOWER_CENTER);
		// The object freed by hiding layer 4 is the one the next layer gets.
		Assert.Equal(freed, ScriptCGLayer.getCGLayerIdx(50));
	}

	[Fact]
	public void an_image_shown_again_on_another_layer_is_held_by_that_layer_too()
	{
		Game.start("rules");
		// The image is copied to the resources root so that the name "room" finds it.
		File.Copy(Path.Combine(Engine.resourcesFolder, "images/bg/room.png"), Path.Combine(Engine.resourcesFolder, "room.png"), true);
		ScriptHisyo.showCGLayer("room", 20, 640, 0);
		ScriptHisyo.showCGLayer("room", 21, 640, 0);
		// Both layers hold the same object index.
		Assert.Equal(ScriptCGLayer.getCGLayerIdx(20), ScriptCGLayer.getCGLayerIdx(21));
	}

	[Fact]
	public void a_message_window_keeps_its_text_to_its_own_slots_and_width()
	{
		Game.start();
		// a fresh window's first line stands at its top; a 21st line finds no slot and is left out
		ScriptHisyo.showMsgW(4, 36, 180, 520, 920, 160);
		for (int i = 0; i < 21; i++) { ScriptHisyo.addTextMsgW(4, "x", 1); }
		// Window 4's lines start at slot 240, as window 1's start at 60 and window 5's at 300: 60
		// slots a window.
		Assert.Equal(ScriptCGLayer.getCamLayerY(36, 720 - 520), ScriptText.getY(240), 2);
		// a palette past the fonts is not kept; a '<' with no '>' is dropped
		ScriptHisyo.setDecoMsgW(1, 5, "#FF0000", 20f, true);
		ScriptHisyo.setTextMsgW(1, "a<b", 1);
		ScriptMsgWindow.drawAllMesW(1);
		Assert.Equal("ab", Game.message());
		// clearing drops the text still queued
		ScriptHisyo.setTextMsgW(1, "queued", 1);
		ScriptMsgWindow.clearMesW(1);
		Assert.Equal(0, ScriptMsgWindow.getAddTextLenMesW(1));
		// lines past the twentieth stay out of the next window
		Game.log(() => { ScriptHisyo.setTextMsgW(1, new string('x', 2000), 1); ScriptMsgWindow.drawAllMesW(1); });
		Assert.NotEqual("", ScriptText.getStr(117));
		// Slot 117 is window 1's 20th line. Slot 120 belongs to window 2 and stays empty.
		Assert.Equal("", ScriptText.getStr(120));
		// a window with no layer wraps at its width in screen pixels
		ScriptHisyo.showMsgW(5, 0, 180, 520, 920, 160);
		ScriptHisyo.setTextMsgW(5, new string('x', 30), 1);
		ScriptMsgWindow.drawAllMesW(5);
		Assert.NotEqual("", ScriptText.getStr(303));
		// The 30 characters wrap, and the second line starts at the same x as the first.
		Assert.Equal(ScriptText.getX(300), ScriptText.getX(303), 3);
	}

	[Fact]
	public void layer_maths_centres_the_screen_and_shrinks_and_nears_with_the_layer()
	{
		Game.start();
		// Each layer is 26 units nearer: layer 100 is at z 3105 − 2600 = 505, so its sizes shrink
		// by 505/3105, about 0.163.
		float shrink = 1f - 100f / 310500f * 2600f;
		Assert.Equal(3105f, ScriptCGLayer.getCamLayerZ(0), 2);
		Assert.Equal(2845f, ScriptCGLayer.getCamLayerZ(10), 2);
		Assert.Equal(0f, ScriptCGLayer.getCamLayerX(30, 640), 2);
		Assert.Equal(0f, ScriptCGLayer.getCamLayerY(30, 360), 2);
		// On layer 0, one pixel from the centre is 5 units: 640 pixels is 3200.
		Assert.Equal(3200f, ScriptCGLayer.getCamLayerX(0, 1280), 2);
		Assert.Equal(-1800f * shrink, ScriptCGLayer.getCamLayerY(100, 0), 1);
		Assert.Equal(6400f * shrink, ScriptCGLayer.getCamLayerW(100, 1280), 1);
		Assert.Equal(3600f * shrink, ScriptCGLayer.getCamLayerH(100, 720), 1);
	}

	[Fact]
	public void the_menu_cursor_wraps_round_both_ways()
	{
		Game.start();
		Game.play("menu", "up");
		// There are five buttons, 600 to 840, and up from the first wraps to the last.
		Assert.Equal(ScriptText.getY(840), ScriptText.getY(1080));
		Game.play("down");
		Assert.Equal(ScriptText.getY(600), ScriptText.getY(1080));
		// a menu whose first slot is empty: up from its first button wraps to its last
		Game.play("menu");
		// The path is relative to the resources folder.
		ScriptSystemMenu.readScenario("../../../tests/data/menu");
		Game.play("menu", "up");
		Assert.Equal(ScriptText.getY(720), ScriptText.getY(1080));
	}
}
