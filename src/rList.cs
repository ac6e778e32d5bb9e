/*
 * Starts matchmaking. Start shows lObj, and enterTest hides the given object and joins a random
 * Photon room. When no room is available, PUN's failure callback creates an unnamed room with room
 * for four players.
 */
using UnityEngine;

public class rList : MonoBehaviour {

    public GameObject lObj;
    void Start()
    {
        lObj.SetActive(true);
    }
    public void enterTest(GameObject obj)
    {
        obj.SetActive(false);
        PhotonNetwork.JoinRandomRoom();
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
        RoomOptions ro = new RoomOptions();
        ro.MaxPlayers = 4;
        PhotonNetwork.CreateRoom(null, ro, null);
    }
}
