using UnityEngine;

/// <summary>
/// Each button press flips the firing animation on or off, so the presses must alternate.
/// </summary>
public class Fire_Toggle : MonoBehaviour {

    #region Variables

    Animator Player_Animator;

    bool isFiring;

    #endregion

    // Use this for initialization
    void Start () {

        Player_Animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    //Public function used on button executed call
    public void Car_Fire()
    {
        //Toggle firing state
        isFiring = !isFiring;

        //Play Player Animation
        Player_Animator.SetBool("Fire", isFiring);
    }
}
