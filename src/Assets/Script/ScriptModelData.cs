/*
 * Keeps a pool of MAXOBJ ScriptObject ids for 3D models loaded from Resources. Start reserves the
 * ids through ScriptObject.newObj. Each dep_setModelData overload destroys the GameObject stored
 * under a slot's id and stores a fresh instance of the named asset there, so the slot and id stay
 * the same while the object changes. The other methods forward slot-based calls to ScriptObject by
 * way of gobj.
 */
using UnityEngine;

/// <summary>
/// 3Dモデルスクリプト（モデリングデータを読み込むだけ）
/// </summary>
public class ScriptModelData : MonoBehaviour
{
	//
	// 静的定数
	//
	private const int MAXOBJ = 100;
	public const int NEEDOBJ = 100;	// ゲーム開始時にこれ分だけインスタンス生成しておく

	//
	// 静的変数
	//
	private bool FLAGINIT = true;
	/// <summary>
	/// Slot to ScriptObject id; an entry is -1 when newObj returned -1, which Start logs.
	/// </summary>
	static private int[] gobj;

	/** 最大オブジェクト数 */
	public static int getMaxObj()
	{
		return MAXOBJ;
	}

	/** idx取得 */
	public static int getObjIdx( int idx )
	{
		return gobj[ idx ];
	}

	/** freeなidx探索 */
	public static int getFreeObjIdx()
	{
		for ( int i = 0; i < MAXOBJ; i++ )
		{
			// Free means the stored id is 0, the value a new int array holds before Start fills
			// it; returns -1 when no slot holds 0.
			if ( gobj[ i ] == 0 ) { return i; }
		}
		return -1;
	}

	/** 3Dオブジェクトをスクリプト内で表示 */
	public static void showModelData(  int idx,  string filename , float pos_x , float pos_y , float pos_z , float rot_x , float rot_y , float rot_z , float scale_x , float scale_y , float scale_z )
	{
		// Position and rotation are applied when the object is instantiated; scale is set
		// afterwards on the new object.
		dep_setModelData( idx , filename , pos_x , pos_y , pos_z , rot_x , rot_y , rot_z );
		setScale( idx , scale_x , scale_y , scale_z );
	}

	/** 3Dオブジェクトをスクリプト内で表示 */
	public static void showModelData( int idx, string filename, float pos_x , float pos_y , float pos_z , float rot_x , float rot_y , float rot_z )
	{
		dep_setModelData( idx , filename , pos_x , pos_y , pos_z , rot_x , rot_y , rot_z );
	}

	/** 3Dオブジェクトをスクリプト内で表示 */
	public static void showModelData( int idx, string filename, float pos_x , float pos_y , float pos_z )
	{
		// This overload instantiates with the asset's own rotation and then sets the position
		// through ScriptObject.setXYZ.
		dep_setModelData( idx , filename , pos_x , pos_y , pos_z );
	}

	/** 3Dオブジェクトをスクリプト内の描画命令状態に戻す */
	public static void setModelData( int idx , string filename )
	{
		// No position or rotation is given, so the new instance keeps the asset's own transform
		// values.
		dep_setModelData( idx , filename );
	}
	
	/** 座標(3D) */
	public static void setXYZ( int idx , float pos_x , float pos_y , float pos_z )
	{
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

	/** 回転取得X */
	public static float getRotX( int idx )
	{
		return ScriptObject.getRotX( gobj[ idx ] );
	}

	/** 回転取得Y */
	public static float getRotY( int idx )
	{
		return ScriptObject.getRotY( gobj[ idx ] );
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
	/** スケール設定 */
	public static void setScale( int idx , float scale_x , float scale_y , float scale_z )
	{
		ScriptObject.setScale( gobj[ idx ] , scale_x , scale_y , scale_z );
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
		return ScriptObject.getName( gobj[ idx ] );
	}

	/** 親子属性 */
	public static void parentA_childB( int idx_a , int idx_b )
	{
		ScriptObject.dep_parentA_childB( gobj[ idx_a ] , gobj[ idx_b ] );
	}

	/** 親子属性 */
	public static void parentA_childB( string name_a , int idx_b )
	{
		// The parent is passed to ScriptObject by name, and only the child goes through this pool.
		ScriptObject.dep_parentA_childB( name_a , gobj[ idx_b ] );
	}

	/** idx探す */
	public static int findName( string name )
	{
		int idx = -1;
		// Maps the id from ScriptObject.findName back to a slot in this pool, or -1 when the id is
		// not held here.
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
	
	/** 削除 */
	public static int delObj( int idx )
	{
		// Forwards the slot's id; the gobj entry itself is left as it is.
		return ScriptObject.delObj( gobj[ idx ] );
	}
	//
	//=================================================================
	//


	// Use this for initialization
	void Awake()
	{
		gobj = new int[ MAXOBJ ];
	}

	// Use this for initialization
	void Start()
	{
		if ( FLAGINIT )
		{
			for ( int i = 0; i < MAXOBJ; i++ )
			{
				gobj[ i ] = ScriptObject.newObj();
				// The -1 is logged but still stored in the slot.
				if ( gobj[i] == -1 ) { Debug.Log( "err max object id:" + i ); }
			}
		}
	}
	// Update is called once per frame
	void Update()
	{
	}

	/** 3Dオブジェクト表示（重たい）*/
	static public int dep_setModelData( int idx , string filename , float pos_x , float pos_y , float pos_z , float rot_x
	, float rot_y , float rot_z )
	{
		// Unity destroys the old object at the end of the frame, and allobj points at the new
		// instance right away. The cast assumes the loaded asset is a GameObject.
		Destroy( ScriptObject.allobj[ gobj[ idx ] ] );
		ScriptObject.allobj[ gobj[ idx ] ] = (GameObject) Object.Instantiate( Resources.Load( filename ) , new Vector3( pos_x , pos_y , pos_z ) , Quaternion.Euler( rot_x , rot_y , rot_z ) );

		// Records the file path as the object's name.
		ScriptObject.dep_setName( gobj[ idx ] , filename );
		return idx;
	}

	/** 3Dオブジェクト表示↑の回転抜きバージョン */
	static public int dep_setModelData( int idx , string filename , float pos_x , float pos_y , float pos_z )
	{
		
		Destroy( ScriptObject.allobj[ gobj[ idx ] ] );
		// Without position or rotation arguments, Instantiate keeps the asset's own transform; the
		// position is set afterwards.
		ScriptObject.allobj[ gobj[ idx ] ] = (GameObject) Object.Instantiate( Resources.Load( filename ) );

		ScriptObject.dep_setName( gobj[ idx ] , filename );
		ScriptObject.setXYZ( gobj[ idx ] , pos_x , pos_y , pos_z );
		return idx;
	}

	/** 3Dオブジェクト表示↑座標と回転抜きばーしょん */
	static public int dep_setModelData( int idx , string filename )
	{
		
		Destroy( ScriptObject.allobj[ gobj[ idx ] ] );
		// Same replacement as the overloads above, leaving the new instance's transform as it
		// comes from the asset.
		ScriptObject.allobj[ gobj[ idx ] ] = (GameObject) Object.Instantiate( Resources.Load( filename ) );
		
		ScriptObject.dep_setName( gobj[ idx ] , filename );
		return idx;
	}
}
