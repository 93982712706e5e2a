/*
 * Acts as the central hub. Awake loads localization and logs device information, Start sets up the
 * camera viewport and light and then starts the enabled plugins, and Update drives those plugins
 * every frame. The remaining static methods form a facade that scenario code calls for text,
 * message windows, CG layers, sound, selections and input. Each forwards to ScriptText,
 * ScriptMsgWindow, ScriptCGLayer, ScriptAudioSource, ScriptController or ScriptLevel1. gGamemode
 * and gHikisu record the current game mode and its argument string for other code to read.
 */
using UnityEngine;

public class ScriptHisyo : MonoBehaviour {
	//*plugins*
	private static bool ON_ScriptLevel1 = true;
	private static bool ON_ScriptConvKaruna;
	private static bool ON_ScriptSystemMenu = true;
	private static bool ON_ScriptTown;
	private static bool ON_ScriptLevel2;
	private static bool ON_ScriptMinigame;
	private static bool ON_ScriptSystemGC;

	/// <summary>
	/// Only ScriptLevel1 and ScriptSystemMenu are enabled; the other flags stay false and are never
	/// tested or guard empty blocks. Level1 runs before SystemMenu here, and updatePlugins keeps
	/// the same order every frame.
	/// </summary>
	static void startPlugins () {
		//スクリプト＆データ部分（プラグイン）が組み込まれているかどうかの初期コード。
		if(ON_ScriptConvKaruna){}
		if(ON_ScriptLevel1){
			ScriptLevel1.Start();
		}
		if(ON_ScriptSystemMenu){
			ScriptSystemMenu.Start();
		}
	}
	
	static void updatePlugins () {
		//スクリプト＆データ部分（プラグイン）が組み込まれているかどうかの初期コード。
		if(ON_ScriptConvKaruna){}
		if(ON_ScriptLevel1){
			ScriptLevel1.Update();
		}
		if(ON_ScriptSystemMenu){
			ScriptSystemMenu.Update();
		}
	}
	
	static void onguiPlugins () {
	}

	
	//*commonMethod*
	public const string KUGIRI = "\t";
	
	private static int gGamemode;
	public const int GAMEMODE_NONE = 0;
	public const int GAMEMODE_SYSMENU = 1;
	public const int GAMEMODE_LEVEL1 = 2;
	public const int GAMEMODE_TOWNMAP = 3;
	public const int GAMEMODE_MINIGAME1 = 4;
	public const int GAMEMODE_SYSTEMGC = 5;
	private static string gHikisu;
	
	/// <summary>
	/// Records the mode and its argument without running any transition, unlike switchGameMode.
	/// </summary>
	public static void setGameMode(int gamemode, string hikisu){
		gGamemode = gamemode;
		gHikisu = hikisu;
	}
	
	/// <summary>
	/// The mode is held at GAMEMODE_NONE while the transition work runs and set to the target
	/// afterward, so code checking getGameMode during showMenu or runScenario sees no active mode.
	/// Modes other than SYSMENU and LEVEL1 change nothing.
	/// </summary>
	public static void switchGameMode(int gamemode, string hikisu){
		//メインゲームモードの切り替え
		if(gamemode == GAMEMODE_SYSMENU){
			gGamemode = GAMEMODE_NONE;
			ScriptSystemMenu.showMenu();
			gGamemode = GAMEMODE_SYSMENU;
		}else
		if(gamemode == GAMEMODE_LEVEL1){
			//ゲームシーン再開時のシナリオブロック設定
			if(hikisu != string.Empty){
				gGamemode = GAMEMODE_NONE;
				// hikisu is read as two tab-separated fields. The first is a scenario name passed
				// to readScenario, or "*" to skip that call; the second is what runScenario runs.
				// An empty hikisu only sets the mode.
				string[] temp = hikisu.Split("\t"[0]);
				if(temp[0] != "*"){
					ScriptLevel1.readScenario(temp[0]);
				}
				ScriptLevel1.runScenario(temp[1]);
			}
			gGamemode = GAMEMODE_LEVEL1;
		}
	}
	
