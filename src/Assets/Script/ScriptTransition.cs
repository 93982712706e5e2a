using UnityEngine;
  
public class ScriptTransition : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
    }
	
	// Use this for initialization
    void Start()
    {
    
    }
	
	// Update is called once per frame
    void FixedUpdate()
    {
	}

    //-------------------------------------------
    //宣言
    //-------------------------------------------

    public enum INSPECTOR_MODE
    {
        TRANSFORM_POSITION,
        TRANSFORM_ROTATION,
        TRANSFORM_SCALE
    }


    public enum OBJECT_MODE { ALL }

    public enum TRANSITION_MODE{ MOVE, SCALE, SIN, COS, ALPHA } ;


    //オブジェクトパラメータ
    struct parameter{
		/// <summary>
		/// Times are in seconds, per the field notes. The struct is private to ScriptTransition.
		/// </summary>
		float startTime; 		//処理を開始した時間
		float totalTime;	//何秒かけて動くか
		float delta;		//ある時間だけ移動したか
	}
}
