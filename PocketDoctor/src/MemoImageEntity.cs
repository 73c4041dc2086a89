/*
 * Wraps one image path in an object that raises PropertyChanged when the path changes.
 * MediaViewModel keeps these in its observable collection and finds them by this path.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PocketDoctor
{
	public class MemoImageEntity : INotifyPropertyChanged
	{
		private string memoImageShink;
		public event PropertyChangedEventHandler PropertyChanged;

		public MemoImageEntity()
		{

		}
		/// <summary>
		/// 病情图片备用
		/// </summary>
		/// <param name="imagePath">Image path.</param>
		public MemoImageEntity(string imagePath)
		{
			MemoImageShink = imagePath;
		}
		public string MemoImageShink
		{
			get { return memoImageShink; }
			set
			{
				// The reassignment re-enters the setter once; SetProperty then sees an equal value
				// and returns false, so no second event fires.
				if (SetProperty(ref memoImageShink, value))
				{
					MemoImageShink = memoImageShink;
				}
			}
		}
		private bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if (object.Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
