namespace PocketDoctor
{
    /// <summary>
    /// 性别（与 PatientFavor.Sex 同值）
    /// </summary>
    public enum GenderEnum
    {
        male = 1,
        female = 2
    }
}
