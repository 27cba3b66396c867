/*
 * Displays the store's localized price for ShopID at Start, or "-" when no product is found.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

public class PriceText : MonoBehaviour 
{
	public TextMeshProUGUI TextPrice;

	public string ShopID;

	public void Start()
	{
		Product p = PurchaseManager.Instance.GetProduct (ShopID);
		TextPrice.text = p != null? p.metadata.localizedPriceString : "-";
	}
}
