// Stand-in for Windows' firewall COM interop (NetFwTypeLib): only the interfaces and enums that
// SideMenu names, so that the program compiles. Nothing here implements them; under Mono,
// Type.GetTypeFromProgID("HNetCfg...") fails before any of them is used.
namespace NetFwTypeLib
{
	public enum NET_FW_IP_PROTOCOL_
	{
		NET_FW_IP_PROTOCOL_UDP = 17
	}

	public enum NET_FW_SCOPE_
	{
		NET_FW_SCOPE_ALL = 0
	}

	public enum NET_FW_IP_VERSION_
	{
		NET_FW_IP_VERSION_ANY = 2
	}

	public interface INetFwMgr
	{
		INetFwPolicy LocalPolicy { get; }
	}

	public interface INetFwPolicy
	{
		INetFwProfile CurrentProfile { get; }
	}

	public interface INetFwProfile
	{
		INetFwAuthorizedApplications AuthorizedApplications { get; }
		INetFwOpenPorts GloballyOpenPorts { get; }
	}

	public interface INetFwAuthorizedApplications
	{
		void Add(INetFwAuthorizedApplication app);
	}

	public interface INetFwOpenPorts
	{
		void Add(INetFwOpenPort port);
	}

	public interface INetFwAuthorizedApplication
	{
		string Name { get; set; }
		string ProcessImageFileName { get; set; }
		NET_FW_SCOPE_ Scope { get; set; }
		NET_FW_IP_VERSION_ IpVersion { get; set; }
		bool Enabled { get; set; }
	}

	public interface INetFwOpenPort
	{
		string Name { get; set; }
		int Port { get; set; }
		NET_FW_SCOPE_ Scope { get; set; }
		NET_FW_IP_PROTOCOL_ Protocol { get; set; }
		NET_FW_IP_VERSION_ IpVersion { get; set; }
	}
}
