/*
 * Runs the in-app purchase store page. Initialise wires the exit, restore and remove-ads buttons,
 * gives every Purchasable under the coins and zollars boards a callback to InitialisePurchase, and
 * subscribes to the controller's purchase-complete event. A purchase goes from a Purchasable to
 * InitialisePurchase, which shows a loading dialog and calls BuyConsumable. The result comes back
 * through PurchaseComplete, which credits ProgressData, marks it dirty and refreshes the currency
 * labels. Open shows the page only when the controller exists and is initialised; otherwise it
 * shows a message that closes through OnClose.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Store : MonoBehaviour, IMenuPage
{
    public Button btnExit;
    public Button btnRestorePurchases;
    public Button btnRemoveAds;
    public Text txtTitle;

    [Header("Currency")]
    public Text txtDollars;
    public Text txtCoins;

    public UnityAction OnClose;

    [Space(10)]
    public Tab[] tabs;
    private int currentTab;
    private IAPController IAPController;

    /// <summary>
    /// The page that opened this one; the exit button goes back to it.
    /// </summary>
    private IMenuPage previous;

    public void Initialise(IAPController IAPController)
    {
        this.IAPController = IAPController;

        if (txtTitle == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtInstruction' unassigned.", gameObject.name);
            txtTitle = transform.Find("txtInstruction").GetComponent<Text>();
        }
        
        if (btnExit == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnStoreExit' unassigned.", gameObject.name);
            btnExit = transform.Find("btnRemoveAds/btnStoreExit").GetComponent<Button>();
        }
        btnExit.onClick.AddListener(delegate ()
        {
            if (MenuUI.OpenPage != null)
            {
                // Reads previous when the button is clicked, not when the listener is added, so it
                // goes back to the most recent caller of Open(IMenuPage).
                MenuUI.OpenPage(previous, this);
            }
        });

        if (btnRestorePurchases == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnRestorePurchases' unassigned.", gameObject.name);
            btnRestorePurchases = transform.Find("btnRemoveAds/btnRestorePurchases").GetComponent<Button>();
        }
        btnRestorePurchases.onClick.AddListener(delegate () { MenuUI.Message.ShowDialog("restore previous purchases", RestorePurchases, false, null, true); });

        if (btnRemoveAds == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'btnRestorePurchases' unassigned.", gameObject.name);
            btnRemoveAds = transform.Find("btnRemoveAds/btnRestorePurchases").GetComponent<Button>();
        }
        btnRemoveAds.onClick.AddListener(delegate () { MenuUI.Message.ShowDialog("remove adverts", RemoveAdverts, false, null, true); });

        if (txtDollars == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtDollars' unassigned.", gameObject.name);
            txtDollars = transform.Find("Dollars/txtDollars").GetComponent<Text>();
        }
        if (txtCoins == null)
        {
            Debug.LogWarningFormat("GameObject {0} has variable 'txtCoins' unassigned.", gameObject.name);
            txtCoins = transform.Find("Coins/txtCoins").GetComponent<Text>();
        }

        if (tabs == null || tabs.Length == 0)
        {
            tabs = GetComponentsInChildren<Tab>();
        }

        // With no controller, no purchase callbacks or completion handler are wired.
        if (this.IAPController != null)
        {
            var purchasableBoard = transform.Find("Board");
            var coins = purchasableBoard.Find("CoinsTab");
            // The true argument also finds items on inactive objects, so items in hidden tabs get
            // their callback too.
            var coinsPurchases = coins.GetComponentsInChildren<Purchasable>(true);
            for (int tp = 0; tp < coinsPurchases.Length; ++tp)
            {
                coinsPurchases[tp].Initialise(InitialisePurchase);
            }
            var zollars = purchasableBoard.Find("ZollarsTab");
            var zollarsPurchases = zollars.GetComponentsInChildren<Purchasable>(true);
            for (int tp = 0; tp < zollarsPurchases.Length; ++tp)
            {
                zollarsPurchases[tp].Initialise(InitialisePurchase);
            }

            this.IAPController.OnPurchaseComplete += PurchaseComplete;
        }
    }

    void Start()
    {
        for (int i = 0; i < tabs.Length; ++i)
        {
            tabs[i].OnSelected += SwitchTab;

            var newNavigation = new Navigation();
            if (0 <= i - 1)
            {
                newNavigation.selectOnLeft = tabs[i - 1].GetComponent<Selectable>();
            }
            if (i + 1 < tabs.Length)
            {
                newNavigation.selectOnRight = tabs[i + 1].GetComponent<Selectable>();
            }
            tabs[i].SetNavigation(newNavigation);
        }

        // Opens without setting previous, so the exit button keeps the earlier value, or null if
        // Open(IMenuPage) has not been called.
        Open();
    }

    public void Open(IMenuPage previous)
    {
        this.previous = previous;
        Open();
    }

    public void Open()
    {
        // The remove-ads button is visible only while ads are still shown.
        btnRemoveAds.gameObject.SetActive(ProgressData.data.showAds);

        if (IAPController != null && IAPController.IsInitialized)
        {
            gameObject.SetActive(true);
            SelectFirstTab();
            UpdateCurrency();
        }
        else
        {
            MenuUI.Message.ShowMessage(string.Format("In - App purchases are not available at the moment."), OnClose);
        }

        // A tab labelled "Coins" gives the title "PURCHASE COINS".
        txtTitle.text = string.Format("PURCHASE {0}", tabs[0].GetText().ToUpper());
    }

    void SelectFirstTab()
    {
        DeselectAllTabs();
        currentTab = 0;
        tabs[currentTab].Select();
    }

    public void SwitchTab(Tab selectedTab)
    {
        DeselectAllTabs();
        selectedTab.Select();

        if (MenuUI.PlayButtonClickSFX != null)
        {
            MenuUI.PlayButtonClickSFX();
        }

        txtTitle.text = string.Format("PURCHASE {0}", selectedTab.GetText().ToUpper());
    }

    private void DeselectAllTabs()
    {
        for (int i = 0; i < tabs.Length; ++i)
        {
            tabs[i].Deselect();
        }
    }

    void UpdateCurrency()
    {
        txtDollars.text = ProgressData.data.dollars.ToString();
        txtCoins.text = ProgressData.data.coins.ToString();
    }

    public void InitialisePurchase(PurchasableItem item)
    {
        Debug.Log("Starting purchase of " + item.ToString());
        // The dialog stays open, with the loading bar showing and no buttons, until
        // PurchaseComplete replaces it with a result message.
        MenuUI.Message.ShowDialog("initialising purchase...", null, false, null, false);
        MenuUI.Message.ShowLoadingBar();
        MenuUI.Message.HideButtons();

        if (IAPController != null)
        {
            IAPController.BuyConsumable(item);
        }
        else
        {
            Debug.LogError("IAPController reference in store is null!");
        }
    }

    private void RestorePurchases()
    {
        // Subscribes before logging in, so the sync result reaches OnRestoreComplete.
        ProgressData.FinishSync += OnRestoreComplete;
            
        MenuUI.Message.txtMessage.text = "restoring purchases...";
        MenuUI.Message.ShowLoadingBar();
        MenuUI.Message.HideButtons();
        PF_Helpers.LoginPlayFab();
    }

    void OnRestoreComplete(bool isSuccessful)
    {
        // Unsubscribes first, so later syncs do not show the restore message again.
        ProgressData.FinishSync -= OnRestoreComplete;
        if (isSuccessful)
        {
            MenuUI.Message.ShowMessage("restoring successful", TextAnchor.MiddleCenter);
        }
        else
        {
            MenuUI.Message.ShowMessage("restoring failed", TextAnchor.MiddleCenter);
        }
    }

    private void RemoveAdverts()
    {
        InitialisePurchase(PurchasableItem.RemoveAdverts);
    }

    public void PurchaseComplete(PurchasableItem purchasedItem, bool isSuccessful)
    {
        if (isSuccessful)
        {
            Debug.Log("Successfully purchased " + purchasedItem);
            MenuUI.Message.txtMessage.fontSize = 42;
            // The enum value itself is the amount credited: an item whose value is 500 adds 500
            // zollars or coins.
            switch (purchasedItem)
            {
                case PurchasableItem.SmallAmountOfZollars:
                case PurchasableItem.MediumAmountOfZollars:
                case PurchasableItem.LargeAmountOfZollars:
                case PurchasableItem.ExtraLargeAmountOfZollars:
                    MenuUI.Message.ShowMessage(string.Format("Purchase successful!\n{0} zollars added!", (int)purchasedItem), TextAnchor.MiddleCenter);
                    ProgressData.data.dollars += (int)purchasedItem;
                    break;
                case PurchasableItem.SmallAmountOfCoins:
                case PurchasableItem.MediumAmountOfCoins:
                case PurchasableItem.LargeAmountOfCoins:
                case PurchasableItem.ExtraLargeAmountOfCoins:
                    MenuUI.Message.ShowMessage(string.Format("Purchase successful!\n{0} coins added!", (int)purchasedItem), TextAnchor.MiddleCenter);
                    ProgressData.data.coins += (int)purchasedItem;
                    break;
                case PurchasableItem.RemoveAdverts:
                    MenuUI.Message.ShowMessage(string.Format("Purchase successful!\nAdverts removed."), TextAnchor.MiddleCenter);
                    ProgressData.data.showAds = false;
                    break;
                default:
                    break;
            }
            // Called after every successful purchase, including item types that the switch does
            // not handle.
            ProgressData.SetDirty(true, false);

            UpdateCurrency();
        }
        else
        {
            MenuUI.Message.ShowMessage(string.Format("Purchase unsuccessful."));
        }

        // Hides the remove-ads button as soon as a RemoveAdverts purchase clears showAds.
        btnRemoveAds.gameObject.SetActive(ProgressData.data.showAds);
    }
}
