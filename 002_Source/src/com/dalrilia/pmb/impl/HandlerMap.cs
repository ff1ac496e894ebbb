/*
 * Keeps a process-wide registry of message listeners in three nested hash tables, keyed first by
 * application, then by group, then by message type. Intermediate tables are created on first
 * registration and never removed. Registering the same three keys again replaces the earlier
 * listener.
 */
using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.pmb;
namespace com.dalrilia.pmb.impl
{
	public class HandlerMap
	{
		private static XPHashtable ms_mapHandlers;
		
		static HandlerMap()
		{
			ms_mapHandlers = new XPHashtable();
		}
		
		public static void  RegisterHandler(System.String strApplication, System.String strGroup, System.String strMessageType, IOKPmbMessageListener handler)
		{
			lock (ms_mapHandlers)
			{
				XPHashtable mapGroups = (XPHashtable) ms_mapHandlers.GetElement(strApplication);
				if (mapGroups == null)
				{
					mapGroups = new XPHashtable();
					ms_mapHandlers.PutElement(strApplication, mapGroups);
				}
				
				XPHashtable mapMessageTypes = (XPHashtable) mapGroups.GetElement(strGroup);
				if (mapMessageTypes == null)
				{
					mapMessageTypes = new XPHashtable();
					mapGroups.PutElement(strGroup, mapMessageTypes);
				}
				
				mapMessageTypes.PutElement(strMessageType, handler);
			}
		}
		
		public static IOKPmbMessageListener LookupHandler(System.String strApplication, System.String strGroup, System.String strMessageType)
		{
			// Takes the class lock and then the table lock, whereas RegisterHandler takes only the
			// table lock. A missing level at any depth yields null.
			lock (typeof(HandlerMap))
			{
				lock (ms_mapHandlers)
				{
					XPHashtable mapGroups = (XPHashtable) ms_mapHandlers.GetElement(strApplication);
					if (mapGroups != null)
					{
						XPHashtable mapMessageTypes = (XPHashtable) mapGroups.GetElement(strGroup);
						if (mapMessageTypes != null)
						{
							IOKPmbMessageListener handler = (IOKPmbMessageListener) mapMessageTypes.GetElement(strMessageType);
							if (handler != null)
							{
								return handler;
							}
						}
					}
				}
				return null;
			}
		}
	}
}
