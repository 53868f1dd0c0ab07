using System.Reflection;
using System.Runtime.CompilerServices;

// The engine's internal members (cGzipCompression, LicenseManager.GetRegDefaults, ...) are reached by the tests.
[assembly: InternalsVisibleTo("TALREVIK.Tests")]

// The program's version (GlobalObjects.GetApplicationVersion): the update check compares the update XML's with it, the server URLs carry it.
[assembly: AssemblyVersion("8.0.0.0")]
[assembly: AssemblyFileVersion("8.0.0.0")]
