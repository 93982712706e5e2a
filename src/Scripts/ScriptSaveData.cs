/*
 * Keeps shared scratch storage in static fields and copies all of it to PlayerPrefs: fixed-size
 * int, float and string arrays, plus five string-keyed tables. Awake allocates the arrays and
 * tables and then calls loadAll, so the static accessors work only after that component has woken.
 * Callers write and read slots by index through the set and get methods. Nothing is persisted
 * until saveAll runs. deleteAll wipes PlayerPrefs and reloads, which puts every slot back to its
 * default.
 */
using UnityEngine;
using System.Collections;

public class ScriptSaveData : MonoBehaviour {
    
    /// <summary>
    /// Slot counts. saveAll and loadAll walk every slot up to these limits, so raising one adds
    /// that many PlayerPrefs keys to each save.
    /// </summary>
    private const int MAXINT = 2048;
    private const int MAXFLOAT = 1024;
    private const int MAXSTRING = 256;
    /// <summary>
    /// Indices 0–4 reach the five table fields through explicit branches, so raising this value
    /// alone adds no storage.
    /// </summary>
    private const int MAXHASHTABLE = 5;

    private static int[] data_int;
    private static float[] data_float;
    private static string[] data_string;
    private static Hashtable data_hashtable_0;	// システムメニュー用装飾メッセージ処理フォント保存
    private static Hashtable data_hashtable_1;	// SDDIR保存
    private static Hashtable data_hashtable_2;	// SAVEDIR保存
    private static Hashtable data_hashtable_3;	// 属性変更メッセージフォント保存
    private static Hashtable data_hashtable_4;	// 使用していません
    
    /// <summary>
    /// The arrays and tables are replaced, not cleared, so each Awake drops unsaved in-memory
    /// values and reloads them from PlayerPrefs.
    /// </summary>
    void Awake () {
        data_int = new int[MAXINT];
        data_float = new float[MAXFLOAT];
        data_string = new string[MAXSTRING]; 
        data_hashtable_0 = new Hashtable();
        data_hashtable_1 = new Hashtable();
        data_hashtable_2 = new Hashtable();
        data_hashtable_3 = new Hashtable();
        data_hashtable_4 = new Hashtable();
        
        loadAll();
    }
    
    void Start () {
	
    }

    void Update () {
	
    }

    // 一時変数セーブ
    public static void setInt(int idx, int data) {
        // Values stay only in memory until saveAll writes them out.
        if (MAXINT <= idx) {
            Debug.Log("MAXINTの数が不十分です");
        }
        data_int[idx] = data;
    }

    public static void setFloat(int idx, float data) {
        if (MAXFLOAT <= idx) {
            Debug.Log("MAXFLOATの数が不十分です");
        }
        data_float[idx] = data;
    }

    public static void setString(int idx, string data) {
        if (MAXSTRING <= idx) {
            Debug.Log("MAXSTRINGの数が不十分です");
        }
        data_string[idx] = data;
    }

    /// <summary>
    /// Stores a shallow Clone of data, so adding or removing entries in the caller's table later
    /// does not change the stored one. An index other than 0–4 stores nothing.
    /// </summary>
    public static void setHashtable(int idx, Hashtable data) {
        if (MAXHASHTABLE <= idx) {
            Debug.Log("MAXHASHTABLEの数が不十分です");
        }
        if (idx==0) {
            data_hashtable_0.Clear();
            data_hashtable_0 = (Hashtable)data.Clone();
        } else if (idx==1) {
            data_hashtable_1.Clear();
            data_hashtable_1 = (Hashtable)data.Clone();
        } else if (idx==2) {
            data_hashtable_2.Clear();
            data_hashtable_2 = (Hashtable)data.Clone();
        } else if (idx==3) {
            data_hashtable_3.Clear();
            data_hashtable_3 = (Hashtable)data.Clone();
        } else if (idx==4) {
            data_hashtable_4.Clear();
            data_hashtable_4 = (Hashtable)data.Clone();
        }
    }
    public static int getInt(int idx) {
        return data_int[idx];
    }

    public static float getFloat(int idx) {
        return data_float[idx];
    }

    public static string getString(int idx) {
        return data_string[idx];
    }
    
    /// <summary>
    /// Always returns a new table: a shallow copy of the stored one, or an empty table for an index
    /// other than 0–4. Callers can change the result without touching storage.
    /// </summary>
    public static Hashtable getHashtable(int idx) {
        Hashtable retdata = new Hashtable();
        if (idx==0) {
            retdata = (Hashtable)data_hashtable_0.Clone();
        } else if (idx==1) {
            retdata = (Hashtable)data_hashtable_1.Clone();
        } else if (idx==2) {
            retdata = (Hashtable)data_hashtable_2.Clone();
        } else if (idx==3) {
            retdata = (Hashtable)data_hashtable_3.Clone();
        } else if (idx==4) {
            retdata = (Hashtable)data_hashtable_4.Clone();
        }
        return retdata;
    }

