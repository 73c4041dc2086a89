/*
 * Holds one medical entry: a display name, used as a page title, and a file path relative to the
 * app's html folder.
 */
using System;

namespace PocketDoctor
{
    public class MedicalScienceEntity
    {
        public string MedicalName { get; set; }
        public string MedicalLocalUrl { get; set; }

        public MedicalScienceEntity(String medicalname,String medicallocalurl)
        {
            this.MedicalName = medicalname;
            this.MedicalLocalUrl = medicallocalurl;
        }
        public MedicalScienceEntity()
        { }
    }
}
