// Stand-in for NGUI's UIRoot: the UI tree's scaling root; screen scaling is not modelled.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
