/*
 * Loads the scene named by sceneName, the lobby by default, when sceneLoad is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mg_sl : MonoBehaviour
{
    public static mg_sl GetInst = null;

    public string sceneName = "main";   // 로비 씬

    void Awake()
    {
        GetInst = this;
    }

    public void sceneLoad()
    {
        SceneManager.LoadScene(sceneName);
    }
}
