// A stand-in for the Plugin.InAppBilling members the game calls (the premium purchase). No billing
// service is rebuilt here: it connects, and every purchase comes back not purchased. Only a test's
// own call to AnswerPurchased may make it answer purchased.
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new UnpaidBilling();

        class UnpaidBilling : IInAppBilling
        {
            public Task<bool> ConnectAsync()
            {
                return Task.FromResult(true);
            }

            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
            {
                return Task.FromResult(new InAppBillingPurchase
                {
                    Id = productId,
                    PurchaseToken = string.Empty,
                    State = AnswerPurchased ? PurchaseState.Purchased : PurchaseState.Canceled
                });
            }

            public Task DisconnectAsync()
            {
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// For tests only: purchases answer purchased while this is true.
        /// </summary>
        public static bool AnswerPurchased { get; set; }
    }
}

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Restored
    }

    public enum PurchaseError
    {
        GeneralError,
        AlreadyOwned
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);
        Task DisconnectAsync();
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
    }

    public class InAppBillingPurchaseException : System.Exception
    {
        public PurchaseError PurchaseError { get; set; }
    }
}
