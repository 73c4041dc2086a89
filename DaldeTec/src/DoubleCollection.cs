/*
 * Plain, non-observable list of double values.
 */
namespace DaldeTec
{
	public class DoubleCollection : System.Collections.Generic.List<double>
	{
		public DoubleCollection()
			: base()
		{
		}
	}
}
