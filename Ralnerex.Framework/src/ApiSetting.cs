namespace Ralnerex.Framework
{
    public enum TodoType
    {
        Task,
        Note
    }

    public enum StatusType
    {
        /// <summary>
        /// Starting at 1 means an unset field, which defaults to 0, matches no named value.
        /// </summary>
        Incoming = 1,
        Inhospital = 2,
        Outbound = 3
    }

    public enum TodoStatus
    {
        New,
        Doing,
        Done
    }

    public enum ApiClinicType
    {
        AClinicDrug = 1,
        AClinicRecipe = 2,
        AClinicTest = 3,
        AClinicReg = 4,
        AClinicOrder = 5
    }
}
