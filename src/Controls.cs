/*
 * Draws a controls screen centred in the window, listing each action next to a button that shows
 * its key. A 410 by 560 box is drawn, then a GUI group with the same rectangle makes every later
 * rect relative to the box's top-left corner. The Back button loads the "Options Menu" scene. The
 * KeyCode fields hold keyboard, mouse and joystick bindings with defaults. The constructor copies
 * kbMoveRight into kbMoveRightText.
 */
using UnityEngine;

public class Controls : MonoBehaviour {

	public KeyCode kbMoveRight = KeyCode.D;
	public KeyCode kbMoveLeft = KeyCode.A;
	public KeyCode kbMoveUp = KeyCode.W;
	public KeyCode kbMoveDown = KeyCode.S;
	
	public KeyCode kbFire = KeyCode.Mouse0;
	public KeyCode kbSecondaryFire = KeyCode.Mouse1;
	public KeyCode kbTertiaryFire = KeyCode.Mouse2;
	
	public KeyCode kbJump = KeyCode.Space;
	
	public KeyCode kbMoveRightText;
	
	public KeyCode cFire = KeyCode.Joystick1Button0;
	public KeyCode cSecondaryFire = KeyCode.Joystick1Button1;
	public KeyCode cTertiaryFire = KeyCode.Joystick1Button2;
	public KeyCode cJump = KeyCode.Joystick1Button3;
	
	public Controls () {
		kbMoveRightText = kbMoveRight;
	}
	
	// Use this for initialization
	public virtual void Start () {
		Debug.Log(kbMoveRight);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void OnGUI () {
		// The box is offset from the screen centre by half its size. For example, on a 1280 by 720
		// screen it starts at x 435 and y 80, so it spans 435 to 845 and 80 to 640.
		GUI.Box (new Rect ((Screen.width / 2 - 205),(Screen.height / 2 - 280), 410, 560),"");
		
		GUI.BeginGroup(new Rect ((Screen.width / 2 - 205),(Screen.height / 2 - 280), 410, 560));
		
	GUI.Label(new Rect(5,15,110,30),"Pause: ");
	GUI.Label(new Rect(112,15,100,30),"Esc");

		//MOVE RIGHT
	GUI.Label(new Rect(5,60,110,30),"Move Forward: ");
	if(GUI.Button (new Rect(150,55,100,40),"D"))
	{
		var e  =  Event.current;
        if (e.isKey && e.keyCode != KeyCode.None) 
			Debug.Log("Detected key code: " + e.keyCode);	
	}
	
	//MOVE LEFT
	GUI.Label(new Rect(5,110,110,30),"Move Backwards: ");
	if(GUI.Button (new Rect(150,105,100,40),"A"))
	{
	}
	
	//MOVE UP
	GUI.Label(new Rect(5,160,110,30),"Move Up: ");
	if(GUI.Button (new Rect(150,155,100,40),"W"))
	{
	}
	
	//MOVE DOWN
	GUI.Label(new Rect(5,210,110,30),"Move Down: ");
	if(GUI.Button (new Rect(150,205,100,40),"S"))
	{
	}
	
	//JUMP
	GUI.Label(new Rect(5,260,110,30),"Jump: ");
	if(GUI.Button (new Rect(150,255,100,40),"Spacebar"))
	{
	}
	
	//FIRE
	GUI.Label(new Rect(5,310,110,30),"Blasters/Rockets: ");
	if(GUI.Button (new Rect(150,305,100,40),"Left Click"))
	{
	}
	
	//SECONDARY FIRE
	GUI.Label(new Rect(5,360,110,30),"Drop Mines: ");
	if(GUI.Button (new Rect(150,355,100,40),"Right Click"))
	{
	}
	
	//TERTIARY FIRE
	GUI.Label(new Rect(5,410,110,30),"Magnet Rims: ");
	if(GUI.Button (new Rect(150,405,100,40),"Middle Click"))
	{
	}

		// Because this is inside the group, y 500 means 500 pixels below the box's top, near its
		// bottom edge.
		if(GUI.Button (new Rect(5,500,125,50),"Back"))
			Application.LoadLevel("Options Menu");

		// This closes the BeginGroup above, so any GUI drawn after it uses screen coordinates
		// again.
		GUI.EndGroup ();
		//end of menu
		
		
	}
}
