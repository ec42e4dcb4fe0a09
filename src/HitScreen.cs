/*
 * Draws a full-screen red flash; other code sets alpha to 1, and it fades by speed per second.
 */
using UnityEngine;

public class HitScreen : MonoBehaviour {

	public static HitScreen Instance;
	public Texture2D txt;
	
	private Rect rect;
	public float alpha;
	public float speed;

	void Start() {
		Instance = this;
		rect = new Rect(0,0,Screen.width, Screen.height);
	}

	void Update() {
		if(alpha > 0) {
			alpha -= speed * Time.deltaTime;
		}
	}

	void OnGUI() {
		GUI.color = new Color(255,0,0,alpha);


		GUI.DrawTexture(rect, txt);
	}

}
