// Stand-in for the online game service's connected client (not the service's code): who is
// connected and the services reached through the connection.
namespace PlayerIOClient
{
	public class Client
	{
		public string ConnectUserId { get; }
		public BigDB BigDB { get; }
		public Multiplayer Multiplayer { get; }
		public GameFS GameFS { get; }
		public ErrorLog ErrorLog { get; }

		public Client(string connectUserId)
		{
			ConnectUserId = connectUserId;
			BigDB = new BigDB(this);
			Multiplayer = new Multiplayer(this);
			GameFS = new GameFS();
			ErrorLog = new ErrorLog(this);
		}
	}
}
