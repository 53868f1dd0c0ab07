using System.Runtime.CompilerServices;

// The engine's internal members (cGzipCompression, LicenseManager.GetRegDefaults, ...) are reached by the tests.
[assembly: InternalsVisibleTo("TALREVIK.Tests")]
