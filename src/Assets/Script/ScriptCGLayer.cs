/*
 * Maps a script's numbered layers (0–999) onto a small fixed pool of quad objects that show either
 * a texture or a filled rectangle, and places each one so that higher layer numbers sit at a
 * smaller Z and draw smaller. Awake sizes the shared static arrays and marks every layer empty,
 * then Start creates MAXOBJ objects through ScriptObject that all share one unit-square mesh, so
 * the static methods depend on both having run. gLayer maps a layer to a pool slot, gobj maps a
 * slot to a ScriptObject id, and gPriority tells dep_getIdx which slots it may hand out. The layer
 * methods pick or reuse a slot, load its texture or fill size, then scale and place it with the
 * getCamLayer functions.
 */
using UnityEngine;

/// <summary>
/// ＣＧスクリプト
/// </summary>
public class ScriptCGLayer : MonoBehaviour
{

	//
	// 静的定数
	//
	private const int MAXOBJ=10;
	/// <summary>
	/// gLayer has one entry per layer, so every layer argument must be 0 to MAXLAYER-1 or the array
	/// access throws.
	/// </summary>
	private const int MAXLAYER=1000;/* layer 0 - 999 */
	//
	private const bool FLAGINIT=true;
	private const string DEFSHADER = "Custom/ShaderDiffuse";
	private const string ALPHASHADER = "Custom/ShaderTrans"; //デフォだと白ゴミが出る
	public const int NEEDOBJ=10;
	private const string NOTEXFILE = "";
	/// <summary>
	/// The position-less showCGLayer overload passes this as x and y together with ANCHOR.NONE,
	/// which returns before any coordinate is used.
	/// </summary>
	private const int NOICHI = 999999999;
	//
	// 静的変数
	//
	static private int[] gobj;
	static private MeshFilter[] gmeshfilter;
	static private MeshRenderer[] gmeshrenderer;
	/// <summary>
	/// Per slot: 0 means dep_getIdx may take it at once; dep_setTexture and dep_setFillRect set 10,
	/// and hideCG stores whatever priority it is given.
	/// </summary>
	static private int[] gPriority;
	/// <summary>
	/// Filled with -1 in Awake, meaning the layer shows nothing; layer methods read it before
	/// touching a slot.
	/// </summary>
	static private int[] gLayer;// 逆引き
	/// <summary>
	/// These two values feed every getCamLayer function, so setCameraLayer changes later placements
	/// but does not move objects already placed.
	/// </summary>
	static float layer_kankaku = 7f;
	static float layer_bairitu = 1;
	public static void setCameraLayer( float kankaku, float bairitu )
	{
		layer_kankaku = kankaku;
		layer_bairitu = bairitu;
	}
	public static float getCameraKankaku()
	{
		return layer_kankaku;
	}
	public static float getCameraBaititu()
	{
		return layer_bairitu;
	}
	/** 座標取得x 基準座標0-1280 画面の真ん中640, layer 0-999  */
	public static float getCamLayerX( int layer, float x)
	{
		// Since (1280*b)/1280 equals b, x becomes b*(x-640), putting the screen centre at 0; with
		// b=1, x=1000 gives 360.
		x = (1280 * layer_bairitu )/1280 * (x-640);
		// The factor simplifies to (621*b - layer*kankaku)/(621*b), which is getCamLayerZ(layer)
		// divided by the Z of layer 0; with defaults, layer 10 gives 551/621, about 0.887.
		x *= 1.0f - ((float)layer/((6210*layer_bairitu)*10)*layer_kankaku*100);//CGの拡大縮小
		return x;
	}
	/** 座標取得y 基準座標0-720 画面の真ん中360, layer 0-999  */
	public static float getCamLayerY( int layer, float y)
	{
		// Same as getCamLayerX on the 720-tall axis: y becomes b*(y-360).
		y = (720 * layer_bairitu) / 720 * (y-360);
		// Same depth factor as getCamLayerX, so both axes shrink equally.
		y *= 1.0f - (float)layer/((6210*layer_bairitu)*10)*layer_kankaku*100;
		return y;
	}
	/** Zの取得  layer 0-999  */
	public static float getCamLayerZ( int layer )
	{
		// Layer 0 sits at 621*bairitu and each layer step subtracts kankaku; with defaults, layer
		// 10 gives 621-70 = 551.
		return (62.1f*layer_bairitu)*10 - ((float)layer*layer_kankaku);
	}
	/** x size 取得 基準サイズ 0-1280 layer 0-999  */
	public static float getCamLayerW( int layer, float w)
	{
		// With defaults, a 200-pixel width on layer 10 becomes 200*551/621, about 177.5.
		w *= layer_bairitu;
		w *= 1.0f - (float)layer/((6210*layer_bairitu)*10)*layer_kankaku*100;
		return w;
	}
	/** y size 取得 基準サイズ 0-720 layer 0-999  */
	public static float getCamLayerH( int layer, float h )
	{
		h *= layer_bairitu;
		// layer_bairitu is a float, so this division stays fractional even though layer is an int.
		h *= 1 - layer/(6210*layer_bairitu*10)*layer_kankaku*100;
		
		return h;
	}
	/** 画像をスクリプト内で表示(I/O層描画用) */
	public static void showCGLayer( string filename , int layer , float x , float y , ANCHOR anchor ){
		// 指定レイヤに既に表示しているオブジェクトを消す
		if ( -1 < gLayer[ layer ] ) { hideCG( gLayer[layer], 1 ); gLayer[layer] = -1; }
		//
		if ( filename == string.Empty ) { return; }
		// If a slot already carries this file name, findName returns it and the texture is not
		// loaded again.
		int idx = findName( filename);
		// そのレイヤに新規オブジェクト割り当て
		if ( idx < 0 ) {
			// A new slot comes from dep_getIdx, which may take over a hidden slot; on -1 the layer
			// stays empty because it was cleared above.
			idx = setCG( filename ,true );
			if ( idx < 0 ) { return; }
			gLayer[layer] = idx;
			// showCG returns -1 without activating when the load failed, because dep_setTexture
			// then stores an empty name.
			showCG( idx ); 
		} else {
			gLayer[layer] = idx;
			showCG( idx ); 
		}

		// リサイズ
		float tw = getTexWidth ( idx );
		float th = getTexHeight( idx );
		// The shared mesh is 1x1, so the scale set here is the drawn size: texture pixels times
		// the depth factor.
		float new_tw = getCamLayerW( layer , tw );
		float new_th = getCamLayerH( layer , th );
		setScale( idx, new_tw , new_th );		

		// ここで(x,y)動かして良い
		if ( anchor == ANCHOR.NONE ) {
			// 座標は動かさない
			return;
		} else if ( anchor == ANCHOR.LOWER_CENTER ) {
			// Moves (x,y) from the bottom centre to the image's corner using the unscaled size,
			// because getCamLayerX/Y scale afterwards; a 200x100 image at (640,720) becomes
			// (540,620). Every anchor other than NONE and LOWER_CENTER places the point unchanged,
			// as UPPER_LEFT does.
			x -= getTexWidth( idx )/2;
			y -= getTexHeight( idx ); 
		} else if ( anchor == ANCHOR.UPPER_LEFT ) {
		}

		// 動かす
		float new_x = getCamLayerX( layer , x );
		float new_y = getCamLayerY( layer , y );
		// Z comes from the layer alone, so the layer number sets the depth order.
		setXYZ( idx , new_x , new_y , getCamLayerZ(layer) );
	}
	/** 　座標動かさんバージョン */
	public static void showCGLayer( string filename , int layer ){
		// ANCHOR.NONE returns after scaling, so the slot keeps its previous position.
		showCGLayer( filename , layer , NOICHI , NOICHI , ANCHOR.NONE );
	}
	/** ファイルより上位のレイヤ使う */
	public static void showCGLayer( string filename ){
	}
	/** 矩形を指定レイヤで表示 */
	public static void showRectLayer( int layer , float x , float y , float w , float h ){
		// 指定レイヤに既に表示しているオブジェクトを消す
		if ( -1 < gLayer[ layer ] ) { hideCG( gLayer[layer], 1 ); gLayer[layer] = -1; }

		// そのレイヤに新規オブジェクト割り当て
		int idx = dep_getIdx();
		// Unlike showCGLayer there is no findName reuse here: every call takes a slot from
		// dep_getIdx.
		if ( idx < 0 ) { 
			Debug.Log( "CGレイヤー不足です" ); 
			return;
		}
		gLayer[ layer ] = idx;

		// fillRect clears the texture and stores "w,h" as the slot name, so getTexWidth and
		// getTexHeight read the size back by parsing that name.
		fillRect( idx , (int)w , (int)h , true );
		w = getTexWidth( idx );
		h = getTexHeight( idx );

		//大きさを決める
		float new_w = getCamLayerW( layer , w );
		float new_h = getCamLayerH( layer , h );
		setScale( idx, new_w , new_h );

		// 上下反転
		y = 720 - y - getTexHeight( idx );

		// 動かす
		float new_x = getCamLayerX( layer , x );
		// After the flip, the input y measures the rectangle's top edge from the top of the
		// screen; y=0 with height 100 becomes 620 before conversion.
		float new_y = getCamLayerY( layer , y );
		setXYZ( idx , new_x , new_y , getCamLayerZ(layer) );
	}
	/** 指定レイヤ表示停止 スクリプトのレイヤ枠をオフするだけ */
	public static void hideCGLayer( int layer )
	{
		// Priority 1 deactivates the object and makes the slot eligible for dep_getIdx's fallback,
		// while its texture and name stay in place.
		if ( -1 < gLayer[ layer ] ) { hideCG( gLayer[layer], 1 ); gLayer[layer] = -1; }
	}
	/** CGレイヤ表示停止 */
	public static void hideCGLayerAll( )
	{
		// Visits all 1000 layers; empty ones are skipped by the -1 check in hideCGLayer.
		for ( int i = 0; i < MAXLAYER; i++ ) { hideCGLayer( i ); }
	}
	/** セットする（I/O層コマンド実装用 */
	public static void setCGLayer( string s , int layer )
	{
	}
	/** アクティブ */
	public static void onCGLayer( int layer ) 
	{
		// Only toggles the object's active state; the layer keeps its slot either way.
		int idx = gLayer[ layer ];
		if ( 0 <= idx ) {
			onActiveObj( idx );
		}
	}
	/** 非アクティブ */
	public static void offCGLayer( int layer ) 
	{
		int idx = gLayer[ layer ];
		if ( 0 <= idx ) {
			offActiveObj( idx );
		}
	}
	/** 指定レイヤが使用しているidxを返す */
	public static int getCGLayerIdx( int layer )
	{
		return gLayer[ layer ];
	}
	/** レイヤのファイル名を返す */
	public static string getCGLayerFilename( int layer )
	{
		// An empty layer yields -1, for which getName returns an empty string.
		int idx = gLayer[ layer ];
		string name = getName( idx );
		return name;
	}
	/** レイヤの色を指定（依存性低減用 */
	public static void setCGLayerCol( int layer , float r , float g , float b , float a )
	{
		int idx = gLayer[ layer ];
		if ( idx < 0 ) { return; }
		dep_setColor( idx , r , g , b , a );
	}
	/** CGLayerを縦サイズ or 横サイズ指定 */
	public static void fitCGLayer(int layer, int unite )
	{
		// Scales the texture size so that one side matches the 1280x720 reference while keeping
		// the aspect ratio; a 640x480 texture with HEIGHT gets factor 1.5 and becomes 960x720.
		// UNITE.BOTH or any other value passes the texture size through unchanged.
		int idx = gLayer[layer];
		// 画像サイズ取得
		float w = getTexWidth( idx );
		float h = getTexHeight( idx );
		// 比を維持
		float got;
		if(unite == (int)UNITE.HEIGHT)
		{
			got = 720/h;//720が基準
			w *= got;
			h *= got;//縦を合わせる
		}
		else if(unite == (int)UNITE.WIDTH)
		{
			got = 1280/w;//1280が基準
			w *= got;
			h *= got;
		}
		resizeCGLayer( layer , w , h );
	}
	/** resizeCGで横と縦の比を表わす */
	public static void resizeCGLayer( int layer , float width , float height )
	{
		int idx = gLayer[ layer ];
		if ( idx < 0 ) { return; }
		// もとあった大きさ
		float old_w = getTexWidth( idx );
		float old_h = getTexHeight( idx );
		// The drawn size before resizing is taken from the texture size at this layer, so the
		// offset below assumes the object was last sized to its texture.
		float old_new_w = getCamLayerW( layer , old_w );
		float old_new_h = getCamLayerH( layer , old_h );
						
		// 大きさを決める
		float w = width;
		float h = height;
		float new_w = getCamLayerW( layer , w );
		float new_h = getCamLayerH( layer , h );
		setScale( idx , new_w , new_h );
		// 移動させつつ、元の位置から動かす
		float new_x = getX(idx) + (old_new_w - new_w)/2;
		float new_y = getY(idx) + (old_new_h - new_h);
		setXY( idx, new_x, new_y );
	}
	public static void setCGLayerXY( int layer , float x , float y )
	{
		// Uses the same top-down y flip as showRectLayer, then applies the layer's depth factor to
		// both coordinates.
		int idx = gLayer[ layer ];
		// 上下反転
		y = 720 - y - getTexHeight( idx );

		// 動かす
		float new_x = getCamLayerX( layer , x );
		float new_y = getCamLayerY( layer , y );
		setXY( idx , new_x , new_y );

	}
	//
	//=================================================================
	// 個別ウィンドウ制御
	//=================================================================
	/** 最大オブジェクト数 */
	public static int getMaxObj()
	{
		return MAXOBJ;
	}