	public static int getGameMode(){
		return gGamemode;
	}
	
	public static string getGAmeModeHikisu(){
		return gHikisu;
	}

	public static void saveGameData(int num){
		if(ON_ScriptLevel1){
			ScriptLevel1.saveGameData(num);
		}
	}
	
	public static void loadGameData(int num){
		if(ON_ScriptLevel1){
			ScriptLevel1.loadGameData(num);
		}
	}
	
	public static void initGameData(){
		//両スクリプトでの変数を初期化したい場合、各スクリプトでの以下の初期化を呼び出す
		if(ON_ScriptLevel1){
			ScriptLevel1.initGameData();
		}
	}
	
	void Awake () {
		// Localization is loaded here, before Start runs plugins that may look up words.
		ScriptLocalize.init();
		Screen.lockCursor = false;
		Screen.showCursor = true;
		//システムベース使用端末チェック用の表示
		string stemp = SystemInfo.operatingSystem;
		Debug.Log("operatingSystem:" + stemp);
		stemp = SystemInfo.processorType;
		Debug.Log("processorType:" + stemp);
		stemp = string.Empty+SystemInfo.processorCount;
		Debug.Log("processorCount:" + stemp);
		stemp = string.Empty+SystemInfo.systemMemorySize;
		Debug.Log("systemMemorySize:" + stemp);
		stemp = string.Empty+SystemInfo.graphicsMemorySize;
		Debug.Log("graphicsMemorySize:" + stemp);
		stemp = SystemInfo.graphicsDeviceName;
		Debug.Log("graphicsDeviceName:" + stemp);
		stemp = SystemInfo.graphicsDeviceVendor;
		Debug.Log("graphicsDeviceVendor:" + stemp);
		stemp = string.Empty+SystemInfo.graphicsDeviceID;
		Debug.Log("graphicsDeviceID:" + stemp);
		stemp = string.Empty+SystemInfo.graphicsDeviceVendorID;
		Debug.Log("graphicsDeviceVendorID:" + stemp);
		stemp = SystemInfo.graphicsDeviceVersion;
		Debug.Log("graphicsDeviceVersion:" + stemp);
		stemp = string.Empty+SystemInfo.graphicsShaderLevel;
		Debug.Log("graphicsShaderLevel:" + stemp);
		stemp = string.Empty+SystemInfo.graphicsPixelFillrate;
		Debug.Log("graphicsPixelFillrate:" + stemp);
		stemp = string.Empty+SystemInfo.supportsShadows;
		Debug.Log("supportsShadows:" + stemp);
		stemp = string.Empty+SystemInfo.supportsRenderTextures;
		Debug.Log("supportsRenderTextures:" + stemp);
		stemp = string.Empty+SystemInfo.supportsImageEffects;
		Debug.Log("supportsImageEffects:" + stemp);
		stemp = SystemInfo.deviceUniqueIdentifier;
		Debug.Log("deviceUniqueIdentifier:" + stemp);
		stemp = SystemInfo.deviceModel;
		Debug.Log("deviceModel:" + stemp);
		stemp = string.Empty+SystemInfo.maxTextureSize;
		Debug.Log("maxTextureSize:" + stemp);
		Resolution[] resolutions = Screen.resolutions;
		foreach(Resolution rel in resolutions){
			Debug.Log(
				rel.width+"x"+rel.height+" "+rel.refreshRate+"Hz"
			);
		}
		stemp = string.Empty+Screen.width;
		Debug.Log("WindowWidth:" + stemp);
		stemp = string.Empty+Screen.height;
		Debug.Log("WindowHeight:" + stemp);
	}

	
	void Start () {
		float sw = Screen.width;
		float sh = Screen.height;
		Camera.main.fieldOfView=60;
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
//余白付きカバー方式
		float x = (16f/9f-sw/sh)/1.774925f/2;
		float h1 = 1f-(16f/9f-sw/sh)/1.774925f;
		this.camera.rect = new Rect(this.camera.rect.x,x,this.camera.rect.width,h1);
		
		ScriptLight.setLightType(0,ScriptLight.LIGHTTYPE.HEIKOU);
		ScriptLight.setintensity(0,0.001f);
		
		startPlugins();
		
		ScriptUtility.setSyokika(true);
	}
	
