/*
 * Runs an in-game system menu: a full-screen layer with up to eight text buttons and a heart
 * cursor, configured from a tab-separated text resource. Start loads that resource into two
 * tables, one of button labels and one listing eight target ids per menu, and it must run before
 * showMenu. showMenu opens the start menu through setMenuMode, which lays out the buttons as
 * message windows. Update then polls ScriptController input flags and the mouse position to move
 * the cursor or fire the selected target. A target is either another menu name or an action
 * keyword such as save, load, language or exit.
 */
using UnityEngine;
using System.Collections;

public class ScriptSystemMenu : MonoBehaviour
{

    private const string DEFAULT_SCENARIO = "system/systemmenu";
    private const string KUGIRI = "\t";

    /// <summary>
    /// Values 2–9 (BOTTOM1–BOTTOM8) name button slots. The array index for a slot is its value
    /// minus BOTTOM1, so BOTTOM3 = 4 maps to index 2.
    /// </summary>
    enum MENU
    {
        HAIKEI,
        TITLE,
        BOTTOM1,
        BOTTOM2,
        BOTTOM3,
        BOTTOM4,
        BOTTOM5,
        BOTTOM6,
        BOTTOM7,
        BOTTOM8
    }
    /// <summary>
    /// The menu that showMenu opens. It must be a menu name in the resource's menu section.
    /// </summary>
    private const string STARTMENU = "top";
    /// <summary>
    /// Also the number of target fields that every menu line must carry.
    /// </summary>
    private const int MAXBOTTON = 8;

    private const int STARTLAYER = 100;						// システムメニューのレイヤー番号
    private const int STARTMSGW = 10;							// システムメニューのメッセージウィンドウ開始番号

    private const int MENUCOLPAL = 0;   // CGフォントの色パレット
    private const int MENUDECO = 0;     // CGフォントのデコレーション

    private const string CURMOJI = "♥";

    /// <summary>
    /// True while the menu is shown. It guards showMenu and hideMenu and gates all input in Update.
    /// </summary>
    private static bool truemenu;

    /// <summary>
    /// Maps a label id to a label key, which is localized through ScriptLocalize only when the
    /// button is drawn.
    /// </summary>
    private static System.Collections.Hashtable sinabot;	// 全MENUで使用される下部メニュー
    /// <summary>
    /// Maps a menu name to its eight target ids joined by tabs. A field of one character or less is
    /// an empty slot.
    /// </summary>
    private static System.Collections.Hashtable sinamenu;	// 各MENUで使用する下部メニューのID

    private static bool[] btnOn;							// それぞれのボタンの表示
    /// <summary>
    /// Holds an enum value from BOTTOM1 to BOTTOM8, not an array index, or -1 when nothing is
    /// selected.
    /// </summary>
    private static int btncur;								// カーソルの位置
    private static int[] btnx1;								// ボタンの左上X
    private static int[] btny1;								// ボタンの左上Y
    private static int[] btnx2;								// ボタンの右下X
    private static int[] btny2;								// ボタンの右下Y


    private static string menumode = "";						// 現在のメニュー番号
    /// <summary>
    /// Seconds left before input is read again. It is set to 1 on open and close and to 0.2 after
    /// each key action.
    /// </summary>
    private static float gTimer = 0.33f;

    // スクリプトスタート時に１度だけ実行
    public static void Start() {
        // Must run before showMenu or Update, because both index these arrays.
        btnOn = new bool[MAXBOTTON];
        btnx1 = new int[MAXBOTTON];
        btny1 = new int[MAXBOTTON];
        btnx2 = new int[MAXBOTTON];
        btny2 = new int[MAXBOTTON];

        readScenario(DEFAULT_SCENARIO);
    }

