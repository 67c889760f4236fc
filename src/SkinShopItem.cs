/*
 * One skin tile in the shop. Initialize fills the price, name, image and description from its
 * Customizable and Skin, and Select passes the tile's index to SkinsShop.SelectSkin. The tile at
 * index 0 always shows as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : MonoBehaviour {

	public Text priceText;
	public Text stateText;
	public Text skinName;
	public Text descriptionText;
	public Image skinImage;
	public Outline selectedOutline;
	public int price;
	public int index;

	public SkinsShop.Skin skin;
	public Customizable customizable;
	public SkinsShop shop;

	/// <summary>
	/// Write-only property: true shows the state text in place of the price.
	/// </summary>
	public bool Bought
	{
		set
		{
			priceText.gameObject.SetActive(!value);
			stateText.gameObject.SetActive(value);
		}
	}

	void Start()
	{
		Initialize();
	}

	void Initialize()
	{
		priceText.text = customizable.price.ToString();
		Bought = index == 0 || customizable.bought;
		skinImage.sprite = skin.sprite;
		skinName.text = skin.name;
		descriptionText.text = skin.description;
	}

	public void Select()
	{
		shop.SelectSkin(index);
	}
}
