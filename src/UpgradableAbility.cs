/*
 * Shop row for one upgradable ability, linked to the player's ability instance by matching the
 * full type name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
	public string abilityTypeName;
	public Ability ability;
	public GameObject buyButton;
	public int[] levelsPrices;
	public Bar bar;

	public Text priceText;

	/// <summary>
	/// Editor hook that keeps abilityTypeName in step with the assigned ability.
	/// </summary>
	private void OnValidate()
	{
		if (ability != null)
			abilityTypeName = ability.GetType().FullName;
	}

	// Find and Set ability on game start
	public void Awake()
	{
		// The first match wins; if nothing matches, the field keeps its previous value.
		foreach (Ability ability in Player.Instance.abilities)
		{
			string abilityName = ability.GetType().FullName;
			if ( string.Equals(abilityName, abilityTypeName) )
			{
				this.ability = ability;
				break;
			}
		}
	}
}
