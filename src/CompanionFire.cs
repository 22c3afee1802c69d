using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Aims at the nearest tagged enemy and spawns a bullet effect where the ray hits.
/// </summary>
public class CompanionFire : MonoBehaviour {

    #region Variables

    List<Transform> Enemies_Pos = new List<Transform>();

    Transform Nearest_Enemy;

    public List<GameObject> EnemiesInRange = new List<GameObject>();

    public Transform Origin;
    private RaycastHit R_Hit;
    public GameObject Bullet;

    public GameObject Gun;
    private GameObject Muzzle;

    #endregion

    // Use this for initialization
    void Start () {

        // The gun must have a direct child named "Muzzle_Flash".
        Muzzle = Gun.transform.FindChild("Muzzle_Flash").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GetNearestEnemy()
    {
        Enemies_Pos.Clear();

        //This Code is used to remove any enemies that are dead from list
        for(int i = EnemiesInRange.Count - 1; i > -1 ; i--)
        {
            if(EnemiesInRange[i].gameObject.tag == "Untagged")
            {
                //Remove from detection range
                EnemiesInRange.Remove(EnemiesInRange[i]);
            }
        }

        //Add the enemies ammount to the list from their respective Enemies_Pos List
        for (int i = 0; i < EnemiesInRange.Count; i++)
        {
            Enemies_Pos.Add(EnemiesInRange[i].transform);
        }

        Nearest_Enemy = null;

        //No enemy is closer than this value
        float ItemDistance = 100;

        //Loop through each Type of enemeis
        for(int i = 0; i < Enemies_Pos.Count; i++)
        {
            float distance = Vector3.Distance(gameObject.transform.position, Enemies_Pos[i].transform.position);

            if(distance < ItemDistance)
            {
                ItemDistance = distance;
                Nearest_Enemy = Enemies_Pos[i];
            }
        }

        //If Nearest enemey isn't null then look at him, and shoot
        if (Nearest_Enemy != null)
        {
            transform.LookAt(Nearest_Enemy);
        }
    }

    public void Shoot()
    {
        GetNearestEnemy();

        Vector3 fwd = Origin.transform.TransformDirection(Vector3.forward);

        Muzzle.SetActive(true);

        // This ray is limited to 10 units and has no layer mask, so the first collider along it
        // blocks the shot.
        if (Physics.Raycast(Origin.transform.position, fwd, out R_Hit, 10))
        {
            GameObject _Hit = R_Hit.collider.gameObject;
            if (_Hit.tag == "Enemy")
            {
                Instantiate(Bullet, R_Hit.point, Quaternion.identity);
            }
        }
    }


}
