/*
 * Marker attribute without members, allowed on any kind of target.
 */
using System;

namespace DaldeTec
{
	[AttributeUsage(AttributeTargets.All)]
	internal class PreserveAttribute : System.Attribute
	{
		public PreserveAttribute()
		{
		}
	}
}
