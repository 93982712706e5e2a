/*
 * Wraps a pool of 3000 TextMesh objects behind "virtual" text numbers 0 to 2999, each mapped
 * through gobj to a ScriptObject pool index. Awake prepares the five font resource paths; Start
 * reserves all 3000 pool objects, adds a TextMesh to each and gives it font 0. Per text number it
 * records the font path and a size value (resource size divided by 10), which dep_getWidth and
 * dep_getHeight combine with the object's local scale to measure text. Positioning, parenting and
 * activity calls are forwarded to ScriptObject after the gobj mapping.
 */
using UnityEngine;

//Materialを分けてみる
public class ScriptText : MonoBehaviour
{
    /// <summary>
    /// Number of font resources; valid font numbers are 0 to 4.
    /// </summary>
    const int MAXFONT = 5;
    /// <summary>
    /// Text numbers run from 0 to 2999.
    /// </summary>
    const int MAXOBJ = 3000;
    const bool FLAGINIT = true;
	
	/// <summary>
	/// Pool objects this class takes from ScriptObject in Start.
	/// </summary>
	public const int NEEDOBJ = 3000;


    /// <summary>
    /// Text number to ScriptObject pool index; every method taking idx goes through it before
    /// touching the GameObject.
    /// </summary>
    static int[] gobj;
    static TextMesh[] gtxtmesh;
    static MeshRenderer[] gmeshrend;
    /// <summary>
    /// Font path and size last set for each text; dep_copyAtoB reads them to give another text the
    /// same font.
    /// </summary>
    static string[] gfontfile;
    static float[] gfontsize;
    static Color DEFCOLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
    /// <summary>
    /// Font resource path and size per font number, with the shadow font path alongside.
    /// </summary>
    static string[] gresfont;
    static int[] gresfontsize;
    static string[] gresfontshadow;

    //フォントリソース設定(2013-6-29)
    static void configure()
    {
        gresfont = new string[MAXFONT];
        gresfontsize = new int[MAXFONT];
		gresfontshadow = new string[MAXFONT];
		
        gresfont[0] = "font/font1";
        // Size 80 is stored per text as 8.0, the value used by getW and getH.
        gresfontsize[0] = 80;
        gresfont[1] = "font/font2";
        gresfontsize[1] = 80;
        gresfont[2] = "font/font3";
        gresfontsize[2] = 80;
		gresfont[3] = "font/font4";
		gresfontsize[3] = 80;
		gresfont[4] = "font/font5";
		gresfontsize[4] = 80;
		
        // Every font number uses the same shadow font path.
        gresfontshadow[0] = "font/fontshadow";
        gresfontshadow[1] = "font/fontshadow";
        gresfontshadow[2] = "font/fontshadow";
		gresfontshadow[3] = "font/fontshadow";
        gresfontshadow[4] = "font/fontshadow";
    }

    //最大TEXT登録可能数
    public static int getMaxObj()
    {
        return MAXOBJ;
    }

    //ヴァーチャルの文字番号をゲームオブジェクト番号に変換
    public static int getTextObjIdx(int idx)
    {
        return gobj[idx];
    }
	
    public static int getMaxFont()
    {
        return MAXFONT;
    }
	
	//文字フォントを設定
    public static void setFontNum(int idx, int num)
    {
        //style:数字で文字のデザインを切り替える
        dep_setFont(idx, gresfont[num], gresfontsize[num] );
    }

	//文字フォントに影を付与
    public static void setFontShadowNum(int idx, int num)
    {
        //style:数字で文字のデザインを切り替える
        dep_setFont(idx, gresfontshadow[num], gresfontsize[num] );
	}
	
	
    //文字の設定
    public static void setStr(int idx, string moji)
    {
        dep_setText(idx, moji);
    }

    //文字取得
    public static string getStr(int idx)
    {
        return dep_getText(idx);
    }

