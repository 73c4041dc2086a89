/*
 * A View that remembers which property names have been changed or explicitly marked, so HasValue
 * can tell a set property from an untouched one.
 */
using System.Collections.Generic;

using Xamarin.Forms;
namespace DaldeTec.Controls
{
	public class ViewBase : View
	{
		public bool HasValue(string propertyName)
		{
			bool value = false;
			if (_hasValue.TryGetValue(propertyName, out value))
				return value;
			return false;
		}
		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			this._hasValue[propertyName] = true;
		}

		/// <summary>
		/// Marks a name without raising any change notice.
		/// </summary>
		public void MarkHasValue(string propertyName)
		{
			this._hasValue[propertyName] = true;
		}

		Dictionary<string, bool> _hasValue = new Dictionary<string, bool>();
	}
}
