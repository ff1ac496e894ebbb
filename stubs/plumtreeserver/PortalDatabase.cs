// Stand-in for the AquaLogic portal's database connection: the stand-in portal's PostgreSQL database,
// named by the setting PORTAL_DB (an Npgsql connection string; by default the local database "portal").
using System;
using Npgsql;

namespace com.dalrilia.server.impl.core
{
	public static class PortalDatabase
	{
		public static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("PORTAL_DB") ?? "Host=127.0.0.1;Port=5432;Database=portal;Username=portal;Password=portal"; }
		}

		public static NpgsqlConnection Open()
		{
			NpgsqlConnection connection = new NpgsqlConnection(ConnectionString);
			connection.Open();
			return connection;
		}
	}
}
