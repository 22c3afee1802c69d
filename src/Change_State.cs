/*
 * Sets the linked vehicle's state on enable: Player_State takes precedence and selects Player,
 * AI_State selects Moving, and with neither set the state stays unchanged.
 */
using UnityEngine;

public class Change_State : MonoBehaviour {

    #region Variables

    public Vehicle_Functions V_Func;

    public bool Player_State, AI_State;

    #endregion

    // Use this for initialization

    void OnEnable()
    {
        if (Player_State)
        {
            V_Func.VehicleCurrentState = Vehicle_Functions.CarState.Player;
        }
        else if (AI_State)
        {
            V_Func.VehicleCurrentState = Vehicle_Functions.CarState.Moving;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