	/** idx 取得 */
	public static int getObjIdx( int idx )
	{
		return gobj[idx];
	}

	/** 色 */
	public static void setColor( int idx , float col_r , float col_g , float col_b , float col_a )
	{
		dep_setColor( idx , col_r , col_g , col_b , col_a );
	}
	/** A項目だけ取得 */
	public static float getA( int idx )
	{
		return dep_getA( idx );
	}
	/** A項目だけ設定 */
	public static void setA( int idx , float col_a )
	{
		dep_setA( idx , col_a );
	}
	public static void setTexture( int idx , string filename )
	{
		dep_setTexture( idx , filename );
	}
	/** シェーダー設定 */
	public static void setShader( int idx , string shadername )
	{
		dep_setShader( idx , shadername );
	}

	/** 設定 */
	public static int setCG( int idx , string filename , bool alpha )
	{
		// The transparent shader also gets opaque white, so a colour left on the slot's material
		// from earlier use does not tint the new image.
		if ( alpha ) {
			setShader( idx , ALPHASHADER );
			dep_setColor( idx , 1 , 1 , 1 , 1 );
		} else {
			setShader( idx , DEFSHADER );
		}
		// dep_setTexture loads the file, sets priority 10 and records the file name that showCG
		// and findName rely on.
		setTexture( idx , filename );

		return idx;
	}

