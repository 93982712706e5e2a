using System.Collections.Generic;
using Xunit;

// the parts the jobs rest on: CG layers and the system menu
public class PartsTests
{
	[Fact]
	public void cg_layers_hand_out_ten_objects_and_reuse_a_hidden_one()
	{
		Game.start();
		ScriptCGLayer.hideCGLayerAll();
		HashSet<int> used = new HashSet<int>();
		for (int layer = 0; layer < 10; layer++) {
			ScriptCGLayer.showCGLayer("images/bg/room", layer, 640, 0, ScriptCGLayer.ANCHOR.LOWER_CENTER);
			used.Add(ScriptCGLayer.getCGLayerIdx(layer));
		}
		Assert.Equal(10, used.Count);
		int freed = ScriptCGLayer.getCGLayerIdx(4);
		ScriptCGLayer.hideCGLayer(4);
		Assert.Equal(-1, ScriptCGLayer.getCGLayerIdx(4));
		ScriptCGLayer.showCGLayer("images/bg/evening", 50, 640, 0, ScriptCGLayer.ANCHOR.LOWER_CENTER);
		Assert.Equal(freed, ScriptCGLayer.getCGLayerIdx(50));
	}

	[Fact]
	public void layer_maths_centres_the_screen_and_shrinks_and_nears_with_the_layer()
	{
		Game.start();
		float shrink = 1f - 100f / 310500f * 2600f;
		Assert.Equal(3105f, ScriptCGLayer.getCamLayerZ(0), 2);
		Assert.Equal(2845f, ScriptCGLayer.getCamLayerZ(10), 2);
		Assert.Equal(0f, ScriptCGLayer.getCamLayerX(30, 640), 2);
		Assert.Equal(0f, ScriptCGLayer.getCamLayerY(30, 360), 2);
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
		Assert.Equal(ScriptText.getY(840), ScriptText.getY(1080));
		Game.play("down");
		Assert.Equal(ScriptText.getY(600), ScriptText.getY(1080));
	}
}
