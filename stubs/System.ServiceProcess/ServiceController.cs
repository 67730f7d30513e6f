// Stand-in for the Windows service manager, in place of the framework's System.ServiceProcess:
// only what SideMenu calls. It starts no service; it keeps each named service's state for the
// life of the process, starting Stopped.
using System.Collections.Generic;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4,
		Paused = 7
	}

	public class ServiceController
	{
		private static readonly Dictionary<string, ServiceControllerStatus> States = new Dictionary<string, ServiceControllerStatus>();

		private readonly string _name;

		public ServiceController(string name)
		{
			_name = name;
		}

		public ServiceControllerStatus Status
		{
			get
			{
				lock (States)
				{
					ServiceControllerStatus status;
					return States.TryGetValue(_name, out status) ? status : ServiceControllerStatus.Stopped;
				}
			}
		}

		public void Start()
		{
			SetStatus(ServiceControllerStatus.Running);
		}

		public void Continue()
		{
			SetStatus(ServiceControllerStatus.Running);
		}

		public void Stop()
		{
			SetStatus(ServiceControllerStatus.Stopped);
		}

		private void SetStatus(ServiceControllerStatus status)
		{
			lock (States)
			{
				States[_name] = status;
			}
		}
	}
}