	/** 自動インクリメント設定 */
	public static int setCG( string filename , bool alpha )
	{
		// Returns -1 unchanged when dep_getIdx finds no slot.
		int idx = dep_getIdx();
		if ( 0 <= idx ) { idx = setCG( idx , filename , alpha ); }

		return idx;
	}

	/** 表示 */
	public static int showCG( int idx )
	{
		// An empty name means neither a texture nor a fill size was set, so nothing is shown and
		// -1 is returned.
		if ( getName( idx ) == string.Empty ) { idx = -1; }
		else { onActiveObj( idx ); }

		return idx;
	}

	/** 停止 */
	public static void hideCG( int idx , int pri )
	{
		// Priority 0 leaves the object active but marks the slot free for dep_getIdx; any other
		// value also deactivates it.
		if ( pri == 0 ) {
		} else {
			offActiveObj( idx );
		}
		gPriority[ idx ] = pri;
	}

	/** CG幅取得 */
	public static int getTexWidth( int idx )
	{
		return dep_getTexWidth( idx );
	}

	/** CG高さ取得 */
	public static int getTexHeight( int idx )
	{
		return dep_getTexHeight( idx );
	}

	/** 指定矩形で塗りつぶし */
	public static void fillRect( int idx , int w , int h , bool alpha )
	{
		if ( alpha ) {
			setShader( idx , ALPHASHADER );
			dep_setColor( idx , 1 , 1 , 1 , 1 );
		} else {
			setShader( idx , DEFSHADER );
		}
		dep_setFillRect( idx , w , h );
		// -w/10/2 is integer division, so w=300 gives -15, which is half of the 30-unit scale
		// dep_setFillRect applies; callers such as showRectLayer then overwrite the scale and
		// position.
		setXYZ( idx , ( -w / 10 / 2 ) , ( -h / 10 / 2 ) , 64.0999f );
		onActiveObj( idx );
	}

