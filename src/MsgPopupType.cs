/*
 * Button layouts for message popups: OK alone, or OK with Cancel.
 */
using UnityEngine;

public enum MsgPopupType
{
	OK			= 1,
	OKCancel	= 2,
}
