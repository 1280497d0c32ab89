/*
 * Wraps the Facebook SDK for the game. FBConnect starts the SDK, and whenever a session is signed
 * in, both at start-up and after a login, it fetches the invitable friends into
 * GameStateManager.InvitableFriends. Each successful fetch replaces that list, and a failed fetch
 * leaves it as it was. FBLogin asks for read or publish permissions and runs the caller's callback
 * whether or not the login failed. FBRequest sends an invite to the chosen friend ids, and
 * GraphUtil takes a picture URL out of a friend entry and downloads it into a Texture through a
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public static class FBConnect
{
    public static void Init()
    {
        FB.Init(OnInitComplete);
    }

    static void OnInitComplete()
    {
        FBAppEvents.LaunchEvent();
        if (FB.IsLoggedIn)
            LoadInvitableFriends();
    }

    /// <summary>
    /// Makes the login button usable again; once signed in, the friends for the invite window load.
    /// </summary>
    public static void OnLoginComplete()
    {
        FBManager.instance.LoginButton.interactable = true;
        if (FB.IsLoggedIn)
            LoadInvitableFriends();
    }

    static void LoadInvitableFriends()
    {
        FB.API("me/invitable_friends?fields=id,first_name,picture", HttpMethod.GET, result =>
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error);
                return;
            }
            GameStateManager.InvitableFriends = result.ResultDictionary["data"] as List<object>;
        });
    }
}

public static class FBLogin
{
    static readonly List<string> readPermissions = new List<string> { "public_profile", "user_friends" };
    static readonly List<string> publishPermissions = new List<string> { "publish_actions" };

    public static void PromptForLogin(Action callback)
    {
        FB.LogInWithReadPermissions(readPermissions, result => OnLogin(result, callback));
    }

    public static void PromptForPublish(Action callback)
    {
        FB.LogInWithPublishPermissions(publishPermissions, result => OnLogin(result, callback));
    }

    public static bool HavePublishActions
    {
        // True only for a session whose token lists publish_actions, so a login with read
        // permissions alone gives false.
        get { return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"); }
    }

    static void OnLogin(ILoginResult result, Action callback)
    {
        if (result.Error != null)
            Debug.LogError(result.Error);
        callback();
    }
}

public static class FBAppEvents
{
    public static void LaunchEvent()
    {
        FB.ActivateApp();
    }
}

public static class FBRequest
{
    public static void SendInvite(List<string> ids)
    {
        // Positional arguments: no filters, no excluded ids and no recipient cap; "invite" is sent
        // as the request's data and "Invite friends" as its title.
        FB.AppRequest("Come and solve emoji puzzles with me!", ids, null, null, null, "invite", "Invite friends", result =>
        {
            Debug.Log(result.Error ?? result.RawResult);
        });
    }
}

/// <summary>
/// Facebook data shared by the screens: the invitable friends (Graph "data" entries) and their
/// pictures by friend id.
/// </summary>
public static class GameStateManager
{
    public static List<object> InvitableFriends = new List<object>();
    public static Dictionary<string, Texture> FriendImages = new Dictionary<string, Texture>();
}

public static class GraphUtil
{
    public static string DeserializePictureURL(object userObject)
    {
        // Expects a friend entry shaped {picture:{data:{url}}}, as the friends query asks for it;
        // a missing key throws instead of returning null.
        var picture = ((Dictionary<string, object>)userObject)["picture"] as Dictionary<string, object>;
        var data = picture["data"] as Dictionary<string, object>;
        return data["url"] as string;
    }

    /// <summary>
    /// Downloads on a Coroutiner host; the callback gets null when the download fails.
    /// </summary>
    public static void LoadImgFromURL(string url, Action<Texture> callback)
    {
        Coroutiner.StartCoroutine(LoadImg(url, callback));
    }

    static IEnumerator LoadImg(string url, Action<Texture> callback)
    {
        WWW www = new WWW(url);
        // Yielding the WWW resumes the coroutine once the download has ended, whether it succeeded
        // or not.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            callback(null);
            yield break;
        }
        // The 4x4 size is only a placeholder, because LoadImageIntoTexture resizes the texture to
        // the downloaded image.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
        www.LoadImageIntoTexture(tex);
        callback(tex);
    }
}
