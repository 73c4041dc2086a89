/*
 * Plain data holder for a contact group entry: two image strings, an id, a Spe_Id with its
 * Spe_Name, all settable, with an optional constructor that fills every property.
 */
using Ralnerex.Core;

namespace PocketDoctor
{
    public class ContactSpeciesEntity
    {
        public string LeftImage{ get; set; }

        public int Id{ get; set; }

        public int Spe_Id { get; set; }

        public string Spe_Name{ get; set; }

        public string RightImage{ get; set;}

        public ContactSpeciesEntity()
        {
        }

        public ContactSpeciesEntity(string left, int id, int speid, string spename, string right)
        {
            LeftImage = left;
            Id = id;
            Spe_Id = speid;
            Spe_Name = spename;
            RightImage = right;
        }
    }
}
