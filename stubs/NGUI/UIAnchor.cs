// Stand-in for NGUI's UIAnchor: the anchor targets live in absent prefabs, so it only holds enabled.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
