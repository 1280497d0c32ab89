// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): a game server kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public int HttpCode = 400;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
        public string GenerateErrorReport() => ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        class Order { public List<ItemPurchaseRequest> Items; public string Status = "Init", ProviderTransactionId; public bool Confirmed; }

        static Dictionary<string, Order> orders = new Dictionary<string, Order>();
        static List<ItemInstance> inventory = new List<ItemInstance>();
        static Dictionary<string, int> currency = new Dictionary<string, int>();
        static Dictionary<string, string> data = new Dictionary<string, string>();
        static int ids;

        public static void Clear()
        {
            orders.Clear(); inventory.Clear(); currency.Clear(); data.Clear();
        }

        static void Fail(Action<PlayFabError> onError, string message)
        {
            UnityEngine.Host.Log("PlayFab: " + message);
            onError?.Invoke(new PlayFabError { ErrorMessage = message });
        }

        /// <summary>
        /// Answers synchronously inside the call, while the PlayFab client calls back after its web
        /// request; items are not checked against any catalog and each display name is the item id.
        /// </summary>
        public static void StartPurchase(StartPurchaseRequest request, Action<StartPurchaseResult> onSuccess, Action<PlayFabError> onError, object customData = null)
        {
            string id = "order" + (++ids);
            orders[id] = new Order { Items = request.Items.ToList() };
            onSuccess?.Invoke(new StartPurchaseResult { OrderId = id, Contents = request.Items.Select(i => new CartItem { ItemId = i.ItemId, DisplayName = i.ItemId }).ToList() });
        }

        public static void PayForPurchase(PayForPurchaseRequest request, Action<PayForPurchaseResult> onSuccess, Action<PlayFabError> onError, object customData = null)
        {
            if (!orders.TryGetValue(request.OrderId ?? "", out var o)) { Fail(onError, "Unknown order " + request.OrderId); return; }
            // Any non-empty ProviderTransactionId marks the order paid here; no payment provider
            // is asked.
            if (!string.IsNullOrEmpty(request.ProviderTransactionId)) { o.Status = "Succeeded"; o.ProviderTransactionId = request.ProviderTransactionId; }
            onSuccess?.Invoke(new PayForPurchaseResult { OrderId = request.OrderId, Status = o.Status, ProviderTransactionId = o.ProviderTransactionId });
        }

        public static void ConfirmPurchase(ConfirmPurchaseRequest request, Action<ConfirmPurchaseResult> onSuccess, Action<PlayFabError> onError, object customData = null)
        {
            if (!orders.TryGetValue(request.OrderId ?? "", out var o)) { Fail(onError, "Unknown order " + request.OrderId); return; }
            if (o.Status != "Succeeded") { Fail(onError, "Order " + request.OrderId + " is not paid"); return; }
            if (o.Confirmed) { Fail(onError, "Order " + request.OrderId + " is already confirmed"); return; }
            o.Confirmed = true;
            var items = new List<ItemInstance>();
            foreach (var i in o.Items)
                for (int n = 0; n < Math.Max(1, i.Quantity); n++)
                    items.Add(new ItemInstance { ItemId = i.ItemId, DisplayName = i.ItemId, ItemInstanceId = "item" + (++ids), RemainingUses = i.ItemId.Contains("coin") ? 1 : (int?)null });
            inventory.AddRange(items);
            UnityEngine.Host.Log("PlayFab: order " + request.OrderId + " grants " + string.Join(",", items.Select(i => i.ItemId)));
            onSuccess?.Invoke(new ConfirmPurchaseResult { OrderId = request.OrderId, Items = items });
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> onSuccess, Action<PlayFabError> onError, object customData = null)
            => onSuccess?.Invoke(new GetUserInventoryResult { Inventory = inventory.ToList(), VirtualCurrency = new Dictionary<string, int>(currency) });

        public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> onSuccess, Action<PlayFabError> onError, object customData = null)
        {
            var i = inventory.Find(x => x.ItemInstanceId == request.ItemInstanceId);
            if (i == null || (i.RemainingUses ?? 0) < request.ConsumeCount) { Fail(onError, "Cannot consume " + request.ItemInstanceId); return; }
            i.RemainingUses -= request.ConsumeCount;
            if (i.RemainingUses == 0) inventory.Remove(i);
            onSuccess?.Invoke(new ConsumeItemResult { ItemInstanceId = i.ItemInstanceId, RemainingUses = i.RemainingUses.Value });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> onSuccess, Action<PlayFabError> onError, object customData = null)
        {
            if (request.Data != null) foreach (var kv in request.Data) data[kv.Key] = kv.Value;
            onSuccess?.Invoke(new UpdateUserDataResult());
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> onSuccess, Action<PlayFabError> onError, object customData = null)
            => onSuccess?.Invoke(new GetUserDataResult { Data = data.ToDictionary(kv => kv.Key, kv => new UserDataRecord { Value = kv.Value }) });

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> onSuccess, Action<PlayFabError> onError, object customData = null)
            => onSuccess?.Invoke(Modify(request.VirtualCurrency, request.Amount));

        /// <summary>
        /// The balance may go below zero here, whereas PlayFab refuses a subtraction larger than
        /// the balance.
        /// </summary>
        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> onSuccess, Action<PlayFabError> onError, object customData = null)
            => onSuccess?.Invoke(Modify(request.VirtualCurrency, -request.Amount));

        static ModifyUserVirtualCurrencyResult Modify(string vc, int change)
        {
            currency.TryGetValue(vc, out int b);
            currency[vc] = b + change;
            return new ModifyUserVirtualCurrencyResult();
        }
    }
}

namespace PlayFab.ClientModels
{
    public class ItemPurchaseRequest { public string ItemId, Annotation; public uint Quantity; }
    public class StartPurchaseRequest { public string CatalogVersion, StoreId; public List<ItemPurchaseRequest> Items; }
    public class CartItem { public string ItemId, DisplayName; }
    public class StartPurchaseResult { public string OrderId; public List<CartItem> Contents; }
    public class PayForPurchaseRequest { public string OrderId, Currency, ProviderName, ProviderTransactionId; }
    public class PayForPurchaseResult { public string OrderId, Status, ProviderTransactionId; }
    public class ConfirmPurchaseRequest { public string OrderId; }
    public class ConfirmPurchaseResult { public string OrderId; public List<ItemInstance> Items; }
    public class ItemInstance { public string ItemId, ItemInstanceId, DisplayName; public int? RemainingUses; }
    public class ConsumeItemRequest { public string ItemInstanceId; public int ConsumeCount; }
    public class ConsumeItemResult { public string ItemInstanceId; public int RemainingUses; }
    public class GetUserInventoryRequest { }
    public class GetUserInventoryResult { public List<ItemInstance> Inventory; public Dictionary<string, int> VirtualCurrency; }
    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { }
    public class UserDataRecord { public string Value; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class SubtractUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult { }
}
