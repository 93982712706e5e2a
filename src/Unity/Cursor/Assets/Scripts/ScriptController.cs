/*
 * Polls pointer, axes, keypad keys and buttons once per frame and publishes the results as static
 * flags that other code reads, for example through getKeyMenu. The cursor follows the first touch,
 * or the mouse when there is no touch. Several flags use a wait_free latch so that a held button
 * fires only once. waitFreeReading and waitFreeSysMenu set those latches from outside, which
 * suppresses a press already held until it is released.
 */
using UnityEngine;

public class ScriptController : MonoBehaviour {
	//ウィンドウの座標系でのカーソル位置
	static public bool reading;
	static public bool menu_up;
	static public bool menu_down;
	static public bool menu_left;
	static public bool menu_right;
	static public bool menu_enter;
	static public bool menu_switch;
	static public int cursor_x;
	static public int cursor_y;
	
	static bool wait_free_reading;
	static bool wait_free_sysmenu;
	static bool wait_free_jump;
	
	static public bool enableMouseScrollWheel;
	static public bool enableJump;
	
	void Update () {
		if(0 < Input.touchCount){
			Touch newTouch = Input.GetTouch(0);
			Vector2 pixcel = newTouch.position;
			cursor_x = (int)(pixcel.x);
			cursor_y = (int)(Input.GetTouch(0).position.y);
		}else{
			Vector3 pixcel = Input.mousePosition;
			int old_x = cursor_x;
			int old_y = cursor_y;
			cursor_x = (int)(pixcel.x);
			cursor_y = (int)(Input.mousePosition.y);
			
			//ｉＰｈｏｎｅで把握しているカーソル位置がウィンドウ内に収まらない場合がある
			if(cursor_x<0 || Screen.width<cursor_x || cursor_y<0 || Screen.height<cursor_y){
				cursor_x = old_x;
				cursor_y = old_y;
			}
		}
		
		float axisV;
		float axisH;
		axisV = Input.GetAxisRaw("Vertical");
		axisH = Input.GetAxisRaw("Horizontal");
		
		// Up is tested first, so with the axis down and keypad 8 held, up wins; the same order
		// makes left win horizontally.
		if(axisV > 0 || Input.GetKey("[8]")){
			//上への指定
			menu_up = true;
			menu_down = false;
		}else if(axisV < 0 || Input.GetKey("[2]")){
			//下への指定
			menu_down = true;
			menu_up = false;
		}else{
			menu_up = false;
			menu_down = false;
		}
		
		if(axisH < 0 || Input.GetKey("[4]")){
			//左への指定
			menu_left = true;
			menu_right = false;
		}else if(axisH > 0 || Input.GetKey("[6]")){
			//右への指定
			menu_right = true;
			menu_left = false;
		}else{
			menu_left = false;
			menu_right = false;
		}
		

		// reading is true only on the first frame of a press and false while the button stays
		// held. On the release frame menu_enter turns true, and the next idle frame clears both
		// flags and the latch.
		if(Input.GetButton("Fire1") || Input.GetKey("enter")) {
			if(!wait_free_reading){
				reading = true;
				wait_free_reading = true;
			}else{
				reading = false;
			}
		}else if(Input.GetButtonUp("Fire1") || Input.GetKeyUp("enter")){
			menu_enter = true;
		}else{
			reading = false;
			menu_enter = false;
			wait_free_reading = false;
		}

		if(Input.GetButton("Fire2") || Input.GetKey(KeyCode.Menu)) {
			if(!wait_free_sysmenu){
				menu_switch = true;
			}
		}else{
			menu_switch = false;
			wait_free_sysmenu = false;
		}
		
		if(Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Mouse2)) {
			if(!wait_free_jump){
				enableJump = true;
				wait_free_jump = true;
			}
		}else if(Input.GetButtonUp("Jump") || Input.GetKeyUp(KeyCode.Mouse2)) {
			enableJump = false;
			wait_free_jump = false;
		}
		
		// Runs after the Fire1 block, so a downward scroll forces reading true on every frame it
		// lasts, and the first frame after scrolling clears it.
		if(Input.GetAxis("Mouse ScrollWheel") < 0){
			enableMouseScrollWheel = true;
			reading = true;
		}else if(enableMouseScrollWheel){
			enableMouseScrollWheel = false;
			reading = false;
		}
		
		//Androidで戻るボタンが押されたら終了する
		if(Application.platform == RuntimePlatform.Android){
        	if (Input.GetKey(KeyCode.Escape)){
				Application.Quit();
				return;
			}
		}
	}
	
	static public void waitFreeReading(){
		wait_free_reading = true;
		reading = false;
	}
	
	static public void waitFreeSysMenu(){
		wait_free_sysmenu = true;
		menu_switch = false;
	}
	
	/// <summary>
	/// Scales the window cursor into a screen_w-wide space; cursor_x 480 in a 960-wide window with
	/// screen_w 640 gives 320.
	/// </summary>
	static public float getPixCurX(int screen_w){
		float pixX;
		pixX = (float)cursor_x/(float)Screen.width;
		pixX *= screen_w;
		return pixX;
	}
	
	static public float getPixCurY(int screen_h){
		float pixY;
		pixY = (float)cursor_y/(float)Screen.height;
		pixY *= screen_h;
		return pixY;
	}
}
