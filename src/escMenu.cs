/*
 * Hides menuObj when objClose is called; Awake exposes the instance statically.
 */
using UnityEngine;

public class escMenu : MonoBehaviour
{
    public static escMenu GetInst = null;

    public GameObject menuObj;

    void Awake()
    {
        GetInst = this;
    }

    public void objClose()
    {
        menuObj.SetActive(false);
    }
}
