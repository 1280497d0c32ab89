using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does: a fresh profile, the main scene, its first frames.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Directory.CreateTempSubdirectory("emoji").FullName);
        Environment.SetEnvironmentVariable("FB_GRAPH_FILE", null);
        Host.Reset();
        UnityEngine.Purchasing.UnityPurchasing.Billing = p => false;
        UnityEngine.Purchasing.UnityPurchasing.Available = true;
        Facebook.Unity.FB.Canvas.Billing = _ => false;
        Facebook.Unity.AccessToken.CurrentAccessToken = null;
        PlayFab.PlayFabClientAPI.Clear();
        Android.LocalNotifications.LocalNotification.Clear();
        RuntimeHelpers.RunClassConstructor(typeof(Global).TypeHandle);
        PlayerPrefs.DeleteAll();
        Relaunch();
    }

    // A new launch on the same profile.
    protected static void Relaunch()
    {
        Host.Reset();
        typeof(Global).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Global.LoadData();
        MainScene.Build();
        Do("wait 0.5");
    }

    // Runs the commands as typed at the start and returns what they printed.
    protected static string Do(params string[] commands) => string.Concat(commands.Select(Player.Do));

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static bool On(string name) => Find(name) != null;

    protected static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
}
