/*
 * Holds a static Initialize method and a constructor, both with empty bodies and marked
 * NoInlining, so the JIT keeps each one as a real call rather than folding it into the caller.
 * Calling either has no other effect, and neither one reads or writes the isInitialized flag.
 */
using System.Windows;
using System.Security.Cryptography;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Windows.Media.Effects;
using System.Windows.Controls;
namespace ModuleSupport
{
    internal class ModuleInitializer
    {
        private static bool isInitialized;
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}
	}
}
