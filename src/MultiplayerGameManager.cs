using UnityEngine;

/// <summary>
/// Multiplayer hooks read by GameMnager. Nothing sets isMultiplayer, so the game stays single player.
/// </summary>
public class MultiplayerGameManager : MonoBehaviour
{
    public static MultiplayerGameManager Instance;

    public bool isMultiplayer;

    void Awake()
    {
        Instance = this;
    }

    public void levelup()
    {
        Debug.Log("Multiplayer level " + GameMnager.instance.mylevel);
    }
}
