/*
 * Lays out queued messages as TextMesh lines inside up to 50 rectangular message windows, one
 * character per timer step. Each window owns a block of 60 text ids in ScriptText, split into 20
 * line slots of 3 ids: the line itself, its shadow at +1, and a third id that is only cleared.
 * addMesW claims a free slot, sets its font, colour, position and optional shadow, then queues the
 * string. Update calls nextMesW for every window about every 0.038 s; nextMesW moves one character
 * or tag onto the current line and, when the line would pass the window width, continues on the
 * next slot one line lower.
 */
using UnityEngine;

public class ScriptMsgWindow : MonoBehaviour
{
    /// <summary>
    /// Valid window ids run from 0 to 49; per-window arrays are this long.
    /// </summary>
    const int MAXMSGWINDOW = 50;
    /// <summary>
    /// Window w owns text ids 60*w to 60*w+59, and its 20 line slots start at offsets 0, 3, ...,
    /// 57.
    /// </summary>
    const int MAXTEXTID = 60;
    /// <summary>
    /// Number of decoration sets, indexed by decoid in addMesW and the setDeco methods.
    /// </summary>
    const int MAXDECO = 50;
	
	//GetMaxObject=50(msgw)xMAXTEXTID(60)xSHADOW(2)=6000;
	//50x20x2=2000
	public const  int NEEDOBJ = 3000;
	
    /// <summary>
    /// Window rectangles as given to setRectMesW; addMesW and nextMesW convert them to layer or
    /// screen-vector units when they use them.
    /// </summary>
    static float[] gmsgwX ;
    static float[] gmsgwY ;
    static float[] gmsgwW ;
    static float[] gmsgwH ;
    /// <summary>
    /// Indexed by text id; a slot's first id holds its own value while the slot is claimed and -1
    /// while it is free.
    /// </summary>
    static int[] gmsgwTextId;
    /// <summary>
    /// Stays -1 until setCGLayerMesW; addMesW takes the layer path only for values above 0.
    /// </summary>
    static int[] gmsgwLayer;
    /// <summary>
    /// Colour per font number, applied to a new line by addMesW through its decoration's palette
    /// entry.
    /// </summary>
    static Color[] gcolpal    ;

    /// <summary>
    /// Per-decoration font number, scale and shadow flag, read whenever a line is started.
    /// </summary>
    static int[] decoPal   ;
    static float[] decoSizeW ;
    static float[] decoSizeH ;
    static bool[] decoShadow ;
	
    /// <summary>
    /// gaddText is the per-window queue of characters still to draw, gaddTextid the text id of the
    /// line being filled (-1 for none), gaddDecoid the decoration of that line.
    /// </summary>
    static string[] gaddText    ;
    static int[] gaddTextid;
    static int[] gaddDecoid;

    //htmlみたいにタグ文字列
    static string[] TAGKUGIRI = { "<", ">" };

    //メッセージループ
    static float gTimer = 0.038f;
	
	
	
	//--------------------------------------------
	//2013-11-6 保留
	//--------------------------------------------
	
	// HTML5タグを使ったメッセージ
    public static void addHtml5MesW(int msgwid, string moji)
    {
        //末尾に<>をつけておく.
        moji = moji + "<>";
        //タグと分離
        string[] p_text = moji.Split(TAGKUGIRI, System.StringSplitOptions.RemoveEmptyEntries);
        // The appended "<>" and RemoveEmptyEntries turn "a<br>b" into the pieces "a", "br", "b";
        // the pieces are only logged.
        for (int i = 0; i < p_text.Length; i++)
        {
            Debug.Log("i=" + i + "/" + p_text[i]);
        }
    }

    //--------------------------------------------
    //2013-9-16
    //--------------------------------------------

	//MESWの発呼位置(左上)
    public static void setRectMesW(int msgwid, float x, float y, float w, float h)
    {
        // Accepts ids 0 to 49 only; other windows keep their old rectangles.
        if (msgwid < 0 || (MAXMSGWINDOW-1) < msgwid)
        {
            Debug.Log("meswid error:" + msgwid);
            return;
        }

        // Values are stored unconverted; the layer path later treats y as measured from the bottom
        // of a 720-high screen, the pixel path uses it directly.
        gmsgwX[msgwid] = x;
        gmsgwY[msgwid] = y;
        gmsgwW[msgwid] = w;
        gmsgwH[msgwid] = h;
    }
	
