/*
 * Declares subclasses of the Xamarin.Forms Editor, Entry and DatePicker controls that add no
 * members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public class MyEditor : Editor
    {
        public MyEditor()
        {

        }
    }
    public class MyEntry : Entry
    {
        public MyEntry()
        {

        }
    }
    public class MyDatePicker : DatePicker
    {
        public MyDatePicker()
        {
        }
    }
}
