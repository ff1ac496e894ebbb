// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC, idk.dll): the login and the remote session, on the stand-in portal's database.
using System;
using System.Collections.Generic;
using com.dalrilia.server.impl.core;
using Npgsql;
using Plumtree.Remote.PRC.Collaboration;
using Plumtree.Remote.PRC.Content;

namespace Plumtree.Remote.PRC
{
	public static class RemoteSessionFactory
	{
		public static IRemoteSession GetExplicitLoginContext(Uri url, string userName, string password)
		{
			return GetExplicitLoginContext(url, userName, password, 0);
		}

		// the user's login name and password are checked against portal.ptusers; a session does not time out here
		public static IRemoteSession GetExplicitLoginContext(Uri url, string userName, string password, int timeoutMinutes)
		{
			List<Dictionary<string, object>> users = Db.Rows("SELECT password FROM portal.ptusers WHERE loginname = @p0", userName);
			if (users.Count == 0)
				throw new PortalException(-2147204095, "Unknown user '" + userName + "'.");
			if ((string)users[0]["password"] != password)
				throw new PortalException(-2147204094, "Wrong password for user '" + userName + "'.");
			return new RemoteSession(url);
		}
	}

	public interface IRemoteSession
	{
		IObjectManager GetObjectManager(ObjectClass objectClass);
		IDocumentManager GetDocumentManager();
		IDocumentFolderManager GetDocumentFolderManager();
		ICollaborationFactory GetCollaborationFactory();
		IContentFactory GetContentFactory();
	}

	internal class RemoteSession : IRemoteSession
	{
		private readonly Uri _url;

		internal RemoteSession(Uri url) { _url = url; }

		public IObjectManager GetObjectManager(ObjectClass objectClass) { return new ObjectManager(objectClass); }
		public IDocumentManager GetDocumentManager() { return new KDDocumentManager(); }
		public IDocumentFolderManager GetDocumentFolderManager() { return new KDDocumentFolderManager(); }
		// the collaboration server's pages are under /collab/ on the host of the API service
		public ICollaborationFactory GetCollaborationFactory() { return new CollaborationFactory(new Uri(_url, "/collab/").ToString()); }
		public IContentFactory GetContentFactory() { return new ContentFactory(); }
	}

	// the error code is part of the message, where the exporters look for it
	public class PortalException : Exception
	{
		public PortalException(int errorCode, string message) : base(message + " (error " + errorCode + ")") { }
	}

	// queries on the stand-in portal's database; parameters are @p0, @p1, ...
	internal static class Db
	{
		internal static List<Dictionary<string, object>> Rows(string sql, params object[] args)
		{
			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
			using (NpgsqlConnection connection = PortalDatabase.Open())
			using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
			{
				for (int i = 0; i < args.Length; i++)
					command.Parameters.AddWithValue("p" + i, args[i]);
				using (NpgsqlDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						Dictionary<string, object> row = new Dictionary<string, object>();
						for (int i = 0; i < reader.FieldCount; i++)
							row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						rows.Add(row);
					}
			}
			return rows;
		}

		// the values of a one-column query
		internal static int[] Ints(string sql, params object[] args)
		{
			return Rows(sql, args).ConvertAll(row => Convert.ToInt32(First(row))).ToArray();
		}

		// the value of a one-column query, or null
		internal static object Value(string sql, params object[] args)
		{
			List<Dictionary<string, object>> rows = Rows(sql, args);
			return rows.Count == 0 ? null : First(rows[0]);
		}

		private static object First(Dictionary<string, object> row)
		{
			foreach (object value in row.Values)
				return value;
			return null;
		}
	}
}
