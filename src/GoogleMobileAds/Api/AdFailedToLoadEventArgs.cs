/*
 * Event arguments that carry only a settable error message for a failed ad load; the parameterless
 * constructor leaves Message null.
 */
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public AdFailedToLoadEventArgs()
			: base()
		{ }

		/// <summary>
		/// Gets the message describing the error code that, in Java, is returned by
		/// AdListener.onAdFailedToLoad(errorCode).
		/// </summary>		
		/// <returns>The message.</returns>
		public string Message { get; set; }
	}
}