	/** 座標(3D) */
	public static void setXYZ( int idx , float pos_x , float pos_y , float pos_z )
	{
		// These wrappers translate a pool slot into its ScriptObject id before forwarding.
		ScriptObject.setXYZ( gobj[ idx ] , pos_x , pos_y , pos_z );
	}

	/** 座標(2D) */
	public static void setXY( int idx , float pos_x , float pos_y )
	{
		ScriptObject.setXY( gobj[ idx ] , pos_x , pos_y );
	}

	/** 座標取得 */
	public static float getX( int idx )
	{
		return ScriptObject.getX( gobj[ idx ] );
	}

	/** 座標取得 */
	public static float getY( int idx )
	{
		return ScriptObject.getY( gobj[ idx ] );
	}

	/** 座標取得Z */
	public static float getZ( int idx )
	{
		return ScriptObject.getZ( gobj[ idx ] );
	}

	/** 回転取得Z */
	public static float getRotZ( int idx )
	{
		return ScriptObject.getRotZ( gobj[ idx ] );
	}

	/** 回転 */
	public static void setRot( int idx , float rot_x , float rot_y , float rot_z )
	{
		ScriptObject.setRot( gobj[ idx ] , rot_x , rot_y , rot_z );
	}

	/** スケール設定 */
	public static void setScale( int idx , float scale_x , float scale_y )
	{
		ScriptObject.setScale( gobj[ idx ] , scale_x , scale_y );
	}
	/** スケール獲得 */
	public static float getScaleX( int idx )
	{
		return ScriptObject.getScaleX( gobj[ idx ] );
	}

