using System;
using ServerStandIn;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>Starts the server stand-in on 127.0.0.1:8765 once for the tests that talk to it.</summary>
    public sealed class StandInFixture : IDisposable
    {
        public readonly StandInServer Server = new StandInServer();

        public StandInFixture() { Server.Start(); }

        public void Dispose() { Server.Stop(); }
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture> { }
}

namespace TALREVIK.Tests
{
    internal static class TestRegistry
    {
        /// <summary>Deletes a value of the product's HKLM key (GlobalObjects' "common" values).</summary>
        public static void DeleteCommonValue(string sName)
        {
            string sKey = BelbeRio.Base.GlobalObjects.GetCommonAppDataKey().Substring(@"HKEY_LOCAL_MACHINE\".Length);
            using (var oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sKey, true))
                oKey?.DeleteValue(sName, false);
        }

        /// <summary>Sets an internal static field (the service URLs the clients read once from app.config).</summary>
        public static void SetStatic(Type oType, string sField, object oValue)
        {
            oType.GetField(sField, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, oValue);
        }
    }
}