	//指定したウィンドウを消去します
    public static void clearMesW(int msgwid)
    {
        // Visits all 20 slots; for window 2, slot 4 is id 120 + 12 = 132 with shadow 133 and third
        // id 134.
        for (int i = 0; i < 20; i++)
        {
            if (gmsgwTextId[MAXTEXTID * msgwid + (i * 3)] != -1)
            {
                int w_textid = MAXTEXTID * msgwid + (i * 3);
                ScriptText.setStr(w_textid, "");
                ScriptText.setStr(w_textid + 1, "");
				ScriptText.setStr(w_textid + 2, "");
                // Marking the slot free lets addMesW claim it again.
                gmsgwTextId[w_textid] = -1;
            }
        }
        // Emptying the queue makes nextMesW return at once, and gaddTextid -1 makes the next
        // addMesW start again at the window top.
        gaddTextid[msgwid] = -1;
        gaddText[msgwid] = string.Empty;
    }

    //MesWの文字パレットに色を設定
	//FONT: default: (0:白文字)  (1:赤文字) (2:緑文字) (3:青文字) (4:黄文字)
    public static void setColPal(int palid, float r, float g, float b, float a)
    {
        // palid must lie in 0 to getMaxFont()-1, since it indexes gcolpal and ScriptText's font
        // tables.
        if (palid < 0 || ScriptText.getMaxFont() <= palid)
        {
            Debug.Log("palid error:" + palid);
            return;
        }

        gcolpal[palid] = new Color(r, g, b, a);
    }

    //色設定(透過値以外)
    public static void setColPal(int palid, float r, float g, float b)
    {
        // Alpha defaults to fully opaque.
        setColPal(palid, r, g, b, 1.0f);
    }

	//MessageWindowで使用する文字パレットを指定します。
	//ScriptText.Font パレットにないFONTが指定された場合でも表示はされますがデフォルトフォントになってしまいます。(0:白文字)  (1:赤文字) (2:緑文字) (3:青文字) (4:黄文字)
    public static void setDecoPal(int decoid, int palid)
    {
        // Only palid is range-checked; decoid indexes the 50-element decoration arrays.
        if (palid < 0 || ScriptText.getMaxFont() <= palid)
        {
            Debug.Log("palid error:" + palid);
            return;
        }

        decoPal[decoid] = palid;
    }

    /// <summary>
    /// The width is passed through getCamLayerW as the line scale in the layer path of addMesW.
    /// </summary>
    public static void setDecoSize(int decoid, float w, float h)
    {
        decoSizeW[decoid] = w;
        decoSizeH[decoid] = h;
    }

    /// <summary>
    /// When set, addMesW and nextMesW build a shadow copy at the line's id + 1.
    /// </summary>
    public static void setDecoShadow(int decoid, bool shadow)
    {
        decoShadow[decoid] = shadow;
    }
	
