namespace Ralnerex.Framework
{
    public enum TodoType
    {
        Task,
        Note
    }

    public enum StatusType
    {
        New = 1,
        Old = 2,
        OutWill = 3
    }

    public enum TodoStatus
    {
        New,
        Doing,
        Done
    }

    public enum ApiClinicType
    {
        Medical = 1,
        Advice = 2,
        Check = 3,
        Register = 4,
        Appointments = 5
    }
}
