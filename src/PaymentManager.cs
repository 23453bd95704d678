using System.Collections.Generic;

/// <summary>
/// In-app purchases. The store itself is not part of the game here: it collects the product ids
/// for this platform and never grants a purchase on its own.
/// </summary>
public class PaymentManager : MonoSingleton<PaymentManager>
{
    public List<string> productIds = new List<string>();

    public void InitializePurchasing()
    {
        productIds.Clear();
        foreach (var node in TableManager.Instance.Inapp_table.shop_list)
            productIds.Add(node.GetINAPPCode());
    }

    public void SetNoAds()
    {
        DataManager.GetData.commonInfo.isNoAds = true;
    }

    public void SubscriptionCancel()
    {
        DataManager.GetData.commonInfo.isSubscription = false;
    }
}
