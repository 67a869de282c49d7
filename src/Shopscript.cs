/*
 * Connects the store to the map list. Awake records the latest instance, and the store's
 * initialisation callback marks the shop ready. Ownership is read from the store's receipts, and
 * BuyProductID hands its result to OnPurchase. On success, OnPurchase rechecks the bought maps and
 * redefines every catalogue cell.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Shopscript : MonoBehaviour
{
    public bool readyShop;

    public static Shopscript Instance { get; set; }
    private void Awake()
    {
        Instance = this;
        Store.Initialize(() => readyShop = true);
    }

    public static bool CheckBuyState(string id)
    {
        return Store.HasReceipt(id);
    }

    public void BuyProductID(string id)
    {
        Store.Purchase(id, OnPurchase);
    }

    private void OnPurchase(string id, string failure)
    {
        if (failure != null)
        {
            Debug.Log("Purchase of " + id + " failed: " + failure);
            return;
        }
        Debug.Log("Purchase of " + id + " completed");
        ScrollList.InstanceList.checkBuyMap();
        for (int i = 0; i < ScrollList.InstanceList.numberofAllMaps; i++)
        {
            ScrollList.InstanceList.DefineCell(i);
        }
    }
}