    // フレーム毎に実行
    public static void Update() {
        if (truemenu) {
            // Nothing is processed until gTimer drops below zero. Only key actions reset it, so
            // mouse hover is checked every frame once it has expired.
            gTimer -= Time.deltaTime;
            if (gTimer < 0) {
                // Input is checked in priority order: switch closes the menu, then down, up and
                // enter, and otherwise mouse hover.
                if (ScriptController.menu_switch) {
                    hideMenu();
                }
                else if (ScriptController.menu_down) {
                    // Moving past BOTTOM8 (9) wraps to BOTTOM1 (2), and hidden slots are then
                    // skipped. At least one slot must be on for this search to stop.
                    btncur++;
                    if ((int)MENU.BOTTOM8 < btncur) {
                        btncur = (int)MENU.BOTTOM1;
                    }
                    while (!btnOn[btncur - (int)MENU.BOTTOM1]) {
                        btncur++;
                        if ((int)MENU.BOTTOM8 < btncur) {
                            btncur = (int)MENU.BOTTOM1;
                        }
                    }
                    showCur(btncur);
                    gTimer = 0.2f;
                }
                else if (ScriptController.menu_up) {
                    // Mirrors the down case: moving below BOTTOM1 wraps to BOTTOM8.
                    btncur--;
                    if (btncur < (int)MENU.BOTTOM1) {
                        btncur = (int)MENU.BOTTOM8;
                    }
                    while (!btnOn[btncur - (int)MENU.BOTTOM1]) {
                        btncur--;
                        if (btncur < (int)MENU.BOTTOM1) {
                            btncur = (int)MENU.BOTTOM8;
                        }
                    }
                    showCur(btncur);
                    gTimer = 0.2f;
                }
                else if (ScriptController.menu_enter) {
                    // Takes the current menu's target field for the cursor slot. For example, with
                    // the cursor on BOTTOM3 it picks field 2, which setMenuMode then treats as a
                    // menu name or an action.
                    string jumpmenu = (string)sinamenu[menumode];
                    string[] botn = jumpmenu.Split(KUGIRI[0]);
                    string jumpmode = botn[btncur - (int)MENU.BOTTOM1];
                    setMenuMode(jumpmode);
                    gTimer = 0.2f;
                }
                else {
                    // Maps the cursor into 1280x720 pixels and flips Y so it counts from the top,
                    // matching the button rectangles.
                    int xx = (int)ScriptController.getPixCurX(1280);
                    int yy = 720 - (int)ScriptController.getPixCurY(720);

                    // ボタン操作処理
                    for (int i = 0; i < MAXBOTTON; i++) {
                        if (btnOn[i]) {
                            // The bounds are strict, so a point exactly on an edge does not count.
                            // Hover only moves the cursor; selecting still needs enter.
                            if (btnx1[i] < xx && xx < btnx2[i] && btny1[i] < yy && yy < btny2[i]) {
                                if (btncur != (int)MENU.BOTTOM1 + i) {
                                    // カーソルをここに移動させる
                                    btncur = (int)MENU.BOTTOM1 + i;
                                    showCur(btncur);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //////////////////////////////「システムメニュー処理」//////////////////////////////

    //
    // システムメニューの動作
    //

    // メニューを表示しているかどうか
    public static bool gettruemenu() {
        return truemenu;
    }

    // システムメニューを表示
    public static void showMenu() {
        // A second call while the menu is open is ignored.
        if (truemenu)
            return;

        // マウスカーソルが通常に戻っていない場合は待機しよう
        ScriptController.waitFreeSysMenu();

        // 装飾の表示
        truemenu = true;
        // Draws the backdrop on layer 100, covering the full 1280x720 area, before the buttons are
        // built.
        ScriptCGLayer.showRectLayer(STARTLAYER, 0, 0, 1280, 720);
        setMenuMode(STARTMENU);

        // Locks input for one second so the key that opened the menu is not read as a menu action.
        gTimer = 1;
    }

    // システムメニューを非表示
    public static void hideMenu() {
        if (truemenu) {
            // マウスカーソルが通常に戻っていない場合は待機しよう
            ScriptController.waitFreeSysMenu();

            ScriptCGLayer.hideCGLayer(STARTLAYER);
            // The empty mode hides all eight buttons and matches no other branch in setMenuMode,
            // so nothing else happens.
            setMenuMode("");
            hideCur();
            truemenu = false;
            gTimer = 1;

            // ゲームのみのモードへ変更	
            ScriptHisyo.switchGameMode(ScriptHisyo.GAMEMODE_LEVEL1, "");
        }
    }

    // ボタンを表示
    private static void showBot(int menu, string moji) {
        // Buttons are stacked 70 units apart from y=100 at x=500. Slot i uses message window
        // STARTMSGW+i (10–17), all on layer 103. For example, BOTTOM3 gets yy=240 and window 12.
        float xx = 500;
        float yy = 100F;
        float ystep = 70F;
        int gyou = 0;
        int layer = 0;
        if (menu == (int)MENU.BOTTOM1) {
            gyou = STARTMSGW;
            layer = 103;
            btnOn[MENU.BOTTOM1 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM2) {
            yy += ystep * 1;
            gyou = STARTMSGW + 1;
            layer = 103;
            btnOn[MENU.BOTTOM2 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM3) {
            yy += ystep * 2;
            gyou = STARTMSGW + 2;
            layer = 103;
            btnOn[MENU.BOTTOM3 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM4) {
            yy += ystep * 3;
            gyou = STARTMSGW + 3;
            layer = 103;
            btnOn[MENU.BOTTOM4 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM5) {
            yy += ystep * 4;
            gyou = STARTMSGW + 4;
            layer = 103;
            btnOn[MENU.BOTTOM5 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM6) {
            yy += ystep * 5;
            gyou = STARTMSGW + 5;
            layer = 103;
            btnOn[MENU.BOTTOM6 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM7) {
            yy += ystep * 6;
            gyou = STARTMSGW + 6;
            layer = 103;
            btnOn[MENU.BOTTOM7 - MENU.BOTTOM1] = true;

        } else if (menu == (int)MENU.BOTTOM8) {
            yy += ystep * 7;
            gyou = STARTMSGW + 7;
            layer = 103;
            btnOn[MENU.BOTTOM8 - MENU.BOTTOM1] = true;

        }

        // The color palette and decoration ids are shared, and every call sets them again.
        ScriptMsgWindow.setRectMesW(gyou, xx, yy, 500, 32);
        ScriptMsgWindow.setCGLayerMesW(gyou, layer);
        ScriptMsgWindow.setColPal(MENUCOLPAL, 0.8F, 0.8F, 0.8F, 1.0F);
        ScriptMsgWindow.setDecoPal(MENUDECO, 0);
        ScriptMsgWindow.setDecoSize(MENUDECO, 20, 20);
        ScriptMsgWindow.setDecoShadow(MENUDECO, true);

        ScriptMsgWindow.clearMesW(gyou);
        ScriptMsgWindow.addMesW(gyou, moji, MENUDECO, "");

        // The hit box runs from x=16 to xx+500=1000 and from yy+8 to yy+48. For BOTTOM3 that is y
        // 248 to 288.
        btnx1[menu - (int)MENU.BOTTOM1] = 16;
        btny1[menu - (int)MENU.BOTTOM1] = (int)yy + 8;
        btnx2[menu - (int)MENU.BOTTOM1] = (int)xx + 500;
        btny2[menu - (int)MENU.BOTTOM1] = (int)yy + 32 + 16;
    }

    // ボタンを非表示
    private static void hideBot(int menu) {
        // A value that matches no slot leaves MW at 0, so message window 0 is cleared.
        int MW = 0;

        if (menu == (int)MENU.BOTTOM1) { MW = STARTMSGW; btnOn[MENU.BOTTOM1 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM2) { MW = STARTMSGW + 1; btnOn[MENU.BOTTOM2 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM3) { MW = STARTMSGW + 2; btnOn[MENU.BOTTOM3 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM4) { MW = STARTMSGW + 3; btnOn[MENU.BOTTOM4 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM5) { MW = STARTMSGW + 4; btnOn[MENU.BOTTOM5 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM6) { MW = STARTMSGW + 5; btnOn[MENU.BOTTOM6 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM7) { MW = STARTMSGW + 6; btnOn[MENU.BOTTOM7 - MENU.BOTTOM1] = false; }
        else if (menu == (int)MENU.BOTTOM8) { MW = STARTMSGW + 7; btnOn[MENU.BOTTOM8 - MENU.BOTTOM1] = false; }

        ScriptMsgWindow.clearMesW(MW);
    }

    // ボタンメニューに対するカーソルを移動
    private static void showCur(int menu) {
        // The cursor sits 40 units left of the buttons (x=460) on the same row, in window 18 just
        // after the eight button windows. A value outside BOTTOM1–BOTTOM8 puts it on the first
        // row.
        float xx = 460;
        float yy = 100F;
        float ystep = 70F;
        int layer = 0;
        if (menu == (int)MENU.BOTTOM1) {
        } else if (menu == (int)MENU.BOTTOM2) {
            yy += ystep * 1;
        } else if (menu == (int)MENU.BOTTOM3) {
            yy += ystep * 2;
        } else if (menu == (int)MENU.BOTTOM4) {
            yy += ystep * 3;
        } else if (menu == (int)MENU.BOTTOM5) {
            yy += ystep * 4;
        } else if (menu == (int)MENU.BOTTOM6) {
            yy += ystep * 5;
        } else if (menu == (int)MENU.BOTTOM7) {
            yy += ystep * 6;
        } else if (menu == (int)MENU.BOTTOM8) {
            yy += ystep * 7;
        }

        int gyou = STARTMSGW + 7 + 1;
        layer = 103;

        ScriptMsgWindow.setRectMesW(gyou, xx, yy, 500, 32);
        ScriptMsgWindow.setCGLayerMesW(gyou, layer);
        ScriptMsgWindow.setColPal(MENUCOLPAL, 0.8F, 0.8F, 0.8F, 1.0F);
        ScriptMsgWindow.setDecoPal(MENUDECO, 0);
        ScriptMsgWindow.setDecoSize(MENUDECO, 20, 20);
        ScriptMsgWindow.setDecoShadow(MENUDECO, true);

        ScriptMsgWindow.clearMesW(gyou);
        ScriptMsgWindow.addMesW(gyou, CURMOJI, MENUDECO, "");
    }

    // ボタンメニューに対するカーソルを削除
    private static void hideCur() {
        int gyou = STARTMSGW + 7 + 1;
        ScriptMsgWindow.clearMesW(gyou);

        // -1 means no selection, and setMenuMode relies on it to find the first filled slot.
        btncur = -1;
    }

    // システムメッセージウィンドウの設置
    private static void setMenuMode(string mode) {
        string[] botn;
        string moji;

        // 下部メニューをすべて消去
        for (int i = 0; i < MAXBOTTON; i++) {
            // Clears all eight slots before drawing, so a menu with fewer entries leaves no stale
            // buttons behind.
            hideBot((int)MENU.BOTTOM1 + i);
            btncur = -1;
        }
        // A mode is resolved in order: first as a menu name from the resource, then as a fixed
        // action keyword. Any other non-empty string redraws the current menu, and "" only clears.
        if (sinamenu[mode] != null) {	// 下部メニューが表示してあった
            menumode = mode;
            string jumpmenu = (string)sinamenu[mode];
            botn = jumpmenu.Split(KUGIRI[0]);
            for (int i = 0; i < MAXBOTTON; i++) {
                // The cursor goes to the first slot that has a target id, even if that id has no
                // label in sinabot and so draws no button.
                if (1 < botn[i].Length) {
                    moji = (string)sinabot[botn[i]];
                    if (moji != null) {
                        moji = ScriptLocalize.getWord(moji);
                        showBot((int)MENU.BOTTOM1 + i, moji);
                    }
                    if (btncur == -1) {
                        btncur = (int)MENU.BOTTOM1 + i;
                    }
                }
            }
            // If no slot is filled, btncur stays -1 and the cursor is drawn at the first row's
            // position.
            showCur(btncur);
        }
        else if (mode == "exitmenu") {
            hideMenu();
        }

        else if (mode == "save1") {
            // Save entries 1–5 map to slot indices 0–4. Saving leaves menumode unchanged, so the
            // current menu is drawn again.
            ScriptHisyo.saveGameData(0);
            setMenuMode(menumode);
        } else if (mode == "save2") {
            ScriptHisyo.saveGameData(1);
            setMenuMode(menumode);
        } else if (mode == "save3") {
            ScriptHisyo.saveGameData(2);
            setMenuMode(menumode);
        } else if (mode == "save4") {
            ScriptHisyo.saveGameData(3);
            setMenuMode(menumode);
        } else if (mode == "save5") {
            ScriptHisyo.saveGameData(4);
            setMenuMode(menumode);
        }

        else if (mode == "load1") {
            // Loading closes the menu right afterwards.
            ScriptHisyo.loadGameData(0);
            hideMenu();
        } else if (mode == "load2") {
            ScriptHisyo.loadGameData(1);
            hideMenu();
        } else if (mode == "load3") {
            ScriptHisyo.loadGameData(2);
            hideMenu();
        } else if (mode == "load4") {
            ScriptHisyo.loadGameData(3);
            hideMenu();
        } else if (mode == "load5") {
            ScriptHisyo.loadGameData(4);
            hideMenu();
        }

        else if (mode == "initdata") {
            ScriptHisyo.initGameData();
            hideMenu();
        } else if (mode == "english") {
            // A language change redraws the current menu, so ScriptLocalize.getWord returns labels
            // in the new language.
            ScriptLocalize.setLang("ENGLISH");
            setMenuMode(menumode);
        } else if (mode == "japanese") {
            ScriptLocalize.setLang("JAPANESE");
            setMenuMode(menumode);
        } else if (mode == "chinese") {
            ScriptLocalize.setLang("CHINESE");
            setMenuMode(menumode);
        } else if (mode == "korean") {
            ScriptLocalize.setLang("KOREAN");
            setMenuMode(menumode);
        } else if (mode == "french") {
            ScriptLocalize.setLang("FRENCH");
            setMenuMode(menumode);
        } else if (mode == "german") {
            ScriptLocalize.setLang("GERMAN");
            setMenuMode(menumode);
        } else if (mode == "spanish") {
            ScriptLocalize.setLang("SPANISH");
            setMenuMode(menumode);
        } else if (mode == "italian") {
            ScriptLocalize.setLang("ITALIAN");
            setMenuMode(menumode);
        } else if (mode == "dutch") {
            ScriptLocalize.setLang("DUTCH");
            setMenuMode(menumode);
        } else if (mode == "swedish") {
            ScriptLocalize.setLang("SWEDISH");
            setMenuMode(menumode);
        } else if (mode == "portuguese") {
            ScriptLocalize.setLang("PORTUGUESE");
            setMenuMode(menumode);
        } else if (mode == "polish") {
            ScriptLocalize.setLang("POLISH");
            setMenuMode(menumode);
        } else if (mode == "russian") {
            ScriptLocalize.setLang("RUSSIAN");
            setMenuMode(menumode);
        } else if (mode != "") {
            setMenuMode(menumode);
        }
    }

    
    //
    // 以下　頻繁に使わない関数
    //

    //////////////////////////////
    //シナリオ読み込み処理//
    //////////////////////////////
    public static void readScenario(string file) {
     
        TextAsset srcdata = null;
     
        //resources.loadをつかってリソースをロードする。 
        try {
            // The path is relative to a Resources folder and has no file extension.
            srcdata = Resources.Load(file, typeof(TextAsset)) as TextAsset;
        } catch {
            Debug.Log("Resources/"+file+"ファイルが読み込めませんでした。" +
                      "SystemMenu設定を見直して下さい。");
        }
        
        //改行ごとに文字列配列へ保存する
        string[] lines   = srcdata.text.Split('\n');

        string texts;
        string[] cuts;
        string marker = "";

        sinabot = new System.Collections.Hashtable();
        sinamenu = new System.Collections.Hashtable();
        //必要な行まで読み飛ばす
        foreach(var line in lines) {
            texts = line;
            // コメントされていたら次の行へ
            if (texts.IndexOf("//") == 0) {
                continue;
            }
                                        
            // 切る
            cuts = texts.Split(KUGIRI[0]);  // マーカー判定用行コンマ１つの行がマーカー
            // Lines with fewer than two tab-separated fields, including blank lines, are skipped.
            if (cuts.Length < 2) {
                continue;
            }
            
            // A "marker<TAB>name" line switches the section that the following lines belong to,
            // such as "bottom" or "menu".
            if (cuts[0] == "marker") {   // マーカーを変更する
                marker = cuts[1];
            } else if (marker == "bottom") {
                // In bottom rows the first field is ignored, the second is the label id and the
                // third the label key. Hashtable.Add throws on a duplicate id.
                sinabot.Add(cuts[1], cuts[2]);
            } else if (marker == "menu") {
                // In menu rows the second field is the menu name, followed by exactly eight target
                // fields (empty for unused slots). They are joined again with tabs so they can be
                // split later.
                string[] botn = new string[MAXBOTTON];
                for (int i = 0; i < MAXBOTTON; i++) {
                    botn[i] = cuts[2+i];
                }
                texts = string.Join(KUGIRI, botn);
                sinamenu.Add(cuts[1], texts);
            } else {
                // Lines before any marker, or under an unrecognised marker, are only logged.
                Debug.Log("unknown(menu):" + texts);
                
            }
        }
    }
}
