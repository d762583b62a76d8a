/*
 * Static events that carry exceptions, log and alert messages, protocol changes and the active
 * window's id from the windows to the host. Each raising method calls its event only when a
 * handler is subscribed, so with no subscriber a call does nothing.
 */
namespace LANNOTRA
{
	// the events the host and the windows exchange
	public class EventCenter
	{
		public delegate void ExceptionHandler(string exceptionSource, string msg);
		/// <summary>
		/// grade is a Var.LogGrade value passed as int by Config, so the enum's order fixes the
		/// numbers handlers see.
		/// </summary>
		public delegate void ConfigEventHandler(int grade, string title, string message);
		public delegate void ProtocolChangedHandler(int protocol);
		public delegate void ActivatedHandler(string id);

		public static event ExceptionHandler ExceptionEvent;
		public static event ConfigEventHandler doConfigEvent;
		public static event ProtocolChangedHandler ProtocolChangedEvent;
		public static event ActivatedHandler ModuleActivated;

		public static void Raise(string exceptionSource, string msg)
		{
			if (ExceptionEvent != null) ExceptionEvent(exceptionSource, msg);
		}

		public static void Config(Var.LogGrade grade, string title, string message)
		{
			if (doConfigEvent != null) doConfigEvent((int)grade, title, message);
		}

		public static void ProtocolChanged(int protocol)
		{
			if (ProtocolChangedEvent != null) ProtocolChangedEvent(protocol);
		}

		//tells the host which module window is active
		public static void ActivatedEvent(string id)
		{
			if (ModuleActivated != null) ModuleActivated(id);
		}
	}
}
