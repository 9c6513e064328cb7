using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace DotNet.Utils.SystemExt {
	public static class Networking {

		private static readonly NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Servers the is online.
		/// </summary>
		/// <param name="ipAddress">The ip address.</param>
		/// <returns>Task&lt;System.Boolean&gt;.</returns>
		/// <example>
		/// if (await Networking.IsServerOnline(ipAddress))
		/// </example>
		/// <example>
		/// if (Networking.IsServerOnline(ipAddress).Result)
		/// </example>
		public static async Task<bool> IsServerOnline(string ipAddress) {
			
			return await Task.Run(() => {
				Log.Info("Ping check...");
				PingReply reply;
				// IPAddress.Parse throws on a host name or bad text; the ping waits 3000 ms at
				// most.
				using (Ping pingSender = new Ping())
					reply = pingSender.Send(IPAddress.Parse(ipAddress), 3000);
				if (reply != null && reply.Status == IPStatus.Success) {
					Log.Trace($"Server {ipAddress} online!");
					return true;
				} else {
					Log.Trace($"Server {ipAddress} offline!");
					return false;
				}
			});
		}

		/// <summary>
		/// Discards any waiting IO from the Stream queue...
		/// </summary>
		/// <param name="stream">The stream.</param>
		public static void DiscardIn(this NetworkStream stream) {
			// Only bytes already received are discarded; this never waits for more to arrive.
			while ((stream.CanRead) && (stream.DataAvailable)) {
				stream.ReadByte();
			}
		}


		/// <summary>
		/// Prints the local ip address and checks to see if the Network is available!
		/// </summary>
		public static void PrintLocalIpAddress() {
			var addresses = GetLocalIpAddress();

			foreach (var address in addresses) {
				Log.Info("IP Address found: {0}", address);
			}

			var isNetworkConnected = NetworkInterface.GetIsNetworkAvailable();
			Log.Info("Network is {0}", isNetworkConnected ? "Connected" : "Disconnected");
		}

		/// <summary>
		/// Gets the local ip address(s).
		/// </summary>
		/// <returns>IPAddress[].</returns>
		public static IPAddress[] GetLocalIpAddress() {
			return Dns.GetHostAddresses(Dns.GetHostName())
				.Where(address => address.AddressFamily == AddressFamily.InterNetwork).ToArray();
		}

		/// <summary>
		/// Finds the first free Local udp port within the specified range.
		/// </summary>
		/// <param name="startingAtPort">The port to start inclusive with.</param>
		/// <param name="maxNumberOfPortsToCheck">The number of ports to check, beginning with the startingAtPort.</param>
		/// <returns>System.Int64.</returns>
		/// <remarks>
		/// This code is intended to run on the server so the Local Active Ports are the ones that matter.
		/// </remarks>
		/// <example>
		///     UDPListener=new UdpClient(consts.FindFreeUpdPort(20000, 1000));
		///     UDPListener.BeginReceive(new AsyncCallback(UDPServerCallback), null);
		///     This will create a Upd Server on the localhost at the next available port. Clients will then to have to query what the next port
		///     is (using a well known port) and then use that to speak with this server.
		/// </example>
		public static int FindFreeUpdPort(int startingAtPort, int maxNumberOfPortsToCheck) {

			//Create ascending sequence of Port Numbers over the range specified
			IEnumerable<int> intRange = Enumerable.Range(startingAtPort, maxNumberOfPortsToCheck);

			//Get a list of all active endpoints...
			IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
			// Only UDP listeners are checked, so a port used by TCP can still be returned.
			var endpointInformation = ipGlobalProperties.GetActiveUdpListeners();

			//Which of our ports are used already?
			var portsInUse = intRange.Join(endpointInformation, p => p, used => used.Port, (p, used) => p);

			//Subtract the used ports from our chosen range, and select the first one
			var freePort = intRange.Except(portsInUse).FirstOrDefault();

			//If we found it, return it otherwise error condition...
			if (freePort > 0)
				return freePort;
			else
				return -1;
		}


		#region "Get Client IP Address Information"
		/// <summary>
		/// Get a List of the Ipv4 Adresses
		/// </summary>
		/// <returns>Just the IP Numbers</returns>
		public static List<IPAddress> GetAllIpAddresses()
		{
			NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
			List<IPAddress> ipAddresses = new List<IPAddress>();
			foreach (NetworkInterface adapter in adapters)
			{
				// Adapters that are down, IPv4-less, or whose description contains "virtual" or
				// "vmware" are skipped.
				if (!adapter.Supports(NetworkInterfaceComponent.IPv4)||
					 adapter.OperationalStatus != OperationalStatus.Up ||
					 adapter.Description.ToLower().Contains("virtual")||
					 adapter.Description.ToLower().Contains("vmware"))
				{
					continue;
				}
				
				bool isEthernet = adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet;
				bool isWifi = adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211;

				// Only Ethernet and Wi-Fi adapters are kept.
				if (!isEthernet && !isWifi)
				{
					continue;
				}

				IPInterfaceProperties adapterProperties = adapter.GetIPProperties();

				UnicastIPAddressInformationCollection addrColl = adapterProperties.UnicastAddresses;
				IPAddress address = null;
				// Only the first IPv4 address of each adapter is taken, so an adapter adds at most
				// one entry.
				foreach (var ip in addrColl)
				{
					if (!(ip.Address.AddressFamily == AddressFamily.InterNetwork))
						continue;
					address = ip.Address;
					break;
				}

				if (address == null || address.ToString() == "127.0.0.1")
					continue;


				ipAddresses.Add(address);
			}
			return ipAddresses;
		}
		#endregion
	}
}
