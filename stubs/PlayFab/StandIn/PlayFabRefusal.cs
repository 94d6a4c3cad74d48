// Stand-in backend helper (no PlayFab server here): thrown inside a call to answer it with an error.
using System;

namespace PlayFab.StandIn
{
	class PlayFabRefusal : Exception
	{
		public readonly PlayFabError error;

		public PlayFabRefusal(PlayFabErrorCode code, string message) : base(message)
		{
			error = new PlayFabError { Error = code, ErrorMessage = message };
		}
	}
}
