using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Xamarin.Essentials;

namespace RateMe.Helpers
{
    public static class PurchaseFunctions
    {
        /// <summary>
        /// Once, the purchases the store holds are kept as the product ids under UpdatedPurchases;
        /// a pending one marks that pending purchases were requested.
        /// </summary>
        public static async void ConvertPurchasesToUpdatedPurchases()
        {
            if (Preferences.ContainsKey("UpdatedPurchases"))
            {
                return;
            }

            try
            {
                var purchases = (await GetPurchases()).ToList();
                if (purchases.Any(p => p.State == PurchaseState.Pending))
                {
                    Preferences.Set("PendingPurchasesRequested", true);
                }
                Preferences.Set("UpdatedPurchases", JsonConvert.SerializeObject(purchases.Where(p => p.State == PurchaseState.Purchased).Select(p => p.ProductId)));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public static bool PendingPurchasesRequested()
        {
            return Preferences.Get("PendingPurchasesRequested", false);
        }

        /// <summary>
        /// True while the store still holds a pending purchase; once none is left the request is
        /// cleared.
        /// </summary>
        public static async Task<bool> GetPendingPurchases()
        {
            var pending = (await GetPurchases()).Any(p => p.State == PurchaseState.Pending);
            if (!pending)
            {
                Preferences.Set("PendingPurchasesRequested", false);
            }
            return pending;
        }

        private static async Task<IEnumerable<InAppBillingPurchase>> GetPurchases()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync())
                {
                    return Enumerable.Empty<InAppBillingPurchase>();
                }
                return await billing.GetPurchasesAsync(ItemType.InAppPurchase);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
    }
}
