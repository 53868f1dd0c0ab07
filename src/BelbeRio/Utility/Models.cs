/*
 * Holds descriptive text about a graphics adapter as three string properties, with no validation
 * or parsing.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelbeRio.Utility
{
	[Serializable]
	public class cGraphicCard
	{
		/// <summary>
		/// NoInlining keeps each accessor a real method call, so the JIT never folds it into
		/// callers.
		/// </summary>
		public string AdapterRam { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		public string CardDescription { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		public string Resolution { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
	}
}
