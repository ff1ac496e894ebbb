using System;

namespace com.dalrilia.openlog.receiver
{
	/// <summary>
	/// Server delegate interface.
	/// </summary>
	public interface OpenLogReceiverInterface {
		/// <summary>
		/// Called once for each received message with an OpenLogMessage object rather than raw
		/// bytes.
		/// </summary>
		void OnMessageReceived (OpenLogMessage message);
	}
	
	/// <summary>
	/// Representation of an OpenLogServer.
	/// </summary>
	public interface OpenLogServer {

		/// <summary>
		/// Returns the name of this server.
		/// </summary>
		string GetApplicationName ();

		/// <summary>
		/// Returns the Components rooot group.
		/// </summary>
		OpenLogServerGroup GetServerRootGroup ();

		/// <summary>
		/// Returns the component by specified name. Expects a full name.
		/// </summary>
		OpenLogServerComponent GetServerComponent (string strComponentName);
		
		/// <summary>
		/// Returns all components as a flat array, whereas GetServerRootGroup returns them arranged
		/// in groups.
		/// </summary>
		OpenLogServerComponent[] GetComponents();

		/// <summary>
		/// Enables this server.
		/// </summary>
		void Enable (bool enable);

		/// <summary>
		/// Returns a value indicating whether this server is currently
		/// enabled or not.
		/// </summary>
		bool IsEnabled ();

		/// <summary>
		/// Sets the enabled state of the specified level.
		/// </summary>
		void SetDefaultEnabled (com.dalrilia.openkernel.log.IOKLogLevel level, bool enabled);
	}

	/// <summary>
	/// Representation of an OpenLog Component.
	/// </summary>
	public interface OpenLogServerComponent {

		/// <summary>
		/// Returns the owning server object.
		/// </summary>
		OpenLogServer GetServer ();

		/// <summary>
		/// Returns the name of this component.
		/// </summary>
		string GetName ();

		/// <summary>
		/// Return a value indicating whether DEBUG level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsDebugEnabled ();

		/// <summary>
		/// Return a value indicating whether INFO level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsInfoEnabled ();

		/// <summary>
		/// Return a value indicating whether WARN level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsWarnEnabled ();

		/// <summary>
		/// Return a value indicating whether ERROR level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsErrorEnabled ();

		/// <summary>
		/// Return a value indicating whether FATAL level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsFatalEnabled ();

		/// <summary>
		/// Return a value indicating whether ACTION level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsActionEnabled ();

		/// <summary>
		/// Return a value indicating whether FUNCTION level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsFunctionEnabled ();

		/// <summary>
		/// Return a value indicating whether PERFORMANCE level logging
		/// has been enabled for this component.
		/// </summary>
		bool IsPerformanceEnabled ();

		/// <summary>
		/// Return a value indicating whether the specified level logging
		/// has been enabled for this component.  
		/// </summary>
		bool IsEnabled (string strTraceLevel);

		/// <summary>
		/// Enable DEBUG logging for this component.
		/// </summary>
		void EnableDebug (bool bEnable);

		/// <summary>
		/// Enable INFO logging for this component.
		/// </summary>
		void EnableInfo (bool bEnable);

		/// <summary>
		/// Enable WARN logging for this component.
		/// </summary>
		void EnableWarn (bool bEnable);

		/// <summary>
		/// Enable ERROR logging for this component.
		/// </summary>
		void EnableError (bool bEnable);

		/// <summary>
		/// Enable FATAL logging for this component.
		/// </summary>
		void EnableFatal (bool bEnable);

		/// <summary>
		/// Enable ACTION logging for this component.
		/// </summary>
		void EnableAction (bool bEnable);

		/// <summary>
		/// Enable FUNCTION logging for this component.
		/// </summary>
		void EnableFunction (bool bEnable);

		/// <summary>
		/// Enable PERFORMANCE logging for this component.
		/// </summary>
		void EnablePerformance (bool bEnable);
		
		/// <summary>
		/// Enable the specified level logging for this component.
		/// </summary>
		void Enable (string strTraceLevel, bool bEnable);

		/// <summary>
		/// Sets every trace level to the same value in one call instead of one Enable call per
		/// level.
		/// </summary>
		void EnableAllLevels(Boolean enable);
	}

	/// <summary>
	/// Representation of an OpenLog Group.
	/// </summary>
	public interface OpenLogServerGroup {

		/// <summary>
		/// Returns the name of this group.
		/// </summary>
		string GetName ();

		/// <summary>
		/// Returns the components for this group.
		/// </summary>
		OpenLogServerComponent[] GetServerComponents ();

		/// <summary>
		/// Returns the subgroups for this group.
		/// </summary>
		OpenLogServerGroup[] GetServerGroups ();

		/// <summary>
		/// Add a component to this group.
		/// </summary>
		bool AddServerComponent (OpenLogServerComponent objComponent);

		/// <summary>
		/// Add components to this group.
		/// </summary>
		bool AddServerComponents (OpenLogServerComponent[] arrComponents);

		/// <summary>
		/// Add a subgroup to this group.
		/// </summary>
		bool AddServerGroup (OpenLogServerGroup objGroup);

		/// <summary>
		/// Add subgroups to this group.
		/// </summary>
		bool AddServerGroups (OpenLogServerGroup[] arrGroups);

		/// <summary>
		/// Enable DEBUG logging for this group.
		/// </summary>
		void EnableDebug (bool bEnable);

		/// <summary>
		/// Enable INFO logging for this group.
		/// </summary>
		void EnableInfo (bool bEnable);

		/// <summary>
		/// Enable ERROR logging for this group.
		/// </summary>
		void EnableError (bool bEnable);

		/// <summary>
		/// Enable FATAL logging for this group.
		/// </summary>
		void EnableFatal (bool bEnable);

		/// <summary>
		/// Enable ACTION logging for this group.
		/// </summary>
		void EnableAction (bool bEnable);

		/// <summary>
		/// Enable FUNCTION logging for this group.
		/// </summary>
		void EnableFunction (bool bEnable);

		/// <summary>
		/// Enable PERFORMANCE logging for this group.
		/// </summary>
		void EnablePerformance (bool bEnable);

		/// <summary>
		/// Enable WARN logging for this group.
		/// </summary>
		void EnableWarn (bool bEnable);

		/// <summary>
		/// Enable the specified level logging for this group.
		/// </summary>
		void Enable (string strTraceLevel, bool bEnable);

		/// <summary>
		/// Returns the owning server.
		/// </summary>
		OpenLogServer GetServer ();
	}
}
