/*
 * Drives the animal collection menu, storing lock state, costs, selection and XP in PlayerPrefs.
 * Start seeds defaults on first run, then refreshes button visuals, checks achievements,
 * highlights the selected animal and shows XP. Purchases go through unlockedAnimal: a locked
 * animal unlocks only if its cost fits the saved XP, which is then reduced, and any click also
 * selects the animal. Keys are built from each button GameObject's name, so names must match the
 * stored animal names such as Chicken.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CollectionManager : MonoBehaviour {

	/// <summary>
	/// Each animal field is a menu button whose name forms its PlayerPrefs keys and whose children
	/// are named Image Locked, Image Unlocked and Value.
	/// </summary>
	public GameObject chicken;
	public GameObject sheep;
	public GameObject pig;
	public GameObject rabbit;
	public GameObject goat;
	public GameObject cow;
	public GameObject bear;
	public GameObject lion;
	public GameObject elephant;
	public GameObject dragon;
	/// <summary>
	/// XP display: its own Text holds a label and its child Value holds the saved XP.
	/// </summary>
	public GameObject xp;

	private GameObject imageLocked;
	private GameObject imageUnlocked;
	private GameObject value;

	private int unlockedCount;
	private bool InsufficientXPRunning;

	void Awake () {
		
	}

	// Use this for initialization
	void Start () {
		CollectionsInit();
		CheckCollections();
		CheckAcheivements();
		GetSelectedAnimal();
		UpdateXP();
	}

	void CollectionsInit () {
		// A missing flag defaults to True, so a fresh install writes all defaults: only Chicken
		// unlocked at cost 0, the unlocked count at 1, and Chicken selected.
		if (PlayerPrefs.GetString("Collections_FirstRun", "True") == "True" ) {

			PlayerPrefs.SetInt("Collections_Unlocked", 1);
			PlayerPrefs.SetString("Collections_Chicken", "Unlocked");
			PlayerPrefs.SetString("Collections_Sheep", "Locked");
			PlayerPrefs.SetString("Collections_Pig", "Locked");
			PlayerPrefs.SetString("Collections_Rabbit", "Locked");
			PlayerPrefs.SetString("Collections_Goat", "Locked");
			PlayerPrefs.SetString("Collections_Cow", "Locked");
			PlayerPrefs.SetString("Collections_Bear", "Locked");
			PlayerPrefs.SetString("Collections_Lion", "Locked");
			PlayerPrefs.SetString("Collections_Elephant", "Locked");			
			PlayerPrefs.SetString("Collections_Dragon", "Locked");

			PlayerPrefs.SetFloat("Collections_Chicken_Cost", 0f);
			PlayerPrefs.SetFloat("Collections_Sheep_Cost", 50f);
			PlayerPrefs.SetFloat("Collections_Pig_Cost", 100f);
			PlayerPrefs.SetFloat("Collections_Rabbit_Cost", 200f);
			PlayerPrefs.SetFloat("Collections_Goat_Cost", 100f);
			PlayerPrefs.SetFloat("Collections_Cow_Cost", 100f);
			PlayerPrefs.SetFloat("Collections_Bear_Cost", 250f);
			PlayerPrefs.SetFloat("Collections_Lion_Cost", 400f);
			PlayerPrefs.SetFloat("Collections_Elephant_Cost", 400f);
			PlayerPrefs.SetFloat("Collections_Dragon_Cost", 1000f);

			PlayerPrefs.SetString("Collections_Selected", "Chicken");
			PlayerPrefs.SetString("Collections_FirstRun", "False");
		} else if (PlayerPrefs.GetString("Collections_FirstRun") == "False"){
			PlayerPrefs.GetString("Collections_Chicken");
			PlayerPrefs.GetString("Collections_Sheep");
			PlayerPrefs.GetString("Collections_Pig");
			PlayerPrefs.GetString("Collections_Rabbit");
			PlayerPrefs.GetString("Collections_Goat");
			PlayerPrefs.GetString("Collections_Cow");
			PlayerPrefs.GetString("Collections_Bear");
			PlayerPrefs.GetString("Collections_Lion");
			PlayerPrefs.GetString("Collections_Elephant");
			PlayerPrefs.GetString("Collections_Dragon");
		}
		PlayerPrefs.Save();

	}

	void UpdateXP (){
		// GetFloat returns 0 when XP was never saved, so the display then reads 0.
		xp.transform.FindChild("Value").GetComponent<Text>().text = PlayerPrefs.GetFloat("XP").ToString();
	}

	void SetSelectedAnimal (GameObject animal) {
		// Stores the GameObject name, which GetSelectedAnimal matches against its case labels.
		PlayerPrefs.SetString("Collections_Selected", animal.name);
	}

	void GetSelectedAnimal () {

		// reset animal button colours
		chicken.GetComponent<Image>().color = Color.gray;
		sheep.GetComponent<Image>().color = Color.gray;
		pig.GetComponent<Image>().color = Color.gray;
		rabbit.GetComponent<Image>().color = Color.gray;
		goat.GetComponent<Image>().color = Color.gray;
		cow.GetComponent<Image>().color = Color.gray;
		bear.GetComponent<Image>().color = Color.gray;
		lion.GetComponent<Image>().color = Color.gray;
		elephant.GetComponent<Image>().color = Color.gray;
		dragon.GetComponent<Image>().color = Color.gray;

		// Buttons were all grayed above, so only the saved selection turns green; an unknown name
		// leaves every button gray.
		switch (PlayerPrefs.GetString("Collections_Selected") ) {
		case "Chicken":
			chicken.GetComponent<Image>().color = Color.green;
			break;
		case "Sheep":
			sheep.GetComponent<Image>().color = Color.green;
			break;
		case "Pig":
			pig.GetComponent<Image>().color = Color.green;
			break;
		case "Rabbit":
			rabbit.GetComponent<Image>().color = Color.green;
			break;
		case "Goat":
			goat.GetComponent<Image>().color = Color.green;
			break;
		case "Cow":
			cow.GetComponent<Image>().color = Color.green;
			break;
		case "Bear":
			bear.GetComponent<Image>().color = Color.green;
			break;
		case "Lion":
			lion.GetComponent<Image>().color = Color.green;
			break;
		case "Elephant":
			elephant.GetComponent<Image>().color = Color.green;
			break;
		case "Dragon":
			dragon.GetComponent<Image>().color = Color.green;
			break;
		default:
			break;
		}
	}

	void CheckCollections () {
		// Only unlocked animals are switched to the unlocked look; locked ones keep whatever state
		// the menu already shows.
		if (IsAnimalUnlocked(chicken)) {
			SetUnlockValues(chicken);
		}

		if (IsAnimalUnlocked(sheep)) {
			SetUnlockValues(sheep);
		} 

		if (IsAnimalUnlocked(pig)) {
			SetUnlockValues(pig);
		}

		if (IsAnimalUnlocked(rabbit)) {
			SetUnlockValues(rabbit);
		}

		if (IsAnimalUnlocked(goat)) {
			SetUnlockValues(goat);
		}

		if (IsAnimalUnlocked(cow)) {
			SetUnlockValues(cow);
		}

		if (IsAnimalUnlocked(bear)) {
			SetUnlockValues(bear);
		}

		if (IsAnimalUnlocked(lion)) {
			SetUnlockValues(lion);
		}

		if (IsAnimalUnlocked(elephant)) {
			SetUnlockValues(elephant);
		}

		if (IsAnimalUnlocked(dragon)) {
			SetUnlockValues(dragon);
		}
	}

	void SetUnlockValues (GameObject animal) {
		animal.transform.FindChild("Image Locked").gameObject.SetActive(false);
		animal.transform.FindChild("Image Unlocked").gameObject.SetActive(true);
		animal.transform.FindChild("Value").gameObject.SetActive(false);

		// UpdateXP runs on each call, so CheckCollections refreshes the XP text once per unlocked
		// animal.
		UpdateXP();
	}

	bool IsAnimalUnlocked (GameObject animal) {
		bool unlocked;

		// An unset key reads as an empty string, so an animal without a stored Unlocked value
		// counts as locked.
		if (PlayerPrefs.GetString("Collections_" + animal.name) == "Unlocked") {
			unlocked = true;
		} else {
			unlocked = false;
		}
		
		return unlocked;
	}

	bool IsAffordable (GameObject animal) {

		bool afforable = false;

		
		// Equal cost and XP is enough: with 100 XP a 100-cost animal is affordable. A shortfall
		// starts the insufficient-XP flash unless one is already running.
		if (PlayerPrefs.GetFloat("Collections_" + animal.name + "_Cost") <= PlayerPrefs.GetFloat("XP")) {
			afforable = true;
		} else {
			if (!InsufficientXPRunning) {
				StartCoroutine(InsufficientXP(xp));
			}
			afforable = false;
		}

		return afforable;
	}

	public void CheckAcheivements () {

		// Also loads unlockedCount, which unlockedAnimal increments, so this must run before any
		// purchase; Start does so.
		unlockedCount = PlayerPrefs.GetInt("Collections_Unlocked");

		// The stored count starts at 1 for Chicken, so seven purchases reach the 8 needed here.
		if (unlockedCount >= 8) {
			GooglePlayController.UnlockAchievement("achievement_zoo_master");
		}

		if (PlayerPrefs.GetString("Collections_Dragon") == "Unlocked") {
			GooglePlayController.UnlockAchievement("achievement_dragon_lord");
		}
	}

	public void unlockedAnimal (GameObject animal) {

		// Already unlocked animals skip payment and are only selected.
		if (!IsAnimalUnlocked(animal)) {

			if (!IsAffordable(animal)) {
				return;
			}

			if (animal == dragon) {
				GooglePlayController.UnlockAchievement("achievement_dragon_lord");
			}

			unlockedCount++;
			GooglePlayController.IncrementAchievement("achievement_zoo_master");

			PlayerPrefs.SetInt("Collections_Unlocked", unlockedCount);
			PlayerPrefs.SetString("Collections_" + animal.name, "Unlocked");
			// Cost is read after the unlock write; for example, 250 XP buying Bear at 250 leaves
			// 0.
			PlayerPrefs.SetFloat("XP", PlayerPrefs.GetFloat("XP") - PlayerPrefs.GetFloat("Collections_" + animal.name + "_Cost"));
			PlayerPrefs.Save();

			SetSelectedAnimal(animal);
			GetSelectedAnimal();
			SetUnlockValues(animal);

		} else {
			SetSelectedAnimal(animal);
			GetSelectedAnimal();
		}
	}

	/// <summary>
	/// Unlocks without spending XP and without changing the count, the zoo achievement or the
	/// selection.
	/// </summary>
	public void unlockedAnimalFree (GameObject animal) {
		if (!IsAnimalUnlocked(animal)) {
			if (animal == dragon) {
				GooglePlayController.UnlockAchievement("achievement_dragon_lord");
			}
			PlayerPrefs.SetString("Collections_" + animal.name, "Unlocked");
			PlayerPrefs.Save();
			
			SetUnlockValues(animal);

		}
	}

	public void ToggleCollectionsMenu (bool toggle) {
		// Opening the menu refreshes unlock visuals, selection colour and XP; closing only hides
		// it.
		transform.FindChild("Collection Menu").gameObject.SetActive(toggle);
		if (toggle) {
			CheckCollections();
			GetSelectedAnimal();
			UpdateXP();
		}
	}

	IEnumerator InsufficientXP (GameObject obj){
		InsufficientXPRunning = true;
		// Saves the label, then shows the message with the value blanked for 0.5 s. It then
		// restores the label and XP; the flag blocks overlapping flashes in IsAffordable.
		if (obj.GetComponent<Text>().text != "Insufficient xp") {
			string tempText = obj.GetComponent<Text>().text;
			obj.GetComponent<Text>().text = "Insufficient xp";
			obj.transform.FindChild("Value").GetComponent<Text>().text = string.Empty;

			yield return new WaitForSeconds(0.5f);

			obj.GetComponent<Text>().text = tempText;
			InsufficientXPRunning = false;
			UpdateXP();
		}
	}
}
