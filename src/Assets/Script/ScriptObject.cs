/*
 * Keeps a fixed pool of 6421 GameObjects addressed by integer index, with index 0 holding the main
 * camera and every new object created as its child. Each slot carries a mode: OFF for free, ON for
 * active, INACTIVE for switched off but still owned. Callers such as ScriptText and ScriptPlane
 * reserve slots with newObj in their own Start and then set local position, rotation, scale, name,
 * parent and activity through the index-based methods, which forward to the dep_ methods acting on
 * the GameObject.
 */
using UnityEngine;

public class ScriptObject : MonoBehaviour
{
    /// <summary>
    /// Length of the object and mode arrays; indexes run from 0 to 6420.
    /// </summary>
    const int MAXOBJECT = 6421;

    /// <summary>
    /// Slot 0 is filled with the camera in Start and is never handed out by newObj once marked ON.
    /// </summary>
    const int MAINCAMERA = 0;
	
    /// <summary>
    /// OFF is the default value, so freshly allocated slots count as free.
    /// </summary>
    enum OBJMODE { OFF, INACTIVE, ON };
	
    /// <summary>
    /// Shared with other scripts, which read allobj[index] to add components to pooled objects.
    /// </summary>
    public static GameObject[] allobj;
    static OBJMODE[] objmode;

	

	//--------------------------------------------
	//2013-9-26 share
	//--------------------------------------------

	static void configure()
    {
    }
	

	//--------------------------------------------
	//2013-5-28
	//--------------------------------------------
	
	//座標設定(x,y,z)
    public static void setXYZ(int idx, float pos_x, float pos_y, float pos_z)
    {
        dep_setPos(idx, pos_x, pos_y, pos_z);
    }

	//座標設定(x,y) Zはそのまま
    public static void setXY(int idx, float pos_x, float pos_y)
    {
        // Only x and y change; the current local z is kept.
        float w_posZ = getZ(idx);
        dep_setPos(idx, pos_x, pos_y, w_posZ);
    }

    //指定番号オブジェクトの座標Xを取得
    public static float getX(int idx)
    {
        return dep_getPosX(idx);
    }

    //指定番号オブジェクトの座標Yを取得
    public static float getY(int idx)
    {
        return dep_getPosY(idx);
    }

    //指定番号オブジェクトの座標Zを取得
    public static float getZ(int idx)
    {
        return dep_getPosZ(idx);
    }

    //指定番号オブジェクトの回転座標Xを取得
    public static float getRotX(int idx)
    {
        // Read back through eulerAngles, so angles come back in 0 to 360 degrees and may differ
        // from the values set for the same rotation.
        return dep_getRotX(idx);
    }

    //指定番号オブジェクトの回転座標Yを取得
    public static float getRotY(int idx)
    {
        return dep_getRotY(idx);
    }

    //指定番号オブジェクトの回転座標Zを取得
    public static float getRotZ(int idx)
    {
        return dep_getRotZ(idx);
    }

    //回転座標の設定
    public static void setRot(int idx, float rot_x, float rot_y, float rot_z)
    {
        dep_setRot(idx, rot_x, rot_y, rot_z);
    }

    //サイズ変更(id,xmul,ymul[1なら等倍])
    public static void setScale(int idx, float scale_x, float scale_y)
    {
        // The two-value form sets local z scale to 1.
        dep_setScale(idx, scale_x, scale_y);
    }

    //サイズ変更(id,xmul,ymul[1なら等倍])
    public static void setScale(int idx, float scale_x, float scale_y, float scale_z)
    {
        dep_setScale(idx, scale_x, scale_y, scale_z);
    }

    //scaleX取得
    public static float getScaleX(int idx)
    {
        return dep_getScaleX(idx);
    }

    //scaleY取得
    public static float getScaleY(int idx)
    {
        return dep_getScaleY(idx);
    }

    //scaleZ取得
    public static float getScaleZ(int idx)
    {
        return dep_getScaleZ(idx);
    }
	
	


    //指定番号オブジェクトに名前を設定
    public static void setName(int idx, string name)
    {
        dep_setName(idx, name);
    }

    //指定番号オブジェクトの名前を取得
    public static string getName(int idx)
    {
        return dep_getName(idx);
    }
	
    //指定した名前からobjectのidを取得
    public static int findName(string name)
    {
        // Returns -1 when no object has that name or the found object is not in the pool.
        return dep_findName(name);
    }

    //オブジェクト反映
    public static int onActiveObj(int idx)
    {
        // Returns 0 if the object was switched back on, -1 if it was not INACTIVE.
        return dep_onActiveObj(idx);
    }

    //オブジェクト反映破棄
    public static int offActiveObj(int idx)
    {
        return dep_offActiveObj(idx);
    }
	
	
    //初期化処理
    void Awake()
    {
        // Allocated in Awake so the arrays exist before any Start that calls newObj.
        allobj = new GameObject[MAXOBJECT];
		objmode = new OBJMODE[MAXOBJECT];
    }
    //初期化処理
    void Start()
    {
        // Fills slot 0 with the object tagged MainCamera; newObj needs this done first, because it
        // parents new objects to slot 0.
        allobj[MAINCAMERA] = GameObject.FindWithTag("MainCamera");
        objmode[MAINCAMERA] = OBJMODE.ON;
        configure();//初期化だけです。
    }

    //定期処理
    void Update()
    {

    }

