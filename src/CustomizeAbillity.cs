/*
 * Holds a list of cosmetic options for its owner and applies the chosen one by toggling, replacing
 * or recoloring the model. In Awake the player's copy restores the selection and bought flags from
 * PlayerPrefs, with entry 0 always counted as bought, while any other animal picks a random entry.
 * Both paths then go through SetCustom, which also writes the state back when playerAbility is
 * set. BuyCustom charges through GameManager.Buy before applying a new entry.
 */
using UnityEngine;
using LANRIDOR;

[System.Serializable]
public class Customizable
{
	public int price;
	public bool bought;
	public bool changeModel;
	public GameObject model;
	public bool changeMaterial;
	public Material material;
	public bool changeByInstantiating = true;
}

public class CustomizeAbillity : Ability
{
	public GameObject startModel;
	public int selected;
	// 0 - startModel
	public Customizable[] customizable;
	
	// Read in Awake, before the skins shop selects a skin, so the saved state is not overwritten.
	protected override void Awake()
	{
		base.Awake();
		if (animal == Player.Instance)
		{
			selected = PlayerPrefs.GetInt("Customizable_" + GetType() + "_selected");
			customizable [0].bought = true;
			for (int i = 1; i < customizable.Length; i++)
			{
				// Each flag is read from its own key, for example the key "Customizable_" plus the
				// type plus "_2_bought" for index 2, where a stored 1 means bought.
				customizable [i].bought = PlayerPrefs.GetInt("Customizable_" + GetType() + "_" + i + "_bought") == 0 ? false : true;
			}
		}
		else
			selected = UnityEngine.Random.Range(0, customizable.Length);

		SetCustom(selected);
	}

	public virtual void SetCustom(int set)
	{		
		// An index at or past the array length changes nothing but still saves, while a negative
		// index fails on the array access.
		if (set < customizable.Length)
		{
			selected = set;
			if (customizable [selected].changeModel)
			{
				
				if (customizable[selected].changeByInstantiating == false)
				{
					// In toggle mode every entry's model is hidden before the chosen one is shown,
					// so each entry needs a model assigned.
					foreach (Customizable c in customizable)
					{
						c.model.SetActive(false);
					}
					customizable [selected].model.SetActive(true);
				}
				else
				{
					if (customizable [selected].model == null)
						Debug.Log("There is no model!");
					else
					{
						// The copy takes startModel's position, rotation, parent and scale, and
						// replaces it, so the next swap replaces this copy in turn.
						GameObject go = Instantiate(customizable [selected].model, startModel.transform.position, startModel.transform.rotation);
						go.transform.parent = startModel.transform.parent;
						go.transform.localScale = startModel.transform.localScale;
						Destroy(startModel);
						startModel = go;
					}
				}
			}
			if (customizable [selected].changeMaterial)
			{
				if (customizable [selected].material == null)
					Debug.Log("There is no material!");
				else
				{
					// This runs after any model swap, so the material reaches every renderer of
					// the current model.
					Renderer[] ren = startModel.GetComponentsInChildren<Renderer>();
					foreach (Renderer r	in ren)
						r.material = customizable [selected].material;
				}
			}
		}
        SavePlayerPrefs();
    }

	public virtual bool BuyCustom(int index)
	{
		Customizable custom = customizable [index];
		// Because of the short-circuit, Buy is called only for items not yet owned. On failure the
		// current selection is reapplied.
		if (!custom.bought && GameManager.Instance.Buy(custom.price))
		{
			custom.bought = true;
			selected = index;
			SetCustom(selected);
			return true;
		}
		SetCustom(selected);
		return false;
	}

    private void SavePlayerPrefs()
    {
        if (playerAbility)
        {
            PlayerPrefs.SetInt("Customizable_"+GetType()+"_selected", selected);
            for (int i = 1; i < customizable.Length; i++)
            {
                PlayerPrefs.SetInt("Customizable_" + GetType() + "_" + i + "_bought", customizable [i].bought == false ? 0 : 1);
            }
        }
    }
}
