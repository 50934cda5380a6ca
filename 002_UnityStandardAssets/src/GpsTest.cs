/*
 * Declares GpsTest, a MonoBehaviour with no members and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GpsTest : MonoBehaviour 
{  
}
