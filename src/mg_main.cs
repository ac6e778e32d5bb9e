/*
 * Connects to Photon with the player name taken from ui info[2], spawns the piObj prefab by name
 * on joining a room, and switches lobby panels so at most one is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mg_main : Photon.MonoBehaviour
{
    public static mg_main GetInst = null;

    public GameObject[] displayList;    // 0 : 홈, 2 : 랭킹, 3 : 상점, 4 : 출석, 5 : 챔피언 정보, 6 : 룬
    public bool rsState;                // 결과 확인 후 로비로 복귀
    public string sceneName = "main";   // 로비 씬

    void Awake()
    {
        GetInst = this;
    }

    void Start()
    {
        PhotonNetwork.playerName = ui.GetInst.info[2];
        PhotonNetwork.ConnectUsingSettings("1.0");
    }

    public void displayManager(int value)
    {
        // A value outside the array's range hides every panel.
        for (int i = 0; i < displayList.GetLength(0); i++)
        {
            if (displayList[i] != null) displayList[i].SetActive(i == value);
        }
    }

    void OnJoinedRoom()
    {
        PhotonNetwork.Instantiate(mg_g.GetInst.piObj.name, Vector3.zero, Quaternion.identity, 0);
    }

    void OnDisconnectedFromPhoton()
    {
        if (rsState)
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    [PunRPC]
    void SendMain()
    {
        // The flag must be set before disconnecting, because the disconnect callback loads the
        // lobby scene only when it is true.
        rsState = true;
        PhotonNetwork.Disconnect();
    }
}