    //新規オブジェクトを作成(親オブジェクトはメインカメラ)
    public static int newObj()
    {
        // Linear scan for the first OFF slot; a freshly created object starts active and ON.
        int w_idx = -1;
        for (int i = 0; i < MAXOBJECT; i++)
        {
            if (objmode[i] == OBJMODE.OFF)
            {
                allobj[i] = new GameObject();
                // New objects are children of the camera, so their local positions are relative to
                // it.
                allobj[i].transform.parent = allobj[MAINCAMERA].transform;
				
                objmode[i] = OBJMODE.ON;
                w_idx = i;
                break;
            }
        }
        // -1 when all 6421 slots are in use.
        return w_idx;
    }
	
	
	
    //オブジェクト消去
    public static int delObj(int idx)
    {
        // Frees the slot whatever its mode; the returned value is always 0.
        Destroy(allobj[idx]);
        objmode[idx] = OBJMODE.OFF;
        return 0;
    }
	


    //--------------------------------------------
    //以下はゲームオブジェクトを操作する部分
    //--------------------------------------------

    public static int dep_onActiveObj(int idx)
    {
        int ret = -1;
        // Only an INACTIVE object can be turned on; ON and OFF slots are left unchanged.
        if (objmode[idx] == OBJMODE.INACTIVE)
        {
            allobj[idx].SetActive(true);
            objmode[idx] = OBJMODE.ON;
            ret = 0;
        }
        return ret;
    }

    public static int dep_offActiveObj(int idx)
    {
        int ret = -1;
        // Only an ON object can be turned off; it becomes INACTIVE and keeps its slot.
        if (objmode[idx] == OBJMODE.ON)
        {
            allobj[idx].SetActive(false); //activeをfalseに変更
            objmode[idx] = OBJMODE.INACTIVE;
            ret = 0;
        }
        return ret;
    }

    //親子付加関数
    public static void dep_parentA_childB(int idx_a, int idx_b)
    {
        // Both arguments are pool indexes; B becomes a child of A.
        allobj[idx_b].transform.parent = allobj[idx_a].transform;
    }

    //親子関数
    public static void dep_parentA_childB(string name_a, int idx_b)
    {
        // The parent is looked up by scene name with GameObject.Find rather than by pool index.
        allobj[idx_b].transform.parent = GameObject.Find(name_a).transform;
    }

    //親をメインカメラに戻す
    public static void dep_parentDefault(int idx_a)
    {
        allobj[idx_a].transform.parent = allobj[MAINCAMERA].transform;
    }

    //座標設定(x,y,z)
    public static void dep_setPos(int idx, float pos_x, float pos_y, float pos_z)
    {
        // Positions are local to the current parent, the camera unless reparented.
        allobj[idx].transform.localPosition = new Vector3(pos_x, pos_y, pos_z);
    }

    //指定番号オブジェクトの座標Xを取得
    public static float dep_getPosX(int idx)
    {
        return allobj[idx].transform.localPosition.x;
    }

    //指定番号オブジェクトの座標Yを取得
    public static float dep_getPosY(int idx)
    {
        return allobj[idx].transform.localPosition.y;
    }

    //指定番号オブジェクトの座標Zを取得
    public static float dep_getPosZ(int idx)
    {
        return allobj[idx].transform.localPosition.z;
    }

    //回転座標の設定
    public static void dep_setRot(int idx, float rot_x, float rot_y, float rot_z)
    {
        // Angles are Euler degrees applied to local rotation.
        allobj[idx].transform.localRotation = Quaternion.Euler(rot_x, rot_y, rot_z);
    }

    //指定番号オブジェクトの回転座標Xを取得
    public static float dep_getRotX(int idx)
    {
        return allobj[idx].transform.localRotation.eulerAngles.x;
    }

    //指定番号オブジェクトの回転座標Yを取得
    public static float dep_getRotY(int idx)
    {
        return allobj[idx].transform.localRotation.eulerAngles.y;
    }

    //指定番号オブジェクトの回転座標Zを取得
    public static float dep_getRotZ(int idx)
    {
        return allobj[idx].transform.localRotation.eulerAngles.z;
    }

    //サイズ変更(id,xmul,ymul[1なら等倍])
    public static void dep_setScale(int idx, float scale_x, float scale_y)
    {
        allobj[idx].transform.localScale = new Vector3(scale_x, scale_y, 1.0f);
    }

    //サイズ変更(id,xmul,ymul[1なら等倍])
    public static void dep_setScale(int idx, float scale_x, float scale_y, float scale_z)
    {
        allobj[idx].transform.localScale = new Vector3(scale_x, scale_y, scale_z);
    }

    //scaleX取得
    public static float dep_getScaleX(int idx)
    {
        return allobj[idx].transform.localScale.x;
    }

    //scaleY取得
    public static float dep_getScaleY(int idx)
    {
        return allobj[idx].transform.localScale.y;
    }

    //scaleZ取得
    public static float dep_getScaleZ(int idx)
    {
        return allobj[idx].transform.localScale.z;
    }

    //指定番号オブジェクトに名前を設定
    public static void dep_setName(int idx, string name)
    {
        allobj[idx].name = name;
    }

    //指定番号オブジェクトの名前を取得
    public static string dep_getName(int idx)
    {
        return allobj[idx].name;
    }

    //指定した名前からobjectのidを取得
    public static int dep_findName(string name)
    {
        int w_idx = -1;
        // Finds the first active scene object with that name, then searches the pool for the same
        // instance.
        GameObject w_go = GameObject.Find(name);

        for (int i = 0; i < MAXOBJECT; i++)
        {
            if (w_go != null && w_go == allobj[i])
            {
                w_idx = i;
                break;
            }
        }

        return w_idx;
    }
}
