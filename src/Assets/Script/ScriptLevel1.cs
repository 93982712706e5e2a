/*
 * Runs a tab-separated scenario script for a visual-novel style level through the ScriptHisyo,
 * ScriptCGLayer, ScriptMsgWindow and ScriptAudioSource helpers. readScenario loads a text resource
 * and parses the header sections before 'marker scenario' into name tables. runScenario then
 * executes story lines from scenacnt until one needs the player or a timer, passing display and
 * message lines to viewScenario. Update runs each frame; it drives blinking, fades, timed waits,
 * the click-wait mark and input, and calls runScenario to continue. initSystem must run before
 * Update, since it allocates the arrays Update reads. savedata lets loadGameData rebuild both the
 * position and the screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every field and method is static, so one copy of the scenario state is shared by all callers
/// until initSystem or readScenario replaces parts of it.
/// </summary>
public class ScriptLevel1 : MonoBehaviour
{
	//■よく使いそうなもの■
	static int nowfontsize = 20;
	const string DEFAULT_SCENARIO = "scenario/scenario";
	
	/// <summary>
	/// Tab separator used to join the town map arguments; scenario columns are split on the same
	/// character.
	/// </summary>
	const string KUGIRI = "\t";
	/// <summary>
	/// Number of choice slots; choice i uses message window id SELECT_MSGW_ID + i, so ids 10 to 17
	/// are reserved for choices.
	/// </summary>
	const int MAXBOTTON = 8;
	const int SELECT_MSGW_ID = 10;
	/// <summary>
	/// Palette index that addSelect and showCur configure for choice and cursor text, paired with
	/// SELECTDECO as its decoration.
	/// </summary>
	const int SELECTCOLPAL = 2;
	const int SELECTDECO = 2;
	/// <summary>
	/// Number of characters the blink search in Update loops over; animelayer holds LAYERHOSEI
	/// entries per character.
	/// </summary>
	const int LAYERCHARAMAX = 1;
	/// <summary>
	/// Each layer number from the scenario's layer section owns LAYERHOSEI consecutive display
	/// layers starting at number * 6. For layer 3 that is 18 to 23: 18 holds the picture or
	/// character body, and the higher ones hold character parts, the crossfade copy in showCG, or
	/// the click-wait mark.
	/// </summary>
	const int LAYERHOSEI = 6;
	/// <summary>
	/// Number of transition slots; setTrans drops a request when all of them are busy.
	/// </summary>
	const int TRANSMAX = 50;
	//トランジションの方法
	enum TRANSMODE
	{
		/// <summary>
		/// Modes are stored as plain ints in transMode; Update acts on the fade, sound fade and
		/// WAIT modes, and NONE marks a free slot.
		/// </summary>
		NONE = 0,
		AUTO = 1,
		WAIT = 2,
		MOVE_X = 3,
		MOVE_Y = 4,
		FADE_IN = 5,
		FADE_OUT = 6,
		SOUND_FADE_IN = 7,
		SOUND_FADE_OUT = 8,
	}
	/// <summary>
	/// Text that showCur draws beside the highlighted choice.
	/// </summary>
	static string curmoji = "♥";


	//■グローバル変数■
	//General
	static string sinafile;//シナリオファイル名
	/// <summary>
	/// Scenario text split on '\n'; scenacnt indexes into it.
	/// </summary>
	static string[] txtdata; //シナリオファイル
	/// <summary>
	/// Number of lines read by the header pass, which makes it the index of the line just after
	/// 'marker scenario'.
	/// </summary>
	static int sinasta;//シナリオ開始行
	/// <summary>
	/// Index of the next line runScenario will read.
	/// </summary>
	static int scenacnt;//現在の行位置
	
	//GLOBAL_DATA
	static Hashtable sinalayer; //レイヤー構造Hashtable
	/// <summary>
	/// Directory name to 'column2/&lt;tab&gt;column3/&lt;tab&gt;index'. viewScenario prefixes
	/// pictures and sound definitions with the first part and voices with the second, and it uses
	/// index as the audio channel.
	/// </summary>
	static Hashtable sinadir; //ディレクトリ構造Hashtable
	/// <summary>
	/// Key 'name&lt;tab&gt;entry', or 'decolation&lt;tab&gt;name', mapped to the whole normalised
	/// definition row. Column 0 of that row is replaced by the section name so viewScenario can
	/// tell the kind.
	/// </summary>
	static Hashtable sinadef; //シナリオ初期値Hashtable
	
	/// <summary>
	/// String-valued save state: sinafile, anchor, sinaline, one 'layerN' per shown layer, msgtext,
	/// sound and msg; loadGameData replays these entries.
	/// </summary>
	static Hashtable savedata = new Hashtable(); //現在のセーブデータ
	
	/// <summary>
	/// Message window id last shown by showMsgW; onMsgW and offMsgW toggle it.
	/// </summary>
	static int msgw;//再表示対象にするメッセージウィンドウ
	/// <summary>
	/// Display layer of the window background, set by showCGMsgW.
	/// </summary>
	static int msgwcg;//再表示対象にするメッセージウィンドウの背景
	/// <summary>
	/// True while the player has hidden the window; Update then hides the mark and ignores the
	/// advance key.
	/// </summary>
	static bool msgwoff;//メッセージウィンドウの表示・非表示切り替え
	/// <summary>
	/// Stays true while the toggle key is held, so one press toggles the window only once.
	/// </summary>
	static bool msgwswitch;//メッセージウィンドウの表示・非表示切り替えボタンのフレーム制御
	
	//アニメーション管理
	static int[] animelayer;
	/// <summary>
	/// Base time between blinks; initSystem sets it to 2 seconds, and a random 0 to 1 second is
	/// added each time the interval is re-armed.
	/// </summary>
	static float[] animeTimer;
	//瞬きアニメーション管理(仕様として1キャラとする)
	static float gTimer = 0.33f;
	/// <summary>
	/// Countdown to the next blink step. After a blink it is left negative, so the search branch in
	/// Update runs on every idle frame.
	/// </summary>
	static float gBlinkTimer;
	/// <summary>
	/// Character being blinked, or -1 while idle.
	/// </summary>
	static int gBlinkChara;
	/// <summary>
	/// Per-character time left until the next blink; a value of 1e9 in effect turns blinking off.
	/// </summary>
	static float[] gBlinkInterval;
	/// <summary>
	/// Blink phase, 0 to 3, while gBlinkChara is set.
	/// </summary>
	static int gBlinkTimerWork;
	//トランジション管理
	static int[] transMode;
	/// <summary>
	/// Remaining time per slot. Together with transCGLayer (target layer or audio channel, -1 for
	/// WAIT) and transTime (total time), it forms one slot per index of transMode.
	/// </summary>
	static float[] gTransTimer;
	static int[] transCGLayer;
	static float[] transTime;
	//インジケーター(もうおわり・続く・クリック待機などのマーク)
	static string indicatorfile = "system/msgwait";
	/// <summary>
	/// Display layer of the click-wait mark, set to the message window layer's base + 1; 0 makes
	/// showIndicator do nothing.
	/// </summary>
	static int indicatorlayer;
	static float indicator_x;
	static float indicator_y;
	/// <summary>
	/// Alpha step per frame; its sign flips at the ends of the 0.5 to 1.0 range so the mark pulses.
	/// </summary>
	static float indicator_move = 0.05f;//色の変化する強さ
	
	//セレクト管理
	static bool trueselect = false;
	/// <summary>
	/// Which of the eight slots hold a choice; the cursor movement in Update skips slots that are
	/// false.
	/// </summary>
	static bool[] btnOn;
	/// <summary>
	/// Highlighted choice slot, or -1 when none is highlighted.
	/// </summary>
	static int btncur;
	static int btncur_save;
	/// <summary>
	/// Hit rectangle per choice in 1280x720 pixels with y counted from the top, matched against the
	/// converted mouse position in Update.
	/// </summary>
	static int[] btnx1; //選択肢8つまで
	static int[] btny1;
	static int[] btnx2;
	static int[] btny2;
	/// <summary>
	/// Raw scenario line of each choice; column 1 is the anchor to jump to and column 2 is the
	/// label.
	/// </summary>
	static string[] btntxtline;
	
	//シナリオ管理
	static bool grunScenario = false;
	
	/// <summary>
	/// Order matters here. initSystem allocates the arrays that Update and viewScenario use,
	/// readScenario sets scenacnt to the first story line, and runScenario with an empty anchor
	/// starts from there before the game mode is set.
	/// </summary>
	public static void Start()
	{
		ScriptHisyo.setCameraLayer(26.0f, 5.0f);
		initSystem();
		readScenario(DEFAULT_SCENARIO);
		runScenario(string.Empty);
		ScriptHisyo.setGameMode(ScriptHisyo.GAMEMODE_LEVEL1, string.Empty);
		
	}
	/// <summary>
	/// Per-frame work in four stages: blink animation, transition slots, the click-wait mark, then
	/// throttled input. A running WAIT returns early, so later slots and later stages are skipped
	/// on that frame.
	/// </summary>
	public static void Update()
	{
		//瞬きアニメーション
		gBlinkTimer -= Time.deltaTime;
		// A blink steps every 0.05 s: open to closed frame 1, to closed frame 2, back to frame 1,
		// then open. The last step re-arms the interval as animeTimer plus a random 0 to 1 second
		// and clears gBlinkChara.
		if(gBlinkTimer < 0){
			//瞬きタイマーの経過があれば瞬き開始
			if(0 <= gBlinkChara){
				int ch_clear = animelayer[gBlinkChara * LAYERHOSEI + 1];
				int ch1 = animelayer[gBlinkChara * LAYERHOSEI + 2];
				int ch2 = animelayer[gBlinkChara * LAYERHOSEI + 3];
				if(gBlinkTimerWork == 0){
					//開く→目を閉じる
					ScriptCGLayer.offCGLayer(ch_clear);
					ScriptCGLayer.onCGLayer(ch1);
					gBlinkTimerWork = 1;
					gBlinkTimer = 0.05f;
				}else if(gBlinkTimerWork == 1){
					//目を閉じる→目を閉じる2
					ScriptCGLayer.offCGLayer(ch1);
					ScriptCGLayer.onCGLayer(ch2);
					gBlinkTimerWork = 2;
					gBlinkTimer = 0.05f;
				}else if(gBlinkTimerWork == 2){
					//目を閉じる2→目を閉じる
					ScriptCGLayer.offCGLayer(ch2);
					ScriptCGLayer.onCGLayer(ch1);
					gBlinkTimerWork = 3;
					gBlinkTimer = 0.05f;
				}else if(gBlinkTimerWork == 3){
					//目を閉じる→開く
					ScriptCGLayer.offCGLayer(ch1);
					ScriptCGLayer.onCGLayer(ch_clear);
					gBlinkInterval[gBlinkChara] = animeTimer[gBlinkChara] + UnityEngine.Random.value;
					gBlinkChara = -1;
				}
			}else{
				//瞬き中でなければ対象キャラを検索
				//最大数回ループしてgBlinkIntervalを減らすが
				//最大数は描画中のキャラ数
				float gBlinkIntervalput = 0;
				// Counts down every character's interval and picks the most negative one.
				// gBlinkTimer takes that negative value, so phase 0 runs on the next frame; an
				// interval of 2.4 s therefore starts a blink roughly 2.4 s after it was set.
				int gBlinkIntervalputchar = 0;
				for(int i = 0; i < LAYERCHARAMAX; i++){
					gBlinkInterval[i] -= Time.deltaTime;
					if(gBlinkInterval[i] < gBlinkIntervalput){
						gBlinkIntervalput = gBlinkInterval[i];
						gBlinkIntervalputchar = i;
					}
				}
				if(gBlinkIntervalput < 0){
					//瞬き対象が見付かる
					gBlinkTimer = gBlinkIntervalput;
					gBlinkChara = gBlinkIntervalputchar;
					gBlinkTimerWork = 0;
				}
			}
		}
		
		//トランジション
		for(int i = 0; i < TRANSMAX; i++){
			if(transMode[i] == (int)TRANSMODE.NONE){
				continue;
			}
			gTransTimer[i] -= Time.deltaTime;
			if(transMode[i] == (int)TRANSMODE.SOUND_FADE_IN){
				if(0f < gTransTimer[i]){
					//transCGLayerはsoundlayerも含まれています
					ScriptAudioSource.setVolume(transCGLayer[i], 1f - gTransTimer[i] / transTime[i]);
				}else{
					transMode[i] = (int)TRANSMODE.NONE;
					ScriptAudioSource.setVolume(transCGLayer[i], 1f);
				}
			}else if(transMode[i] == (int)TRANSMODE.SOUND_FADE_OUT){
				if(0f < gTransTimer[i]){
					//transCGLayerはsoundlayerも含まれています
					ScriptAudioSource.setVolume(transCGLayer[i], gTransTimer[i] / transTime[i]);
				}else{
					transMode[i] = (int)TRANSMODE.NONE;
					ScriptAudioSource.stopSound(transCGLayer[i]);
				}
			}else if(transMode[i] == (int)TRANSMODE.FADE_IN){
				if(0f < gTransTimer[i]){
					ScriptCGLayer.setCGLayerCol(transCGLayer[i],1f,1f,1f,1f - gTransTimer[i] / transTime[i]);
				}else{
					transMode[i] = (int)TRANSMODE.NONE;
					ScriptCGLayer.setCGLayerCol(transCGLayer[i],1f,1f,1f,1f);
				}
			}else if(transMode[i] == (int)TRANSMODE.FADE_OUT){
				if(0f < gTransTimer[i]){
					ScriptCGLayer.setCGLayerCol(transCGLayer[i],1f,1f,1f,gTransTimer[i] / transTime[i]);
				}else{
					transMode[i] = (int)TRANSMODE.NONE;
					ScriptCGLayer.hideCGLayer(transCGLayer[i]);
				}
			}else if(transMode[i] == (int)TRANSMODE.WAIT){
				if(0f < gTransTimer[i]){
					hideIndicator();
					return;
				}else{
					//終わったら
					transMode[i] = (int)TRANSMODE.NONE;
					runScenario(string.Empty);
				}
			}
		}
		
		//メッセージ送りマークのon/off
		//msgwoffでボタンで切り替えであり現在の値を見て
		//消灯モードで無ければ点灯しキー入力待ち状態
		if(msgwoff){
			hideIndicator();
		}else{
			// The mark shows only when the window is visible and window 1 has no text left to type
			// out.
			if(ScriptMsgWindow.getAddTextLenMesW (1) == 0){
				//キー入力待ち状態
				showIndicator ();
			}else{
				hideIndicator();
			}
		}
		
		//キーメニュー
		//動作周期
		gTimer -= Time.deltaTime;
		// gTimer is a shared input cooldown, starting at 0.33 s; keys are read only once it drops
		// below zero, and each handled key sets a new delay.
		if(gTimer < 0){
			if(trueselect){
				//セレクト中
				if(ScriptController.menu_down){
					// Moves down with wraparound from slot 7 to 0, then keeps stepping past slots
					// that hold no choice.
					btncur++;
					if(MAXBOTTON - 1 < btncur){
						btncur = 0;
					}
					while(!btnOn[btncur]){
						btncur++;
						if(MAXBOTTON - 1 < btncur){
							btncur = 0;
						}
					}
					showCur(btncur);
					gTimer = 0.2f;
				}else if(ScriptController.menu_up){
					// Moves up to the previous filled slot, wrapping from 0 to 7 once.
					btncur--;
					if(btncur < 0){
						btncur = MAXBOTTON - 1;
					}
					while(!btnOn[btncur]){
						btncur--;
					}
					showCur(btncur);
					gTimer = 0.2f;
				}else if(ScriptController.menu_enter){
					// Acts only once a slot is highlighted. The choice's line is read before
					// initSelect clears btntxtline, and the return skips the message block below.
					if(-1 < btncur){
						btncur_save = btncur;
						string[] txtcolumn = btntxtline[btncur_save].Split("\t"[0]);
						initSelect();
						runScenario(txtcolumn[1]);
						return;
					}
				}else{
					//マウスで選択してないか？
					int x = (int)ScriptController.getPixCurX(1280);
					int y = 720 - (int)ScriptController.getPixCurY(720);
					
					for(int i = 0; i < MAXBOTTON; i++){
						if(btnOn[i] && btnx1[i] < x && x < btnx2[i] && btny1[i] < y && y < btny2[i] && btncur != i){
							btncur = i;
							showCur(btncur);
						}
					}
				}
			}
			
			// Text handling runs only in level mode and never during a choice.
			if(ScriptHisyo.getGameMode() == ScriptHisyo.GAMEMODE_LEVEL1 && !trueselect){
				//メッセージ表示モード＆セレクト中では無い
				
				//メッセージウィンドウのon/off切り替えを処理
				if(ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.JUMP)){
					// msgwswitch makes a held key act once. The window's background and text
					// layers are hidden or shown together.
					if(msgwswitch == false){
						if(msgwoff){
							onMsgW();
							msgwoff = false;
						}else{
							offMsgW();
							msgwoff = true;
						}
					}
					//ここでスイッチをキーを話し忘れた時の為の処理
					msgwswitch = true;
				}else{
					msgwswitch = false;
				}
				
				if(!msgwoff){
					
					// The advance key works in three steps. First it reveals the rest of the text
					// still being typed. Once the text is complete, it ends every running
					// transition. Only when none were running does it read on in the script.
					if(ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.READING)){
						//決定
						if(0 < ScriptMsgWindow.getAddTextLenMesW(1)){
							//まだ文章が終わっていない
							ScriptMsgWindow.drawAllMesW(1);
						}else if(0 == skipTransAll()){
							//スキップするトランジションが存在しない場合に移動
							//移動
							runScenario(string.Empty);
						}
						// Resets the cooldown: starting from deltaTime, holding QUICK gives 0.033
						// s for fast reading; otherwise it is raised to 0.2 s. At 60 fps deltaTime
						// is about 0.017, so the plain result is 0.2.
						gTimer = Time.deltaTime;
						if(ScriptHisyo.getKeyMenu((int)ScriptHisyo.KEY_MENU.QUICK)){
							//メッセージ速度アップ
							gTimer = 0.033f;
						}else if(gTimer < 0.2f){
							gTimer = 0.2f;
						}
					}else if(ScriptController.menu_switch){
						//システム呼び出し
						ScriptHisyo.switchGameMode(ScriptHisyo.GAMEMODE_SYSMENU, string.Empty);
						// After opening the system menu, key handling here waits one second.
						gTimer = 1f;
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Scenario x is relative to the screen centre and y is flipped against 720, so x 0, y 0 lands
	/// at (640, 720). The picture is stretched to 1280x720. Fade names choose 2 s for the plain
	/// name and 1, 2 or 3 s for the numbered ones.
	/// </summary>
	public static void showCG(string filename, int layer, int x, int y, string trans)
	{
		//ここのxyは命令から取得過程
		//imagesys.cgの表示拡大縮小情報をXYレイヤーを使った
		//レイヤー構造情報番号からレイヤーを取得するところで補正して表示する
		
		//以下専用トランジション
		//クロスディゾルブ（フェードイン等）
		if(trans == "フェードイン" || trans == "フェードイン１" || trans == "フェードイン２" || trans == "フェードイン３")
		{
			//f1,f2,f3の定義変更はシナリオ定義を見直して下さい
			float ft = 2.0f; 
			if(trans == "フェードイン１"){
				ft = 1f;
			}else if(trans == "フェードイン２"){
				ft = 2f;
			}else if(trans == "フェードイン３"){
				ft = 3f;
			}
			
			//既にレイヤーに描写されているか？
			if(ScriptCGLayer.getCGLayerIdx (layer) < 0){
				//描写していない
				if(filename == string.Empty){
					return;
				}
				// An empty layer gets the new picture at alpha 0 and a FADE_IN slot; an empty
				// filename returns above without drawing.
				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
				ScriptHisyo.resizeCGLayer(layer, 1280, 720);
				setTrans((int)TRANSMODE.FADE_IN, ft, layer);
				ScriptCGLayer.setCGLayerCol(layer,1,1,1,0);
			}else{
				//描写している
				string filename2 = ScriptCGLayer.getCGLayerFilename(layer);
				ScriptCGLayer.hideCGLayer (layer);
				ScriptHisyo.showCGLayer(filename2, 
				                        layer + 1, x + 640, 720 - y);
				ScriptHisyo.resizeCGLayer(layer + 1, 1280, 720);
				//古い方をトランジション管理登録（古い方に使い終わったらOFFにしなさいと通知する）
				setTrans((int)TRANSMODE.FADE_OUT, ft, layer + 1);
				//新しい方を描写する
				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
				if(filename != string.Empty){
					//取り潰されでなければ
					ScriptHisyo.resizeCGLayer(layer, 1280, 720);
				}
			}
		}else{
		//普通に表示
			ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
			// Other transition names draw at once. An empty filename is drawn but not resized,
			// which is how a picture is cleared.
			if(filename != string.Empty){
				//取り潰されでなければ
				ScriptHisyo.resizeCGLayer(layer, 1280, 720);
			}
		}
	}
	//モデルを描写
	//x,y,zはライトの角度
	//transディゾルブ系トランジションは非対応
	public static void showModel(string filename, int layer, int x, int y, int z, string trans)
	{
		ScriptHisyo.showModelLayer (filename, layer, x, y, z);
	}
	public static void showCGMsgW(string filename, int layer, int x, int y, int w, int h)
	{
		// Remembers the background layer so onMsgW and offMsgW can toggle it; the image is sized
		// to the window's w and h rather than to the full screen.
		msgwcg = layer;
		ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
		if(filename != string.Empty){
			//取り潰されでなければ
			ScriptHisyo.resizeCGLayer(layer, w, h);
		}
	}
	/// <summary>
	/// Hides the background picture and the text window together; onMsgW shows both again.
	/// </summary>
	public static void offMsgW()
	{
		ScriptCGLayer.offCGLayer (msgwcg);	
		ScriptMsgWindow.offCGLayerMesW (msgw);
	}
	public static void onMsgW()
	{
		ScriptCGLayer.onCGLayer (msgwcg);
		ScriptMsgWindow.onCGLayerMesW (msgw);
	}

	public static void showCGChara(string filename, int layer, int x, int y, float hiritu)
	{
		// The transition name is fixed, so the first branch runs with ft = 1. In a crossfade the
		// old body moves to layer + LAYERHOSEI, the first layer of the next group (12 goes to 18).
		// Sizes use the hiritu ratio instead of the screen size.
		string tmp_trans = "フェードイン１";
		if(tmp_trans == "フェードイン" || tmp_trans == "フェードイン１" || tmp_trans == "フェードイン２" || tmp_trans == "フェードイン３")
		{
			//f1,f2,f3の定義変更はシナリオ定義を見直して下さい
			float ft = 2.0f; 
			if(tmp_trans == "フェードイン１"){
				ft = 1f;
			}else if(tmp_trans == "フェードイン２"){
				ft = 2f;
			}else if(tmp_trans == "フェードイン３"){
				ft = 3f;
			}
			
			//既にレイヤーに描写されているか？
			if(ScriptCGLayer.getCGLayerIdx (layer) < 0){
				//描写していない
				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
				ScriptHisyo.resizeCGLayer(layer, hiritu);
				setTrans((int)TRANSMODE.FADE_IN, ft, layer);
				ScriptCGLayer.setCGLayerCol(layer,1,1,1,0);
			}else{
				//描写している
				string filename2 = ScriptCGLayer.getCGLayerFilename(layer);
				ScriptCGLayer.hideCGLayer (layer);
				ScriptHisyo.showCGLayer(filename2, 
				                        layer + LAYERHOSEI, x + 640, 720 - y);
				ScriptHisyo.resizeCGLayer(layer + LAYERHOSEI, hiritu);
				//古い方をトランジション管理登録（古い方に使い終わったらOFFにしなさいと通知する）
				setTrans((int)TRANSMODE.FADE_OUT, ft, layer + LAYERHOSEI);
				//新しい方を描写する
				ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
				if(filename != string.Empty){
					//取り潰されでなければ
					ScriptHisyo.resizeCGLayer(layer, hiritu);
				}
			}
		}else{
		//普通に表示
			ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
			if(filename != string.Empty){
				//取り潰されでなければ
				ScriptHisyo.resizeCGLayer(layer, hiritu);
			}
		}
	}
	/// <summary>
	/// Places an eye or mouth part over the body on baselayer. The part is drawn once so its width
	/// can be read, then moved left by half the difference of the scaled widths. For a body 400
	/// wide, a part 100 wide and hiritu 0.5, the shift is (200 - 50) / 2 = 75 pixels left of x +
	/// 640.
	/// </summary>
	public static void showCGChara2(string filename, int baselayer, int layer, int x, int y, float hiritu)
	{
		//hiritu小顔までの拡大率を下記サイズに展開してあげて
		//指定された合成座標に合わせる
		ScriptHisyo.showCGLayer(filename, layer, x + 640, 720 - y);
		if(filename != string.Empty){
			//取り潰されでなければ
			float bz = ScriptHisyo.getCGLayerWidth(baselayer) * hiritu;
			float mz = ScriptHisyo.getCGLayerWidth(layer) * hiritu;
			ScriptHisyo.showCGLayer(filename, layer, 
			                        (int)(x + 640 - (bz - mz) / 2.0f), 720 - y);
			ScriptHisyo.resizeCGLayer(layer, hiritu);
		}
	}
	/// <summary>
	/// Prepares an alternate blink or mouth frame at the same spot and switches it off, so the
	/// blink in Update only has to switch layers on and off.
	/// </summary>
	public static void loadCGChara2(string filename, int baselayer, int layer, int x, int y, float hiritu)
	{
		//同様の作業（表示）をして既にやったのでOFFにしておく
		showCGChara2(filename, baselayer, layer, x, y, hiritu);
		if(filename != string.Empty){
			ScriptCGLayer.offCGLayer (layer);
		}
	}
	public static void hoseiCGChara(int baselayer, int layer, int x2, int y2)
	{
		ScriptHisyo.hoseiCGChara(baselayer, layer, x2, y2);
	}

	/// <summary>
	/// Also places the click-wait mark 12 pixels right of the window's right edge and 24 above its
	/// bottom; x 100 with w 800 gives 912.
	/// </summary>
	public static void showMsgW(int msgwid, int layer, int x, int y, int w, int h)
	{
		msgw = msgwid;
		ScriptHisyo.showMsgW (msgwid, layer, x, y, w, h);
		//表示を変えているのでこれに合わせる
		indicator_x = x + w + 12;
		indicator_y = y + h - 24;
	}
	//色コードはFFFFFF
	public static void setDecoMsgW(int deco, int pal, int col, float size, bool shadow)
	{
		ScriptHisyo.setDecoMsgW(deco, pal, col, size, shadow);
	}
	//色コードは"#"+"FFFFFF"
	public static void setDecoMsgW(int deco, int pal, string col, float size, bool shadow)
	{
		ScriptHisyo.setDecoMsgW(deco, pal, col, size, shadow);
	}
	/// <summary>
	/// Fallback decoration when no decolation row matches: palette 1, colour 0xcfbfff, the current
	/// font size and a shadow.
	/// </summary>
	public static void setDecoMsgW()
	{
		setDecoMsgW(1, 1, 0xcfbfff, nowfontsize, true);
		
	}


	/// <summary>
	/// setTextMsgW replaces the window text, while addTextMsgW below appends to it.
	/// </summary>
	public static void setTextMsgW(int msgwid, string moji, int deco)
	{
		ScriptHisyo.setTextMsgW(msgwid, moji, deco);
	}
	public static void addTextMsgW(int msgwid, string moji, int deco)
	{
		ScriptHisyo.addTextMsgW(msgwid, moji, deco);
	}

	//弾きの矢印を出す・消す
	public static void showIndicator()
	{
		// Called each frame while the text is complete. The mark is loaded on first use, and if
		// the layer is still empty afterwards the call gives up. Alpha walks between 0.5 and 1.0:
		// from 1.0 the step turns to -0.05, reaches 0.5 after about ten frames, then climbs back.
		int x = (int)indicator_x;
		int y = (int)indicator_y;
		int id = indicatorlayer;
		if(0 < id){
			//レイヤーが0以上でないとエラーとなります
			if(ScriptCGLayer.getCGLayerIdx (id) < 0){
				//表示させる為にいったん表示する
				ScriptHisyo.showCGLayer(indicatorfile, id , x, 720 - y);
			}
			if(ScriptCGLayer.getCGLayerIdx (id) < 0){
				return;
			}
			float a = ScriptCGLayer.getA(ScriptCGLayer.getCGLayerIdx (id));
			//色
			if(a <= 0.5f || 1.0f <= a){
				//範囲の上限と下限
				indicator_move *= -1;
			}
			ScriptCGLayer.setA(ScriptCGLayer.getCGLayerIdx(id), a + indicator_move);
		}
	}
	public static void hideIndicator()
	{
		// Hides the mark by drawing an empty filename on its layer, the same form viewScenario
		// uses to clear a layer.
		ScriptHisyo.showCGLayer(string.Empty , indicatorlayer, 0, 0);
	}
	//サウンドを流す
	public static void showSound(int layer, string filename, int loop, string trans)
	{
		if(loop == 0){
			//無限ループ
			loop = -1;
		}
		// A fade-in registers the slot, starts the file and sets it to volume 0; Update then
		// raises the volume over 1, 2 or 3 seconds.
		if(trans == "フェードイン" || trans == "フェードイン１" || trans == "フェードイン２" || trans == "フェードイン３")
		{
			float ft = 2.0f;
			if(trans == "フェードイン１"){
				ft = 1f;
			}else if(trans == "フェードイン２"){
				ft = 2f;
			}else if(trans == "フェードイン３"){
				ft = 3f;
			}
			setTrans((int)TRANSMODE.SOUND_FADE_IN, ft, layer);
			ScriptHisyo.showSound(filename, layer, loop);
			//音量0から開始
			ScriptAudioSource.setVolume(layer, 0f);
		}else if(trans == "フェードアウト" || trans == "フェードアウト１" || trans == "フェードアウト２" || trans == "フェードアウト３")
		{
			// A fade-out starts no file. It only lowers the sound already on this channel and
			// stops it when the time runs out.
			float ft = 2.0f;
			if(trans == "フェードアウト１"){
				ft = 1f;
			}else if(trans == "フェードアウト２"){
				ft = 2f;
			}else if(trans == "フェードアウト３"){
				ft = 3f;
			}
			setTrans((int)TRANSMODE.SOUND_FADE_OUT, ft, layer);
		}else{
			ScriptHisyo.showSound(filename, layer, loop);
		}
	}
	public static void hideSound(int layer)
	{
		ScriptHisyo.hideSound(layer);
	}

	/// <summary>
	/// Empties all choice slots, clears windows 10 to 17 and removes the cursor. hideCur parses the
	/// セレクト entry of the layer table, so that entry must exist before a choice block starts.
	/// </summary>
	public static void initSelect()
	{
		trueselect = false;
		btnOn = new bool[MAXBOTTON];
		btncur = -1;
		btnx1 = new int[MAXBOTTON];
		btny1 = new int[MAXBOTTON];
		btnx2 = new int[MAXBOTTON];
		btny2 = new int[MAXBOTTON];
		btntxtline = new string[MAXBOTTON];
		
		for(int i = 0; i < MAXBOTTON; i++){
			int sid = SELECT_MSGW_ID + i;
			//id10-17を消す
			ScriptMsgWindow.clearMesW(sid);
		}
		hideCur();
	}
	/// <summary>
	/// Puts the line in the first empty slot; a ninth choice is dropped. Slot i gets window 10 + i
	/// at (500, 70 * i), sized 500x32, and a hit box of x 16 to 1000 and y 70i+8 to 70i+48. For i =
	/// 2 that is y 148 to 188.
	/// </summary>
	public static void addSelect(string txtline)
	{
		if(sinalayer["セレクト"] == null){
			Debug.Log ("marker layerに『セレクト』がされていません");
			return;
		}
		int sid = SELECT_MSGW_ID;
		int layerid = int.Parse((string)sinalayer["セレクト"]);
		string[] txtcolumn;
		float mojix = 500f;
		float mojiy = 70f;
		
		//空いている枠に選択肢を登録する
		for(int i = 0; i < MAXBOTTON; i++){
			if(btnOn[i] == false){
				btntxtline[i] = txtline;
				sid = SELECT_MSGW_ID + i;
				btnOn[i] = true;
				txtcolumn = txtline.Split("\t"[0]);
				string moji = txtcolumn[2];
				
				//一つのウィンドウを作る
				ScriptMsgWindow.setRectMesW(sid, mojix, mojiy * i, 500f, 32f);
				ScriptMsgWindow.setCGLayerMesW(sid, layerid);
				ScriptMsgWindow.setColPal(SELECTCOLPAL, 0.8f, 0.8f, 0.8f, 1.0f);
				ScriptMsgWindow.setDecoPal(SELECTCOLPAL, SELECTDECO);
				ScriptMsgWindow.setDecoSize(SELECTCOLPAL, 20f, 20f);
				ScriptMsgWindow.setDecoShadow (SELECTCOLPAL, true);
				ScriptMsgWindow.clearMesW(sid);
				ScriptMsgWindow.addMesW(sid, moji, SELECTCOLPAL, string.Empty);
				
				btnx1[i] = 16;
				btny1[i] = (int)mojiy * i + 8;
				btnx2[i] = (int)mojix + 500;
				btny2[i] = (int)mojiy * i + 32 + 16;
				break;
			}
		}
	}

	/// <summary>
	/// Only sets the flag. Update reads the choice and resumes the script through runScenario with
	/// the chosen anchor.
	/// </summary>
	public static void waitSelect()
	{
		trueselect = true;
	}
	
	/// <summary>
	/// Draws curmoji at x 460 and y = 70 * menu (menu 2 gives 140), in a window whose id and layer
	/// are both the セレクト layer number + 8.
	/// </summary>
	private static void showCur(int menu)
	{
		
		float mojix = 460f;
		//一応他の数値を設定しますがおそらく使わない
		float mojiy = 100f;
		float moji_gap = 70f;
		
		mojiy = moji_gap * (menu);
		
		//この数値は他のmsgwに干渉しない
		int sid = int.Parse((string)sinalayer["セレクト"]) + 8;
		int layerid = int.Parse((string)sinalayer["セレクト"]) + 8;
		
		ScriptMsgWindow.setRectMesW(sid, mojix, mojiy, 500f, 32f);
		ScriptMsgWindow.setCGLayerMesW(sid, layerid);
		ScriptMsgWindow.setColPal(SELECTCOLPAL, 0.8f, 0.8f, 0.8f, 1.0f);
		ScriptMsgWindow.setDecoPal(SELECTCOLPAL, SELECTDECO);
		ScriptMsgWindow.setDecoSize(SELECTCOLPAL, 20f, 20f);
		ScriptMsgWindow.setDecoShadow (SELECTCOLPAL, true);
		ScriptMsgWindow.clearMesW(sid);
		ScriptMsgWindow.addMesW(sid, curmoji, SELECTCOLPAL, string.Empty);
	}
	/// <summary>
	/// Clears the cursor window and sets btncur to -1, so the enter key does nothing until a slot
	/// is highlighted again.
	/// </summary>
	private static void hideCur()
	{
		int sid = int.Parse((string)sinalayer["セレクト"]) + 8;
		ScriptMsgWindow.clearMesW(sid);
		btncur = -1;
	}
	
	
	/// <summary>
	/// Scans from the top, skipping lines that start with '//', for an 'アンカー' line whose column 1
	/// matches. It returns the index after that line, so a match is at least 1 and 0 means not
	/// found. The last element of txtdata is not examined.
	/// </summary>
	public static int findAnchor(string anchor)
	{
		int cnt = 0;
		string txtline;
		string[] txtcolumn;
		
		int maxloop = txtdata.Length - 1;
		int result = 0;
		while (cnt < maxloop) {
			txtline = txtdata[cnt++];
			//行を1行読み込み
			//マスコメントは飛ばす
			if (txtline.IndexOf ("//") == 0) {
				continue;
			}
			txtcolumn = txtline.Split ("\t" [0]);
			
			if (txtcolumn [0] == "アンカー"
					&& txtcolumn [1] == anchor) {
					result = cnt;
					break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Stores savedata in slot num, then writes all slots out.
	/// </summary>
	public static void saveGameData(int num)
	{
		ScriptSaveData.setHashtable (num, savedata);
		ScriptSaveData.saveAll ();
	}
	/// <summary>
	/// A slot without sinafile starts the default scenario from the beginning instead.
	/// </summary>
	public static void loadGameData(int num)
	{
		ScriptSaveData.loadAll ();
		savedata = ScriptSaveData.getHashtable (num);
		
		if(savedata["sinafile"] == null){
			//初期値を呼ぶ
			initSystem();
			readScenario (DEFAULT_SCENARIO);
			runScenario(string.Empty);
			return;
		}
		
		// Worked from a copy because readScenario rewrites anchor and sinaline in savedata, and
		// viewScenario writes layer keys, before the saved values are used.
		Hashtable tmp_savedata = (Hashtable)savedata.Clone();
		//一旦CGレイヤーを取り除いて改めて表示
		initSystem();
		//メッセージにフィードバックする文章がクリアされてしまう為、項目を退避
		readScenario ((string)tmp_savedata["sinafile"]);
		string txtline;
		string[] txtcolumn;
		
		int maxloop = txtdata.Length - 1;
		// With no anchor, sinaline counts from the scenario start, and setting maxloop to 0 skips
		// the anchor search.
		if((string)tmp_savedata["anchor"] == string.Empty){
			//アンカー前はシナリオ開始行から数える
			scenacnt = scenacnt + int.Parse((string)tmp_savedata["sinaline"]);
			maxloop = 0;
		}
		// Otherwise finds the saved anchor after the header and adds sinaline. runScenario counts
		// every line it reads, comments included, so an anchor at index 40 with sinaline 3 gives
		// 41 + 3 = 44, the line after the last one read.
		while (scenacnt < maxloop) {
			txtline = txtdata[scenacnt++];
			//行を1行読み込み
			//マスコメントは飛ばす
			if (txtline.IndexOf ("//") == 0) {
				continue;
			}
			txtcolumn = txtline.Split ("\t" [0]);
			if (txtcolumn [0] == "アンカー"
					&& txtcolumn [1] == (string)tmp_savedata["anchor"]) {
				//見付かった
				scenacnt = scenacnt + int.Parse((string)tmp_savedata["sinaline"]);
				break;
			}
		}
		// Replays each saved display row. Rows shorter than six columns are padded with nulls so
		// viewScenario can index columns 3 to 5. Hashtable order is unspecified, so the msg row is
		// held back and shown after the windows are set up.
		string[] tmp_stringarray = null;
		foreach(string key in tmp_savedata.Keys){
			string tmp_value = (string)tmp_savedata[key];
			string[] tmp_txtcolumn = tmp_value.Split ("\t" [0]);
			//ここを用意しておかないと、別の場所で参照される（エラー）
			if(tmp_txtcolumn.Length < 6){
				txtcolumn = new string[6];
				for(int i = 0; i < tmp_txtcolumn.Length; i++){
					txtcolumn[i] = tmp_txtcolumn[i];
				}
			}else{
				txtcolumn = tmp_txtcolumn;
			}
			//レイヤーを表示！！
			if(txtcolumn[0] == "cg"
					|| txtcolumn[0] == "cgchara"
					|| txtcolumn[0] == "model"
					|| txtcolumn[0] == "msgtext"
					|| txtcolumn[0] == "msgwindow"
					|| txtcolumn[0] == "sound"){
				viewScenario(txtcolumn);
				
			}else if(txtcolumn[0] == "msg"){
				//メッセージをもう一度表示する（MSGはレイヤ状態ではありません）
				tmp_stringarray = txtcolumn;
			}
		}
		if(tmp_stringarray != null){
			viewScenario(tmp_stringarray);	
		}
		//wait命令をキャンセルする為、項目を差し戻し
		savedata["anchor"] = tmp_savedata["anchor"];
		savedata["sinaline"] = tmp_savedata["sinaline"];
	}
	public static void initGameData()
	{
		ScriptSaveData.deleteAll ();
	}
	
	//ゲームがある状態にまで初期化
	public static void initSystem()
	{
		// Clears the screen and sound and reallocates animation and transition state, which drops
		// any running fade or wait. Select state, savedata and the scenario tables are left as
		// they are.
		ScriptCGLayer.hideCGLayerAll();
		ScriptAudioSource.stopSoundAll();
		
		//アニメーション管理
		animelayer = new int[LAYERHOSEI * LAYERCHARAMAX];
		animeTimer = new float[1];
		//瞬きアニメーション
		gBlinkInterval = new float[1];
		gBlinkChara = -1;
		//トランジション管理
		transMode = new int[TRANSMAX];
		gTransTimer = new float[TRANSMAX];
		transCGLayer = new int[TRANSMAX];
		transTime = new float[TRANSMAX];
		for(int i = 0; i < TRANSMAX; i++){
			transMode[i] = (int)TRANSMODE.NONE;
		}
		
		//アニメーション管理
		//瞬きアニメーション設定
		animeTimer[0] = 2f;
	}
	
	//シナリオ管理
	public static void readScenario(string file)
	{
		// A missing resource leaves txtAsset null, and the exception from reading its text is
		// caught and logged. txtall then stays empty and txtdata becomes a single empty line.
		TextAsset txtAsset= null;
		string txtall = string.Empty;
		try {
				txtAsset = Resources.Load (file, typeof(TextAsset)) as TextAsset;
				txtall = txtAsset.text;
		} catch {
			Debug.Log ("シナリオファイルが読み込めませんでした。DEFAULT_SCENARIOを見直して下さい。");
		}

		sinafile = file;
		txtdata = txtall.Split ("\n" [0]);
		sinalayer = new Hashtable ();
		sinadir = new Hashtable ();
		sinadef = new Hashtable ();
		sinasta = 0;
		
		string[] txtcolumn;
		string marker = string.Empty;
		int intval = 0;
		int dirval = 0;
		float floatval;
		string txt_joined;
		string dirName;

		
		// In the header pass, 'marker' lines switch the current section and 'marker scenario' ends
		// the pass. Each section defaults its numeric columns, replaces column 0 with the section
		// name and stores the row. Hashtable.Add throws on a repeated key, so each name, directory
		// and name/entry pair may appear once.
		foreach (string txtline in txtdata) {
			
			// Counted before the comment check, so every line is counted, including the one that
			// ends the pass; a 'marker scenario' at index 29 gives sinasta 30.
			sinasta++;
			
			//マスコメントは飛ばす
			if (txtline.IndexOf ("//") == 0) {
				continue;
			}
			
			txtcolumn = txtline.Split("\t"[0]);
			if (txtcolumn [0] == "marker") {
				marker = txtcolumn [1];
				if (marker == "scenario") {
					//ストーリースタート
					break;
				}
			} else if (marker == "layer") {
				//レイヤー管理
				if(int.TryParse(txtcolumn[2], out intval) == false){
					// A non-numeric layer number is stored as "0".
					txtcolumn[2] = "0";
					Debug.Log ("レイヤー構造番号に数値以外が記述されていますので修正して下さい。");
				}
				sinalayer.Add (txtcolumn [1], txtcolumn [2]);
			} else if (marker == "directory") {
					//ディレクトリ管理
					//管理は[ディレクトリ名]にリソースのディレクトリ名を持たせる
					sinadir.Add (txtcolumn [1], txtcolumn [2] + "/" + "\t" + txtcolumn [3] + "/" + "\t" + dirval);
					// dirval records the order of directory rows, which viewScenario later uses as
					// the audio channel for that directory.
					dirval++;
			} else if (marker == "cg") {
				//背景管理
					//CGレイヤー	
					
					if(float.TryParse(txtcolumn[4], out floatval) == false){
						// Empty coordinates quietly become "0"; values that are present but not
						// numeric are also logged.
						if(txtcolumn[4] != string.Empty){
							Debug.Log("◎画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
						}
						txtcolumn[4] = "0";
					}
					if(float.TryParse(txtcolumn[5], out floatval) == false){
						if(txtcolumn[5] != string.Empty){
							Debug.Log("◎画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
						}
						txtcolumn[5] = "0";
					}
					txtcolumn[0] = marker;
					//ここを変更したら実行時にエラー
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			}else if (marker == "cgchara") {
				//CGキャラ用管理
					//CGキャラレイヤー (目-口)	
					
					if(float.TryParse(txtcolumn[7], out floatval) == false){
						// In character rows, columns 3 to 6 are the body, open eyes and two
						// closed-eye frames. Columns 7 and 8 are the eye offset, 9 and 10 the
						// mouth frames, and 11 and 12 the mouth offset. Column 13 is the scale
						// (default 1.0) and column 14 the face y offset (default 0).
						if(txtcolumn[7] != string.Empty){
							Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の目のX座標が数値ではありません");
						}
						txtcolumn[7] = "0";
					}
					if(float.TryParse(txtcolumn[8], out floatval) == false){
						if(txtcolumn[8] != string.Empty){
							Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の目のY座標が数値ではありません");
						}
						txtcolumn[8] = "0";
					}
					
					if(float.TryParse(txtcolumn[11], out floatval) == false){
						if(txtcolumn[11] != string.Empty){
							Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の口のX座標が数値ではありません");
						}
						txtcolumn[11] = "0";
					}
					if(float.TryParse(txtcolumn[12], out floatval) == false){
						if(txtcolumn[12] != string.Empty){
							Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の口のY座標が数値ではありません");
						}
						txtcolumn[12] = "0";
					}
					if(float.TryParse(txtcolumn[13], out floatval) == false){
						txtcolumn[13] = "1.0";
					}
					if(float.TryParse(txtcolumn[14], out floatval) == false){
						txtcolumn[14] = "0";
					}
					// Only logged here; viewScenario looks the character's layer up under the same
					// name as its directory entry.
					if(sinalayer[txtcolumn[1]] == null){
						Debug.Log("キャラ画像設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のレイヤー設定がされていません");
					}
					txtcolumn[0] = marker;
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			}else if (marker == "model") {
				//3Dモデル管理
					//モデルレイヤー
					if(float.TryParse(txtcolumn[4], out floatval) == false){
						if(txtcolumn[4] != string.Empty){
							Debug.Log("◎モデル設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
						}
						txtcolumn[4] = "0";
					}
					if(float.TryParse(txtcolumn[5], out floatval) == false){
						if(txtcolumn[5] != string.Empty){
							Debug.Log("◎モデル設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
						}
						txtcolumn[5] = "0";
					}
					if(float.TryParse(txtcolumn[6], out floatval) == false){
						txtcolumn[6] = "1.0";
					}
					txtcolumn[0] = marker;
					//ここを変更したら実行時にエラー
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			} else if (marker == "msgwindow") {
					//msgwindw管理
					dirName = (string)sinadir [txtcolumn [1]];
					// Window rows need a matching directory entry; without one the row is logged
					// and not stored.
					if (dirName == null) {
						Debug.Log (txtcolumn [1] + "のフォルダー設定が行われていません");
						//行の保存はしない
						continue;
					}
					//ウィンドウ
					if(float.TryParse(txtcolumn[4], out floatval) == false){
						if(txtcolumn[4] != string.Empty){
							Debug.Log("◎メッセージウィンドウ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
						}
						txtcolumn[4] = "0";
					}
					if(float.TryParse(txtcolumn[5], out floatval) == false){
						if(txtcolumn[5] != string.Empty){
							Debug.Log("◎メッセージウィンドウ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
						}
						txtcolumn[5] = "0";
					}
					txtcolumn[0] = marker;
					//ここを変更したら実行時にエラー
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			} else if (marker == "msgtext") {
				//msgtextw管理
				//メッセージ
					if(int.TryParse(txtcolumn[3], out intval) == false){
						if(txtcolumn[3] != string.Empty){
							Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のフォントサイズが数値ではありません");
						}
						txtcolumn[3] = "0";
					}
					if(float.TryParse(txtcolumn[4], out floatval) == false){
						if(txtcolumn[4] != string.Empty){
							Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
						}
						txtcolumn[4] = "0";
					}
					if(float.TryParse(txtcolumn[5], out floatval) == false){
						if(txtcolumn[5] != string.Empty){
							Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
						}
						txtcolumn[5] = "0";
					}
					if(float.TryParse(txtcolumn[6], out floatval) == false){
						if(txtcolumn[6] != string.Empty){
							Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の幅が数値ではありません");
						}
						txtcolumn[6] = "0";
					}
					if(float.TryParse(txtcolumn[7], out floatval) == false){
						if(txtcolumn[7] != string.Empty){
							Debug.Log("◎メッセージ設定 " + txtcolumn[1] + " " + txtcolumn[2] + " の高さが数値ではありません");
						}
						txtcolumn[7] = "0";
					}
					txtcolumn[0] = marker;
					//ここを変更したら実行時にエラー
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			} else if (marker == "decolation") {
					//装飾(個別定義になっていない場合の全体定義）メッセージwindow管理
					txtcolumn[0] = marker;
					// Decoration rows are keyed 'decolation<tab>name'; a row with an empty name
					// becomes the default that viewScenario falls back to.
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add( "decolation" + "\t" + txtcolumn[1], txt_joined);
			} else if (marker == "sound") {
				//サウンド管理
					if(int.TryParse(txtcolumn[4], out intval) == false){
						// The loop count defaults to 1 when it is not numeric.
						if(txtcolumn[4] != string.Empty){
							Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のループ回数が数値ではありません");
						}
						txtcolumn[4] = "1";
					}
					if(float.TryParse(txtcolumn[5], out floatval) == false){
						if(txtcolumn[5] != string.Empty){
							Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のX座標が数値ではありません");
						}
						txtcolumn[5] = "0";
					}
					if(float.TryParse(txtcolumn[6], out floatval) == false){
						if(txtcolumn[6] != string.Empty){
							Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のY座標が数値ではありません");
						}
						txtcolumn[6] = "0";
					}
					if(float.TryParse(txtcolumn[7], out floatval) == false){
						if(txtcolumn[7] != string.Empty){
							Debug.Log("◎サウンド設定 " + txtcolumn[1] + " " + txtcolumn[2] + " のZ座標が数値ではありません");
						}
						txtcolumn[7] = "0";
					}
					txtcolumn[0] = marker;
					//ここを変更したら実行時にエラー
					txt_joined  = string.Join("\t", txtcolumn);
					sinadef.Add(txtcolumn[1] + "\t" + txtcolumn[2], txt_joined);
			} 
		}
		// A freshly read file has no anchor and a zero offset, and scenacnt is set to sinasta, so
		// reading starts at the first story line.
		savedata["sinafile"] = file;
		//エラー用に直後の処理がアンカーに当たる処理にしておく
		savedata["anchor"] = string.Empty;
		savedata["sinaline"] = "0";
		
		//初期化
		scenacnt = sinasta;
		return;
	}
	/// <summary>
	/// Executes lines from scenacnt until one needs input or time: a key wait, a timed wait, a
	/// choice wait, a mode switch, a message line, or a jump that carries on elsewhere.
	/// </summary>
	public static void runScenario(string anchorstr)
		//ＧＭ【シナリオ進行】
	{
		// Re-entry guard: a call made while another is still on the stack returns at once.
		if(grunScenario){
			//すでに読み込み中
			return;
		}
		grunScenario = true;
		//特定のラベルから起動
		//文字列にラベルを設定して改めて取得を行う
		if (anchorstr != string.Empty) {
			// A jump moves the position to the anchor. An unknown anchor reloads the file, which
			// puts scenacnt back at the story start, and returns without running.
			scenacnt = findAnchor (anchorstr);
			if (scenacnt == 0) {
				//見付からない時はやり直し
				readScenario(sinafile);
				grunScenario = false;
				return;
			}
			savedata["anchor"] = anchorstr;
			savedata["sinaline"] = "0";
		}
			
		string txtline;
		string[] txtcolumn;
		int maxloop = txtdata.Length - 1;
		while (scenacnt < maxloop) {
			
			txtline = txtdata[scenacnt++];
			// sinaline counts every line read since the last anchor, comments included;
			// loadGameData relies on this count.
			savedata ["sinaline"] = string.Empty + (int.Parse((string)savedata["sinaline"]) + 1);
			//行を1行読み込み
			//マスコメントは飛ばす
			if (txtline.IndexOf ("//") == 0) {
				continue;
			}
			
			txtcolumn = txtline.Split ("\t" [0]);
			
			//ラベル確認
			if (txtcolumn [0] == "アンカー") {
				// An anchor line restarts the offset at 0 and does nothing more.
				savedata["anchor"] = txtcolumn [1];
				savedata["sinaline"] = "0";
				continue;
			}
			//対象外の記載は飛ばす
			if (txtcolumn [0] == "キー入力待ち") {
				break;
			} else if (txtcolumn [0] == "ウェイト") {
				//とりあえずストップ
				setTrans((int)TRANSMODE.WAIT, float.Parse (txtcolumn [1]));
				// Column 1 is the wait in seconds. Update resumes reading when the WAIT slot
				// expires, or sooner when skipTransAll zeroes it.
				break;
			} else if (txtcolumn [0] == "セレクトスタート") {
				initSelect ();
			} else if (txtcolumn [0] == "セレクト") {
				addSelect (txtline);
			} else if (txtcolumn [0] == "セレクトウェイト") {
				//選択受付・セレクトがあった場合のみ
				//選択状態にして決定キーを受け付ける
				waitSelect ();
				break;
			} else if (txtcolumn [0] == "移動") {
				// The guard is cleared so the nested call can run. That call continues reading
				// from the anchor, and this loop then stops.
				grunScenario = false;
				runScenario (txtcolumn [1]);
				break;
			} else if (txtcolumn [0] == "タウンマップ") {
				//キー入力を処理する構造変更を行います。
				string argstr = txtcolumn [1] + KUGIRI + txtcolumn [2] + KUGIRI + txtcolumn [3] + KUGIRI + txtcolumn [4] + KUGIRI + txtcolumn [5];
				// Columns 1 to 5 are joined with tabs and passed to the town map mode.
				ScriptHisyo.switchGameMode(ScriptHisyo.GAMEMODE_TOWNMAP, argstr);
				break;
			} else if (txtcolumn [0] == "ミニゲーム１") {
				//キー入力を処理する構造変更を行います。
				string argstr = string.Empty;
				ScriptHisyo.switchGameMode(ScriptHisyo.GAMEMODE_MINIGAME1, argstr);
				break;
			} else if (txtcolumn [0] == "SYSTEMGC") {
				//特殊命令
				string argstr = txtline;
				// Releases the guard before switching, and passes the whole raw line as the
				// argument.
				grunScenario = false;
				ScriptHisyo.switchGameMode(ScriptHisyo.GAMEMODE_SYSTEMGC, argstr);
				break;
			} else {
				// Any other line is display work. viewScenario returns true for a line with
				// message text, which stops reading until the player advances.
				if (viewScenario (txtcolumn) == true)
					break;
			} 
		}
		grunScenario = false;
	}
	
	//シナリオ断片の解釈・実行
	
	public static void setTrans(int tmode, float timer, int cglayer)
	{
		//トランジション登録
		int i;
		// Takes the first free slot. The time is stored both as countdown and as total; a time of
		// 0 ends on the next Update without reaching the division.
		for(i = 0; i < TRANSMAX; i++){
			if(transMode[i] == (int)TRANSMODE.NONE){
				break;
			}
		}
		if(i == TRANSMAX){
			Debug.Log("同時トランジションが多すぎます");
			return;
		}
		transMode[i] = tmode;
		gTransTimer[i] = timer;
		
		transCGLayer[i] = cglayer;
		transTime[i] = timer;
	}
	/// <summary>
	/// Used for WAIT, which has no layer, so -1 goes in as the target.
	/// </summary>
	public static void setTrans(int tmode, float timer)
	{
		setTrans(tmode, timer, -1);
	}
	/// <summary>
	/// Sets every running slot's remaining time to 0, WAIT slots included, so each finishes on the
	/// next Update; returns how many were running.
	/// </summary>
	public static int skipTransAll()
	{
		int cnt = 0;
		for(int i = 0; i < TRANSMAX; i++){
			if(transMode[i] != (int)TRANSMODE.NONE){
				gTransTimer[i] = 0f;
				cnt++;
			}
		}
		return cnt;
	}
	
	/// <summary>
	/// Handles one display or message line. Column 1 names the directory and layer group, 2 the
	/// definition entry, 3 a voice file, 4 a transition or 'add', and 5 the message text. The
	/// definition's kind picks the action, and each display is recorded in savedata for
	/// loadGameData.
	/// </summary>
	public static bool viewScenario(string[] txtcolumn)
	{
		string scename = string.Empty;
		//背景設定
		string[] defcolumn = null;
		string[] dircolumn = null;
		string filename;
		string dirName;
		int tmp_sinalayer_int = 0;
		
		//ファイル名を登録する
		if(txtcolumn[1] != string.Empty){
			//空白で無い時はディレクトリ配下での読み込みに
			dirName = (string)sinadir[txtcolumn[1]];
			// An unknown directory name stops the line before any drawing or text. An empty entry
			// column skips the definition lookup, so only the text part runs.
			if (dirName == null) {
				Debug.Log (txtcolumn [1] + "のフォルダー設定が行われていません");
				//行の保存はしない
				return false;
			}
			dircolumn = dirName.Split("\t"[0]);
			if(txtcolumn[2] != string.Empty){
				//空白で無い時はデフォ設定で動作
				filename = (string)sinadef[txtcolumn[1] + "\t" + txtcolumn[2]];
				if (filename == null) {
					Debug.Log (txtcolumn [1] + " " + txtcolumn [2] + "の設定が行われていません");
					return false;
				}
				defcolumn = filename.Split("\t"[0]);
				scename = defcolumn[0];
			}
		}
		int x;
		int y;
		// Pictures go on layer number * LAYERHOSEI, with column 4 choosing the transition. An
		// empty image column passes an empty filename, which clears the layer.
		if(scename == "cg"){
			if(defcolumn[3] == string.Empty){
				filename = "";
			}else{
				filename = dircolumn[0] + defcolumn[3];
			}
			x = int.Parse(defcolumn[4]);
			y = int.Parse(defcolumn[5]);
			tmp_sinalayer_int = int.Parse((string)sinalayer[txtcolumn[1]]);
			savedata["layer" + tmp_sinalayer_int] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
					showCG (filename, tmp_sinalayer_int * LAYERHOSEI, x, y, txtcolumn [4]);
		}else if(scename == "cgchara"){
			//キャラレイヤー
			const int LAYERCHARASTR = 6;
			if(defcolumn[3] == string.Empty){
				filename = "";
			}else{
				//0がディレクトリ名
				filename = dircolumn[0] + defcolumn[3];
			}
			tmp_sinalayer_int = int.Parse((string)sinalayer[txtcolumn[1]]);
			savedata["layer" + tmp_sinalayer_int] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
			//共通
			float tmp_kao_hiritu = float.Parse(defcolumn[13]);
			// The face offset and column 13's scale are shared by every part; the body is drawn at
			// x 0 and at this y.
			float tmp_kaoY = float.Parse(defcolumn[14]);
			
			//顔以下の輪郭
			showCGChara(filename, tmp_sinalayer_int  * LAYERHOSEI, 0, 0 + (int)tmp_kaoY, tmp_kao_hiritu);
			// animelayer slots 0 to 5 record character 0's body, open eyes (+3), closed frames
			// (+2, +1) and mouth frames (+4, +5); Update's blink reads slots 1 to 3.
			animelayer[LAYERCHARASTR * 0] = tmp_sinalayer_int  * LAYERHOSEI;
			
			// Eye parts sit at the face offset plus the eye offset. The open-eye frame is shown,
			// and the two closed frames are loaded hidden for the blink.
			int tmp_wx = (int)float.Parse(defcolumn[7]);
			int tmp_wy = (int)float.Parse(defcolumn[8]);
			//+3 目を開けている用のレイヤー
			//x座標,y座標,拡大縮小率
	if(defcolumn[4] == string.Empty){
		filename = "";
	}else{
		filename = dircolumn[0] + defcolumn[4];
	}
			showCGChara2(filename, tmp_sinalayer_int  * LAYERHOSEI, tmp_sinalayer_int  * LAYERHOSEI + 3,
					 0 + tmp_wx, (int)(tmp_kaoY + tmp_wy), tmp_kao_hiritu);
			animelayer[LAYERCHARASTR * 0 + 1] = tmp_sinalayer_int  * LAYERHOSEI + 3;
			//+2 目を閉じる用のレイヤー
	if(defcolumn[5] == string.Empty){
		filename = "";
	}else{
		filename = dircolumn[0] + defcolumn[5];
	}
			loadCGChara2(filename, tmp_sinalayer_int  * LAYERHOSEI, tmp_sinalayer_int  * LAYERHOSEI + 2,
					 0 + tmp_wx, (int)(tmp_kaoY + tmp_wy), tmp_kao_hiritu);
			animelayer[LAYERCHARASTR * 0 + 2] = tmp_sinalayer_int  * LAYERHOSEI + 2;
			
			//+1 目を閉じる用のレイヤー
	if(defcolumn[6] == string.Empty){
		filename = "";
	}else{
		filename = dircolumn[0] + defcolumn[6];
		}
			loadCGChara2(filename, tmp_sinalayer_int  * LAYERHOSEI, tmp_sinalayer_int  * LAYERHOSEI + 1,
					 0 + tmp_wx, (int)(tmp_kaoY + tmp_wy), tmp_kao_hiritu);
			animelayer[LAYERCHARASTR * 0 + 3] = tmp_sinalayer_int  * LAYERHOSEI + 1;
			//目を閉じているかチェック
			if(filename == string.Empty){
				// filename now holds the +1 frame; with none defined, the interval is set to 1e9
				// seconds so no blink starts.
				gBlinkInterval[0] = 1e9f;
			}else{
				gBlinkInterval[0] = animeTimer[0] + UnityEngine.Random.value;
			}
			
			//口（瞬き連動無し）
			tmp_wx = (int)float.Parse(defcolumn[11]);
			// Mouth frames use their own offset: +4 is shown, +5 is loaded hidden, and neither is
			// linked to blinking.
			tmp_wy = (int)float.Parse(defcolumn[12]);
			//+4
	if(defcolumn[9] == string.Empty){
		filename = "";
	}else{
		filename = dircolumn[0] + defcolumn[9];
	}
			showCGChara2(filename, tmp_sinalayer_int  * LAYERHOSEI, tmp_sinalayer_int  * LAYERHOSEI + 4,
					 0 + tmp_wx, (int)(tmp_kaoY + tmp_wy), tmp_kao_hiritu);
			animelayer[LAYERCHARASTR * 0 + 4] = tmp_sinalayer_int  * LAYERHOSEI + 4;
			//+5
	if(defcolumn[10] == string.Empty){
		filename = "";
	}else{
		filename = dircolumn[0] + defcolumn[10];
	}
			loadCGChara2(filename, tmp_sinalayer_int  * LAYERHOSEI, tmp_sinalayer_int  * LAYERHOSEI + 5,
					 0 + tmp_wx, (int)(tmp_kaoY + tmp_wy), tmp_kao_hiritu);
			animelayer[LAYERCHARASTR * 0 + 5] = tmp_sinalayer_int  * LAYERHOSEI + 5;
		}else if(scename == "model"){
			//ディレクトリ指定
			if(defcolumn[3] == string.Empty){
				filename = "";
			}else{
				filename = dircolumn[0] + defcolumn[3];
			}
			//形状・光源の位置
			x = int.Parse(defcolumn[4]);
			y = int.Parse(defcolumn[5]);
			int z = int.Parse(defcolumn[6]);
			float scenpulsZ = float.Parse(defcolumn[7]);
			tmp_sinalayer_int = int.Parse((string)sinalayer[txtcolumn[1]]);
			savedata["layer" + tmp_sinalayer_int] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
			showModel(filename, tmp_sinalayer_int * LAYERHOSEI, x, y, z, txtcolumn [4]);
		}else if(scename == "msgtext"){
			// Sets the font size for later text and shows message window 1 on this layer's base. A
			// msgtext line with no text clears the window and returns false, so the script keeps
			// reading.
			nowfontsize = int.Parse(defcolumn[3]);
			x = int.Parse(defcolumn[4]);
			y = int.Parse(defcolumn[5]);
			int w = int.Parse(defcolumn[6]);
			int h = int.Parse(defcolumn[7]);
			tmp_sinalayer_int = int.Parse((string)sinalayer[txtcolumn[1]]);
			savedata["msgtext"] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
			showMsgW (1, tmp_sinalayer_int * LAYERHOSEI, x, y, w, h);
			if(txtcolumn[5] == string.Empty){
				setTextMsgW (1, string.Empty, 1);
				//行の保存はしない
				return false;
			}
		}else if(scename == "msgwindow"){
			if(defcolumn[3] == string.Empty){
				filename = "";
			}else{
				filename = dircolumn[0] + defcolumn[3];
			}
			//ウインドウ座標（移動なし)
			x = int.Parse(defcolumn[4]);
			y = int.Parse(defcolumn[5]);
			int w = int.Parse(defcolumn[6]);
			int h = int.Parse(defcolumn[7]);
			tmp_sinalayer_int = int.Parse((string)sinalayer[txtcolumn[1]]);
			// The click-wait mark uses the window layer's base + 1.
			indicatorlayer = tmp_sinalayer_int * LAYERHOSEI + 1;
			
			savedata["layer" + tmp_sinalayer_int] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
			
			showCGMsgW(filename, tmp_sinalayer_int * LAYERHOSEI, x, y, w, h);
		}else if(scename == "sound"){
			// Sound definitions play from the directory's first path on the channel numbered by
			// the directory's order. Column 4 of the definition gives the loop count, and column 4
			// of the line gives the transition.
			filename = dircolumn[0] + defcolumn[3];
			//サウンド用
			savedata["sound"] = scename + "\t" + txtcolumn[1] + "\t" + txtcolumn[2];
			int loop = int.Parse(defcolumn[4]);
			tmp_sinalayer_int = int.Parse(dircolumn[2]);
			showSound(tmp_sinalayer_int, filename, loop, txtcolumn[4]);
		}
		
		//装飾
		if(txtcolumn[5] != string.Empty && txtcolumn[5] != null){
			//メッセージの文章
			string txt = txtcolumn[5];
				//背景（装飾）設定
				dirName = (string)sinadef["decolation" + "\t" + txtcolumn[1]];
				// Decoration lookup goes from 'decolation<tab>name', to the nameless default row,
				// to the built-in default in setDecoMsgW.
				if(dirName == null){
					//特定の背景がない時はデフォを通す
					dirName = (string)sinadef["decolation" + "\t"];
				}
				if(dirName == null){
					setDecoMsgW ();
				}else{
					defcolumn = dirName.Split("\t"[0]);
					setDecoMsgW (1, int.Parse(defcolumn[2]), defcolumn[3], nowfontsize, true);
				}
					// 'add' in column 4 appends to the window text instead of replacing it.
					if(txtcolumn[4] == "add"){
						addTextMsgW (1, txt, 1);
					}else{
						setTextMsgW (1, txt, 1);
					}
				if(txtcolumn[3] != string.Empty){
					//サウンド
					filename = dircolumn[1] + txtcolumn[3];
					// A voice in column 3 plays once from the directory's second path, on that
					// directory's channel.
					tmp_sinalayer_int = int.Parse(dircolumn[2]);
					showSound(tmp_sinalayer_int, filename, 1, string.Empty);
				}
			// The entry and transition columns are saved blank. loadGameData can then show the
			// text again and replay the voice without redrawing a picture.
			savedata["msg"] = "msg" + "\t" + txtcolumn[1] + "\t" + "" + "\t" + txtcolumn[3] + "\t" + "" + "\t" + txtcolumn[5];
			return true;
		}
		//コマンドである行のみ実行するケースはここから始まる
		return false;
	}
}
