/*
 * Each frame, enables the Player's CharacterController and this GUITexture while the LevelScript
 * is not paused and disables both while it is, then resizes the button to fit the screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class CalculateButtonSize : MonoBehaviour{
	public GUITexture button;
	public LevelScript g;
	float sW,sH,wR,hR;

	void Start () {
		button=GetComponent<GUITexture>();
		g=FindObjectOfType<LevelScript>();
	}
	
void Update () {
		sH = Screen.height;
		sW = Screen.width;
			if(g){
		if(!g.isPause){
			print("amk");
		GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled=true;
	gameObject.GetComponent<GUITexture>().enabled=true;}
	else{
		print("lan");
				GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled=false;
		gameObject.GetComponent<GUITexture>().enabled=false;}}
		// The square's side is screen height / 5.2, inset 10 pixels from the right; at 1920x1080
		// the side is about 207.7 and x about 1702.3.
		button.pixelInset=new Rect(sW-sH/5.2f-10,10,sH/5.2f,sH/5.2f);
	}
}
