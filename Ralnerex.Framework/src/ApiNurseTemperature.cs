/*
 * Describes one custom temperature form by name, image URL, numeric Id, patient and start date,
 * all as text except Id.
 */
namespace Ralnerex.Framework
{
    //自定义体温单
    public class ApiNurseTemperature
    {
      public string CustomName {get;set;}//: "自定义表单",
      public string CustomUrl {get;set;}//: "/Content/img/memo/TemperatureCustom.png",
      public int Id {get;set;}//: 1,
        public string PatId {get;set;}
        public string BeginDate { get; set; }
    }
}
