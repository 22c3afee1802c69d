/*
 * Turns this object toward the nearer of GameManager's player and companion, then fires a ray of
 * length 10 from Origin. When the hit object's tag is in Tags, it spawns Bullet at the hit point.
 * Shoot drives the whole sequence by calling GetNearestEnemy first, and the candidate lists are
 * rebuilt on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Fire : MonoBehaviour
{
    GameObject Player, Companion;
    GameObject Muzzle;

    public List<string> Tags = new List<string>();
    public GameObject Gun;
    public Transform Origin;    
    RaycastHit R_Hit;
    public GameObject Bullet;
    Transform Nearest_Enemy;
    List<Transform> Enemies_Pos = new List<Transform>();
    public List<GameObject> EnemiesInRange = new List<GameObject>();
    
	void Start ()
    {
        Muzzle = Gun.transform.FindChild("Muzzle_Flash").gameObject;
    }
	
	void Update ()
    {

	}

    public void GetNearestEnemy()
    {
        EnemiesInRange.Clear();
        Enemies_Pos.Clear();
        Player = GameManager._Player;
        Companion = GameManager._Companion;
        if (Player != null) { EnemiesInRange.Add(Player); }
        if (Companion != null) { EnemiesInRange.Add(Companion); }

        for (int i = 0; i < EnemiesInRange.Count; i++)
        {
            Enemies_Pos.Add(EnemiesInRange[i].transform);
        }

        Nearest_Enemy = null;
        // Acts as a range cap: a candidate 100 units or more away is never chosen, and if no
        // candidate is closer the object does not turn.
        float ClosestDistance = 100;
        for (int i = 0; i < Enemies_Pos.Count; i++)
        {
            float Distance = Vector3.Distance(this.gameObject.transform.position, Enemies_Pos[i].transform.position);
            if (Distance < ClosestDistance)
            {
                ClosestDistance = Distance;
                Nearest_Enemy = Enemies_Pos[i];
            }
        }
        if (Nearest_Enemy != null)
        {
            this.transform.LookAt(Nearest_Enemy);
        }
    }
    public void Shoot()
    {
        GetNearestEnemy();
        Vector3 direction = Origin.transform.TransformDirection(Vector3.forward);
        // The muzzle flash is shown whether or not the ray hits anything.
        Muzzle.SetActive(true);
        if (Physics.Raycast(Origin.transform.position, direction, out R_Hit, 10))
        {
            if (Tags.Contains(R_Hit.collider.gameObject.tag))
            {
                Instantiate(Bullet, R_Hit.point, Quaternion.identity);
            }
        }
    }
}
