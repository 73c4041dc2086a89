/*
 * Horizontal axis with one slot per item of its ItemsSource.
 */
namespace DaldeTec.Controls
{
	public class CategoryXAxis : CategoryAxisBase
	{
	}
}
