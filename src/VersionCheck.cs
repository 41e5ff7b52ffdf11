/*
 * Holds two public version strings, Version and ServerVersion, set from outside.
 */
using UnityEngine;

public class VersionCheck : MonoBehaviour
{
	public string Version;
	public string ServerVersion;
}
