/*
 * Wraps an item with an observable selection flag, so a bound view is told when IsSelected
 * changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Common
{

	public partial class SelectableItem<T> : ObservableObject
	{
		[ObservableProperty]
		private bool isSelected;

		public T Item { get; }

		public SelectableItem(T item, bool isSelected = false)
		{
			Item = item;
			IsSelected = isSelected;
		}
	}
}
