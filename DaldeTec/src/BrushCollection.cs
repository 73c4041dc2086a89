/*
 * Observable list of brushes, empty or seeded from any brush sequence, so additions and removals
 * raise change notices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;

namespace DaldeTec
{
	public class BrushCollection : ObservableCollection<Brush>
	{
		public BrushCollection()
			: base()
		{
			
		}

		public BrushCollection(IEnumerable<Brush> brushes)
			: base(brushes)
		{

		}
	}
}
