/*
 * Owns a pool of MAXOBJ ScriptObject entries, each given a Light component in Start, and exposes
 * them by pool slot. Awake allocates gobj and Start fills it, so calls depend on both having run.
 * Public methods map a slot through gobj to a ScriptObject id and forward it to ScriptObject or to
 * the dep_ functions, which index allobj by that id.
 */
using UnityEngine;

/// <summary>
/// Light スクリプト補助
/// </summary>
public class ScriptLight : MonoBehaviour
{
	//
	// 静的定数
	//
	private const int MAXOBJ = 1;
	private const bool FLAGINIT = true;
	public const int NEEDOBJ = 1;	// ゲーム開始時にこれ分だけインスタンス生成しておく

	//
	// 静的変数
	static private int[] gobj;

	/** 最大オブジェクト数 */
	public static int getMaxObj()
	{
		return MAXOBJ;
	}

	/** idx取得 */
	public static int getObjIdx( int idx )
	{
		return gobj[idx];
	}

	public static void setLightType( int idx , LIGHTTYPE lighttype )
	{
		// Passes the ScriptObject id rather than the slot, because dep_setLightType indexes allobj
		// directly.
		dep_setLightType( gobj[idx] , lighttype);
	}

	public static void setintensity ( int idx , float intensity )
	{
		dep_setintensity( gobj[idx] , intensity );
	}


	//
	//=================================================================
	// 個別ライト制御
	//=================================================================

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
		for ( int i = 0; i < MAXOBJ; i++ ) {
			gobj[ i ] = ScriptObject.newObj();
			// AddComponent with a string adds the Light component by its type name.
			ScriptObject.allobj[ gobj[ i ] ].AddComponent( "Light" );
		}
	}
	// Update is called once per frame
	void Update()
	{
	}
	
	//================
	// システム用
	//================

	/** ライトタイプ変更 */
	static public void dep_setLightType( int idx , LIGHTTYPE lighttype )
	{
		// SPOT maps to Spot and HEIKOU to Directional; TEN and any other value fall to Point.
		LightType lt = LightType.Point;
		if ( lighttype == LIGHTTYPE.SPOT ) {
			lt = LightType.Spot;
		} else if ( lighttype == LIGHTTYPE.HEIKOU ) {
			lt = LightType.Directional;
		} else {
			lt = LightType.Point;
		}
		// GameObject.light returns the Light component added in Start.
		ScriptObject.allobj[idx].light.type = lt;
	}

	static public void dep_setintensity ( int idx , float intensity )
	{
		// Same id-based access as dep_setLightType.
		ScriptObject.allobj[ idx ].light.intensity = intensity;
	}
	/** ライトの種類 */
	public enum LIGHTTYPE {
		SPOT , HEIKOU , TEN
		}
}
