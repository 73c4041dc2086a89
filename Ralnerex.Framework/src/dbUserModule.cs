/*
 * Describes one module option; Actived and SortId are nullable ints, so null stays distinct from
 * 0.
 */
namespace Ralnerex.Framework
{
    /// <summary>
    /// 功能里左侧面板选项
    /// </summary>
    public class dbUserModule
    {
        

        public int? Actived { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public int? SortId { get; set; }

        public string Owner { get; set; }

    }
}
