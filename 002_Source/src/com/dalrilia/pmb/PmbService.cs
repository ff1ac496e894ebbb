namespace com.dalrilia.pmb
{
	using System;
	using com.dalrilia.openkernel.config;
	using IOKPmbApplication = com.dalrilia.openkernel.pmb.IOKPmbApplication;
	using IOKPmbService = com.dalrilia.openkernel.pmb.IOKPmbService;
	using PmbApplication = com.dalrilia.pmb.impl.PmbApplication;
	using XPException = com.dalrilia.openfoundation.util.XPException;

	/// <summary>
	/// This class creates PMB Applications. Every subsystem that needs a PMB connection should use this interface.
	/// How to use this:
	/// 
	/// PmbService pmbService = new PmbService();
	/// pmbService.init();
	/// IOKPmbApplication app1 = pmbService.createApplication(applicationName);
	/// 
	/// </summary>
	public class PmbService : IOKPmbService
	{
		public PmbService()
		{
		}

		/// <summary>
		/// Any exception raised while initialising is passed to XPException.GetInstance, and the
		/// result is thrown instead of the original exception.
		/// </summary>
		public virtual void init(IOKComponent configComponent)
		{
			try
			{
			}
			catch (Exception exc)
			{
				throw XPException.GetInstance(exc);
			}
		}

		public virtual void init()
		{
			try
			{
			}
			catch (Exception exc)
			{
				throw XPException.GetInstance(exc);
			}
		}

		/// <summary>
		/// Each call builds a new PmbApplication, and nothing is cached here, so two calls with the
		/// same name give two separate applications.
		/// </summary>
		public virtual IOKPmbApplication createApplication(string strApplicationName)
		{
			IOKPmbApplication app = new PmbApplication(strApplicationName);
			return app;
		}

		public virtual double getVersion()
		{
			return 1.0;
		}
	}
}
