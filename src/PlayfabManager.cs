using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Paid Facebook orders that are not yet confirmed; saved by FBManager as JSON under "OrderIds".
/// </summary>
[Serializable]
public class PlayfabOrderIds
{
    public List<string> orderIds;
}

/// <summary>
/// Mirrors the player's progress to the PlayFab server: coins as virtual currency, levels and
/// stage unlocks as user data. The inventory is read after each confirmed purchase.
/// </summary>
public class PlayfabManager
{
    static PlayfabManager instance;

    const string currency = "CO";

    public List<ItemInstance> inventory;

    public static PlayfabManager GetInstance()
    {
        if (instance == null)
            instance = new PlayfabManager();
        return instance;
    }

    public void SetUserData()
    {
        UpdateUserData("Levels", string.Join(",", Global.levelNumber));
    }

    public void SetStageData()
    {
        UpdateUserData("Stages", string.Join(",", Array.ConvertAll(Global.stageUnloacked, s => s ? 1 : 0)));
    }

    void UpdateUserData(string key, string value)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> { { key, value } }
        };
        PlayFabClientAPI.UpdateUserData(request, result => Debug.Log("PlayFab " + key + " saved"), OnError);
    }

    public void AddCoins(int coins)
    {
        var request = new AddUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = coins };
        PlayFabClientAPI.AddUserVirtualCurrency(request, result => Debug.Log("PlayFab coins +" + coins), OnError);
    }

    public void RemoveCoins(int coins)
    {
        var request = new SubtractUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = coins };
        PlayFabClientAPI.SubtractUserVirtualCurrency(request, result => Debug.Log("PlayFab coins -" + coins), OnError);
    }

    /// <summary>
    /// Keeps the inventory, then lets FBManager grant what it holds (the end of the purchase chain).
    /// </summary>
    public void GetUserInventory()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
        {
            inventory = result.Inventory;
            FBManager.instance.SendMessage("CheckInventoryItems");
        }, OnError);
    }

    static void OnError(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }
}
