namespace Ralnerex.Framework
{
    /// <summary>
    /// 备忘录项
    /// </summary>
    public class MemoItems
    {
    }
}
