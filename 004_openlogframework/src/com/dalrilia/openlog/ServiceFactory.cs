using System;

using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.log.impl;

namespace com.dalrilia.openlog
{
	/// <summary>
	/// Each call builds a new, independent OKLogService. None of these methods touch the instance
	/// shared by OpenLogService.
	/// </summary>
	public abstract class ServiceFactory
	{
		/// <summary>
		/// Creates an OpenLogService object.
		/// </summary>
		/// <param name="name">
		/// The name of the OpenLogService to create.  This will be the Application Name used in the OpenLogReceiver.
		/// </param>
		/// <param name="restrictToLocalMachine">
		/// Set to true to only allow logging from the local machine.  Set to false to allow logging from remote machines.
		/// </param>
		/// <returns>
		/// An instance of OpenLogService.
		/// </returns>
		public static IOKLogService createLogService(String name, Boolean restrictToLocalMachine) 
		{
			OKLogService service = new OKLogService();
			service.init(name, restrictToLocalMachine);
			
			return service;
		} // end createLogService

		/// <summary>
		/// Creates an OpenLogService object with the default name.
		/// </summary>
		/// <param name="restrictToLocalMachine">
		/// Set to true to only allow logging from the local machine.  Set to false to allow logging from remote machines.
		/// </param>
		/// <returns>
		/// An instance of OpenLogService.
		/// </returns>
		public static IOKLogService createDefaultNamedLogService(Boolean restrictToLocalMachine) 
		{
			OKLogService service = new OKLogService();
			// The cast fixes which init overload a null argument binds to. Null asks for the
			// default name.
			service.init((String)null, restrictToLocalMachine);
			
			return service;
		} // end createDefaultNamedLogService
		
		/// <summary>
		/// Creates a "dummy" OpenLogService instance which can be used to prevent unwanted behaviour. 
		/// </summary>
		/// <returns>
		/// An instance of OpenLogService.
		/// </returns>
		public static IOKLogService createDisabledLogService() 
		{
			//create a disabled log service
			OKLogService service = new OKLogService();
			// Set up the same way as the fallback OpenLogService uses when no context is given.
			service.initAsDoNothing();
			
			return service;
		} // end createDisabledLogService
	} // end class ServiceFactory
} // end namespace com.dalrilia.openlog