	//表示メッセージ
    public static void addMesW(int msgwid, string moji, int decoid, string rubi/*OPT="@NONE"*/)
    {
		//textidは一つずつ取得
		//telop/talk 2つ取得
		//影2つ取得
        int i, n;
        // The shadow always takes the id right after the claimed line id.
        int shadowid = 0;
        float x, y, z;
        float sizew;
        // Id of the line last started by addMesW or nextMesW, or -1 after Start or clearMesW; the
        // layer path places the new line below it.
        int next_textid = gaddTextid[msgwid];

        n = -1;
        // The first free slot wins; if window 2 has slots 0 and 1 in use, n becomes 120 + 6 = 126
        // and shadowid 127.
        for (i = 0; i < 20; i++)
        {
            if (gmsgwTextId[MAXTEXTID * msgwid + i * 3] == -1)
            {
                n = MAXTEXTID * msgwid + i * 3; //celltextid;
                shadowid = n + 1;

                gmsgwTextId[MAXTEXTID * msgwid + i * 3] = n;

                break;
            }
        }
		

        // All 20 slots are claimed; the message is not queued.
        if (n == -1)
        {
            Debug.Log("MAXTEXTID are insufficient.");
            return;
        }

        // The decoration's palette number picks both the font resource and the colour from
        // gcolpal.
        int pal = decoPal[decoid];
        ScriptText.setFontNum(n, pal);
        ScriptText.setCol(n, gcolpal[pal]);

        // Layer path: position and scale go through ScriptCGLayer with the window's layer.
        if (0 < gmsgwLayer[msgwid]) //rubyロジックのための切替
        {
            int l_mesLayer = gmsgwLayer[msgwid];
            //サイズ調整
            sizew = ScriptCGLayer.getCamLayerW(l_mesLayer, decoSizeW[decoid]);
            // Uses the decoration width for both axes, so decoSizeH has no effect here.
            ScriptText.setScale(n, sizew, sizew);

            x = ScriptCGLayer.getCamLayerX(l_mesLayer, gmsgwX[msgwid]);

            // The first line after a clear starts at the window top; later ones stack under the
            // previous line.
            if (next_textid < 0)
            {
                // Flips the stored y against a 720-high screen, so y = 100 is passed as 620.
                y = ScriptCGLayer.getCamLayerY(l_mesLayer, (720.0f - gmsgwY[msgwid]) );
            }
            else
            {
                // Line pitch is 1.5 line heights: a previous line at y 2.0 with height 0.4 puts
                // this one at 2.0 - 0.6 = 1.4.
                float w_height = ScriptText.getH(next_textid) * 1.5f;
                float next_y = ScriptText.getY(next_textid);
				
                y = next_y - w_height;
            }
			
            z = ScriptCGLayer.getCamLayerZ(l_mesLayer);
			
            ScriptText.setXYZ(n, x, y, z);
        }
        else
        {
            // Pixel path: the line starts at the window's top-left each time, with no stacking
            // under the previous line.
            x = ScriptUtility.getPixToVecX((int)gmsgwX[msgwid]);
            y = ScriptUtility.getPixToVecY((int)gmsgwY[msgwid]);
            ScriptText.setXY(n, x, y);
        }

        if (decoShadow[decoid])
        {
            // The shadow is reset to the camera parent, given the line's font, position, scale and
            // text, then made a child of the line so it follows it.
            ScriptText.parentDefault(shadowid);
            ScriptText.copyAtoB(n, shadowid);
            ScriptText.setFontShadowNum(shadowid, pal);
            ScriptText.setCol(shadowid, 0.0f, 0.0f, 0.0f, 1.0f);

            ScriptText.parentA_childB(n, shadowid);
            // The shadow is pushed 2.5 further along local z and offset by 0.1, -0.1 in the line's
            // own space.
            z = ScriptText.getZ(shadowid) + 2.5f;
            ScriptText.setXYZ(shadowid, 0.1f, -0.1f, z);
            // Through ScriptText.setScale's division by 4 this gives a local scale of about 1.0025
            // relative to the parent line.
            ScriptText.setScale(shadowid, 4.01f, 4.01f);
        }

		//表示メッセージを設定
        gaddText[msgwid] = moji;
        gaddTextid[msgwid] = n;
        gaddDecoid[msgwid] = decoid;

    }

    //addMesWで今まで追加した総文字数を取得
    public static int getAddTextLenMesW(int msgwid)
    {
        // Counts what is still queued, tags included, not what has been drawn.
        return gaddText[msgwid].Length;
    }


    //addMesWで追加された文字列を描画する
    public static void drawAllMesW(int msgwid)
    {
        // Drains the whole queue in one call instead of waiting for Update's timer.
        while (0 < getAddTextLenMesW(msgwid))
        {
            nextMesW(msgwid);
        }
    }

