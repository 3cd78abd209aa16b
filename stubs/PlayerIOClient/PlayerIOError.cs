// Stand-in for the online game service client's errors and callback delegate (not the service's code):
// the error codes the stand-in answers with, PlayerIOError and PlayerIORegistrationError.
using System;

namespace PlayerIOClient
{
	/// <summary>Called back with the answer of a service call.</summary>
	public delegate void Callback<T>(T value);

	/// <summary>Kinds of failure the stand-in reports.</summary>
	public enum ErrorCode
	{
		UnknownUser,
		InvalidPassword,
		InvalidRegistrationData,
		InvalidAuthenticationArgs,
		UnknownTable,
		UnknownRoom,
	}

	/// <summary>A failed service call: a code and a readable message.</summary>
	public class PlayerIOError : Exception
	{
		public ErrorCode ErrorCode { get; }

		public PlayerIOError(ErrorCode errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public override string ToString()
		{
			return "PlayerIOError[" + ErrorCode + "]: " + Message;
		}
	}

	/// <summary>A refused registration (a field missing or malformed, or name or e-mail already in use).</summary>
	public class PlayerIORegistrationError : PlayerIOError
	{
		public PlayerIORegistrationError(ErrorCode errorCode, string message) : base(errorCode, message)
		{
		}
	}
}
