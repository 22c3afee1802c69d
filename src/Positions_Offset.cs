/*
 * Each time the object is enabled, or when Player_Pos is called, moves it to Position_Obj's
 * position plus Offset.
 */
using UnityEngine;

public class Positions_Offset : MonoBehaviour
{
    public GameObject Position_Obj;
    public Vector3 Offset;
    void OnEnable()
    {
        Player_Pos();
    }
    // Update is called once per frame
    void Update ()
    {
	
	}
    public void Player_Pos()
    {
        this.gameObject.transform.position = Position_Obj.transform.position + Offset;
    }
}