    //addMesW()で追加されたend1byteをgaddText[]から抜いて
    //メッセージをTextMesh[描画]に設定
    //ウィンドウ幅を越えたら次のテキストへ改行
    //<br>タグで改行
    //2013-9-9
    public static void nextMesW(int msgwid)
    {
        string end1byte;
        int n;

        // Tag name of this step; stays empty for a plain character.
        string tagname = string.Empty;

        //intrtagを<>で囲んで解析
        if (gaddText[msgwid].Length < 1)
        {
            //何も残っていない文字なので終了
            return;
        }
		
		//一文字取得
        end1byte = gaddText[msgwid].Substring(0, 1);
        // A "<" starts a tag; tags add no character, so end1byte becomes empty.
        if(end1byte == "<")
        {
		    end1byte = string.Empty;
            n = gaddText[msgwid].IndexOf(">");
            // Without a ">" only the "<" is dropped and the rest is kept for later steps.
            if(n == -1)
            {
                Debug.Log("閉じタグがありません");
                gaddText[msgwid] = gaddText[msgwid].Substring(1);
                return;
            }

			//tagを取得
            tagname = gaddText[msgwid].Substring(1, n - 1);
			
            gaddText[msgwid] = gaddText[msgwid].Substring(n + 1, gaddText[msgwid].Length - n - 1);
			
			// A br adds nothing, skips the width test below and goes straight to starting a new
			// line.
			if(tagname == "br")
			{
				//処理はなし
			}
			else if(tagname == "rubi")
            {
                // Only looks for <rt> and </rt> and logs when they are missing; the step then goes
                // on with nothing added.
                int n1 = gaddText[msgwid].IndexOf("<rt>");
				if(n1 == -1)
                {
                    Debug.Log("<rubi>に<rt>タグがありません");
                }
				
                int n2 = gaddText[msgwid].IndexOf("</rt>");
                if(n2 == -1)
                {
                    Debug.Log("<rubi>に閉じ</rt>タグがありません");
                }
				
                if(n == -1)
                {
                    Debug.Log("<rubi>に閉じタグがありません");
                }
            }
			else
			{
				//登録外のタグ
				return;
			}
		}
		else
		{
            // Plain character: drop it from the front of the queue; it is kept in end1byte.
            gaddText[msgwid] = gaddText[msgwid].Substring(1, gaddText[msgwid].Length - 1);	
		}

        // The current line and its shadow get the character; the shadow is only touched when its
        // decoration has one.
        int msgid = gaddTextid[msgwid];
        int shadowid = msgid + 1;
        int decoid = gaddDecoid[msgwid];

        // Kept so the line can be rolled back if the new character makes it too wide.
        string reserveMsgBuffer = ScriptText.getStr(msgid);
        ScriptText.addStr(msgid, end1byte);
        if (decoShadow[decoid])
        {
            ScriptText.addStr(shadowid, end1byte);
        }

		
        //１行にxまで入れることを制約
        float mesX;
        float mesW;
        float msgX;
        float msgW;
        float nextMesW; //１文字分の計算

        int layer = gmsgwLayer[msgwid];
        // Only characters and rubi steps are measured; a br always breaks the line.
        if(tagname != "br")
        {
			
			//--------------
			//１行に入る量を計算、意図的に改行した場合は計算なし
			//--------------


	        //--今追い込もうとしている文字の長さを計算
            mesX = ScriptText.getX(msgid); //今追加した文字のＸ位置取得
            mesW = ScriptText.getW(msgid); //今追加した文字Width取得
			
			//--ウィンドウの横幅を計算	
            msgX = ScriptCGLayer.getCamLayerX(layer, gmsgwX[msgwid]);//DKWINDOW計算
            msgW = ScriptCGLayer.getCamLayerW(layer, gmsgwW[msgwid] );//DKWINDOW計算
            // Without a layer the window edges come from pixel conversions of x and x + w, so x
            // 100 and w 400 give getPixToVecX(500) - getPixToVecX(100).
            if (layer <= 0) //レイヤーなしは画面座標
            {
                msgX = ScriptUtility.getPixToVecX((int)gmsgwX[msgwid]);
                msgW = ScriptUtility.getPixToVecX((int)(gmsgwX[msgwid] + gmsgwW[msgwid])) - msgX;
            }
			
			//--追い込んだ文字の長さを計算
            nextMesW = mesX - msgX + mesW; //メッセージの長さ=表示文字Ｘ座標ー先頭文字Ｘ座標＋１文字

            if(nextMesW < msgW)//DKWINDOW
            {
                //ウィンドウ内に収まったので改行なし
                return;
            }
            else
            {
				//最大長に達してしまったのでメッセージはロールバック
                ScriptText.setStr(msgid, reserveMsgBuffer);
				
                if(decoShadow[decoid])
                {
                    ScriptText.setStr(shadowid, reserveMsgBuffer);
                }
            }
        }
		
		//--
		//改行準備
		//--
        int reserveMsgid = msgid + 3;
        int reserveShadowid = reserveMsgid + 1;

        //重複チェック
        if (MAXTEXTID * (msgwid + 1) <= reserveMsgid || gmsgwTextId[reserveMsgid] != -1)
        {
            Debug.Log("next_textid error");
            return;
        }
		
		//--
		//改行準備のためコピー
		//--
		
        ScriptText.copyAtoB(msgid, reserveMsgid);
        gmsgwTextId[reserveMsgid] = reserveMsgid;
		
        float z;
        // The new line's shadow is built as in addMesW, then emptied.
        if (decoShadow[decoid])
        {
            ScriptText.parentDefault(reserveShadowid);
            ScriptText.copyAtoB(reserveMsgid, reserveShadowid);

            ScriptText.setFontShadowNum(reserveShadowid, decoPal[decoid]);

            ScriptText.parentA_childB(reserveMsgid, reserveShadowid);
            z = ScriptText.getZ(reserveShadowid) + 2.5f;
            ScriptText.setXYZ(reserveShadowid, 0.1f, -0.1f, z);
            ScriptText.setScale(reserveShadowid, 4.01f, 4.01f);
            ScriptText.setStr(reserveShadowid, string.Empty);
        }


        //--
        //改行
        //--
	
        int l_msgLayer = gmsgwLayer[msgwid];

        // The new line starts at the window's left edge, converted the same way as in the width
        // test.
        mesX = ScriptCGLayer.getCamLayerX(l_msgLayer, gmsgwX[msgwid]);
        if (l_msgLayer <= 0)
        {
            mesX = ScriptUtility.getPixToVecX((int)gmsgwX[msgwid]);
        }
        // Same 1.5-height pitch as addMesW: the new y is the current line's y minus 1.5 times its
        // height.
        mesW = ScriptText.getH(msgid) * 1.5f;
        msgX = ScriptText.getY(msgid);
        msgW = msgX - mesW;     //改行するのでhを引く
		
        // The new line is moved and emptied, since copyAtoB gave it the old line's text.
        ScriptText.setXY(reserveMsgid, mesX, msgW);
        ScriptText.setStr(reserveMsgid, string.Empty);


        //--
        //入らなかった文字を戻して次のテキストに設定

        gaddText[msgwid] = end1byte + gaddText[msgwid];
        // Later steps now write into the new line.
        gaddTextid[msgwid] = reserveMsgid;
    }

	
	//--------------------------------------------
	//----
    public static void setCGLayerMesW(int msgwid, int layer)
    {
        // Values above 0 select the layer path in addMesW; nextMesW uses pixel conversion for 0
        // and below.
        gmsgwLayer[msgwid] = layer;
    }
	
