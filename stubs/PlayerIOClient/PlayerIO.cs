// Stand-in for the online game service's entry point (not the service's code): PlayerIO.Authenticate
// and PlayerIO.QuickConnect's simple user accounts, kept in a file under persistentDataPath. Callbacks run at once, on the
// caller's thread.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
	public static class PlayerIO
	{
		public static QuickConnect QuickConnect { get; } = new QuickConnect();

		/// <summary>
		/// Connects through a connection that trusts the given "userId" (as a public connection
		/// does): the client's ConnectUserId is that id.
		/// </summary>
		public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			string userId;
			if (authenticationArguments != null && authenticationArguments.TryGetValue("userId", out userId) && !string.IsNullOrEmpty(userId))
				successCallback(new Client(userId));
			else
				errorCallback(new PlayerIOError(ErrorCode.InvalidAuthenticationArgs, "Connection '" + connectionId + "' needs a userId"));
		}
	}

	/// <summary>One simple user account.</summary>
	public class SimpleUser
	{
		public string Username;
		public string Password;
		public string Email;
	}

	public class QuickConnect
	{
		/// <summary>The registered accounts by user name (shared by every client; the host may read or clear it).
		/// They outlive a run, as the service's do: kept in a file beside PlayerPrefs.</summary>
		public static readonly Dictionary<string, SimpleUser> Users = LoadUsers();

		static string UsersFile => System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "accounts.txt");

		static Dictionary<string, SimpleUser> LoadUsers()
		{
			var users = new Dictionary<string, SimpleUser>();
			if (System.IO.File.Exists(UsersFile))
				foreach (string line in System.IO.File.ReadAllLines(UsersFile))
				{
					string[] f = line.Split('\t');
					users[f[0]] = new SimpleUser { Username = f[0], Password = f[1], Email = f[2] };
				}
			return users;
		}

		/// <summary>Stores a new account and connects as it; an empty name or password, an e-mail that is no
		/// address, or an existing name or e-mail is refused.</summary>
		public void SimpleRegister(string gameId, string username, string password, string email, string captchaKey, string captchaValue, Dictionary<string, string> extraData, string partnerId, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIORegistrationError> errorCallback)
		{
			string wrong = string.IsNullOrEmpty(username) ? "A username is required"
				: string.IsNullOrEmpty(password) ? "A password is required"
				: email == null || email.IndexOf('@') < 1 || email.IndexOf('@') == email.Length - 1 ? "The email address '" + email + "' is not valid"
				: null;
			if (wrong != null)
			{
				errorCallback(new PlayerIORegistrationError(ErrorCode.InvalidRegistrationData, wrong));
				return;
			}
			if (Users.ContainsKey(username))
			{
				errorCallback(new PlayerIORegistrationError(ErrorCode.InvalidRegistrationData, "The username '" + username + "' is already taken"));
				return;
			}
			if (FindByEmail(email) != null)
			{
				errorCallback(new PlayerIORegistrationError(ErrorCode.InvalidRegistrationData, "The email address '" + email + "' is already in use"));
				return;
			}
			Users.Add(username, new SimpleUser { Username = username, Password = password, Email = email });
			System.IO.Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
			System.IO.File.AppendAllText(UsersFile, username + "\t" + password + "\t" + email + "\n");
			successCallback(new Client("simple" + username));
		}

		/// <summary>Connects as the account whose name or e-mail matches, if the password is right.</summary>
		public void SimpleConnect(string gameId, string usernameOrEmail, string password, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			SimpleUser user;
			if (!Users.TryGetValue(usernameOrEmail, out user))
				user = FindByEmail(usernameOrEmail);
			if (user == null)
				errorCallback(new PlayerIOError(ErrorCode.UnknownUser, "Unknown user: " + usernameOrEmail));
			else if (user.Password != password)
				errorCallback(new PlayerIOError(ErrorCode.InvalidPassword, "Invalid password for user: " + usernameOrEmail));
			else
				successCallback(new Client("simple" + user.Username));
		}

		static SimpleUser FindByEmail(string email)
		{
			foreach (SimpleUser user in Users.Values)
				if (user.Email != null && email != null && string.Equals(user.Email, email, StringComparison.OrdinalIgnoreCase))
					return user;
			return null;
		}
	}
}
