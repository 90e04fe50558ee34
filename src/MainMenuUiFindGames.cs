using UnityEngine;

/// <summary>
/// Server browser; a clicked row joins its room.
/// </summary>
public class MainMenuUiFindGames : MonoBehaviour
{
    public void OnTryEnter(FindGamesServerItem item)
    {
        PhotonNetwork.JoinRoom(item.Reference.name);
    }
}
