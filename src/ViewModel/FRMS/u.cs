using System.Runtime.CompilerServices;

namespace TALREVIK.ViewModel.FRMS
{
	// The compiler's anonymous pair { Item, Index } that MainWindowViewModel's PairWithIndex builds, under its decompiled name.
	internal sealed class u<TItem, TIndex>
	{
		public TItem Item { get; }

		public TIndex Index { get; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public u(TItem Item, TIndex Index)
		{
			this.Item = Item;
			this.Index = Index;
		}
	}
}
