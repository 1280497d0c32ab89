/*
 * Shows one row per invitable friend, each with a name, a picture and a toggle, and sends invites
 * to the checked friends. The rows are built once, on first enable, in the same order as
 * GameStateManager.InvitableFriends. toggleList index i therefore always refers to friend i, and
 * SendInvite relies on that. The select-all toggle sets every row, and unchecking any row clears
 * select-all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.EventSystems;


public class InviteFriends : MonoBehaviour
{
    public GameObject userPrefab;
    public Toggle selectAllToggle;
    public Transform friendsconentTrans;


    /// <summary>
    /// Rows are built only on the first enable, so later changes to InvitableFriends do not appear.
    /// Each enable still resets select-all to on.
    /// </summary>
    bool initialized = false;

    List <Toggle> toggleList;




    void OnEnable ()
    {
        selectAllToggle.isOn = true;

        if (!initialized)
        {
            Init();
            initialized = true;
        }
    }


    public void ToggleSelectAll ()
    {
        if (selectAllToggle.isOn)
        {
            foreach (Toggle t in toggleList)
            {
                t.isOn = true;
            }
        } else
        {
            foreach (Toggle t in toggleList)
            {
                t.isOn = false;
            }
        }
    }

    void ToggleChanged (bool val)
    {

        Debug.Log ("toggle " + val);
        // SetIsOnWithoutNotify clears select-all without firing its listeners, so unchecking one
        // friend does not uncheck all the others.
        if (!val && selectAllToggle.isOn)
        {
            selectAllToggle.SetIsOnWithoutNotify (false);
        }
    }


    public void OnPointerClick (PointerEventData evd)
    {
        Debug.Log ("OnPointerClick");
    }



    /// <summary>
    /// Each friend entry is read as a dictionary with "first_name" and "id". The list capacity is
    /// set to the friend count up front.
    /// </summary>
    void Init ()
    {
        toggleList = new List<Toggle> (GameStateManager.InvitableFriends.Count);

        foreach (object friend in GameStateManager.InvitableFriends)
        {
            var d = friend as Dictionary<string, object>;
            string name =   d ["first_name"] as string;
            string FriendID = d ["id"] as string;
            Texture friendPicture = null;

            GameObject userObj = GameObject.Instantiate (userPrefab);
            userObj.transform.SetParent (friendsconentTrans, false);


            Text usernameText = userObj.GetComponentInChildren<Text> ();
            usernameText.text = name;

            Toggle t = userObj.GetComponentInChildren<Toggle> ();
            t.onValueChanged.AddListener (ToggleChanged);

            toggleList.Add (t);

            // Pictures are cached in FriendImages by friend id. A cached picture is shown at once,
            // otherwise it is downloaded, cached and shown when it arrives, and a null texture
            // leaves the row without a picture.
            if (GameStateManager.FriendImages.ContainsKey (FriendID))
            {

                friendPicture = GameStateManager.FriendImages [FriendID];
                userObj.GetComponentInChildren<RawImage> ().texture = friendPicture;
            }
            else
            {


                string pictureURL = GraphUtil.DeserializePictureURL (friend);
                GraphUtil.LoadImgFromURL (
                    pictureURL,
                    (tex) =>
                    {
                        if (tex != null)
                        {
                            GameStateManager.FriendImages.Add (FriendID, tex);
                            userObj.GetComponentInChildren<RawImage> ().texture = tex;
                        }
                    }
                );
            }
        }
    }


    public void SendInvite ()
    {

        List <string> inviteFriends = new List<string> ();

        for (int i = 0; i < toggleList.Count; i++)
        {
            if (toggleList [i].isOn)
            {
                // Index i matches a toggle to its friend because Init added both in the same
                // order. This assumes InvitableFriends has not changed since Init.
                var d = GameStateManager.InvitableFriends [i] as Dictionary<string, object>;

                string friendID = d ["id"] as string;
                inviteFriends.Add (friendID);
            }
        }


        // The window closes right after the invite request is handed off, without waiting for any
        // result.
        FBRequest.SendInvite (inviteFriends);
         

        this.gameObject.SetActive (false);

		AnalyticsManager.LogEvent("Social", "Invite_friends", 0);
		
    }

}