	void Update () {
		
		//プラグイン用アップデート
		updatePlugins();
	}
	
	//背景フレーム演出系関数
	public static void setCameraLayer(float kankaku,float bairitu){
		ScriptCGLayer.setCameraLayer(kankaku,bairitu);
	}
	
	public static void showText(int idx, int x, int y, string text, int col, float size){
		// Maps a 640×360 layout to world units: x 0..640 becomes −33..0 and y 0..360 becomes
		// 19..0, so (320, 180) lands at (−16.5, 9.5).
		float pixX = (33f/640f)*x;
		float pixY = (19f/360f)*y;
		
		ScriptText.setScale(idx,size,size);
		
		pixX = pixX - 33f;
		pixY = - pixY + 19;
		ScriptText.setXY(idx,pixX,pixY);
		ScriptText.setCol255(idx,col);
		ScriptText.setStr(idx,text);
	}
	/// <summary>
	/// Uses 1.66 as the default size.
	/// </summary>
	public static void showText(int idx, int x, int y, string text, int col){
		showText(idx,x,y,text,col,1.66f);
	}

	public static void showMsgW(int msgwid, int layer, int x, int y, int w, int h){
		ScriptMsgWindow.setRectMesW(msgwid,x,y,w,h);
		ScriptMsgWindow.setCGLayerMesW(msgwid,layer);
	}

	/// <summary>
	/// Writes the colour into palette slot pal and then points decoration deco at that palette, so
	/// decorations sharing a pal also share its colour.
	/// </summary>
	public static void setDecoMsgW(int deco, int pal, int col, float size, bool shadow){
		float palR = ScriptUtility.getRGB255toR(col);
		float palG = ScriptUtility.getRGB255toG(col);
		float palB = ScriptUtility.getRGB255toB(col);
		ScriptMsgWindow.setColPal(pal,palR,palG,palB,1f);
		ScriptMsgWindow.setDecoPal(deco,pal);
		ScriptMsgWindow.setDecoSize(deco,size,size);
		ScriptMsgWindow.setDecoShadow(deco,shadow);
	}
	/// <summary>
	/// Takes the colour as a string parsed by getHtmlColortoCOLOR; only its r, g and b are kept,
	/// and alpha is forced to 1.
	/// </summary>
	public static void setDecoMsgW(int deco, int pal, string col, float size, bool shadow){
		float palR,palG,palB;
		Color palcol = ScriptUtility.getHtmlColortoCOLOR(col);
		palR = palcol.r;
		palG = palcol.g;
		palB = palcol.b;
		ScriptMsgWindow.setColPal(pal,palR,palG,palB,1f);
		ScriptMsgWindow.setDecoPal(deco,pal);
		ScriptMsgWindow.setDecoSize(deco,size,size);
		ScriptMsgWindow.setDecoShadow(deco,shadow);
	}
	
	/// <summary>
	/// Clears the window first so the text replaces earlier content; addTextMsgW appends instead.
	/// </summary>
	public static void setTextMsgW(int msgwid, string moji, int deco){
		ScriptMsgWindow.clearMesW(msgwid);
		ScriptMsgWindow.addMesW(msgwid,moji,deco,string.Empty);
	}
	
	public static void addTextMsgW(int msgwid, string moji, int deco){
		ScriptMsgWindow.addMesW(msgwid,moji,deco,string.Empty);
	}

