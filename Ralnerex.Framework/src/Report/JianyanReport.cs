/*
 * Report models for three report shapes, each with header strings and a list of item rows, plus
 * Observation, a report list entry with fixed JSON names. Every value is a string, so times,
 * results and ranges arrive and stay as text; any sorting or comparison must parse them first.
 * Only Observation carries JsonProperty attributes; the other classes bind by their own property
 * names, so renaming a property changes the key it reads.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralnerex.Framework.Report
{
    /// <summary>
    /// Header strings plus a List of JianyanReportItem; Items has no initializer, so it is null
    /// until set.
    /// </summary>
    public class JianyanReport
    {
        /// <summary>
        /// Gets or sets the cai ji yang ben.
        /// </summary>
        /// <value>
        /// The cai ji yang ben.
        /// </value>
        public string CaiJiYangBen { get; set; }

        /// <summary>
        /// Gets or sets the cai ji shi jian.
        /// </summary>
        /// <value>
        /// The cai ji shi jian.
        /// </value>
        public string CaiJiShiJian { get; set; }

        /// <summary>
        /// Gets or sets the bao gao shi jian.
        /// </summary>
        /// <value>
        /// The bao gao shi jian.
        /// </value>
        public string BaoGaoShiJian { get; set; }

        /// <summary>
        /// Gets or sets the shen he yi sheng.
        /// </summary>
        /// <value>
        /// The shen he yi sheng.
        /// </value>
        public string ShenHeYiSheng { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public List<JianyanReportItem> Items { get; set; }
    }

    /// <summary>
    /// Uses IList rather than List for Items and adds a Pdf string; callers must not assume
    /// List-only members such as AddRange.
    /// </summary>
    public class JianchaReport
    {
        /// <summary>
        /// Gets or sets the bao gao shi jian.
        /// </summary>
        /// <value>
        /// The bao gao shi jian.
        /// </value>
        public string BaoGaoShiJian { get; set; }

        /// <summary>
        /// Gets or sets the shen he yi sheng.
        /// </summary>
        /// <value>
        /// The shen he yi sheng.
        /// </value>
        public string ShenHeYiSheng { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IList<JianchaReportItem> Items { get; set; }

        /// <summary>
        /// Gets or sets the PDF.
        /// </summary>
        /// <value>
        /// The PDF.
        /// </value>
        public string Pdf
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One name and value pair; the property is spelled Vaule, so serialized output uses the key
    /// Vaule and input must use that spelling too.
    /// </summary>
    public class JianchaReportItem
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the vaule.
        /// </summary>
        /// <value>
        /// The vaule.
        /// </value>
        public string Vaule { get; set; }
    }

    /// <summary>
    /// All seven fields are strings with no parsing or validation here, so any numeric check
    /// between them needs parsing first; as text, "9" sorts after "10".
    /// </summary>
    public class JianyanReportItem
    {
        /// <summary>
        /// Gets or sets the name of the xiang mu ming cheng.
        /// </summary>
        /// <value>The name of the xiang mu ming cheng.</value>
        public string XiangMuMingCheng { get; set; }

        /// <summary>
        /// Gets or sets the jie guo zhi.
        /// </summary>
        /// <value>The jie guo zhi.</value>
        public string JieGuoZhi { get; set; }

        /// <summary>
        /// Gets or sets the dan wei.
        /// </summary>
        /// <value>The dan wei.</value>
        public string DanWei { get; set; }

        /// <summary>
        /// Gets or sets the ping jia.
        /// </summary>
        /// <value>The ping jia.</value>
        public string PingJia { get; set; }

        /// <summary>
        /// Gets or sets the can kao fan wei.
        /// </summary>
        /// <value>The can kao fan wei.</value>
        public string CanKaoFanWei { get; set; }

        /// <summary>
        /// Gets or sets the zui da zhi.
        /// </summary>
        /// <value>The zui da zhi.</value>
        public string ZuiDaZhi { get; set; }

        /// <summary>
        /// Gets or sets the zui xiao zhi.
        /// </summary>
        /// <value>The zui xiao zhi.</value>
        public string ZuiXiaoZhi { get; set; }
    }


    /// <summary>
    /// Has the same first fields as ApiClinicObservation but pins JSON names; serializing one gives
    /// keys reportNum, reportName, mzh, reportTime, PatientClass and flag, for example
    /// {"reportNum":"A1",...,"PatientClass":null,"flag":0}.
    /// </summary>
    public class Observation
    {
        /// <summary>
        /// Ties the property to the lowercase-first key, so the JSON name stays fixed even if the
        /// property is renamed.
        /// </summary>
        [JsonProperty("reportNum")]
        public string ReportNum { get; set; }

        [JsonProperty("reportName")]
        public string ReportName { get; set; }

        [JsonProperty("mzh")]
        public string Mzh { get; set; }

        /// <summary>
        /// A string, so ordering by report time depends on its text format.
        /// </summary>
        [JsonProperty("reportTime")]
        public string ReportTime { get; set; }

        /// <summary>
        /// Gets or sets the patient class.
        /// </summary>
        /// <value>The patient class.</value>
        public string PatientClass { get; set; }

        /// <summary>
        /// Gets or sets the flag.
        /// </summary>
        /// <value>The flag.</value>
        [JsonProperty("flag")]
        public int Flag { get; set; }
    }

    /// <summary>
    /// Same header pair as JianchaReport, with a List of WeishengwuReportItem rows that is null
    /// until assigned.
    /// </summary>
    public class WeishengwuReport
    {
        /// <summary>
        /// Gets or sets the bao gao shi jian.
        /// </summary>
        /// <value>
        /// The bao gao shi jian.
        /// </value>
        public string BaoGaoShiJian { get; set; }

        /// <summary>
        /// Gets or sets the shen he yi sheng.
        /// </summary>
        /// <value>
        /// The shen he yi sheng.
        /// </value>
        public string ShenHeYiSheng { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public List<WeishengwuReportItem> Items { get; set; }
    }

    /// <summary>
    /// Six string fields per row with no parsing or validation here; an absent field stays null.
    /// </summary>
    public class WeishengwuReportItem
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the yao min ming cheng.
        /// </summary>
        /// <value>
        /// The name of the yao min ming cheng.
        /// </value>
        public string YaoMinMingCheng { get; set; }

        /// <summary>
        /// Gets or sets the jun luo ji shu.
        /// </summary>
        /// <value>
        /// The jun luo ji shu.
        /// </value>
        public string JunLuoJiShu { get; set; }

        /// <summary>
        /// Gets or sets the yi jun huan zhi jing.
        /// </summary>
        /// <value>
        /// The yi jun huan zhi jing.
        /// </value>
        public string YiJunHuanZhiJing { get; set; }

        /// <summary>
        /// Gets or sets the yi jun long du.
        /// </summary>
        /// <value>
        /// The yi jun long du.
        /// </value>
        public string YiJunLongDu { get; set; }

        /// <summary>
        /// Gets or sets the jie guo.
        /// </summary>
        /// <value>
        /// The jie guo.
        /// </value>
        public string JieGuo { get; set; }
    }
}