    // システムスクリプト内記録変数
    public static void saveAll() {
        for (int i=0;i<MAXINT;i++) {
            // Each slot's key is a type letter plus its index. For example, int slot 12 goes under
            // "i12" and float slot 12 under "f12".
            PlayerPrefs.SetInt("i"+i, data_int[i]);
        }
        for (int i=0;i<MAXFLOAT;i++) {
            PlayerPrefs.SetFloat("f"+i, data_float[i]);
        }
        for (int i=0;i<MAXSTRING;i++) {
            // Strings are stored as Base64 of their UTF-16 bytes. For example, "AB" becomes the
            // bytes 41 00 42 00 and is saved as "QQBCAA==".
            PlayerPrefs.SetString("s"+i, System.Convert.ToBase64String(
                                      System.Text.Encoding.Unicode.GetBytes(data_string[i])));
        }
        
        Hashtable data_hashtable_X = new Hashtable();
       
        // Each table is written as numbered pairs "hk{i}_{j}" and "hv{i}_{j}", starting at j=0 and
        // following the table's enumeration order. Values are turned into text by concatenation,
        // so loadAll gives them back as strings.
        for (int i=0;i<MAXHASHTABLE;i++) {
            data_hashtable_X.Clear();
            if (i==0) {
                data_hashtable_X = (Hashtable)data_hashtable_0.Clone();
            } else if (i==1) {
                data_hashtable_X = (Hashtable)data_hashtable_1.Clone();
            } else if (i==2) {
                data_hashtable_X = (Hashtable)data_hashtable_2.Clone();
            } else if (i==3) {
                data_hashtable_X = (Hashtable)data_hashtable_3.Clone();
            } else if (i==4) {
                data_hashtable_X = (Hashtable)data_hashtable_4.Clone();
            }
            int j = 0;
            // The loop casts each key to string, so the tables may hold only string keys.
            foreach(string key in data_hashtable_X.Keys) {
                string tmp = "" + data_hashtable_X[key];
                PlayerPrefs.SetString("hk"+i+"_"+j, System.Convert.ToBase64String(
                                          System.Text.Encoding.Unicode.GetBytes(key)));
                PlayerPrefs.SetString("hv"+i+"_"+j, System.Convert.ToBase64String(
                                          System.Text.Encoding.Unicode.GetBytes(tmp)));
                j++;
            }
            // Deleting the key just after the last pair marks the end for loadAll. For example, a
            // table with 3 entries writes hk0_0 to hk0_2 and removes hk0_3, so leftover pairs from
            // an earlier, longer save are ignored but stay stored.
            PlayerPrefs.DeleteKey("hk"+i+"_"+j);
        }        
    }

    // システムスクリプト内記録変数
    public static void loadAll() {
        for (int i=0;i<MAXINT;i++) {
            // A missing key yields 0 or 0.0. A missing string yields an empty PlayerPrefs value,
            // which decodes to "".
            data_int[i] = PlayerPrefs.GetInt("i"+i, 0);
        }
        for (int i=0;i<MAXFLOAT;i++) {
            data_float[i] = PlayerPrefs.GetFloat("f"+i, 0.0F);
        }
        for (int i=0;i<MAXSTRING;i++) {
            // Reverses the saveAll encoding: Base64 back to bytes, then UTF-16 bytes back to text.
            data_string[i] = System.Text.Encoding.Unicode.GetString(
                System.Convert.FromBase64String(
                    PlayerPrefs.GetString("s"+i)));
        }
        
        Hashtable data_hashtable_X = new Hashtable();
       
        for (int i=0;i<MAXHASHTABLE;i++) {
            int j = 0;
            data_hashtable_X.Clear();
            // Reads pairs until a key comes back empty, whether it was deleted as the terminator
            // or never written.
            while (PlayerPrefs.GetString("hk"+i+"_"+j)!="") {

                string key = System.Text.Encoding.Unicode.GetString(
                    System.Convert.FromBase64String(
                        PlayerPrefs.GetString("hk"+i+"_"+j)));
                string val = System.Text.Encoding.Unicode.GetString(
                    System.Convert.FromBase64String(
                        PlayerPrefs.GetString("hv"+i+"_"+j)));
                
                data_hashtable_X[key] = val;
                j++;
                // Caps the number of pairs read for each table.
                if (1000000 < j) {
                    break;
                }
            }
            // The scratch table is reused for every index, so each stored table gets its own
            // clone.
            if (i==0) {
                data_hashtable_0.Clear();
                data_hashtable_0 = (Hashtable)data_hashtable_X.Clone();
            } else if (i==1) {
                data_hashtable_1.Clear();
                data_hashtable_1 = (Hashtable)data_hashtable_X.Clone();
            } else if (i==2) {
                data_hashtable_2.Clear();
                data_hashtable_2 = (Hashtable)data_hashtable_X.Clone();
            } else if (i==3) {
                data_hashtable_3.Clear();
                data_hashtable_3 = (Hashtable)data_hashtable_X.Clone();
            } else if (i==4) {
                data_hashtable_4.Clear();
                data_hashtable_4 = (Hashtable)data_hashtable_X.Clone();
            }
        }        
    }

    /// <summary>
    /// Clears every PlayerPrefs entry of the application, not only the keys this class writes. The
    /// reload then resets all slots to 0, 0.0, "" and empty tables.
    /// </summary>
    public static void deleteAll() {
        PlayerPrefs.DeleteAll();
        loadAll();
    }
   
}
