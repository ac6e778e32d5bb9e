/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class ps_0_1 : MonoBehaviour
{
	
}
