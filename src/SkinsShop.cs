/*
 * Builds the skin list and handles choosing or buying skins. Awake fills the template tile with
 * skin 0, clones it once for each further Customizable entry, and then selects the saved skin.
 * SelectSkin either switches to an owned skin or tries CustomizeAbillity.BuyCustom, and on success
 * updates the preview images and labels. The skins array and customize.customizable are indexed
 * together, so skins needs at least as many entries.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinsShop : MonoBehaviour
{
	static SkinsShop instance;
	public static SkinsShop Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<SkinsShop>();
			return instance;
		}
	}

	[Serializable]
	public class Skin
	{
		public Sprite sprite;
		public string name;
		[Multiline]
		public string description;
		public int minValue;	// min value for abilities
		public int maxValue;	// max value for abilities
	}

	public Skin[] skins;

	public CustomizeAbillity customize;
	public SkinShopItem templateSkin;

	private SkinShopItem[] skinsItems;

	public int selectedSkin;

	public Image[] pushSelectedSkinImages;

	public void Awake()
	{
		if(instance != this)
			instance = this;

		customize = Player.Instance.GetAbility<CustomizeAbillity>();

		Transform parent = templateSkin.transform.parent;

		templateSkin.skin = skins[0];
		templateSkin.price = customize.customizable[0].price;

		// The null check keeps repeated Awake calls from cloning the tiles again. Clones are
		// parented without keeping their world position and are given the template's scale.
		if (skinsItems == null) {
			skinsItems = new SkinShopItem[customize.customizable.Length];
			skinsItems[0] = templateSkin;
			for (int i = 1; i < customize.customizable.Length; i++) {
				Customizable customizable = customize.customizable[i];
				skinsItems [i] = Instantiate (templateSkin);
				skinsItems [i].transform.SetParent (parent, false);
				skinsItems [i].transform.localScale = templateSkin.transform.localScale;

				skinsItems [i].skin = skins [i];
				skinsItems [i].customizable = customizable;
				skinsItems [i].index = i;
			}
		}
		// Selects the saved skin straight away; Unity later calls Start again, which selects it a
		// second time.
		Start();
	}

	void Start()
	{
		SelectSkin(customize.selected);
	}

	void Update()
	{

	}

	public void SelectSkin(int index)
	{
		if (customize.customizable[index].bought == true) {
			selectedSkin = index;
			
			customize.SetCustom(selectedSkin);
			
			foreach (Image image in pushSelectedSkinImages) {
				image.sprite = skins [selectedSkin].sprite;
			}
		}
		else if (customize.BuyCustom(index) == true) {

			skinsItems [index].Bought = true;
			skinsItems[index].priceText.gameObject.SetActive (false);

			selectedSkin = index;
			
			customize.SetCustom(selectedSkin);
			
			foreach (Image image in pushSelectedSkinImages) {
				image.sprite = skins [selectedSkin].sprite;
			}
			// After a purchase, runs this method again for the same index.
			SelectSkin(index);

			LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item","Skin "+skinsItems[index].name);
		}

		foreach (SkinShopItem item in skinsItems) {
			item.stateText.text = "Select";
		}
		
		skinsItems [index].stateText.text = "Selected";
	}
}
