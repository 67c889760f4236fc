/*
 * Shows one shop tab at a time and sets up the ability and skin shops below it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ShopController : MonoBehaviour
{

    public Tab[] tabs;
    public AbilitiesShop[] abilitiesShops;
    public SkinsShop skinsShop;

    public int selectedTab;

    public Sprite activeTabSprite;
    public Sprite inactiveTabSprite;

    void Awake()
    {
        
    }
    public void Start()
    {        
        // Passing true includes inactive children, and skinsShop's Awake and each ability shop's
        // Start are called here directly, so shops on hidden tabs are set up too.
        abilitiesShops = GetComponentsInChildren<AbilitiesShop>(true);

        skinsShop = GetComponentInChildren<SkinsShop>(true);
        skinsShop.Awake();

        foreach(var shop in abilitiesShops)
        {
            shop.Start();
        }
    }
    void OnEnable()
    {
        // Each time the shop is enabled, the first tab is selected.
        SelectTab(0);
    }

    public void SelectTab(int index)
    {
        foreach (var tab in tabs)
        {
            tab.panel.SetActive(false);
            tab.button.sprite = inactiveTabSprite;
        }
        tabs[index].panel.SetActive(true);
        tabs[index].button.sprite = activeTabSprite;
    }

    [Serializable]
    public class Tab 
    {
        public GameObject panel;
        public Image button;
    }

}
