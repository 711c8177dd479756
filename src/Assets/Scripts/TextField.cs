/*
 * Implements a one-line text input drawn on a TextMesh. Instances share a static focus index. Each
 * instance takes an id from nextFocusID in Start, Tab cycles focus through the ids, and a mouse
 * release on the object focuses it with the cursor at the end. The focused instance edits oldText
 * at cursorPos and redraws it with a blinking underscore cursor, shown as asterisks when password
 * is set, while other instances just mirror oldText.
 */
using UnityEngine;

public class TextField : MonoBehaviour {
	public static int nextFocusID;
	int focusId;
	
	public TextMesh text;
	public string allowedCharacters;
	public int characterLimit = 7;
	public bool password;
	
	public string oldText = string.Empty;
	
	int cursorPos;
	
	float timer;
	public static bool onceTab;
	
	public string color = "000000";
	// Use this for initialization
	void Start () {
		focusId = nextFocusID++;
	}
	
	public static int focus = 0;
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Tab)){
			// onceTab is static, so one Tab press moves focus once: the first instance to see the
			// press increments focus, and the rest skip it until Tab is released.
			if(!onceTab){
				onceTab = true;
				focus++;
				if(focus >= nextFocusID){
					focus = 0;
				}
			}
		}else{
			onceTab = false;
		}
		if(Mouse.trueUpObjName == name){
			cursorPos = oldText.Length;
			focus = focusId;
			timer = 0;
		}
		
		if(focusId == focus){
			timer += Time.deltaTime;
			if(!password){
				if(timer < 0.5f){
					text.text = oldText.Insert(cursorPos,"_");
				}else{
					text.text = oldText.Insert(cursorPos,"<color=#"+color+">_</color>");
				}
			}
			if(timer > 1f){
				timer = 0;
			}
				
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				if(cursorPos > 0){
					cursorPos--;
				}
			
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				if(cursorPos < oldText.Length){
					cursorPos ++;
				}
			}else if(Input.GetKeyDown(KeyCode.Delete)){
				if(cursorPos < oldText.Length){
					oldText = oldText.Remove(cursorPos,1);
				}
				
			}else if(Input.GetKeyDown(KeyCode.Backspace)){
				if(cursorPos > 0){
					cursorPos--;
					oldText = oldText.Remove(cursorPos,1);
				}
			}else if(characterLimit > oldText.Length){
				for(int i = 0; i < allowedCharacters.Length;i++){
					if(Input.GetKeyDown(allowedCharacters[i].ToString())){
						if(Input.GetKey(KeyCode.LeftShift)|| Input.GetKey(KeyCode.RightShift)){
							oldText = oldText.Insert(cursorPos,allowedCharacters[i].ToString().ToUpper());
						}else{
							oldText = oldText.Insert(cursorPos,allowedCharacters[i].ToString());
						}
						cursorPos ++;
						break;
					}
				}
			}
			
			if(password){
				text.text = string.Empty;
				// The mask has the same length as oldText, so cursorPos stays a valid insert
				// index.
				for(int i = 0; i < oldText.Length;i++){
					text.text += "*";
				}
				
				if(timer < 0.5f){
					text.text = text.text.Insert(cursorPos,"_");
				}else{
					
					text.text = text.text.Insert(cursorPos,"<color=#"+color+">_</color>");
				}
			}
		}else if(text.text != oldText){
			if(password){
				text.text = string.Empty;
				for(int i = 0; i < oldText.Length;i++){
					text.text += "*";
				}
			}else{
				text.text = oldText;
			}
		}
	}
}
