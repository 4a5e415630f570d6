using UnityEngine;
using System.Collections.Generic;

namespace TNet
{
	/// <summary>
	/// Lobby client interface. Use with TNLobbyClientUDP to contact a lobby server via UDP.
	/// </summary>
	public abstract class TNLobbyClient : MonoBehaviour
	{
		public delegate void OnListChange ();

		// List change notification callback. You can register to receive updates on your end, eg.: TNLobbyClient.onChange = RefreshCallback;
		public static OnListChange onChange;

		// Description of the last error (if something went wrong).
		public static string errorString = string.Empty;

		// List of all known servers.
		public static ServerList knownServers = new ServerList();

		// Whether the lobby service is currently activve.
		public static bool isActive = false;

		// The lobby server's address (eg: game server).
		public string remoteAddress;

		// Listening port of the lobby server.
		public int remotePort = 5129;

		/// <summary>
		/// Runs whenever this component is disabled; subclasses that override it must call
		/// base.OnDisable() or the shared error and server list stay populated.
		/// </summary>
		protected virtual void OnDisable ()
		{
			TNLobbyClient.errorString = string.Empty;
			// The list is static, so disabling any one lobby client empties it for every client
			// and listener.
			TNLobbyClient.knownServers.Clear();
		}
	}
}
