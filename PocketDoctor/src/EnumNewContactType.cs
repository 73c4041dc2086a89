namespace PocketDoctor
{
    /// <summary>
    /// 联系人种类（Spe_Id）
    /// </summary>
    public enum EnumNewContactType
    {
        /// <summary>
        /// 普通员工
        /// </summary>
        CommonContact = 1,
        /// <summary>
        /// 部门主任
        /// </summary>
        Professional = 2,
        /// <summary>
        /// 办公室
        /// </summary>
        Office = 3,
        /// <summary>
        /// 岗位
        /// </summary>
        Job = 4,
        /// <summary>
        /// 相关医院
        /// </summary>
        Hospital = 5
    }
}
