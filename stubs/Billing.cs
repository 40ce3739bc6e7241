// Stand-in for the in-app billing service (Plugin.InAppBilling) behind the app's purchase helper:
// it answers unpaid, with no purchases and none pending.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
    }

    public enum PurchaseState
    {
        Purchased,
        Pending,
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }

        public PurchaseState State { get; set; }
    }

    public class CrossInAppBilling
    {
        public static CrossInAppBilling Current { get; } = new CrossInAppBilling();

        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());

        public Task DisconnectAsync() => Task.CompletedTask;
    }
}