	/** スケール獲得 */
	public static float getScaleY( int idx )
	{
		return ScriptObject.getScaleY( gobj[ idx ] );
	}

	/** 名前設定 */
	public static void setName( int idx , string name )
	{
		ScriptObject.setName( gobj[ idx ] , name );
	}

	/** 名前取得 */
	public static string getName( int idx )
	{
		if(idx < 0){//CGLayerにて用い枚数オーバでやばい時はこっち
			return string.Empty;
		}
		return ScriptObject.getName( gobj[ idx ] );
	}
	
	/** idx探す */
	public static int findName( string name )
	{
		int idx = -1;
		// ScriptObject.findName returns an object id; the loop maps it back to a slot in this
		// pool, giving -1 when the id belongs to no slot here.
		int obj_idx = ScriptObject.findName( name );
		for ( int i = 0; i < MAXOBJ; i++ ) {
			if ( obj_idx == gobj[ i ] ) {
				idx = i;
				break;
			}
		}
		return idx;
	}

	/** アクティブ */
	public static int onActiveObj( int idx )
	{
		return ScriptObject.dep_onActiveObj( gobj[ idx ] );
	}

	/** 非アクティブ */
	public static int offActiveObj( int idx )
	{
		return ScriptObject.dep_offActiveObj( gobj[ idx ] );
	}

	//
	//=================================================================
	//

	// Use this for initialization
	void Awake()
	{
		// The arrays are static, so every instance of this component shares them, and a later
		// Awake replaces them.
		gobj = new int[MAXOBJ];
		gmeshfilter = new MeshFilter[MAXOBJ];
		gmeshrenderer = new MeshRenderer[MAXOBJ];
		gPriority = new int[MAXOBJ];
		gLayer = new int[MAXLAYER];
		for ( int i = 0; i < MAXLAYER; i++ ) { gLayer[i] = -1; }
	}