    public static void offCGLayerMesW(int msgwid)
    {
        // Hides the line and shadow ids of all 20 slots; the third id of each slot is left as is,
        // and ScriptObject changes only objects that are currently ON.
        for (int i = 0; i < 20; i++)
        {
            ScriptText.offActiveObj(MAXTEXTID * msgwid + i * 3  );
            ScriptText.offActiveObj(MAXTEXTID * msgwid + i * 3+1);//shadowid
        }
    }

    public static void onCGLayerMesW(int msgwid)
    {
        // Shows the same ids again; only objects left INACTIVE by offCGLayerMesW change.
        for (int i = 0; i < 20; i++)
        {
            ScriptText.onActiveObj(MAXTEXTID * msgwid + i * 3  );
            ScriptText.onActiveObj(MAXTEXTID * msgwid + i * 3+1);//shadowid
        }
    }
	//----
	//--------------------------------------------

    //初期化処理
    void Start()
    {
		// The window blocks need NEEDOBJ (3000) text ids from ScriptText; a smaller pool only logs
		// here.
		if(ScriptText.getMaxObj() < NEEDOBJ)
		{
			Debug.Log("ScriptText.MAXOBJ are insufficient.");
		}
		
        gmsgwX = new float[MAXMSGWINDOW];
        gmsgwY = new float[MAXMSGWINDOW];
        gmsgwW = new float[MAXMSGWINDOW];
        gmsgwH = new float[MAXMSGWINDOW];
        // Sized NEEDOBJ, one entry per text id of the 50 windows' 60-id blocks.
        gmsgwTextId = new int[NEEDOBJ];
        gmsgwLayer = new int[MAXMSGWINDOW];
        gcolpal = new Color[ScriptText.getMaxFont()];

        decoPal = new int[MAXMSGWINDOW];
        decoSizeW = new float[MAXMSGWINDOW];
        decoSizeH = new float[MAXMSGWINDOW];
        decoShadow = new bool[MAXMSGWINDOW];
		
        gaddText = new string[MAXMSGWINDOW];
        gaddTextid = new int[MAXMSGWINDOW];
        gaddDecoid = new int[MAXMSGWINDOW];

        // Every slot starts free.
        for (int i = 0; i < NEEDOBJ; i++)
        {
            gmsgwTextId[i] = -1;
        }
		
        // Decoration scale defaults to 1 for both axes.
        for (int i = 0; i < MAXMSGWINDOW; i++)
        {
            decoSizeW[i] = 1.0f;
            decoSizeH[i] = 1.0f;
        }
		
        // Windows start with an empty queue, no current line and no layer, so addMesW uses the
        // pixel path until setCGLayerMesW is called.
        for (int i = 0; i < MAXMSGWINDOW; i++)
        {
            gaddText[i] = string.Empty;
            gaddTextid[i] = -1;
            gmsgwLayer[i] = -1;
        }
    }

    //文字表示の処理(MsgWindoの発火)
    void Update()
    {
        // Counts down real frame time between character steps.
        gTimer = gTimer - Time.deltaTime;
        if (gTimer < 0.0f)
        {
            // Each window advances one step; windows with empty queues return at once.
            for (int i = 0; i < MAXMSGWINDOW; i++)
            {
                nextMesW(i);
            }
            // The timer restarts at the full interval, so at most one step runs per frame however
            // long the frame was.
            gTimer = 0.038f;
        }
    }
}
