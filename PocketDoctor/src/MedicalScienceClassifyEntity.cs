/*
 * Holds one medical formula category, carrying only its name; the parameterless constructor leaves
 * the name null.
 */
using System;


namespace PocketDoctor
{
    public class MedicalScienceClassifyEntity
    {
        public string ClassifyName { get; set; }
        public MedicalScienceClassifyEntity(String classifyname)
        {
            this.ClassifyName = classifyname;
        }
        public MedicalScienceClassifyEntity()
        { }
    }
}
