namespace PocketDoctor
{
    /// <summary>
    /// 按钮形状
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// 矩形
        /// </summary>
        Box = 0,
        /// <summary>
        /// 圆圈
        /// </summary>
        Circle = 1,

        /// <summary>
        /// 圆角
        /// </summary>
        CircleIndicator = 2
    }
}
