/*
 * Observable list of item indexes, such as the exploded or selected slices of a pie chart.
 */
using System.Collections.ObjectModel;

namespace DaldeTec
{
	public class IndexCollection : ObservableCollection<int>
	{
	}
}
