/*
 * Keeps a fixed pool of ten sound objects, each a ScriptObject with an AudioSource, and addresses
 * them by pool index 0 to 9. Awake allocates the arrays, and Start creates each object and
 * switches it off. After that, every static method maps a pool index through gobj to a
 * ScriptObject index for position, scale, name and active state, or to the cached AudioSource for
 * clip, loop and volume.
 */
using UnityEngine;

public class ScriptAudioSource : MonoBehaviour {
	private const int MAXOBJ = 10;
	private const bool FLAGINIT = true;
	public const int NEEDOBJ = 10;
	
	/// <summary>
	/// gobj[i] holds the ScriptObject index of pool slot i; findName searches it the other way,
	/// turning an object index back into a slot.
	/// </summary>
	private static int[] gobj;
	private static AudioSource[] gaudiosource; 
	
	//他環境使用のレイヤー数情報不変データ
	public static int getMaxObj(){
		return MAXOBJ;
	}
	
	public static int getObjIdx(int idx){
		return gobj[idx];
	}
	
	//*object*
	//AudioSourceは3D Soundとして使われる前提で作られている
	//setXYZとsetVolume
	
	public static void playSound(int idx, string filename, bool loop) {
		// This class never calls AudioSource.Play. Playback relies on the off/on cycle around the
		// clip and loop change, and stopSound is only the off half of that cycle.
		offActiveObj(idx);
		dep_setClip(idx,filename);
		dep_setLoop(idx,loop);
		onActiveObj(idx);
	}
	
	public static void setVolume(int idx, float volume) {
		dep_setVolume(idx,volume);
	}
	
	public static void stopSound(int idx){
		offActiveObj(idx);
	}
	
	public static void stopSoundAll(){
		for(int i=0; i<MAXOBJ; i++){
			stopSound(i);
		}
	}
	
	public static void setXYZ (int idx, float pos_x, float pos_y, float pos_z) {
		ScriptObject.setXYZ(gobj[idx],pos_x,pos_y,pos_z);
	}

	public static void setXY (int idx, float pos_x, float pos_y) {
		ScriptObject.setXY(gobj[idx],pos_x,pos_y);
	}

	public static float getX (int idx) {
		return ScriptObject.getX(gobj[idx]);
	}

	public static float getY (int idx) {
		return ScriptObject.getY(gobj[idx]);
	}

	public static float getZ (int idx) {
		return ScriptObject.getZ(gobj[idx]);
	}

	public static void setScale (int idx, float scale_x, float scale_y) {
		ScriptObject.setScale(gobj[idx],scale_x,scale_y);
	}

	public static float getScaleX (int idx) {
		return ScriptObject.getScaleX(gobj[idx]);
	}

	public static float getScaleY (int idx) {
		return ScriptObject.getScaleY(gobj[idx]);
	}

	public static void setName (int idx, string name) {
		ScriptObject.setName(gobj[idx],name);
	}

	public static string getName (int idx) {
		return ScriptObject.getName(gobj[idx]);
	}
	
	public static int findName (string name) {
		// Returns -1 when no pool slot holds the object that ScriptObject.findName returned.
		int rt = -1;
		int obj_idx = ScriptObject.findName(name);
		for(int i=0; i<MAXOBJ; i++){
			if(obj_idx == gobj[i]){
				rt = i;
				break;
			}
		}
		return rt;
	}
	
	public static int onActiveObj(int idx){
		return ScriptObject.dep_onActiveObj(gobj[idx]);
	}

	public static int offActiveObj (int idx) {
		return ScriptObject.dep_offActiveObj(gobj[idx]);
	}
	
	void Awake () {
		gobj = new int[MAXOBJ];
		gaudiosource = new AudioSource[MAXOBJ];
	}
	
	void Start () {
		//AudioSourceは3D Soundとして使われる前提で作られている
		for(int i=0; i<MAXOBJ; i++){
			gobj[i] = ScriptObject.newObj();
			gaudiosource[i] = (AudioSource)ScriptObject.allobj[gobj[i]].AddComponent("AudioSource");
			ScriptObject.dep_offActiveObj(gobj[i]);
		}
	}
	
	void Update () {
	}

	private static void dep_setClip(int idx, string clipname) {
		gaudiosource[idx].clip = Resources.Load(clipname) as AudioClip;
		// UnloadUnusedAssets lets the clip that was just replaced be released once nothing else
		// refers to it.
		Resources.UnloadUnusedAssets();
	}
	
	private static void dep_setLoop(int idx, bool flag){
		gaudiosource[idx].loop = flag;
	}
	
	private static void dep_setVolume(int idx, float volume){
		gaudiosource[idx].volume = volume;
	}
}
