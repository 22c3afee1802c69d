/*
 * Drives a shooting character. PlayerEnter and PlayerExit fill a detection list, and FixedUpdate
 * starts and stops the Fire animator flag from it. Shoot fires a raycast along Origin's forward. A
 * player resolves its hit directly, while enemies and companions first prune dead targets, turn to
 * the nearest one and fire through Fire_AI. A hit either damages a Vehicle_Functions car or kills
 * another Vehicle_Firing through Dead, which untags it so later pruning drops it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicle_Firing : MonoBehaviour {

    #region Variables

    public enum Character_Type
    {
        Player,
        Enemy,
        Companion
    }

    public Character_Type CharacterType;

    /// <summary>
    /// Tags a raycast hit must carry before it is damaged or killed; hits with other tags are
    /// ignored.
    /// </summary>
    public List<string> Tags = new List<string>();

    public string TagToDetect;

    public int Fire_Range;

    public int Car_Damage;

    private RaycastHit R_Hit;

    public GameObject Muzzle;

    public GameObject Origin;

    private Animator animator;

    public bool isDead;

    List<Transform> Enemies_Pos = new List<Transform>();

    public Transform Nearest_Enemy;

    bool isFiring;

    /// <summary>
    /// Passed as the raycast layer mask, so only colliders on layers in this mask can be hit.
    /// </summary>
    public LayerMask LayerToIgnore;

    public List<GameObject> EnemiesInRange = new List<GameObject>();

    #endregion

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Writes the Fire flag only when the list changes between empty and non-empty, so the animator
    /// is not set every physics step.
    /// </summary>
    void FixedUpdate()
    {
        if(EnemiesInRange.Count > 0 && !isFiring)
        {
            isFiring = true;
            animator.SetBool("Fire", true);
        }
        else if(EnemiesInRange.Count == 0 && isFiring)
        {
            isFiring = false;
            animator.SetBool("Fire", false);
        }
    }

    /// <summary>
    /// Disabling the collider keeps later rays from hitting this body, and the Untagged tag is what
    /// Look_Enemy uses to prune it from other lists.
    /// </summary>
    public void Dead()
    {
        GetComponent<CapsuleCollider>().enabled = false;
        isDead = true;
        animator.SetTrigger("Death");
        gameObject.tag = "Untagged";
    }

    void Shoot()
    {

        Vector3 fwd = Origin.transform.TransformDirection(Vector3.forward);

        Muzzle.SetActive(true);

        GameManager.AKSound(0.75f);

        if (CharacterType == Character_Type.Player)
        {
            if (Physics.Raycast(Origin.transform.position, fwd, out R_Hit, Fire_Range, LayerToIgnore))
            {
                GameObject _Hit = R_Hit.collider.gameObject;
                // Layer 22 hits take Car_Damage through Vehicle_Functions; any other tagged hit
                // must carry Vehicle_Firing and is killed at once unless already dead.
                if (Tags.Contains(_Hit.tag))
                {
                    //if it is a car
                    if(_Hit.layer == 22)
                    {
                        _Hit.GetComponent<Vehicle_Functions>().ApplyDamage(Car_Damage);
                    }
                    else if (!_Hit.GetComponent<Vehicle_Firing>().isDead)
                    {
                        _Hit.GetComponent<Vehicle_Firing>().Dead();
                        EnemiesInRange.Remove(_Hit);
                    }
                }
            }
        }
        else if (CharacterType == Character_Type.Enemy)
        {
            Look_Enemy();
        }
        else if(CharacterType == Character_Type.Companion)
        {
            Look_Enemy();
        }
    }

    void Fire_AI()
    {
        Vector3 fwd = Origin.transform.TransformDirection(Vector3.forward) * Fire_Range;

        Muzzle.SetActive(true);

        GameManager.AKSound(0.5f);

        if (CharacterType == Character_Type.Enemy)
        {
            if (Physics.Raycast(Origin.transform.position, fwd, out R_Hit, Fire_Range, LayerToIgnore))
            {
                GameObject _Hit = R_Hit.collider.gameObject;
                if (Tags.Contains(_Hit.tag))
                {
                    // Enemy fire checks no layer, so any hit with a listed tag must carry
                    // Vehicle_Functions to take damage.
                    _Hit.GetComponent<Vehicle_Functions>().ApplyDamage(Car_Damage);
                }
            }
        }
        else if (CharacterType == Character_Type.Companion)
        {
            if (Physics.Raycast(Origin.transform.position, fwd, out R_Hit, Fire_Range, LayerToIgnore))
            {
                GameObject _Hit = R_Hit.collider.gameObject;
                if (Tags.Contains(_Hit.tag))
                {
                    //if it is a car
                    if (_Hit.layer == 22)
                    {
                        _Hit.GetComponent<Vehicle_Functions>().ApplyDamage(Car_Damage);
                    }
                    else
                    {
                        // The target leaves this list whether or not it was already dead, so the
                        // companion stops tracking it either way.
                        if (!_Hit.GetComponent<Vehicle_Firing>().isDead)
                        {
                            _Hit.GetComponent<Vehicle_Firing>().Dead();
                        }

                        //Remove it from the list
                        if (EnemiesInRange.Contains(_Hit))
                        {
                            EnemiesInRange.Remove(_Hit);
                        }

                    }
                }
            }
        }
    }

    public void Look_Enemy()
    {
        Enemies_Pos.Clear();

        //This Code is used to remove any enemies that are dead from list
        for (int i = EnemiesInRange.Count - 1; i > -1; i--)
        {
            // Walking backwards lets removal proceed without skipping the element that shifts into
            // index i.
            if (EnemiesInRange[i].gameObject.tag == "Untagged")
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

        Distance_Calculator();
    }

    /// <summary>
    /// Keeps the closest target under 100 units: with targets at 30 and 120, the one at 30 wins; if
    /// none is under 100, Nearest_Enemy stays null and no turn happens, yet Fire_AI still fires
    /// along the current facing.
    /// </summary>
    private void Distance_Calculator()
    {
        Nearest_Enemy = null;

        //No enemy is closer than this value
        float ItemDistance = 100;

        //Loop through each Type of enemeis
        for (int i = 0; i < Enemies_Pos.Count; i++)
        {
            float distance = Vector3.Distance(gameObject.transform.position, Enemies_Pos[i].transform.position);

            if (distance < ItemDistance)
            {
                ItemDistance = distance;
                Nearest_Enemy = Enemies_Pos[i];
            }
        }

        //If Nearest enemey isn't null then look at him, and shoot
        if (Nearest_Enemy != null)
        {
            transform.LookAt(Nearest_Enemy.transform);
        }

        //Fire
        Fire_AI();
    }

    /// <summary>
    /// Adds the object when its tag matches TagToDetect; duplicates are not checked, and
    /// PlayerExit's Remove drops only the first matching entry.
    /// </summary>
    public void PlayerEnter(Collider col)
    {
        if (col.gameObject.tag == TagToDetect)
        {
            EnemiesInRange.Add(col.gameObject);
        }
    }
    public void PlayerExit(Collider col)
    {
        if (col.gameObject.tag == TagToDetect)
        {
            EnemiesInRange.Remove(col.gameObject);
        }
    }
}