	/// <summary>
	/// Every layer shown this way is anchored at its lower centre.
	/// </summary>
	public static void showCGLayer(string filename, int layer, int x, int y){
		ScriptCGLayer.showCGLayer(filename,layer,(float)x,(float)y, ScriptCGLayer.ANCHOR.LOWER_CENTER);
	}
	
	public enum UNITE : int{
		BOTH = 0,
		WIDTH = 1,
		HEIGHT = 2
	}	
	
	//両軸倍率維持モード対応
	public static void fitCGLayer(int layer, int unite){
		ScriptCGLayer.fitCGLayer(layer,unite);
	}
	//倍率指定モード対応
	public static void resizeCGLayer(int layer, float width, float height){
		ScriptCGLayer.resizeCGLayer(layer,width,height);
	}
	//倍率指定モード対応
	public static void resizeCGLayer(int layer, float hiritu){
		// Scales the layer's texture size by one ratio; a 200×100 texture with hiritu 1.5 becomes
		// 300×150.
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		float width = ScriptCGLayer.getTexWidth(idx);
		float height = ScriptCGLayer.getTexHeight(idx);
		width *= hiritu;
		height *= hiritu;
		ScriptCGLayer.resizeCGLayer(layer,width,height);
	}
	
	//CGレイヤーの幅取得用関数
	public static int getCGLayerWidth(int layer){
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		int width = ScriptCGLayer.getTexWidth(idx);
		return width;
	}
	//CGレイヤーの高さ取得用関数
	public static int getCGLayerHeight(int layer){
		int idx = ScriptCGLayer.getCGLayerIdx(layer);
		int height = ScriptCGLayer.getTexHeight(idx);
		return height;
	}
	
	//X,Yにサイズで補正をかけるバージョン
	public static void hoseiCGChara(int baselayer, int layer, int x2, int y2){
		int idx1 = ScriptCGLayer.getCGLayerIdx(baselayer);
		float width1 = ScriptCGLayer.getTexWidth(idx1);
		int idx2 = ScriptCGLayer.getCGLayerIdx(layer);
		float width2 = ScriptCGLayer.getTexWidth(idx2);
		float x = ScriptCGLayer.getX(idx2);
		float y = ScriptCGLayer.getY(idx2);
		// Offsets the layer by (x2, y2) from where it stands and shifts it left by half its width
		// difference to baselayer. With widths 800 and 400, x 0 and x2 10, the new x is 10 − 200 =
		// −190.
		x = x + x2 - (width1-width2)/2f;
		y = y + y2;
		ScriptCGLayer.setCGLayerXY(layer,x,y);
	}
	
	/// <summary>
	/// The rectangle is placed first and then tinted, with the colour and alpha converted by
	/// ScriptUtility.
	/// </summary>
	public static void showRectLayer(int layer, int x, int y, int w, int h, int col, int a){
		ScriptCGLayer.showRectLayer(layer,x,y,w,h);
		float palR = ScriptUtility.getRGB255toR(col);
		float palG = ScriptUtility.getRGB255toG(col);
		float palB = ScriptUtility.getRGB255toB(col);
		float palA = ScriptUtility.getCOL255toCOL(a);
		ScriptCGLayer.setCGLayerCol(layer,palR,palG,palB,palA);
	}
	
	public static void hideCGLayer(int layer){
		ScriptCGLayer.hideCGLayer(layer);
	}
	
	//背景演出系関数
	public static void showModelLayer(string filename, int layer,float x,float y,float z){
		// The model goes to slot 0 whatever layer is passed.
		ScriptModelData.showModelData(0, filename,x,y,z);
		ScriptModelData.parentA_childB("Main Camera",0);
	}
	
	//キーシステム系
	public enum KEY_MENU : int{
		NO	 = 0,

