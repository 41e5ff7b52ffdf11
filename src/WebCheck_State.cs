/// <summary>
/// Check states numbered 0 to 7 by position, visible only inside this assembly.
/// </summary>
internal enum WebCheck_State
{
	WC_STATE_NONE,
	WC_STATE_READY,
	WC_STATE_PROCESSING,
	WC_STATE_COMPLETE,
	WC_STATE_WEBSUCCESS,
	WC_STATE_USERCHECKWAIT,
	WC_STATE_ERROR,
	WC_STATE_DELETE
}
