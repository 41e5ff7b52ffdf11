/*
 * Login mode, plus the type and result codes for linking platform user ids.
 */
using UnityEngine;

public enum LoginType
{
	Relogin			= 0,
	Register		= 1
}

public enum LinkPlatformUserIdType
{
	UserIdValid		= 0,
	UserIdInvalid	= 1
}

public enum LinkPlatformUserIdResult
{
	LinkSuccess		= 0,
	AlreadyLink		= 1,
	CannotLink		= 2
}
