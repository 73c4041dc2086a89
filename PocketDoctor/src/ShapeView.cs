namespace PocketDoctor
{
    /// <summary>
    /// XAML 中的 local:ShapeView
    /// </summary>
    public class ShapeView : Controls.ShapeView
    {
    }
}
