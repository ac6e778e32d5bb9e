/*
 * A component whose Start and Update hooks currently run no code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class pp_8_3 : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
