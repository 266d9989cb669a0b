/*
 * Runs the upgrade shop, keeping XP and each of four upgrades' cost, step and maximum step in
 * PlayerPrefs under keys such as Upgrade3Cost. Awake looks up the labels and buttons by child
 * name. Start and each opening of the menu first write any missing defaults, then check
 * achievements, then redraw the labels. A purchase takes XP, raises the step, doubles the cost,
 * saves and redraws. If the player cannot buy, a short message replaces the XP label instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UpgradeController : MonoBehaviour {

	public GameObject upgrade1;
	public GameObject upgrade2;
	public GameObject upgrade3;
	public GameObject upgrade4;

	/// <summary>
	/// Cost label, step label and buy button for each upgrade, found under the children named Cost,
	/// Step and Button.
	/// </summary>
	Text mText_Upgrade1Cost;
	Text mText_Upgrade1Step;
	GameObject mButton_Upgrade1Button;
	
	Text mText_Upgrade2Cost;
	Text mText_Upgrade2Step;
	GameObject mButton_Upgrade2Button;

	Text mText_Upgrade3Cost;
	Text mText_Upgrade3Step;
	GameObject mButton_Upgrade3Button;

	Text mText_Upgrade4Cost;
	Text mText_Upgrade4Step;
	GameObject mButton_Upgrade4Button;

	public Text mText_TotalXP;
	private Text mText_TotalXPValue;
	
	private GameObject upgradeMenu;
	
	Text txtCostXP;
	
	/// <summary>
	/// Lets only one insufficient-XP message run at a time, so repeated taps do not stack
	/// coroutines.
	/// </summary>
	bool InsufficientXPRunning;

	void Awake()
	{
		RefObjects ();
	}
	
	void Start()
	{
		// CheckUpgrades must run first; a missing key reads as 0, so Upgrade2Step would show 0
		// instead of its default of 1.
		CheckUpgrades ();
		AchievementChecker ();
		guiUpdate ();
	}
	
	public void ToggleUpgradeMenu(bool toggle)
	{
		upgradeMenu.SetActive(toggle);
		if (toggle) {
			CheckUpgrades ();
			AchievementChecker ();
			guiUpdate();
		}
	}

	void RefObjects()
	{
		mText_Upgrade1Cost = upgrade1.transform.FindChild ("Cost").GetComponent<Text> ();
		mText_Upgrade1Step = upgrade1.transform.FindChild ("Step").GetComponent<Text> ();
		mButton_Upgrade1Button = upgrade1.transform.FindChild ("Button").gameObject;

		mText_Upgrade2Cost = upgrade2.transform.FindChild ("Cost").GetComponent<Text> ();
		mText_Upgrade2Step = upgrade2.transform.FindChild ("Step").GetComponent<Text> ();
		mButton_Upgrade2Button = upgrade2.transform.FindChild ("Button").gameObject;

		mText_Upgrade3Cost = upgrade3.transform.FindChild ("Cost").GetComponent<Text> ();
		mText_Upgrade3Step = upgrade3.transform.FindChild ("Step").GetComponent<Text> ();
		mButton_Upgrade3Button = upgrade3.transform.FindChild ("Button").gameObject;

		mText_Upgrade4Cost = upgrade4.transform.FindChild ("Cost").GetComponent<Text> ();
		mText_Upgrade4Step = upgrade4.transform.FindChild ("Step").GetComponent<Text> ();
		mButton_Upgrade4Button = upgrade4.transform.FindChild ("Button").gameObject;

		mText_TotalXPValue = mText_TotalXP.transform.FindChild ("Value").GetComponent<Text>();

		// The menu panel is this object's first child, which the toggle shows or hides.
		upgradeMenu = transform.GetChild(0).gameObject;
	}
	
	public void guiUpdate()
	{		
		mText_TotalXPValue.text = PlayerPrefs.GetFloat ("XP").ToString ();

		// Gives text such as "3 / 9 lives". The unit suffix differs for each upgrade.
		mText_Upgrade1Step.text = GetUpgradeStep (1).ToString () + " / " + GetUpgradeMaxStep (1).ToString () + " lives";
		mText_Upgrade2Step.text = GetUpgradeStep (2).ToString () + " / " + GetUpgradeMaxStep (2).ToString () + "x";
		mText_Upgrade3Step.text = GetUpgradeStep (3).ToString () + " / " + GetUpgradeMaxStep (3).ToString () + " sec";
		mText_Upgrade4Step.text = GetUpgradeStep (4).ToString () + " / " + GetUpgradeMaxStep (4).ToString () + "%";

		mText_Upgrade1Cost.text = GetUpgradeCost (1).ToString () + "xp";
		mText_Upgrade2Cost.text = GetUpgradeCost (2).ToString () + "xp";
		mText_Upgrade3Cost.text = GetUpgradeCost (3).ToString () + "xp";
		mText_Upgrade4Cost.text = GetUpgradeCost (4).ToString () + "xp";
		
		// A maxed upgrade hides its buy button and shows Max in place of the cost. Exact float
		// equality holds because every step sequence lands on its maximum: 0,1..9; 1..5; 0,2,4,6;
		// and 0,5,10,15.
		if (PlayerPrefs.GetFloat ("Upgrade1Step") == PlayerPrefs.GetFloat ("Upgrade1MaxStep")) {
			mButton_Upgrade1Button.SetActive (false);
			mText_Upgrade1Cost.text = "Max";
		}
		
		if (PlayerPrefs.GetFloat ("Upgrade2Step") == PlayerPrefs.GetFloat ("Upgrade2MaxStep")) {
			mButton_Upgrade2Button.SetActive (false);
			mText_Upgrade2Cost.text = "Max";
		}

		if (PlayerPrefs.GetFloat ("Upgrade3Step") == PlayerPrefs.GetFloat ("Upgrade3MaxStep")) {
			mButton_Upgrade3Button.SetActive (false);
			mText_Upgrade3Cost.text = "Max";
		}

		if (PlayerPrefs.GetFloat ("Upgrade4Step") == PlayerPrefs.GetFloat ("Upgrade4MaxStep")) {
			mButton_Upgrade4Button.SetActive (false);
			mText_Upgrade4Cost.text = "Max";
		}
	}
	
	void CheckUpgrades()
	{
		// Each stored cost and step is kept, and the default is written only when the key is
		// missing. The maximum steps are rewritten on every call.
		PlayerPrefs.SetFloat("Upgrade1Cost", PlayerPrefs.GetFloat("Upgrade1Cost", 20f));
		PlayerPrefs.SetFloat("Upgrade1Step", PlayerPrefs.GetFloat("Upgrade1Step", 0f)); 
		PlayerPrefs.SetFloat("Upgrade1MaxStep", 9f);
		
		PlayerPrefs.SetFloat("Upgrade2Cost", PlayerPrefs.GetFloat("Upgrade2Cost", 30f));
		// Upgrade 2 starts at 1 because ScoreController uses this step as its bonus multiplier.
		PlayerPrefs.SetFloat("Upgrade2Step", PlayerPrefs.GetFloat("Upgrade2Step", 1f));
		PlayerPrefs.SetFloat("Upgrade2MaxStep", 5f); 
		
		PlayerPrefs.SetFloat("Upgrade3Cost", PlayerPrefs.GetFloat("Upgrade3Cost", 30f));
		PlayerPrefs.SetFloat("Upgrade3Step", PlayerPrefs.GetFloat("Upgrade3Step", 0f));
		PlayerPrefs.SetFloat("Upgrade3MaxStep", 6f);

		PlayerPrefs.SetFloat("Upgrade4Cost", PlayerPrefs.GetFloat("Upgrade4Cost", 50f));
		PlayerPrefs.SetFloat("Upgrade4Step", PlayerPrefs.GetFloat("Upgrade4Step", 0f));
		PlayerPrefs.SetFloat("Upgrade4MaxStep", 15f);
	}
	
	void AchievementChecker()
	{
		// Walks upgrades 2, 3 and 4 in order and stops at the first one not maxed. The achievement
		// unlocks only when all three are maxed; upgrade 1 is not checked.
		for (int i = 2; i <= 4; i++) {
			if (GetUpgradeStep (i) == GetUpgradeMaxStep (i)) {
				if (i == 4)
				{
					GooglePlayController.UnlockAchievement("achievement_upgraded");
				}
			}
			else break;
		}
		
		if (PlayerPrefs.GetFloat("XP") >= 500f) {
			GooglePlayController.UnlockAchievement("achievement_experienced");
		}
	}

	/// <summary>
	/// Step sizes per upgrade are 1, 1, 2 and 5, and every purchase doubles the cost. Any other ID
	/// does nothing.
	/// </summary>
	public void AddUpgrade(int upgID)
	{
		if (upgID == 1) {
			PurchaseUpgrade (upgID, 1, 2f);
		}
		if(upgID == 2) {
			PurchaseUpgrade (upgID, 1, 2f);
		}
		if(upgID == 3) {
			PurchaseUpgrade (upgID, 2, 2f);
		}
		if(upgID == 4) {
			PurchaseUpgrade (upgID, 5, 2f);
		}
	}

	public void DebugGetXp(int amount)
	{
		PlayerPrefs.SetFloat ("XP", PlayerPrefs.GetFloat ("XP") + amount);
		guiUpdate ();
		AchievementChecker ();
	}

	public void DebugResetPrefs()
	{
		// Wipes every saved value and quits. On the next Start, CheckUpgrades writes the defaults
		// again.
		PlayerPrefs.DeleteAll ();
		Application.Quit ();
	}

	public void DebugResetAchievements()
	{
		GooglePlayManager.instance.ResetAllAchievements ();
	}
	
	void PurchaseUpgrade(int upgradeID, int stepIncriment, float costIncriment)
	{
		// A purchase needs enough XP and a step still below the maximum. Otherwise the message
		// runs.
		if (PlayerPrefs.GetFloat ("XP") >= GetUpgradeCost(upgradeID) && GetUpgradeStep(upgradeID) < GetUpgradeMaxStep(upgradeID)) {
			
			// Example for upgrade 3 with 100 XP, cost 30 and step 0: XP becomes 70, the step 2 and
			// the cost 60. A second buy would need 60 and leave 10 XP, step 4 and cost 120.
			PlayerPrefs.SetFloat ("XP", PlayerPrefs.GetFloat ("XP") - GetUpgradeCost(upgradeID));
			PlayerPrefs.SetFloat ("Upgrade" + upgradeID.ToString () + "Step", GetUpgradeStep(upgradeID) + stepIncriment);

			// True for all four default maximums (9, 5, 6 and 15), so the cost always doubles
			// here.
			if (GetUpgradeMaxStep(upgradeID) > 1)
				PlayerPrefs.SetFloat ("Upgrade" + upgradeID.ToString () + "Cost", GetUpgradeCost(upgradeID) * costIncriment);

			PlayerPrefs.Save ();

			guiUpdate ();
			AchievementChecker ();
		}
		else if (InsufficientXPRunning == false)
		{
			StartCoroutine(InsufficientXP());
		}
	}

	IEnumerator InsufficientXP()
	{
		InsufficientXPRunning = true;
		// Saves the current label text, shows the message with the value cleared for half a
		// second, then restores the label and redraws the value.
		if (mText_TotalXP.text != "Insufficient")
		{	
			string tempText = mText_TotalXP.text;
			
			mText_TotalXP.text = "Insufficient XP";
			mText_TotalXPValue.text = string.Empty;
			
			yield return new WaitForSeconds(0.5f);
			
			mText_TotalXP.text = tempText;
			guiUpdate ();
			
			InsufficientXPRunning = false;
		}
	}
	
	/// <summary>
	/// Takes a float ID, so an int argument 1 becomes 1f, whose text "1" builds the key
	/// Upgrade1Step.
	/// </summary>
	float GetUpgradeStep(float upgradeID)
	{		
		return PlayerPrefs.GetFloat ("Upgrade" + upgradeID.ToString () + "Step");
	}
	
	float GetUpgradeMaxStep(float upgradeID)
	{
		return PlayerPrefs.GetFloat ("Upgrade" + upgradeID.ToString () + "MaxStep");
	}

	float GetUpgradeCost(float upgradeID)
	{		
		return PlayerPrefs.GetFloat ("Upgrade" + upgradeID.ToString () + "Cost");
	}
}
