/*
 * Opens the privacy policy page when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Privacy_Policy : MonoBehaviour {
	
	public void Policy_Btn () {


		Application.OpenURL ("http://studio.example/privacy.html");
	}


}
