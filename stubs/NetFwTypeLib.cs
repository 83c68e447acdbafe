// Stand-in for the Windows Firewall COM type library, so the project builds where Windows is absent.
// UnlockPort gets the real objects from Windows by ProgID and runs only there.
namespace NetFwTypeLib
{
	/// <summary>
	/// The firewall manager.
	/// </summary>
	public interface INetFwMgr
	{
		INetFwPolicy LocalPolicy { get; }
	}

	/// <summary>
	/// The local firewall policy.
	/// </summary>
	public interface INetFwPolicy
	{
		INetFwProfile CurrentProfile { get; }
	}

	/// <summary>
	/// A firewall profile.
	/// </summary>
	public interface INetFwProfile
	{
		INetFwOpenPorts GloballyOpenPorts { get; }
	}

	/// <summary>
	/// The ports opened in a profile.
	/// </summary>
	public interface INetFwOpenPorts
	{
		void Add(INetFwOpenPort port);
	}

	/// <summary>
	/// A port to open.
	/// </summary>
	public interface INetFwOpenPort
	{
		NET_FW_SCOPE_ Scope { get; set; }
		bool Enabled { get; set; }
		string Name { get; set; }
		int Port { get; set; }
		NET_FW_IP_PROTOCOL_ Protocol { get; set; }
	}

	/// <summary>
	/// The remote addresses a port is open to.
	/// </summary>
	public enum NET_FW_SCOPE_
	{
		NET_FW_SCOPE_ALL
	}

	/// <summary>
	/// The protocol of a port.
	/// </summary>
	public enum NET_FW_IP_PROTOCOL_
	{
		NET_FW_IP_PROTOCOL_TCP
	}
}
