/*
 * Reads a version number from the security SQLite database through a short-lived connection that
 * is opened for the query and closed afterwards, and turns any failure into a logged zero.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using BelbeRio.DBObjects;

namespace BelbeRio.Base
{
	public class cDataLoader
	{
		private cSQliteCore dbManager;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public cDataLoader()
		{
			dbManager = new cSQliteCore();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetDatabaseVersion()
		{
			cSQliteCore cSQliteCore = null;
			int result = 0;
			try
			{
				cSQliteCore = new cSQliteCore();
				cSQliteCore.CreateConnection(GlobalObjects.GetSecurityDBPath(), true, true, true, "", "");
				result = cSQliteCore.getScalar(ProtectedStrings.Get(224468));
				if (cSQliteCore.DatabaseConnection.State == ConnectionState.Open)
				{
					cSQliteCore.DatabaseConnection.Close();
				}
				return result;
			}
			catch (Exception ex)
			{
				cSQliteCore = null;
				// Any exception, including a failed open, is logged and mapped to 0, so callers
				// cannot tell a failure from a stored version of zero.
				GlobalObjects.AppLogger.LogException(ProtectedStrings.Get(224514), ex);
				result = 0;
				return result;
			}
		}
	}
}
