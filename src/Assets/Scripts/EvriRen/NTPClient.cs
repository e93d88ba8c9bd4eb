using UnityEngine;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace EvriRen
{
	// The real time of day from a time server (SNTP over UDP), so that rewards for time away do not follow the
	// device clock. The server is the setting GAME_NTP ("host:port"); unset or silent means no real time:
	// IsLoaded() is false and CurrentTime() is DateTime.MinValue, so no time-away reward is counted.
	public static class NTPClient
	{
		private const int TimeoutMs = 1000;
		private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static bool m_bLoaded = false;
		private static DateTime m_ServerTime;
		private static Stopwatch m_Since = new Stopwatch();

		public static void LoadRealTime()
		{
			string setting = Environment.GetEnvironmentVariable("GAME_NTP");
			if (string.IsNullOrEmpty(setting))
			{
				m_bLoaded = false;
				return;
			}
			try
			{
				int sep = setting.LastIndexOf(':');
				string host = sep < 0 ? setting : setting.Substring(0, sep);
				int port = sep < 0 ? 123 : int.Parse(setting.Substring(sep + 1));
				DateTime time;
				if (Query(host, port, out time))
				{
					m_ServerTime = time;
					m_Since.Reset();
					m_Since.Start();
					m_bLoaded = true;
				}
				else
				{
					m_bLoaded = false;
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("NTPClient : " + ex.Message);
				m_bLoaded = false;
			}
		}

		public static bool IsLoaded()
		{
			return m_bLoaded;
		}

		public static DateTime CurrentTime()
		{
			if (!m_bLoaded)
				return DateTime.MinValue;
			return m_ServerTime.AddTicks(m_Since.Elapsed.Ticks);
		}

		// One SNTP (version 3, client mode) request; the answer's transmit time plus half the round trip.
		private static bool Query(string host, int port, out DateTime time)
		{
			time = DateTime.MinValue;
			IPAddress address;
			if (!IPAddress.TryParse(host, out address))
			{
				IPAddress[] addresses = Dns.GetHostAddresses(host);
				if (addresses.Length == 0)
					return false;
				address = addresses[0];
			}
			byte[] packet = new byte[48];
			packet[0] = 0x1B;
			using (UdpClient udp = new UdpClient(address.AddressFamily))
			{
				udp.Client.ReceiveTimeout = TimeoutMs;
				IPEndPoint server = new IPEndPoint(address, port);
				Stopwatch roundTrip = Stopwatch.StartNew();
				udp.Send(packet, packet.Length, server);
				byte[] answer;
				try
				{
					IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
					answer = udp.Receive(ref from);
				}
				catch (SocketException)
				{
					return false;
				}
				roundTrip.Stop();
				if (answer == null || answer.Length < 48 || (answer[0] & 0x07) != 4)
					return false;
				ulong seconds = ReadUInt32(answer, 40);
				ulong fraction = ReadUInt32(answer, 44);
				if (seconds == 0)
					return false;
				double ms = seconds * 1000.0 + fraction * 1000.0 / 4294967296.0;
				time = NtpEpoch.AddMilliseconds(ms).AddTicks(roundTrip.Elapsed.Ticks / 2);
				return true;
			}
		}

		private static ulong ReadUInt32(byte[] b, int offset)
		{
			return ((ulong)b[offset] << 24) | ((ulong)b[offset + 1] << 16) | ((ulong)b[offset + 2] << 8) | b[offset + 3];
		}
	}
}
