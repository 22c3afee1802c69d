/*
 * Drives the player's attacks and weapon choice. PlayerTrigger fills EnemiesInRange, and
 * GetNearestEnemy prunes and scans it. The melee, stealth and shackle attacks use that scan to set
 * the player's position and facing before they fire animator triggers and turn on hit colliders.
 * ChangeWeapon cycles CurrentIndex through WeaponsInHand plus a bare-hands state, shows the
 * matching holder, and passes the choice to vMeleeManager and a SetCombatID message. Shoot does
 * not rescan, so it aims at whatever the last scan found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Attack_System : MonoBehaviour {

	/// <summary>
	/// Set only by GetNearestEnemy, and null when no enemy is closer than 100 units. Shoot reads it
	/// as it stands.
	/// </summary>
	private Transform Nearest_Enemy;
	public Transform Origin;
	private RaycastHit R_Hit;
	public GameObject Bullet;
	private GameObject Muzzle;
	[HideInInspector]
	public GameObject CurrentWeapon;

	private List <Transform> Enemies_Pos = new List <Transform> ();

	public List <GameObject> EnemiesInRange = new List <GameObject> ();
	public List <GameObject> WeaponsHandlers = new List <GameObject> ();
	/// <summary>
	/// Paired by index with WeaponsHandlers: entry i of each is hidden and shown together, so
	/// WeaponsHandlers needs at least as many entries.
	/// </summary>
	public List <GameObject> WeaponsInHand = new List <GameObject> ();

	/// <summary>
	/// -1 means bare hands; any other value is an index into WeaponsInHand.
	/// </summary>
	private int CurrentIndex = -1;

	private vMeleeManager meleeManager;
	private Animator animator;

	public GameObject Stealth_Collider;
	public GameObject Shackle_Collider;
	public GameObject Bat_Collider;

	private Invector.CharacterController.vTopDownController TopDownController;

	public Sprite Bat;
	public Sprite Gun;
	public Sprite Punch;

	void Awake(){
		animator = GetComponent <Animator> ();
		meleeManager = GetComponent <vMeleeManager> ();
		TopDownController = GetComponent <Invector.CharacterController.vTopDownController> ();
	}

	void Update(){
		// At 25 health or less PlayerWalk is 1, above 25 it is 0. The current value is checked
		// first, so the animator is written only when it changes.
		if (TopDownController.currentHealth <= 25 && animator.GetFloat ("PlayerWalk") != 1) {
			animator.SetFloat ("PlayerWalk", 1);
				} 
		else if (TopDownController.currentHealth > 25 && animator.GetFloat ("PlayerWalk") != 0) {
			animator.SetFloat ("PlayerWalk", 0);
		}

	}


	public void GetNearestEnemy (){
		Enemies_Pos.Clear ();
		// Runs backward so a removal does not skip the next entry. Enemies whose tag became
		// Untagged are dropped here.
		for (int i = EnemiesInRange.Count - 1; i> -1; i--) {
			if (EnemiesInRange[i].gameObject.tag == "Untagged"){
				EnemiesInRange.Remove (EnemiesInRange[i]);
			}
		}
		for (int i = 0; i < EnemiesInRange.Count; i++) {
			Enemies_Pos.Add (EnemiesInRange [i].transform);
		}
		Nearest_Enemy = null;
		// Starting at 100 means an enemy 100 or more units away is never picked. For example,
		// enemies at 12 and 7 units give the one at 7.
		float minDist = 100;
		for (int i = 0; i < Enemies_Pos.Count; i++) {
			float tempDist = Vector3.Distance (gameObject.transform.position, Enemies_Pos [i].transform.position);
			if (tempDist < minDist) {
					minDist = tempDist;
					Nearest_Enemy = Enemies_Pos [i];
			}	
		}
	}


	public void Melee_Attack (){
		GetNearestEnemy ();
		if (Nearest_Enemy != null) {
			transform.LookAt (Nearest_Enemy.transform);
		}
	}

	public void Stealth_Attack(){
		GetNearestEnemy ();
		if (Nearest_Enemy != null) {
			// The enemy needs a child named Stealth_Offset. The player moves there, the enemy
			// turns toward the player, then rotates 180 on Y so it no longer faces the player.
			gameObject.transform.position = Nearest_Enemy.gameObject.transform.FindChild("Stealth_Offset").transform.position;
			Nearest_Enemy.gameObject.transform.LookAt (gameObject.transform.position);
			Nearest_Enemy.transform.Rotate (Nearest_Enemy.transform.localRotation.x, 180, Nearest_Enemy.transform.localRotation.z);
			transform.LookAt (Nearest_Enemy.transform);
		}
		// If the weapon's ATK_ID is 4, the bat animation plays and Wait turns on the bat collider
		// after 1.4 seconds. Other weapons do nothing here, and bare hands turn on the stealth
		// collider at once.
		if (meleeManager.currentMeleeWeaponRA != null) {
			if (meleeManager.currentMeleeWeaponRA.ATK_ID == 4) {
				animator.SetTrigger ("Bat_Attack");
				StartCoroutine ("Wait");
			}
		} else {
			animator.SetTrigger ("Stealth_Attack");
			Stealth_Collider.SetActive (true);
		}
	}


	private IEnumerator Wait(){

		yield return new WaitForSeconds (1.4f);
		Bat_Collider.SetActive (true);
	}

	public void Shackle_Attack(){
		GetNearestEnemy ();
		if (Nearest_Enemy != null) {
			// The enemy needs a Shackle_Offset child. The animation and collider still fire when
			// no enemy was found.
			gameObject.transform.position = Nearest_Enemy.gameObject.transform.FindChild("Shackle_Offset").transform.position;
			transform.LookAt (Nearest_Enemy.transform);
			Nearest_Enemy.gameObject.transform.LookAt (gameObject.transform.position);
		}
		animator.SetTrigger ("Shackle_Attack");
		Shackle_Collider.SetActive (true);
	}

	public void Shoot(){
		// Muzzle is assigned in ChangeWeapon and Gun_Only, so a weapon with a Muzzle_Flash child
		// must have been selected before this runs.
		Muzzle.SetActive (true);
			GameManager.FireSound (.8f);
			if (Nearest_Enemy != null) {

			// A bullet spawns only if the first collider on the line from Origin is tagged Enemy,
			// so anything in between blocks it. The flash and sound play either way.
			if (Physics.Linecast (Origin.transform.position, Nearest_Enemy.transform.position, out R_Hit)) {
				if (R_Hit.collider.gameObject.tag == "Enemy") {
						Instantiate (Bullet, R_Hit.point, Quaternion.identity);
				}
			}
		} 
	}

	public void ChangeWeapon(){
		if (WeaponsInHand.Count > 0) {
			// From bare hands this takes the first weapon. Otherwise it takes the next one, and
			// after the last it returns to bare hands; with two weapons the order is -1, 0, 1, -1.
			if (CurrentIndex == -1) {
				CurrentIndex = CurrentIndex + 1;
				CurrentWeapon = WeaponsInHand [CurrentIndex];
			}
			else {
				for (int i = 0; i < WeaponsInHand.Count; i++) {
					if (CurrentIndex == i) {
						if (CurrentIndex + 1 == WeaponsInHand.Count) {
							CurrentIndex = -1;
							CurrentWeapon = null;
						} else {
							CurrentIndex = i + 1;
							CurrentWeapon = WeaponsInHand [i + 1];
							break;
						}
					}
				}
			}
			}

		// Hides every weapon first, then shows only the selected pair.
		for (int i = 0; i < WeaponsInHand.Count; i++) {
			WeaponsHandlers [i].SetActive (false);
			WeaponsInHand [i].SetActive (false);
		}
		if (CurrentIndex != -1) {
			WeaponsHandlers [CurrentIndex].SetActive (true);
			WeaponsInHand [CurrentIndex].SetActive (true);
		}

		// Muzzle keeps its old value when the chosen weapon has no Muzzle_Flash child or bare
		// hands are chosen.
		if (CurrentWeapon != null) {
			if (CurrentWeapon.transform.FindChild ("Muzzle_Flash")) {
				Muzzle = CurrentWeapon.transform.FindChild ("Muzzle_Flash").gameObject;
			}
		}
		// NoWeapon clears the melee weapon before UpdateHandler runs. SetWeaponCharacterstics then
		// sets it again from the selection.
		NoWeapon ();
		meleeManager.UpdateHandler ();
		SetWeaponCharacterstics ();
		Attack_Sprite ();
		}

	void Attack_Sprite(){
		if (CurrentWeapon != null && CurrentWeapon.gameObject.name == "Baseball bat") {
			GameManager.Attack_Sprite(Bat);
		}
	}

	/// <summary>
	/// Takes the vMeleeWeapon from the selected weapon's children and sends the combat ID to this
	/// object's components through SendMessage. With no selection it falls back to NoWeapon.
	/// </summary>
	public void SetWeaponCharacterstics(){
		
			if (CurrentIndex != -1) {
				meleeManager.currentMeleeWeaponRA = WeaponsInHand [CurrentIndex].GetComponentInChildren < vMeleeWeapon> ();
				SendMessage ("SetCombatID", meleeManager.GetCombatID (), SendMessageOptions.DontRequireReceiver);
				} else {
				NoWeapon ();
				}
	}

	public void NoWeapon(){
		meleeManager.currentMeleeWeaponRA = null;
		SendMessage ("SetCombatID", meleeManager.GetCombatID (), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Goes straight to bare hands without cycling. Muzzle and the attack sprite are left as they
	/// were.
	/// </summary>
	public void Punch_Only(){
		CurrentIndex = -1;
		CurrentWeapon = null;
		for (int i = 0; i < WeaponsInHand.Count; i++) {
			WeaponsHandlers [i].SetActive (false);
			WeaponsInHand [i].SetActive (false);
		}
		meleeManager.currentMeleeWeaponRA = null;
		SendMessage ("SetCombatID", meleeManager.GetCombatID (), SendMessageOptions.DontRequireReceiver);
		meleeManager.UpdateHandler ();
	}

	public void Bat_Only(){
		// Steps the weapon cycle from bare fists to the weapon Attack_Sprite knows as the bat.
		Punch_Only ();
		// If no weapon is named Baseball bat, FindIndex gives -1 and ChangeWeapon is never called,
		// leaving bare hands. If the bat is at index 1, two calls step -1 to 0 to 1.
		int bat = WeaponsInHand.FindIndex (w => w.name == "Baseball bat");
		for (int i = 0; i <= bat; i++) {
			ChangeWeapon ();
		}
	}

	public void Gun_Only(){
		// Expects the gun at index 0 and a non-empty WeaponsInHand. It does the same show, hide
		// and melee update as ChangeWeapon, but leaves the sprite alone.
		CurrentIndex = 0;
		CurrentWeapon = WeaponsInHand [0];

		for (int i = 0; i < WeaponsInHand.Count; i++) {
			WeaponsHandlers [i].SetActive (false);
			WeaponsInHand [i].SetActive (false);
		}
		if (CurrentIndex != -1) {
			WeaponsHandlers [CurrentIndex].SetActive (true);
			WeaponsInHand [CurrentIndex].SetActive (true);
		}
		if (CurrentWeapon.transform.FindChild ("Muzzle_Flash")) {
			Muzzle = CurrentWeapon.transform.FindChild ("Muzzle_Flash").gameObject;
		}

		NoWeapon ();
		meleeManager.UpdateHandler ();
		SetWeaponCharacterstics ();
	}

}
