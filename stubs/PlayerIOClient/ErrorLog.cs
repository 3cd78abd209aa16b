// Stand-in for the online game service's error log (not the service's code): each error written is
// printed.
using System;

namespace PlayerIOClient
{
	public class ErrorLog
	{
		private readonly Client client;

		internal ErrorLog(Client client)
		{
			this.client = client;
		}

		public void WriteError(string error)
		{
			Console.WriteLine("ErrorLog [" + client.ConnectUserId + "]: " + error);
		}

		public void WriteError(string error, Exception exception)
		{
			Console.WriteLine("ErrorLog [" + client.ConnectUserId + "]: " + error + ": " + exception);
		}
	}
}