    //文字追加
    public static void addStr(int idx, string moji)
    {
        // A negative index is only logged.
        if (idx < 0)
        {
            Debug.Log("addStr:idx値が不正です" + idx);
        }
        // Appends by reading the current text and writing it back joined with the new characters.
        string reserve = dep_getText(idx);
        dep_setText(idx, reserve + moji);
    }

    //色設定
    public static void setCol(int idx, Color col)
    {
        dep_setColor(idx, col);
    }

    //色設定
    public static void setCol(int idx, float r, float g, float b, float a)
    {
        dep_setColor(idx, r, g, b, a);
    }

    //色設定(透過値はそのまま)
    public static void setCol(int idx, float r, float g, float b)
    {
        // Reads the current alpha so only red, green and blue change.
        float a = dep_getColorA(idx); 		//もとの透過値
        dep_setColor(idx, r, g, b, a);
    }

    //色設定(0-255のRGBAを正規化して設定)
    public static void setCol255(int idx, int r, int g, int b, int a)
    {
        // Each channel is divided by 255, so 255 becomes 1.0 and 51 becomes 0.2.
        float w_r = ((float)r) / 255f;
        float w_g = ((float)g) / 255f;
        float w_b = ((float)b) / 255f;
        float w_a = ((float)a) / 255f;
        dep_setColor(idx, w_r, w_g, w_b, w_a);
    }

    //色設定(0-255のRGBを正規化して設定)
    public static void setCol255(int idx, int r, int g, int b)
    {
        float w_r = ((float)r) / 255f;
        float w_g = ((float)g) / 255f;
        float w_b = ((float)b) / 255f;
        float w_a = dep_getColorA(idx); //もとの透過値
        dep_setColor(idx, w_r, w_g, w_b, w_a);
    }

    //色設定(0xRRGGBBを正規化して設定)
    public static void setCol255(int idx, int rgb) //8*3
    {
        // 0x336699 splits into 0x33, 0x66 and 0x99, giving 0.2, 0.4 and 0.6; the existing alpha is
        // kept.
        float w_r = ((float)((rgb & 0x00FF0000) >> 16)) / 255f;
        float w_g = ((float)((rgb & 0x0000FF00) >> 8)) / 255f;
        float w_b = ((float)(rgb & 0x000000FF)) / 255f;
        float w_a = dep_getColorA(idx); //もとの透過値
        dep_setColor(idx, w_r, w_g, w_b, w_a);
    }

    //フォント変更
    public static void setFontSize(int idx, int fontsize)
    {
        dep_setFontSize(idx, fontsize);
    }

    //文字座標の横幅取得
    public static float getW(int idx)
    {
        return dep_getWidth(idx);
    }

    //文字座標の高さ取得
    public static float getH(int idx)
    {
        return dep_getHeight(idx);
    }

    //文字
    public static void copyAtoB(int idx_a, int idx_b)
    {
        dep_copyAtoB(idx_a, idx_b);
    }
    
    //親子付加関数
    public static void parentA_childB(int idx_a, int idx_b)
    {
        // Both text numbers are mapped through gobj before ScriptObject reparents them.
        ScriptObject.dep_parentA_childB(gobj[idx_a], gobj[idx_b]);
    }
    
    //親をメインカメラに戻す
    public static void parentDefault(int idx_a)
    {
        // Returns the text's object to the camera as its parent.
        ScriptObject.dep_parentDefault(gobj[idx_a]);
    }
	

	
	
	//------------------
	//汎用
	//2013-9-12
	//------------------
	
