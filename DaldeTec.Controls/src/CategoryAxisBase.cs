/*
 * Defines an abstract axis whose category settings live in bindable properties registered once in
 * the static constructor, each with a default and one-way binding. Item count and the category
 * flag are not stored here but read from MethodResponder, falling back to zero and false while it
 * is null. Setting Gap, Overlap or UseClusteringMode goes through a validator that passes the
 * property name to MarkHasValue and accepts every value.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using DaldeTec;

namespace DaldeTec.Controls
{
	public abstract class CategoryAxisBase : Axis
	{
		
		public static readonly BindableProperty ItemsSourceProperty;

		protected CategoryAxisBase()
		{
		}

		
		public System.Collections.IEnumerable ItemsSource
		{
			get
			{
				return (System.Collections.IEnumerable)base.GetValue(CategoryAxisBase.ItemsSourceProperty);
			}
			set
			{
				base.SetValue(CategoryAxisBase.ItemsSourceProperty, value);
			}
		}
		
		public bool IsCategory
		{
			get
			{
				bool result;
				// Reports false instead of throwing when no MethodResponder is attached, so
				// callers can query it before one exists.
				if (MethodResponder == null)
				{
					result = false;
					
				}
				else
				{
					result = MethodResponder.IsCategory;
				}
				return result;
			}
		}
		
		public int ItemsCount
		{
			get
			{
				int result;
				// Gives zero items while MethodResponder is null, so a loop over the count runs no
				// times.
				if (MethodResponder == null)
				{
					result = 0;
				}
				else
				{
					result = MethodResponder.ItemsCount;
				}
				return result;
			}
		}
		
		
		public static readonly BindableProperty GapProperty;

		
		public double Gap
		{
			get
			{
				return (double)base.GetValue(CategoryAxisBase.GapProperty);
			}
			set
			{
				base.SetValue(CategoryAxisBase.GapProperty, value);
			}
		}

		
		public static readonly BindableProperty OverlapProperty;

		
		public double Overlap
		{
			get
			{
				return (double)base.GetValue(CategoryAxisBase.OverlapProperty);
			}
			set
			{
				base.SetValue(CategoryAxisBase.OverlapProperty, value);
			}
		}

		
		public static readonly BindableProperty UseClusteringModeProperty;

		
		public bool UseClusteringMode
		{
			get
			{
				return (bool)base.GetValue(CategoryAxisBase.UseClusteringModeProperty);
			}
			set
			{
				base.SetValue(CategoryAxisBase.UseClusteringModeProperty, value);
			}
		}
		/// <summary>
		/// Runs once before the type is first used, so the readonly property fields are set before
		/// any instance reads or writes them.
		/// </summary>
		static CategoryAxisBase()
		{
			CategoryAxisBase.ItemsSourceProperty = Xamarin.Forms.BindableProperty.Create<CategoryAxisBase, System.Collections.IEnumerable>(
				p => p.ItemsSource, null, Xamarin.Forms.BindingMode.OneWay, null, null, null, null, null);
			
			// Gap defaults to 0.2 and Overlap below to 0.0; no range is enforced, so negative or
			// large values are stored as given.
			CategoryAxisBase.GapProperty = Xamarin.Forms.BindableProperty.Create<CategoryAxisBase, double>(
				p => p.Gap, 0.2, Xamarin.Forms.BindingMode.OneWay, new Xamarin.Forms.BindableProperty.ValidateValueDelegate<double>(
				ValidateGap), null, null, null, null);

			CategoryAxisBase.OverlapProperty = Xamarin.Forms.BindableProperty.Create<CategoryAxisBase, double>(
				p => p.Overlap, 0.0, Xamarin.Forms.BindingMode.OneWay, new Xamarin.Forms.BindableProperty.ValidateValueDelegate<double>(
				ValidateOverlap), null, null, null, null);

			CategoryAxisBase.UseClusteringModeProperty = Xamarin.Forms.BindableProperty.Create<CategoryAxisBase, bool>(
				p => p.UseClusteringMode, false, Xamarin.Forms.BindingMode.OneWay, new Xamarin.Forms.BindableProperty.ValidateValueDelegate<bool>(
				ValidateUseClusteringMode), null, null, null, null);
		}
		
		/// <summary>
		/// A false result would make SetValue reject the value; this always returns true, so its
		/// only effect is the MarkHasValue call on o.
		/// </summary>
		private static bool ValidateGap(Xamarin.Forms.BindableObject o, double v)
		{
			((CategoryAxisBase)o).MarkHasValue("Gap");
			return true;
		}
		private static bool ValidateOverlap(Xamarin.Forms.BindableObject o, double v)
		{
			((CategoryAxisBase)o).MarkHasValue("Overlap");
			return true;
		}
		private static bool ValidateUseClusteringMode(Xamarin.Forms.BindableObject o, bool v)
		{
			((CategoryAxisBase)o).MarkHasValue("UseClusteringMode");
			return true;
		}
	}
	
}
