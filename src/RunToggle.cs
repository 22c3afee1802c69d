using UnityEngine;
using UnityEngine.UI;

public class RunToggle : MonoBehaviour {
	public Sprite Run;
	public Sprite Walk;
	private Image Button_Sprite;

	// Use this for initialization
	void Start () {
		Button_Sprite = GetComponent <Image> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each press flips GameManager.Run_ and swaps the sprite with it, showing Walk while running.
	/// </summary>
	public void Run_Toggle(){
		if (!GameManager.Run_) {
			Button_Sprite.sprite = Walk;
			GameManager.Run_ = true;
		} else {
			Button_Sprite.sprite = Run;
			GameManager.Run_ = false;
		}
	}
}