	//ゲームオブジェクトの座標を変更
    public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z)
    {
        // Coordinates are local to the object's parent; a shadow parented to a line moves in the
        // line's space.
        ScriptObject.setXYZ(gobj[idx], pos_x, pos_y, pos_z);
    }

    public static void setXY(int idx, float pos_x, float pos_y)
    {
        ScriptObject.setXY(gobj[idx], pos_x, pos_y);
    }

	
    //ゲームオブジェクトの座標を取得
    public static float getX(int idx)
    {
        return ScriptObject.getX(gobj[idx]);
    }

    public static float getY(int idx)
    {
        return ScriptObject.getY(gobj[idx]);
    }

    public static float getZ(int idx)
    {
        return ScriptObject.getZ(gobj[idx]);
    }
	
    //ゲームオブジェクトの拡大度を変更
    public static void setScale(int idx, float scale_x, float scale_y)
    {
        // Scale is divided by 4 on the way in, so setScale(idx, 4, 4) gives a local scale of 1.
        ScriptObject.setScale(gobj[idx], scale_x / 2 / 2, scale_y / 2 / 2);
    }
	
    public static float getScaleX(int idx)
    {
        // Multiplied by 4 on the way out, so a local scale of 1 reads back as 4.
        return ScriptObject.getScaleX(gobj[idx]) * 2 * 2;
    }

    public static float getScaleY(int idx)
    {
        return ScriptObject.getScaleY(gobj[idx]) * 2 * 2;
    }
	
    //オブジェクト反映
    public static int onActiveObj(int idx)
    {
        // Returns ScriptObject's result: 0 when the text was switched on, -1 otherwise.
        return ScriptObject.dep_onActiveObj(gobj[idx]);
    }

    //オブジェクト反映破棄
    public static int offActiveObj(int idx)
    {
        return ScriptObject.dep_offActiveObj(gobj[idx]);
    }
	
	
	//--------------------------------------------
	//共用
	//--------------------------------------------
	
	
	
    //初期化処理
    void Awake()
    {
        // Arrays are allocated in Awake so they exist before any other script's Start uses this
        // class.
        gobj = new int[MAXOBJ];
        gtxtmesh = new TextMesh[MAXOBJ];
        gmeshrend = new MeshRenderer[MAXOBJ];
        gfontfile = new string[MAXOBJ];
        gfontsize = new float[MAXOBJ];

        // The font tables are needed before Start loads font 0.
        configure();
    }

    //初期化処理
    void Start()
    {
        // Takes 3000 slots from ScriptObject's pool with newObj.
        for (int i = 0; i < MAXOBJ; i++)
        {
            gobj[i] = ScriptObject.newObj();
            gtxtmesh[i] = ScriptObject.allobj[gobj[i]].AddComponent(typeof(TextMesh)) as TextMesh;
            // The renderer is fetched rather than added; a TextMesh brings its MeshRenderer with
            // it.
            gmeshrend[i] = ScriptObject.allobj[gobj[i]].GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			
            // Font and material are loaded from the same resource path, font 0.
            gtxtmesh[i].font = Resources.Load(gresfont[0]) as Font;
            gmeshrend[i].material = Resources.Load(gresfont[0], typeof(Material)) as Material;
					
            // The colour is written on the Font asset's material, an object shared by every text
            // using that font.
            gtxtmesh[i].font.material.color = DEFCOLOR;
            gfontfile[i] = gresfont[0];
            // Recorded as 80 / 10 = 8.0 for the width and height calculations.
            gfontsize[i] = gresfontsize[0] / 10.0f;

            //デフォルトの文字設定
            gtxtmesh[i].transform.localPosition = new Vector3(-32.0f, 0.0f, 32.0f);
            // Local scale 1 reads back as 4 through getScaleX and getScaleY.
            gtxtmesh[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    void Update()
    {
    }

    //指定文字オブジェクトを生成
    static void dep_loadVram(int idx)
    {
        //状態のインスタンス化
        gobj[idx] = ScriptObject.newObj();
        // Reserves one pool object for a text number and adds both TextMesh and MeshRenderer to
        // it.
        gtxtmesh[idx] = ScriptObject.allobj[gobj[idx]].AddComponent(typeof(TextMesh)) as TextMesh;
        gmeshrend[idx] = ScriptObject.allobj[gobj[idx]].AddComponent(typeof(MeshRenderer)) as MeshRenderer;

    }

    //指定文字オブジェクトの解放
    static void dep_unloadVram(int idx)
    {
        // Returns the text's object to ScriptObject's pool.
        ScriptObject.delObj(gobj[idx]);
    }

    //指定文字オブジェクトの情報を指定文字オブジェクトにコピー
    static void dep_copyAtoB(int idx_a, int idx_b)
    {
        // Size 8.0 is multiplied back to 80 so dep_setFont can divide it again.
        dep_setFont(idx_b, gfontfile[idx_a], (int)(gfontsize[idx_a] * 10));

        // Local position and scale are copied; the parent is not.
        ScriptObject.allobj[gobj[idx_b]].transform.localPosition = ScriptObject.allobj[gobj[idx_a]].transform.localPosition;
        ScriptObject.allobj[gobj[idx_b]].transform.localScale = ScriptObject.allobj[gobj[idx_a]].transform.localScale;

        // Colour is not copied, since it lives on the font's material.
        gtxtmesh[idx_b].text = gtxtmesh[idx_a].text;
    }

    //指定文字オブジェクトにフォント設定
    static void dep_setFont(int idx, string filename, int fontsize)
    {
        // Loads both a Font and a Material from the same resource path.
        gtxtmesh[idx].font = Resources.Load(filename) as Font;
        gmeshrend[idx].material = Resources.Load(filename, typeof(Material)) as Material;
        gfontfile[idx] = filename;
        // Stored divided by 10, so 80 becomes 8.0.
        gfontsize[idx] = ((float)fontsize / 10.0f);
    }

    //指定番号オブジェクトにRGBA(0-1)で色を設定
    static void dep_setColor(int idx, float col_r, float col_g, float col_b, float col_a)
    {
        // Sets the colour on the shared font material, so it changes for every text using that
        // font.
        gtxtmesh[idx].font.material.color = new Color(col_r, col_g, col_b, col_a);
    }

    //指定番号オブジェクトにColorで色を設定
    static void dep_setColor(int idx, Color col)
    {
        gtxtmesh[idx].font.material.color = col;
    }

    //指定番号オブジェクトからR値(0-1)を取得
    static float dep_getColorR(int idx)
    {
        return gtxtmesh[idx].font.material.color.r;
    }

    //指定番号オブジェクトからG値(0-1)を取得
    static float dep_getColorG(int idx)
    {
        return gtxtmesh[idx].font.material.color.g;
    }

    //指定番号オブジェクトからB値(0-1)を取得
    static float dep_getColorB(int idx)
    {
        return gtxtmesh[idx].font.material.color.b;
    }

    //指定番号オブジェクトからA値(0-1)を取得
    static float dep_getColorA(int idx)
    {
        return gtxtmesh[idx].font.material.color.a;
    }

    //文字の大きさの設定
    static void dep_setFontSize(int idx, int fontsize)
    {
        // Changes the TextMesh font size only; gfontsize stays as it was, so getW and getH do not
        // see this change.
        gtxtmesh[idx].fontSize = fontsize;
    }

    //指定文字オブジェクトに文字をセットします
    static void dep_setText(int idx, string moji)
    {
        gtxtmesh[idx].text = moji;
    }

    //指定文字オブジェクトから文字を取得します
    static string dep_getText(int idx)
    {
        return gtxtmesh[idx].text;
    }

    //textの横幅取得
    static float dep_getWidth(int idx)
    {
        string w_string = dep_getText(idx);
        // Width = getLengthHalf(text) / 2 * size * local x scale; a value of 10 with size 8.0 and
        // scale 0.25 gives 10 / 2 * 8 * 0.25 = 10.
        float w = ScriptUtility.getLengthHalf(w_string) / 2.0f;
        return w * gfontsize[idx] * ScriptObject.dep_getScaleX(gobj[idx]);
    }

    //textの高さ取得
    static float dep_getHeight(int idx)
    {
        // Height = size * local y scale; size 8.0 at scale 0.25 gives 2.
        return gfontsize[idx] * ScriptObject.dep_getScaleY(gobj[idx]);
    }

}
