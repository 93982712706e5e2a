/*
 * Holds script variables in static arrays shared by every instance: integers at ids below MAX_INT,
 * strings at ids from MAX_INT on, plus a string array of item labels for saving. Awake allocates
 * the arrays, so the static accessors can be used only after an instance has woken. Each accessor
 * checks the id against its upper limit and logs a message on overflow, with getters then
 * returning -1 or an empty string.
 */
using UnityEngine;

public class ScriptParameter : MonoBehaviour {
	const int SAVEDATANUM = 255;//データの保存可能数
	public const int MAX_INT = 8192;//数値データの保存可能数
	const int MAX_STR = 512;//文字列データの保存可能数
	const int PARAMSIZE = 7;//1データ辺りの要素数
	//1データの構成要素
	//enemy[param_id][param_now]   param_idは変数の配列番号
	const int PARAM_ID = 0;//脚本で指定する番号
	const int PARAM_NOW = 1;//数値の場合は値，文字列の場合は格納位置
	const int PARAM_LOW = 2;//値の下限値
	const int PARAM_HIGH = 3;//値の上限値
	const int PARAM_MODE = 4;//使用モード
	const int PARAM_PARENT = 5;//親の変数名
	const int PARAM_SAVE = 6;

	const int ERRNUM = -1;
	const string ERRSTR = "";


	//以下の2つの配列で値を保持する
	static int[] data_int;//数値データ配列
	static string[] data_str;//文字列データ配列

	//以下は保存用データ
	static string[] data_koumoku;

	void Awake () {
		// Each Awake replaces the arrays, dropping any stored values.
		data_int = new int[MAX_INT];
		data_str = new string[MAX_STR];
		data_koumoku = new string[MAX_INT+MAX_STR];
	}

	void Start () {

	}

	void Update () {
	}

	//引数が数値のときはidxが格納場所
	public static void setInt (int idx, int data) {
		if (idx < MAX_INT) {
			data_int[idx] = data;
		} else {
			Debug.Log("MAX_INTの数が不十分です");
		}
	}


	public static int getInt (int idx) {
		if (idx < MAX_INT) {
			return data_int[idx];
		} else {
			Debug.Log("MAX_INTの数が不十分です");
			return ERRNUM;
		}
	}


	//引数が文字列のときはCALLER_IDのあとにstr_idx番目と格納場所(パターン2)
	public static void setStr (int idx, string data) {
		// String ids follow the integer ids and are shifted down by MAX_INT; for example, id 8200
		// maps to slot 8, and 8704 is rejected.
		int str_idx = idx - MAX_INT;
		if (str_idx < 0) {
			Debug.Log("文字列は数値の後ろに入っているので，先頭IDはMAX_INTです");
			return;
		}
		if (str_idx < MAX_STR) {
			data_str[str_idx] = data;
		} else {
			Debug.Log("MAX_STRの数が不十分です");
		}
	}


	public static string getStr (int idx) {
		int str_idx = idx - MAX_INT;
		if (str_idx < 0) {
			Debug.Log("文字列は数値の後ろに入っているので，先頭IDはMAX_INTです");
			return ERRSTR;
		}
		if (str_idx < MAX_STR) {
			// A slot never set returns null, not ERRSTR.
			return data_str[str_idx];
		} else {
			Debug.Log("MAX_STRの数が不十分です");
			return ERRSTR;
		}
	}



	
	////////////////////////////////////////////
	/// 保存用
	////////////////////////////////////////////
	public static void setKoumoku (int idx, string koumoku) {
		if (idx < MAX_INT) {
			data_koumoku[idx] = koumoku;
		} else {
			Debug.Log("MAX_INTの数が不十分です");
		}
	}

	
	public static string getKoumoku (int idx) {
		if (idx < MAX_INT) {
			return data_koumoku[idx];
		} else {
			Debug.Log("MAX_INTの数が不十分です");
			return ERRSTR;
		}
	}

	

	//全データの値を格納する
	public static int saveAll () {
		return ERRNUM;
	}

	public static int loadAll () {
		return ERRNUM;
	}
}
