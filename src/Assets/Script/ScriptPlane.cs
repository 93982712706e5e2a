/*
 * Reserves up to 100 pooled objects, each with a MeshFilter and MeshRenderer, but only when
 * FLAGINIT is true; it is false here, so Start creates nothing and gobj keeps zeros.
 */
using UnityEngine;

public class ScriptPlane : MonoBehaviour
{
	const int MAXOBJ = 100;
    public const  int NEEDOBJ = 100;
    static bool FLAGINIT = false;

    static int[] gobj;
    static MeshFilter[] gmeshfilter;
    static MeshRenderer[] gmeshrenderer;
	
	
    //最大登録可能数
    public static int getMaxObj()
    {
        return MAXOBJ;
    }

    //ヴァーチャル番号をゲームオブジェクト番号に変換
    public static int getObjIdx(int idx)
    {
        // Maps a plane number to its ScriptObject pool index; the mapping is only filled when
        // Start runs with FLAGINIT set.
        return gobj[idx];
    }

    // Use this for initialization
    void Awake()
    {
        gobj = new int[MAXOBJ];
        gmeshfilter = new MeshFilter[MAXOBJ];
        gmeshrenderer = new MeshRenderer[MAXOBJ];
    }
    //Start InitilizedClass
    void Start()
    {
        if (FLAGINIT)
        {
            for (int i = 0; i < MAXOBJ; i++)
            {
                gobj[i] = ScriptObject.newObj();
                gmeshfilter[i] = ScriptObject.allobj[gobj[i]].AddComponent(typeof(MeshFilter)) as MeshFilter;
                gmeshrenderer[i] = ScriptObject.allobj[gobj[i]].AddComponent(typeof(MeshRenderer)) as MeshRenderer;
            }
        }
    }
	
	//call Update by the frames
    void Update()
    {
    
    }
}
