/*
 * An Image that carries a bindable checked state, an uncheck-allowed flag and a checked color that
 * defaults to Aqua. Checked and Unchecked fire only through SendChecked and SendUnchecked, and
 * setting IsChecked does not raise them.
 */
using System;
using Xamarin.Forms;

namespace DaldeTec.Controls
{
    public class ImageCheckButton: Image
	{
		public event EventHandler Checked;
		public event EventHandler Unchecked;
		
		/// <summary>
		/// IsChecked and IsUncheckAllowed bind two-way by default, so a bound source receives
		/// changes made on the control, while CheckedColor binds one-way.
		/// </summary>
		public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create<ImageCheckButton, bool>(p => p.IsChecked, false, BindingMode.TwoWay);
		public static readonly BindableProperty IsUncheckAllowedProperty = BindableProperty.Create<ImageCheckButton, bool>(p => p.IsUncheckAllowed, false, BindingMode.TwoWay);
		public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create<ImageCheckButton, Xamarin.Forms.Color>(p => p.CheckedColor, Color.Aqua, BindingMode.OneWay);

		public void SendChecked()
		{
			// Current subscribers are notified with this control as sender, and nothing happens
			// when there are none.
			if(Checked != null)
			{
				Checked(this, new EventArgs());
			}
		}

		public void SendUnchecked()
		{
			if(Unchecked != null)
			{
				Unchecked(this, new EventArgs());
			}
		}

		public bool IsChecked
		{
			get
			{
				return (bool)GetValue(IsCheckedProperty);
			}
			set
			{
				SetValue(IsCheckedProperty, value);
			}
		}

		public bool IsUncheckAllowed
		{
			get
			{
				return (bool)GetValue(IsUncheckAllowedProperty);
			}
			set
			{
				SetValue(IsUncheckAllowedProperty, value);
			}
		}

		public Xamarin.Forms.Color CheckedColor
		{
			get
			{
				return (Xamarin.Forms.Color)GetValue(CheckedColorProperty);
			}
			set
			{
				SetValue(CheckedColorProperty, value);
			}
		}
	}

}