		READING = 1,		//元MAC変数
		QUICK	= 2,		//元MAC変数
		MENU_UP	= 3,		//元MAC変数
		MENU_DOWN = 4,		//元MAC変数
		MENU_LEFT = 5,		//元MAC変数
		MENU_RIGHT = 6,		//元MAC変数
		MENU_ENTER = 7,		//元MAC変数
		MENU_SWITCH = 8,	//元MAC変数
		CURSOR_X	= 9,	//元MAC変数
		CURSOR_Y	= 10,	//元MAC変数
		JUMP = 11
	}
	
	/// <summary>
	/// Maps a KEY_MENU value to the matching ScriptController flag, with QUICK reading the
	/// scroll-wheel flag. NO, CURSOR_X, CURSOR_Y and unknown values return false.
	/// </summary>
	public static bool getKeyMenu(int mode){
		bool flag = false;
		if(mode == (int)KEY_MENU.READING){
			if(ScriptController.reading){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.QUICK){
			if(ScriptController.enableMouseScrollWheel){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_UP){
			if(ScriptController.menu_up){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_DOWN){
			if(ScriptController.menu_down){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_LEFT){
			if(ScriptController.menu_left){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_RIGHT){
			if(ScriptController.menu_right){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_ENTER){
			if(ScriptController.menu_enter){
				flag = true;
			}
		}else if(mode == (int)KEY_MENU.MENU_SWITCH){
			if(ScriptController.menu_switch){
				flag = true;
			}
		}else
		if(mode == (int)KEY_MENU.JUMP){
			if(ScriptController.enableJump){
				flag = true;
			}
		}
		return flag;
	}
	
	/// <summary>
	/// Returns -1 for any mode other than CURSOR_X or CURSOR_Y.
	/// </summary>
	public static int getCursor(int mode){
		int rt = -1;
		if(mode == (int)KEY_MENU.CURSOR_X){
			rt = ScriptController.cursor_x;
		}else if(mode == (int)KEY_MENU.CURSOR_Y){
			rt = ScriptController.cursor_y;
		}
		return rt;
	}
	
	//音系関数
	public static void showSound(string filename, int idx, int loop){
		bool flag;
		// A loop value of -1 repeats the sound; every other value plays it once. Each call also
		// resets the volume to 1 and places the source at (0, −2, 0).
		if(loop == -1){
			flag = true;
		}else{
			flag = false;
		}
		ScriptAudioSource.playSound(idx,filename,flag);
		ScriptAudioSource.setVolume(idx,1f);
		ScriptAudioSource.setXYZ(idx,0f,-2f,0f);
	}
	
	public static void hideSound(int idx){
		ScriptAudioSource.stopSound(idx);
	}
	
	//2D専用の関数
	public static void set2DCG(string s, int layer){
	}
	
	public static void show2DCG(string resfile, int layer){
	}
	
	public static void show2DCG(string resfile){
	}

	//セレクト
	public static void initSelect(){
		ScriptLevel1.initSelect();
	}
	
	public static void addSelect(string txtline){
		ScriptLevel1.addSelect(txtline);
	}
	
	public static void addSelect(string anchor, string item){
		// Builds the tab-separated line passed to the one-argument overload, with the fixed marker
		// word, the anchor and the item as its three fields.
		addSelect("セレクト"+KUGIRI+anchor+KUGIRI+item);
	}
	
	public static void waitSelect(){
		ScriptLevel1.waitSelect();
	}

/********FUNCTION********/
	
	public enum ANCHOR : int {
		NONE = 0,
		LOWER_LEFT	= 1,
		LOWER_CENTER	= 2,
		LOWER_RIGHT	= 3,
		MIDDLE_LEFT	= 4,
		MIDDLE_CENTER	= 5,
		MIDDLE_RIGHT	= 6,
		UPPER_LEFT	= 7,
		UPPER_CENTER	= 8,
		UPPER_RIGHT	= 9
	}	
}