	// Use this for initialization
	void Start()
	{
		//インスタンス最大MAXOBJさんで初期化
		int i;
		
		// One mesh is shared by all pool objects through sharedMesh: a unit square from (0,0) to
		// (1,1), so an object's scale is its drawn size and its position is its lower-left corner.
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] triangles = new int[6];
		vertices[0] = new Vector3(0.0f, 0.0f, 0f);
		vertices[1] = new Vector3(1f, 0.0f, 0f);
		vertices[2] = new Vector3(0.0f, 1f, 0f);
		vertices[3] = new Vector3(1f, 1f, 0f);
		uv[0] = new Vector2(0.0f, 0.0f);
		uv[1] = new Vector2(1.0f, 0.0f);
		uv[2] = new Vector2(0.0f, 1.0f);
		uv[3] = new Vector2(1.0f, 1.0f);

		// Two triangles, 0-2-1 and 2-3-1, cover the square using the four corners.
		triangles[0] = 0;
		triangles[1] = 2;
		triangles[2] = 1;
		triangles[3] = 2;
		triangles[4] = 3;
		triangles[5] = 1;

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();

		for ( i = 0; i < MAXOBJ; i++ ) {
			gobj[ i ] = ScriptObject.newObj();
			gPriority[ i ] = 0;
			// AddComponent with a string adds the component by its type name.
			gmeshfilter[ i ] = (MeshFilter)ScriptObject.allobj[ gobj[ i ] ].AddComponent( "MeshFilter" );
			gmeshrenderer[ i ] = (MeshRenderer)ScriptObject.allobj[ gobj[ i ] ].AddComponent( "MeshRenderer" );
			gmeshfilter[ i ].sharedMesh = mesh;
			gmeshrenderer[ i ].material.color = new Color( 1 , 1 , 1 , 1 );
			// An empty name and an inactive object mark the slot as holding nothing; showCG
			// refuses it until a texture or fill is set.
			ScriptObject.dep_setName( gobj[ i ] , string.Empty );
			ScriptObject.dep_offActiveObj( gobj[ i ] );
		}
	}
	// Update is called once per frame
	void Update()
	{
	}

	/** 空きidx取得 */
	static int dep_getIdx()
	{
		// Takes the first slot with priority 0; otherwise falls back to the in-use slots.
		int idx = -1;
		int i;

		// 普通に空いてそうなの探す
		for ( i = 0; i < MAXOBJ; i++ ) {
			if ( gPriority[ i ] == 0 ) { idx = i; break; }
		}

		if ( idx == -1 ) {
			// 足りないから消していいCG探して返す
			int[] priMax = new int[ MAXOBJ ];
			// 初期化
			for ( i = 0; i < MAXOBJ; i++ ) { priMax[i] = -1; }

			// 同じ優先度のリストの中で番号順の引き当て表
			for ( i = 0; i < MAXOBJ; i++ ) { 
				// priMax[p] ends as the highest slot with priority p, for p below MAXOBJ, and the
				// lowest such p wins; if slots 2 and 5 have priority 3 and slot 7 has 1, slot 7 is
				// returned. Priority 10 is not below MAXOBJ, so a slot still showing a texture or
				// fill is only taken after hideCG lowers it, and -1 results when none qualifies.
				if ( gPriority[i] < MAXOBJ ) { priMax[ gPriority[i] ] = i; } }

			// 一番小さい優先度で当たったら殺していいよ
			for ( i = 0; i < MAXOBJ; i++ ) {
				if ( -1 < priMax[ i ] ) { idx = priMax[ i ]; break; }
			}
		}

		return idx;
	}

	/** テクスチャ設定 */
	static public int dep_setTexture( int idx , string filename ){
		// Loads by path from a Resources folder. A missing asset gives null, which is logged, and
		// the slot then gets no texture and an empty name.
		Texture2D tex = (Texture2D)Resources.Load(filename);
		if(tex == null){
			Debug.Log( "read error :" +filename );
			filename = string.Empty;
		}
		
		gmeshrenderer[ idx ].material.mainTexture = tex;
		// Priority 10 is set even when the load failed.
		gPriority[ idx ] = 10;
		setName( idx , filename );
		tex = null;
		// Runs on every load and frees assets no longer referenced, such as a texture this slot
		// just replaced.
		Resources.UnloadUnusedAssets();

		return idx;
	}

	/** テクスチャ消去 */
	static public void dep_delTexture( int idx ){
		gmeshrenderer[ idx ].material.mainTexture = null;
		setName( idx , string.Empty );
	}

	/** テクスチャ幅 */
	static public int dep_getTexWidth( int idx ){
		// When the material has no texture, reading width throws and is caught, and the width is
		// parsed from the "w,h" name written by dep_setFillRect; the name "300,40" gives 300, and
		// an empty name leaves -1.
		int tw = -1;
		try {
			tw = gmeshrenderer[ idx ].material.mainTexture.width;
		} catch {}
		if ( tw == -1 ) {
			string name = getName( idx );
			if ( name != string.Empty ) {
				// "," [0] is the char ',' that Split takes.
				string[] s = name.Split( "," [0] );
				tw = int.Parse( s[ 0 ] );
			}
		}
		return tw;
	}

	/** テクスチャ高さ */
	static public int dep_getTexHeight( int idx ){
		// Same fallback as dep_getTexWidth, taking the second field of the "w,h" name.
		int th = -1;
		
		try {
			th = gmeshrenderer[ idx ].material.mainTexture.height;
		} catch {
		}
		
		if ( th == -1 ) {
			string name = getName( idx );
			if ( name != string.Empty ) {
				string[] s = name.Split( "," [0] );
				th = int.Parse( s[ 1 ] );
			}
		}
		return th;
	}
	/** シェーダー設定 */
	static public void dep_setShader( int idx , string shadername ){
		Shader shader = Shader.Find( shadername );
		gmeshrenderer[ idx ].material.shader = shader;
	}

	/** 色 */
	static void dep_setColor( int idx , float col_r , float col_g , float col_b , float col_a )
	{
		gmeshrenderer[ idx ].material.color = new Color( col_r , col_g , col_b , col_a );
	}
	/** A項目設定 */
	static void dep_setA( int idx , float col_a )
	{
		// Reads r, g and b back so that only alpha changes.
		dep_setColor( idx , dep_getR( idx ) , dep_getG( idx ) , dep_getB( idx ) , col_a );
	}

	/** R項目取得 */
	static float dep_getR( int idx )
	{
		return gmeshrenderer[ idx ].material.color.r;
	}
	/** G項目取得 */
	static float dep_getG( int idx )
	{
		return gmeshrenderer[ idx ].material.color.g;
	}
	/** B項目取得 */
	static float dep_getB( int idx )
	{
		return gmeshrenderer[ idx ].material.color.b;
	}
	/** A項目取得 */
	static float dep_getA( int idx )
	{
		return gmeshrenderer[ idx ].material.color.a;
	}

	/** 指定矩形出力用 指定矩形取得 CGLayerでも使用する*/
	static public int dep_setFillRect( int idx , int width , int height ){
		// Without a texture only the material colour shows; width/10 turns 300 pixels into a scale
		// of 30.
		gmeshrenderer[idx].material.mainTexture = null;
		setScale( idx , width/10f , height/10f );
		gPriority[ idx ] = 10;
		// string.Empty + width forces string concatenation, giving names such as "300,40" that
		// dep_getTexWidth and dep_getTexHeight parse.
		setName( idx , string.Empty + width + "," + height );
		
		return idx;
	}
	//アンカー
	public enum ANCHOR{
		NONE ,			// 指定ミスした場合はnoneで
		LOWER_LEFT ,	// 左下
		LOWER_CENTER ,	// 下中央
		LOWER_RIGHT ,	// 右下
		MIDDLE_LEFT ,	// 左中央
		MIDDLE_CENTER ,	// 真ん中
		MIDDLE_RIGHT ,	// 右中央
		UPPER_LEFT ,	//上左
		UPPER_CENTER ,	//上中央
		UPPER_RIGHT ,	//上右
	}
	//縦に合わせるか横に合わせるか
	public enum UNITE{
		 /// <summary>
		 /// fitCGLayer compares its int argument with (int)WIDTH and (int)HEIGHT; BOTH matches
		 /// neither branch.
		 /// </summary>
		 BOTH ,
		 WIDTH ,
		 HEIGHT
	}
}
