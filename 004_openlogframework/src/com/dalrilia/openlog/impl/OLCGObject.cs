namespace com.dalrilia.openlog.impl
{
	using IOKLogLevel = com.dalrilia.openkernel.log.IOKLogLevel;
	
	public abstract class OLCGObject:OLObject
	{
		
		/// <summary>
		/// Stays null unless a subclass assigns it, because nothing in this class sets it.
		/// </summary>
		protected SenderApplication m_owningApplication;
		
		/// <summary>
		/// Callers may get null here.
		/// </summary>
		public virtual SenderApplication getOwningApplication()
		{
			return m_owningApplication;
		}
		
		/// <summary> Toggle a specific logging level.
		/// 
		/// </summary>
		/// <param name="level">OpenLog Logging Level
		/// </param>
		public abstract void  enableLoggingLevel(IOKLogLevel level, bool enable);

		public abstract bool isComponent();

		public abstract bool isGroup();
	}
}
