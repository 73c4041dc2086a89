/*
 * Converts bound values of unknown type into doubles, ints, strings and dates. Instead of throwing
 * on a null or unconvertible value, it returns a fixed marker: NaN, int.MinValue, null or
 * DateTime.MinValue.
 */
using System;
using Xamarin.Forms;

namespace DaldeTec
{
    internal class DataSourceValueHelper
    {

		public static string ToStringValue(object value)
		{
			if (value == null)
			{
				return null;
			}

			return value.ToString();
		}

		public static double ToDouble(object value)
		{
			if (value == null)
			{
				return double.NaN;
			}

			if (value is double)
			{
				return (double)value;
			}
			if (value is int)
			{
				return (int)value;
			}

			if (value is short)
			{
				return ((short)value);
			}

			if (value is long)
			{
				return (long)value;
			}

			if (value is decimal)
			{
				return (double)((decimal)value);
			}
			if (value is float)
			{
				return ((float)value);
			}
			// Dates and time spans become their tick counts in 100 ns units, so one second becomes
			// 10,000,000.
			if (value is DateTime)
			{
				return ((DateTime)value).Ticks;
			}

			if (value is TimeSpan)
			{
				return ((TimeSpan)value).Ticks;
			}

			// Strings are never parsed, so any string, numeric or empty, gives NaN.
			if (value is string)
			{
				string valueString = (string)value;
				if (string.IsNullOrEmpty(valueString))
				{
					return double.NaN;
				}
			}
			return double.NaN;
		}


		/// <summary>
		/// Narrowing casts drop fractions, so 2.9 becomes 2. In the default unchecked context,
		/// out-of-range long and tick values keep only their low 32 bits, while an out-of-range
		/// decimal throws OverflowException.
		/// </summary>
		public static int ToInt(object value)
		{
			if (value == null)
			{
				return int.MinValue;
			}
			if (value is double)
			{
				return (int)((double)value);
			}
			if (value is int)
			{
				return (int)value;
			}

			if (value is short)
			{
				return (int)((short)value);
			}

			if (value is long)
			{
				return (int)((long)value);
			}

			if (value is decimal)
			{
				return (int)((decimal)value);
			}
			if (value is float)
			{
				return (int)((float)value);
			}
			if (value is DateTime)
			{
				return (int)((DateTime)value).Ticks;
			}
			if (value is TimeSpan)
			{
				return (int)((TimeSpan)value).Ticks;
			}
			if (value is string)
			{
				string valueString = (string)value;
				if (string.IsNullOrEmpty(valueString))
				{
					return int.MinValue;
				}
			}
			return int.MinValue;
		}

		/// <summary>
		/// Returns milliseconds since the Unix epoch, truncated toward zero by the cast.
		/// </summary>
		public static long ToMilliseconds(DateTime date)
		{
			DateTime epoch_zero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			return (long)(date - epoch_zero).TotalMilliseconds;
		}

		public static DateTime ToDateValue(object date)
		{
			if (date == null)
			{
				return DateTime.MinValue;
			}
			if (date is DateTime)
			{
				return (DateTime)date;
			}
			if (date is TimeSpan)
			{
				// A time span is read as ticks from DateTime.MinValue, so a one-day span yields
				// the moment exactly one day after it.
				return new DateTime(((TimeSpan)date).Ticks);
			}
			return DateTime.MinValue;
		}
	}
}
