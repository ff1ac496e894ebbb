using System;

using com.dalrilia.openkernel.log;

namespace com.dalrilia.openlog 
{
	/// <summary>
	/// Defines an interface for getting and setting properties on
	/// an OpenLogComponent.
	/// </summary>
	public interface OpenLogComponent : IOKLogComponent
	{
		/// <summary>
		/// Returns a value indicating whether or not the component is currently 
		/// enabled for the specified Trace Level
		/// </summary>
		/// <param name="strTraceLevel">The Trace Level to check (i.e. DEBUG, INFO, WARN, ERROR, FATAL, ACTION, FUNCTION, or PERFORMANCE).</param>
		/// <returns>
		/// True if the component is enabled for the specified Trace Level.
		/// False if the component is not enabled for the specified Trace Level.
		/// </returns>
		Boolean IsEnabled(String strTraceLevel);
		
		/// <summary>
		/// Enables or disables logging for the DEBUG Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the DEBUG Trace Level, False to disable it.</param>
		void EnableDebug(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the INFO Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the INFO Trace Level, False to disable it.</param>
		void EnableInfo(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the WARN Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the WARN Trace Level, False to disable it.</param>
		void EnableWarn(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the ERROR Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the ERROR Trace Level, False to disable it.</param>
		void EnableError(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the FATAL Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the FATAL Trace Level, False to disable it.</param>
		void EnableFatal(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the ACTION Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the ACTION Trace Level, False to disable it.</param>
		void EnableAction(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the FUNCTION Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the FUNCTION Trace Level, False to disable it.</param>
		void EnableFunction(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the PERFORMANCE Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the PERFORMANCE Trace Level, False to disable it.</param>
		void EnablePerformance(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the specified Trace Level
		/// at the component show this method is called.
		/// </summary>
		/// <param name="strTraceLevel">The trace level to enable or disable (i.e. DEBUG, INFO, WARN, ERROR, FATAL, ACTION, FUNCTION, or PERFORMANCE).</param>		
		/// <param name="bEnable">True to enable logging for the trace level, False to disable it.</param>
		void Enable(String strTraceLevel, Boolean bEnable);
	} // end interface OpenLogComponent

	/// <summary>
	/// Defines an interface for getting and setting properties on
	/// an OpenLogGroup.
	/// </summary>
	public interface OpenLogGroup : IOKLogGroup
	{
		/// <summary>
		/// Enables or disables logging for the DEBUG Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the DEBUG Trace Level, False to disable it.</param>
		void EnableDebug(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the INFO Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the INFO Trace Level, False to disable it.</param>
		void EnableInfo(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the WARN Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the WARN Trace Level, False to disable it.</param>
		void EnableWarn(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the ERROR Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the ERROR Trace Level, False to disable it.</param>
		void EnableError(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the FATAL Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the FATAL Trace Level, False to disable it.</param>
		void EnableFatal(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the ACTION Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the ACTION Trace Level, False to disable it.</param>
		void EnableAction(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the FUNCTION Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the FUNCTION Trace Level, False to disable it.</param>
		void EnableFunction(Boolean bEnable);

		/// <summary>
		/// Enables or disables logging for the PERFORMANCE Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="bEnable">True to enable logging for the PERFORMANCE Trace Level, False to disable it.</param>
		void EnablePerformance(Boolean bEnable);
		
		/// <summary>
		/// Enables or disables logging for the specified Trace Level
		/// at all components in this group.
		/// </summary>
		/// <param name="strTraceLevel">The trace level to enable or disable (i.e. DEBUG, INFO, WARN, ERROR, FATAL, ACTION, FUNCTION, or PERFORMANCE).</param>		
		/// <param name="bEnable">True to enable logging for the trace level, False to disable it.</param>
		void Enable(String strTraceLevel, Boolean bEnable);
	} // end interface OpenLogGroup
} // end namespace com.dalrilia.openlog
