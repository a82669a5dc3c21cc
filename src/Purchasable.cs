/*
 * Sets up one store tile for a purchasable item. It looks up missing references by child path,
 * shows the amount gained, and forwards Buy clicks to the callback given to Initialise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Purchasable : MonoBehaviour
{
    public Image imgCurrency;
    public Text txtCurrencyGained;
    public Button btnBuy;
    public Text txtPrice;

    public PurchasableItem purchasableItem;

    public void Initialise(UnityAction<PurchasableItem> onPurchase)
    {
        if(imgCurrency == null) { Debug.LogWarningFormat("GameObject {0} has variable 'imgCurrency' unassigned.", gameObject.name); imgCurrency = transform.Find("imgBottomBox/imgCurrency").GetComponent<Image>(); }
        
        if(txtCurrencyGained == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtCurrencyGained' unassigned.", gameObject.name); txtCurrencyGained = transform.Find("imgTopBox/txtCurrencyGained").GetComponent<Text>(); }
        // The item's integer enum value is shown as the currency gained, so the enum's numbers
        // double as the displayed amounts.
        txtCurrencyGained.text = ((int)purchasableItem).ToString();

        if(btnBuy == null) { Debug.LogWarningFormat("GameObject {0} has variable 'btnBuy' unassigned.", gameObject.name); btnBuy = transform.Find("btnBuy").GetComponent<Button>(); }
        btnBuy.onClick.AddListener( () => {
            // A null callback still lets the click sound play.
            if(onPurchase != null)
            {
                onPurchase(purchasableItem);
            }

            MenuUI.PlayButtonClickSFX();
        });

        // Falls back to the Buy button's target graphic, which gives null if that graphic is not a
        // Text.
        if(txtPrice == null) { Debug.LogWarningFormat("GameObject {0} has variable 'txtPrice' unassigned.", gameObject.name); txtPrice = (btnBuy.targetGraphic as Text); }
    }
}
