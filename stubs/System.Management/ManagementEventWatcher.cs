// Stand-in for WMI's SnmpNotification events, in place of the framework's System.Management:
// only what SideMenu calls. Instead of WMI fed by the SNMPTRAP service, the watcher itself
// listens on UDP port 162, decodes each SNMPv1 or SNMPv2c trap (BER) and raises EventArrived
// with the properties that WMI's SnmpNotification has.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace System.Management
{
	public class ManagementPath
	{
		public ManagementPath(string path)
		{
		}
	}

	public class ManagementScope
	{
		public ManagementScope(ManagementPath path)
		{
		}
	}

	public class EventQuery
	{
		public EventQuery(string query)
		{
		}
	}

	public class PropertyData
	{
		public PropertyData(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }
	}

	public class ManagementBaseObject
	{
		public readonly Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>();

		internal void Set(string name, object value)
		{
			Properties[name] = new PropertyData(value);
		}
	}

	public class EventArrivedEventArgs : EventArgs
	{
		public EventArrivedEventArgs(ManagementBaseObject newEvent)
		{
			NewEvent = newEvent;
		}

		public ManagementBaseObject NewEvent { get; private set; }
	}

	public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

	public class ManagementEventWatcher : IDisposable
	{
		private const int TrapPort = 162;
		private const string SnmpTrapOid = "1.3.6.1.6.3.1.1.4.1.0";

		private UdpClient _client;

		public event EventArrivedEventHandler EventArrived;

		public ManagementEventWatcher(ManagementScope scope, EventQuery query)
		{
		}

		public void Start()
		{
			_client = new UdpClient(TrapPort);
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			if (_client != null)
			{
				_client.Close();
				_client = null;
			}
		}

		public void Dispose()
		{
			Stop();
		}

		private void Listen()
		{
			UdpClient client = _client;
			while (true)
			{
				IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
				byte[] datagram;
				try
				{
					datagram = client.Receive(ref sender);
				}
				catch (SystemException)
				{
					// Stop() closed the socket.
					return;
				}

				ManagementBaseObject trap;
				try
				{
					trap = Decode(datagram, sender);
				}
				catch (SystemException)
				{
					// not BER, or cut short
					continue;
				}
				EventArrivedEventHandler handler = EventArrived;
				if (trap != null && handler != null)
				{
					handler(this, new EventArrivedEventArgs(trap));
				}
			}
		}

		/// <summary>
		/// Message ::= SEQUENCE { version, community, PDU }. Returns null when the PDU is not a
		/// v1 Trap-PDU [4] or a v2 SNMPv2-Trap-PDU [7].
		/// </summary>
		private static ManagementBaseObject Decode(byte[] data, IPEndPoint sender)
		{
			int pos = 0, start, length;
			if (Read(data, ref pos, out start, out length) != 0x30)
			{
				return null;
			}
			pos = start;
			Read(data, ref pos, out start, out length);
			Read(data, ref pos, out start, out length);
			string community = Encoding.UTF8.GetString(data, start, length);

			int pdu = Read(data, ref pos, out start, out length);
			pos = start;
			string agent = sender.Address.ToString();
			string id = null;
			if (pdu == 0xA4)
			{
				// enterprise, agent-addr, generic-trap, specific-trap, time-stamp
				Read(data, ref pos, out start, out length);
				id = Oid(data, start, length);
				Read(data, ref pos, out start, out length);
				agent = new IPAddress(Slice(data, start, length)).ToString();
				Read(data, ref pos, out start, out length);
				Read(data, ref pos, out start, out length);
				Read(data, ref pos, out start, out length);
			}
			else if (pdu == 0xA7)
			{
				// request-id, error-status, error-index
				Read(data, ref pos, out start, out length);
				Read(data, ref pos, out start, out length);
				Read(data, ref pos, out start, out length);
			}
			else
			{
				return null;
			}

			Read(data, ref pos, out start, out length);
			int end = start + length;
			pos = start;
			List<ManagementBaseObject> bindings = new List<ManagementBaseObject>();
			while (pos < end)
			{
				Read(data, ref pos, out start, out length);
				int next = pos;
				pos = start;
				Read(data, ref pos, out start, out length);
				string oid = Oid(data, start, length);
				int type = Read(data, ref pos, out start, out length);
				byte[] value = Slice(data, start, length);
				if (oid == SnmpTrapOid && id == null)
				{
					id = Oid(data, start, length);
				}

				ManagementBaseObject binding = new ManagementBaseObject();
				binding.Set("ObjectIdentifier", oid);
				binding.Set("Encoding", TypeName(type));
				binding.Set("Value", value);
				bindings.Add(binding);
				pos = next;
			}

			ManagementBaseObject trap = new ManagementBaseObject();
			trap.Set("AgentAddress", agent);
			trap.Set("AgentTransportAddress", sender.Address.ToString());
			trap.Set("AgentTransportProtocol", "IP");
			trap.Set("Community", community);
			trap.Set("Identification", id ?? "");
			trap.Set("VarBindList", bindings.ToArray());
			return trap;
		}

		/// <summary>
		/// Reads one tag-length-value at pos, leaves pos after it and returns the tag.
		/// </summary>
		private static int Read(byte[] data, ref int pos, out int start, out int length)
		{
			int tag = data[pos++];
			length = data[pos++];
			if ((length & 0x80) != 0)
			{
				int count = length & 0x7F;
				length = 0;
				for (int i = 0; i < count; i++)
				{
					length = (length << 8) | data[pos++];
				}
			}
			start = pos;
			pos += length;
			if (length < 0 || pos > data.Length)
			{
				throw new IndexOutOfRangeException();
			}
			return tag;
		}

		private static byte[] Slice(byte[] data, int start, int length)
		{
			byte[] slice = new byte[length];
			Array.Copy(data, start, slice, 0, length);
			return slice;
		}

		private static string Oid(byte[] data, int start, int length)
		{
			StringBuilder text = new StringBuilder();
			long sub = 0;
			for (int i = start; i < start + length; i++)
			{
				sub = (sub << 7) | (long)(data[i] & 0x7F);
				if ((data[i] & 0x80) != 0)
				{
					continue;
				}
				if (text.Length == 0)
				{
					long first = Math.Min(sub / 40, 2);
					text.Append(first).Append('.').Append(sub - first * 40);
				}
				else
				{
					text.Append('.').Append(sub);
				}
				sub = 0;
			}
			return text.ToString();
		}

		private static string TypeName(int type)
		{
			switch (type)
			{
			case 0x02: return "INTEGER";
			case 0x04: return "OCTET STRING";
			case 0x05: return "NULL";
			case 0x06: return "OBJECT IDENTIFIER";
			case 0x40: return "IpAddress";
			case 0x41: return "Counter32";
			case 0x42: return "Gauge32";
			case 0x43: return "TimeTicks";
			case 0x44: return "Opaque";
			case 0x46: return "Counter64";
			default: return "0x" + type.ToString("X2");
			}
		}
	}
}
