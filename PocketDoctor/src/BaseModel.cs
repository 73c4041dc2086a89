/*
 * Plain model pairing an integer Id with a display Title.
 */
namespace PocketDoctor
{
    public class BaseModel
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }
}
