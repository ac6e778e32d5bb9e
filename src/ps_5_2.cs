/*
 * Start and Update are empty, so this component does nothing.
 */
using UnityEngine;

public class ps_5_2 : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
