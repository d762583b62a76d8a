/*
 * Talks DCON to one module over a single TCP connection, kept open between calls and dropped after
 * any failure so the next attempt reconnects. Command puts the two-hex address in place of AA,
 * writes the command with a carriage return, reads up to the next carriage return and logs the
 * exchange through EventCenter.Config. The public fields are the state the host and the controls
 * share: the host fills them first, and ConfigCtrl later rewrites address, TT, CC and FF after a
 * configuration write.
 */
namespace LANNOTRA
{
	using System;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	// the link to one module: DCON over TCP to the device server in front of the bus
	public class CIO
	{
		public IOModule module;
		public byte TT = 0;
		public byte CC = 0;
		public byte FF = 0;
		public byte address = 0;
		public int useProtocol = 0;
		public int remoteProtocol = 0;
		public bool isRemote = false;
		public bool isOffline = false;
		public int slotLocate = -1;
		public int ifDebug = 0;
		public int useTimeout = 300;
		public int delayTime = 10;
		public int retry = 3;
		public string host = "127.0.0.1";
		public int port = 0;

		private TcpClient client;

		//sends cmd (AA in it becomes the address) and returns the reply; null when refused, not answered or offline
		public string Command(string cmd, bool wait = true)
		{
			if (isOffline) return null;
			// Only when the second and third characters are AA: with address 0x01, "$AA2" becomes
			// "$012", while "~**" goes out as it is.
			if (cmd.Substring(1, 2) == "AA") cmd = cmd[0] + Utility.Hex(address, 2) + cmd.Substring(3);
			for (int i = 0; i < retry; i++)
			{
				try
				{
					if (client == null)
					{
						client = new TcpClient();
						// The connect waits useTimeout ms; a timeout throws into the catch below,
						// which closes the client and uses up one retry.
						if (!client.ConnectAsync(host, port).Wait(useTimeout)) throw new TimeoutException();
						client.ReceiveTimeout = useTimeout;
					}
					Thread.Sleep(delayTime);
					NetworkStream stream = client.GetStream();
					byte[] data = Encoding.ASCII.GetBytes(cmd + "\r");
					stream.Write(data, 0, data.Length);
					// With wait false nothing is read back and the result is an empty string, not
					// null.
					if (!wait) return string.Empty;
					StringBuilder reply = new StringBuilder();
					int c;
					while ((c = stream.ReadByte()) != '\r')
					{
						// ReadByte gives -1 when the connection closed, which is turned into an
						// exception so the attempt counts as failed and is retried.
						if (c < 0) throw new SocketException();
						reply.Append((char)c);
					}
					EventCenter.Config(Var.LogGrade.Log, cmd, reply.ToString());
					// A reply starting with '?' means the module refused the command; this is not
					// retried.
					if (reply[0] != '?') return reply.ToString();
					EventCenter.Config(Var.LogGrade.Alert, cmd, "The module refused " + cmd);
					return null;
				}
				catch (Exception)
				{
					// Dropping the client makes the next loop pass open a new connection.
					Close();
				}
			}
			// Reached only after all retry attempts threw.
			EventCenter.Config(Var.LogGrade.Error, cmd, "No reply from the module");
			return null;
		}

		public void Close()
		{
			if (client != null) client.Close();
			client = null;
		}
	}
}
