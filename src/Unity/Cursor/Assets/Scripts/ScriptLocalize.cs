/*
 * Loads tab-separated word tables from Resources and returns a chosen language's cell for a word
 * keyed by its third column. init fills localizedata and takes the column order from a header row
 * whose third field is ENGLISH. getWord, setLang and getLang run init first if it has not run yet.
 * Languages are matched by the uppercase names in the constants, and the device language maps to
 * one of them, with English as the default.
 */
using UnityEngine;
using System.Collections;

public class ScriptLocalize : MonoBehaviour {
	private const string LOCALIZE_DIR = "system/localize/";

	//言語定数
	public const string KUGIRI = "\t";
	public const string ENGLISH = "ENGLISH"; //en
	public const string POLISH = "POLISH"; //pl
	public const string GERMAN = "GERMAN"; //de
	public const string ITALIAN = "ITALIAN"; //it
	public const string SPANISH = "SPANISH"; //es
	public const string PORTUGUESE = "PORTUGUESE"; //pt
	public const string KLINGON = "KLINGON";
	public const string RUSSIAN = "RUSSIAN"; //ru
	public const string CHINESE = "CHINESE"; //zh // 中国語(繁体字)
	public const string KOREAN = "KOREAN"; //ko
	public const string FRENCH = "FRENCH"; //fr
	public const string DUTCH = "DUTCH"; //nl
	public const string FINNISH = "SUOMI"; //fi
	public const string HEBREW = "HEBREW"; //he
	public const string NORWEGIAN = "NORWEGIAN"; //no
	public const string CZECH = "CZECH"; //cs
	public const string ROMANIAN = "ROMANIAN"; //ro
	public const string BRAZILIAN_PORTUGUESE = "BRAZILIAN PORTUGUESE"; //pt // ブラジル対応ポルトガル語
	public const string SWEDISH = "SWEDISH"; //sv
	public const string DANISH = "DANISH"; //da
	public const string GREEK = "GREEK"; //el
	public const string AFRIKAANS = "AFRIKAANS"; //af
	public const string CATALAN = "CATALAN"; //ca
	public const string JAPANESE = "JAPANESE"; //ja
	
	//言語パラメーター
	private static string nowlang;
	/// <summary>
	/// Files are read in this order, and when two contain the same third-column word, the later
	/// line replaces the earlier one.
	/// </summary>
	private static readonly string[] LOCALIZE_FILES = {
		"optionword","Animal","Basic words","Character","Device","Game words","General words","Greetings","Item","Map","Marketing","Monster","Social","gameoriginal"
	};
	
	//ファイル読み込み実行済みフラグ
	private static bool init_ok = false;
	
	public static void init() {
		TextAsset gRawData = null;
		// A new table on each call, so calling init again rebuilds everything from the files.
		localizedata = new System.Collections.Hashtable();
		nowlang = getDevLang();//端末での現在の言語を取得
		foreach(string rel in LOCALIZE_FILES){
			try{
				gRawData = Resources.Load(LOCALIZE_DIR + rel, typeof(TextAsset)) as TextAsset;
			}catch{
				Debug.Log("ローカライズ用ファイルが読み込めませんでした。LOCALIZE_FILEを見直して下さい。");
			}
			
			string[] lines = gRawData.text.Replace("\r", "").Split("\n"[0]);
			foreach(string rel2 in lines){
				string[] dat = rel2.Split("\t"[0]);
				// IndexOf finds only the first "ENGLISH" cell, so it must sit at column 2. The
				// header is uppercased, and if several files have one, the last one read sets the
				// columns for every file.
				if(System.Array.IndexOf(dat, ENGLISH) == 2){
					sihyou = rel2.ToUpper().Split("\t"[0]);
				}
				// Lines with fewer than four fields, blank ones included, are skipped; a header
				// with four or more fields is stored too, under the key ENGLISH.
				if(3 < dat.Length){
					localizedata[dat[2]] = rel2;
				}
			}
		}
		init_ok = true;
	}
	
	private static System.Collections.Hashtable localizedata;
	private static string[] sihyou;

	/// <summary>
	/// Returns word unchanged when no table has it. Otherwise lang picks the column: JAPANESE at
	/// header index 5 gives datarow[5]. An unknown lang, a short row or an empty cell falls back to
	/// column 2.
	/// </summary>
	public static string getWord(string word, string lang){
		
		string result = string.Empty;
		if(!init_ok){
			init();
		}
		string rawdata = (string)localizedata[word];
		if(rawdata == null){
			return word;
		}
		
		string[] datarow = rawdata.Split("\t"[0]);
		int idx = 2;
		for(int i=0; i<sihyou.Length; i++){
			if(sihyou[i] == lang){
				idx = i;
				break;
			}
		}
		result = idx < datarow.Length ? datarow[idx] : string.Empty;
		
		//例外処理、指定言語で見つからなかった場合は英語をデフォルトで返す
		if(result == string.Empty){
			result = datarow[2];
		}
		return result;
	}
	
	public static string getWord(string word){
		return getWord(word,nowlang);
	}
	
	public static void setLang(string lang){
		if(!init_ok){
			init();
		}
		nowlang = lang;
	}
	
	public static string getLang(){
		if(!init_ok){
			init();
		}
		return nowlang;
	}
	
	public static string getDevLang(){
		return dep_getDevLang();
	}
	
	public static string dep_getDevLang(){
		string resultlang;
		// Languages without a case here map to ENGLISH, and constants such as KLINGON are never
		// produced by this switch.
		switch(Application.systemLanguage){
			case SystemLanguage.Afrikaans :	resultlang = AFRIKAANS; break;
			case SystemLanguage.Catalan : resultlang = CATALAN; break;
			case SystemLanguage.Chinese : resultlang = CHINESE; break;
			case SystemLanguage.Czech : resultlang = CZECH; break;
			case SystemLanguage.Danish : resultlang = DANISH; break;
			case SystemLanguage.Dutch : resultlang = DUTCH; break;
			case SystemLanguage.French : resultlang = FRENCH; break;
			case SystemLanguage.Finnish : resultlang = FINNISH; break;
			case SystemLanguage.German : resultlang = GERMAN; break;
			case SystemLanguage.Greek : resultlang = GREEK; break;
			case SystemLanguage.Hebrew : resultlang = HEBREW; break;
			case SystemLanguage.Italian : resultlang = ITALIAN; break;
			case SystemLanguage.Japanese : resultlang = JAPANESE; break;
			case SystemLanguage.Korean : resultlang = KOREAN; break;
			case SystemLanguage.Norwegian : resultlang = NORWEGIAN; break;
			case SystemLanguage.Polish : resultlang = POLISH; break;
			case SystemLanguage.Portuguese : resultlang = PORTUGUESE; break;
			case SystemLanguage.Romanian : resultlang = ROMANIAN; break;
			case SystemLanguage.Russian : resultlang = RUSSIAN; break;
			case SystemLanguage.Spanish : resultlang = SPANISH; break;
			case SystemLanguage.Swedish : resultlang = SWEDISH; break;
				
			default : resultlang = ENGLISH; break;
		}
		return resultlang;
	}
	
}
