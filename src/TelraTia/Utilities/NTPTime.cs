using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace TelraTia.Utilities
{
	/// <summary>
	/// Asks a network time server for the time (SNTP over UDP). The server is the "server" value
	/// ("host" or "host:port", port 123 by default) of NTPTime.json in the app's data folder;
	/// without it no request is sent. The answer comes back before the request returns, or not at
	/// all when the server is silent for two seconds.
	/// </summary>
	public static class NTPTime
	{
		private const string SETTINGS_FILE = "NTPTime.json";
		private const string SERVER_KEY = "server";
		private const int DEFAULT_PORT = 123;
		private const int TIMEOUT_MILLISECONDS = 2000;
		private const int PACKET_LENGTH = 48;
		private const int TRANSMIT_TIMESTAMP_OFFSET = 40;
		// Leap indicator 0, version 3, mode 3 (client).
		private const byte CLIENT_REQUEST = 0x1B;

		private static readonly DateTime m_Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Calls onResponseReceived with the server's time (UTC).
		/// </summary>
		public static void RequestInternetTime(Action<DateTime> onResponseReceived)
		{
			string server = GetServer();
			if (string.IsNullOrEmpty(server))
			{
				Debug.LogWarning("NTPTime: no time server set in " + SETTINGS_FILE);
				return;
			}

			DateTime serverTime;
			try
			{
				serverTime = Query(server);
			}
			catch (Exception e) when (e is SocketException || e is FormatException || e is InvalidDataException)
			{
				Debug.LogWarning("NTPTime: no time from " + server + ": " + e.Message);
				return;
			}

			onResponseReceived(serverTime);
		}

		private static string GetServer()
		{
			string path = Path.Combine(Application.persistentDataPath, SETTINGS_FILE);
			var settings = File.Exists(path) ? BudgeJson.jsonDecode(File.ReadAllText(path)) as Hashtable : null;
			return settings != null ? settings[SERVER_KEY] as string : null;
		}

		private static DateTime Query(string server)
		{
			string host = server;
			int port = DEFAULT_PORT;
			int colon = server.LastIndexOf(':');
			if (colon > 0)
			{
				host = server.Substring(0, colon);
				port = int.Parse(server.Substring(colon + 1), CultureInfo.InvariantCulture);
			}

			var request = new byte[PACKET_LENGTH];
			request[0] = CLIENT_REQUEST;
			byte[] reply;
			using (var client = new UdpClient())
			{
				client.Client.ReceiveTimeout = TIMEOUT_MILLISECONDS;
				client.Connect(host, port);
				client.Send(request, request.Length);
				var from = new IPEndPoint(IPAddress.Any, 0);
				reply = client.Receive(ref from);
			}

			if (reply.Length < PACKET_LENGTH)
			{
				throw new InvalidDataException("short answer");
			}

			// Seconds since 1900 and the fraction of a second, both big-endian.
			ulong seconds = ReadUInt32(reply, TRANSMIT_TIMESTAMP_OFFSET);
			ulong fraction = ReadUInt32(reply, TRANSMIT_TIMESTAMP_OFFSET + 4);
			return m_Epoch.AddMilliseconds(seconds * 1000.0 + fraction * 1000.0 / 4294967296.0);
		}

		private static ulong ReadUInt32(byte[] data, int offset)
		{
			return ((ulong)data[offset] << 24) | ((ulong)data[offset + 1] << 16) | ((ulong)data[offset + 2] << 8) | data[offset + 3];
		}
	}
}
