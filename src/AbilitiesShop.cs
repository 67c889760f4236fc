/*
 * Runs the ability shop screen for the currently selected skin. When enabled, it reads the skin
 * from SkinsShop, loads per-skin ability levels and purchase flags from PlayerPrefs, and then
 * redraws bars, buy buttons and prices every frame. Upgrade and Buy spend money through
 * GameManager.Buy and write the new state back with SavePlayerPrefs. The skin and selectedSkin
 * fields must be set by OnEnable before any loading, saving or upgrading, because the PlayerPrefs
 * keys and the level limits come from them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector-set entry for a one-time purchase; bought mirrors the _bought PlayerPrefs flag for the
/// selected skin.
/// </summary>
[Serializable]
public class BuyableAbility {
	public Ability ability;
	public GameObject container;
	public int price;
	public bool bought;
	public Text priceText;
}

public class AbilitiesShop : MonoBehaviour {

	static AbilitiesShop instance;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached; it stays null if no shop exists in
	/// the scene.
	/// </summary>
	public static AbilitiesShop Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<AbilitiesShop>();
			return instance;
		}
	}

	/// <summary>
	/// When true, stored levels are relative to skin.minValue, and the upgrade cap shown on screen
	/// is skin.maxValue.
	/// </summary>
	public bool baseUpgrade;
	public bool perSkinAbilityUpgrade;

	public BuyableAbility[] buyableAbilities;
	public UpgradableAbility[] upgradableAbilities;
	public StatAbility[] stats;

	SkinsShop.Skin skin;
	int selectedSkin;

	void Awake () 
	{
		// Collects the child rows and resolves each row's ability before any loading, because
		// LoadPlayerPrefs reads ability.ability.
		upgradableAbilities = this.GetComponentsInChildren<UpgradableAbility>();
		foreach (UpgradableAbility ability in upgradableAbilities)
		{
			ability.Awake();
		}
	}
	
	void OnEnable()
	{
		SkinsShop skinsShop = SkinsShop.Instance;
		selectedSkin = skinsShop.selectedSkin;
		skin = skinsShop.skins[selectedSkin];
		LoadPlayerPrefs();
		UpdateScreen();
	}

	public void Start()
	{
		OnEnable();
		LoadPlayerPrefs();
		UpdateScreen();
	}

	/// <summary>
	/// Builds the key prefix from the ability's full type name and selectedSkin; for example, a
	/// type Foo with selectedSkin 2 gives Ability_Foo_skin2.
	/// </summary>
	string AbilityName(Ability ability, int skin) {
		return "Ability_" + ability.GetType().FullName + "_skin" + selectedSkin;
	}

	void LoadPlayerPrefs()
	{
		// Example: with baseUpgrade, minValue 3 and a stored level of 2, the live level is 5, and
		// SavePlayerPrefs subtracts the same offset. A missing key reads as 0, so a fresh skin
		// starts at minValue.
		int abilityOffset = baseUpgrade ? skin.minValue : 0;

		foreach (UpgradableAbility ability in upgradableAbilities)
		{
			if (ability.ability == null) {
				ability.Awake ();
			}

			int level = PlayerPrefs.GetInt(AbilityName(ability.ability, selectedSkin) + "_level");
			ability.ability.level = level+abilityOffset;
			ability.ability.UpdateLevel();
		}

		foreach (BuyableAbility ability in buyableAbilities) {
			// A missing key reads as 0, so an ability counts as unbought until it is purchased.
			if(PlayerPrefs.GetInt(AbilityName(ability.ability, selectedSkin) + "_bought") == 0)
				ability.bought = false;
			else
				ability.bought = true;
			
			// Unbought abilities stay deactivated by this shop; bought ones are released.
			if(ability.bought == false)
				ability.ability.AddDeactivator(this);
			else
				ability.ability.RemoveDeactivator(this);
		}
	}
	
	void SavePlayerPrefs()
	{
		int abilityOffset = baseUpgrade ? skin.minValue : 0;
		
		foreach (UpgradableAbility ability in upgradableAbilities)
		{
			PlayerPrefs.SetInt(AbilityName(ability.ability, selectedSkin) + "_level", ability.ability.level-abilityOffset);
		}
		
		foreach (BuyableAbility ability in buyableAbilities) {
			
			if(ability.bought == false)
				PlayerPrefs.SetInt(AbilityName(ability.ability, selectedSkin) + "_bought", 0);
			else
				PlayerPrefs.SetInt(AbilityName(ability.ability, selectedSkin) + "_bought", 1);
			
		}
	}

	/// <summary>
	/// The price paid is levelsPrices at the current level, so going from level 0 to 1 costs
	/// levelsPrices[0]. If payment fails or the level is already at skin.maxValue, only the screen
	/// is refreshed.
	/// </summary>
	public void Upgrade(int index)
	{
		UpgradableAbility upgradableAbility = upgradableAbilities[index];
		Ability ability = upgradableAbility.ability;

		if (ability.level < skin.maxValue)
		{
			int level = ability.level;

			if (LANRIDOR.GameManager.Instance.Buy(upgradableAbility.levelsPrices[level]))
			{
				ability.level++;
				ability.UpdateLevel();

				StatAbility stat = ability as StatAbility;
				if (stat != null)
				{
					stat.UpdateToMaxValue();
				}

				SavePlayerPrefs();

				// Global counter shared by all skins, incremented once per successful upgrade.
				int upgradesCount = PlayerPrefs.GetInt("abilitiesUpgradesCount") + 1;

				GBNHZshow.Instance.Show("upgrade");

				PlayerPrefs.SetInt("abilitiesUpgradesCount", upgradesCount);

				if(baseUpgrade)
					LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade",upgradableAbility.abilityTypeName);
				else
					LANRIDORFlurry.Instance.pSetEventKeyVal("Skill",upgradableAbility.abilityTypeName);
			}
		}

		UpdateScreen();
	}

	/// <summary>
	/// Buys an ability for the selected skin; without enough money nothing changes.
	/// </summary>
	public void Buy(int index)
	{
		BuyableAbility buyable = buyableAbilities[index];
		if (!buyable.bought && LANRIDOR.GameManager.Instance.Buy(buyable.price))
		{
			buyable.bought = true;
			buyable.ability.RemoveDeactivator(this);
			SavePlayerPrefs();
			LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", buyable.ability.GetType().Name);
		}
	}

	void Update()
	{
		UpdateScreen();
	}
	
	void UpdateScreen()
	{
		foreach (UpgradableAbility upgradableAbility in upgradableAbilities)
		{
			Ability ability = upgradableAbility.ability;
			upgradableAbility.bar.Fill = ability.level;
			// A row at its cap hides the button and price. Otherwise the row shows the next
			// level's price, which needs levelsPrices to have an entry for the current level.
			if (ability.level >= (baseUpgrade ? skin.maxValue : upgradableAbility.levelsPrices.Length))
			{
				upgradableAbility.buyButton.SetActive(false);
				upgradableAbility.priceText.gameObject.SetActive(false);
			}
			else
			{
				upgradableAbility.buyButton.SetActive(true);
				upgradableAbility.priceText.gameObject.SetActive(true);
				upgradableAbility.priceText.text = upgradableAbility.levelsPrices[ability.level].ToString();
			}
		}
	}
}
