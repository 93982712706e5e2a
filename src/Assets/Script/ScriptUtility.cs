/*
 * Static helpers that split a packed 0xRRGGBB int or a "#RRGGBB" string into 0-1 channels or an
 * opaque Color, map 1280x720 screen pixels to camera units, and count a string's width in
 * half-width units.
 */
using UnityEngine;

/// <summary>
/// 汎用スクリプト（色・座標・文字数の変換）
/// </summary>
public class ScriptUtility : MonoBehaviour
{
	//
	// 静的変数
	//
	static private bool gSyokika = false;// 起動時の初期化が済んだか

	/** 初期化済みの設定 */
	public static void setSyokika( bool flag )
	{
		gSyokika = flag;
	}

	/** 0xRRGGBBのRを0-1で取得 */
	public static float getRGB255toR( int col )
	{
		// For 0x3366CC, shifting by 16 and masking gives 0x33 = 51, and 51 / 255 = 0.2.
		return getCOL255toCOL( ( col >> 16 ) & 0xFF );
	}

	/** 0xRRGGBBのGを0-1で取得 */
	public static float getRGB255toG( int col )
	{
		return getCOL255toCOL( ( col >> 8 ) & 0xFF );
	}

	/** 0xRRGGBBのBを0-1で取得 */
	public static float getRGB255toB( int col )
	{
		return getCOL255toCOL( col & 0xFF );
	}

	/** 0-255を0-1に正規化 */
	public static float getCOL255toCOL( int col )
	{
		return col / 255f;
	}

	/** "#RRGGBB"をColorに変換 */
	public static Color getHtmlColortoCOLOR( string col )
	{
		int rgb = System.Convert.ToInt32( col.Substring( 1 ) , 16 );
		return new Color( getRGB255toR( rgb ) , getRGB255toG( rgb ) , getRGB255toB( rgb ) , 1f );
	}

	/** 画面座標X(0-1280)をカメラ座標に変換 */
	public static float getPixToVecX( int x )
	{
		// x values 0, 640 and 1280 map to -33, 0 and 33; the Y mapping below is inverted, so 0
		// maps to 19 and 720 to -19.
		return ( 33f / 640f ) * x - 33f;
	}

	/** 画面座標Y(0-720)をカメラ座標に変換 */
	public static float getPixToVecY( int y )
	{
		return -( 19f / 360f ) * y + 19f;
	}

	/** 半角換算の文字数（全角は2） */
	public static int getLengthHalf( string str )
	{
		int len = 0;
		foreach ( char c in str ) {
			// ASCII and half-width katakana (U+FF61 to U+FF9F) count 1, and every other char
			// counts 2, so "aア" gives 3.
			if ( c < 0x80 || ( 0xFF61 <= c && c <= 0xFF9F ) ) { len += 1; }
			else { len += 2; }
		}
		return len;
	}
}
