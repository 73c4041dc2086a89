/*
 * Describes one menu entry; Id and Parent are strings, while SortId and Actived are non-nullable
 * ints that read 0 when unset.
 */
namespace Ralnerex.Framework
{
    public class dbUserMenu
    {
        public string App { get; set; }

    public string Icon { get; set; }

    public string Method { get; set; }

    public string Name { get; set; }

    public string TabName { get; set; }

    public string Id { get; set; }

    public string CompanyId { get; set; }

    public string Parent { get; set; }

    public int SortId { get; set; }

    public int Actived { get; set; }

    }
}
