using System;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// This class does not correspond with any standard J2SE or .NET class. It is used to determine to which 
	/// priority in the underlying thread of execution should be set. This is necessary because J2SE only supports
	/// 10 thread priorities while .NET supports 5 priorities.
	/// </summary>
	public class XPThreadPriority
	{
		/// <summary>
		/// These values equal the System.Threading.ThreadPriority numbers, which XPThread casts in
		/// both directions.
		/// </summary>
		public static readonly XPThreadPriority HIGHEST = new XPThreadPriority(4);
		public static readonly XPThreadPriority ABOVE_NORMAL = new XPThreadPriority(3);
		public static readonly XPThreadPriority NORMAL = new XPThreadPriority(2);
		public static readonly XPThreadPriority BELOW_NORMAL = new XPThreadPriority(1);
		public static readonly XPThreadPriority LOWEST = new XPThreadPriority(0);
	
		/// <summary>
		/// Static fields initialize in text order, so the constants above must stay before this
		/// array. The order here makes priorities[n] hold the value n, and priorityNames follows
		/// the same order.
		/// </summary>
		private static readonly XPThreadPriority[] priorities = new XPThreadPriority[]{LOWEST,BELOW_NORMAL,NORMAL,ABOVE_NORMAL,HIGHEST};
		private static readonly String[] priorityNames = new String[]{"LOWEST","BELOW_NORMAL","NORMAL","ABOVE_NORMAL","HIGHEST"};
		private int priority;
		private XPThreadPriority(int priority)
		{
			this.priority = priority;
		}

		/// <summary>
		/// The applicable priority
		/// </summary>
		/// <returns>A priority between 0 and 4</returns>
		public int GetPriority()
		{
			return priority;
		}

        /// <summary>
        /// Converts the System.Threading.ThreadPriority to a XPThreadPriority
        /// </summary>
        /// <param name="priority">The priority to convert</param>
        /// <returns>The applicable XPThreadPriority</returns>
		public static XPThreadPriority GetXPThreadPriority(int priority)
		{
			// Only 0 to 4 are valid; any other value throws IndexOutOfRangeException.
			return priorities[priority];
		}

        /// <summary>
        /// Returns the name of the priority
        /// </summary>
        /// <returns>The name of the priority (one of: LOWEST,BELOW_NORMAL,NORMAL,ABOVE_NORMAL,HIGHEST)</returns>
		public override string ToString()
		{
			return priorityNames[priority];
		}
	}
}
