/*
 * Empty MonoBehaviour; attaching it adds no behavior.
 */
using UnityEngine;

class IOSInAppManager : MonoBehaviour 
{
}
