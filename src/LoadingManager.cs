/*
 * Singleton loading overlay: fadeOut hands the fade to Utils.FadeOut and deactivates the object 2
 * s later, after FADEOUT_TIME plus 0.5 s.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
	public static LoadingManager instance {get; private set;}
	public const float FADEOUT_TIME = 1.5f;
	
	private void Awake (){
		instance = this;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	public void fadeOut(){
		Utils.FadeOut(gameObject, FADEOUT_TIME, 0, 0.5f);
		Invoke("deactiveObject", FADEOUT_TIME+0.5f);
	}
	
	private void deactiveObject(){
		gameObject.SetActive(false);
	}
}
