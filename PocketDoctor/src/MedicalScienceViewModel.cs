/*
 * Builds hard-coded menu lists for a set of medical calculators. The constructor takes a category
 * string, matches it against its switch cases, creates the matching collection and then calls one
 * private filler that appends literal entries to it. "classify" fills listMedicalClassify with
 * category titles, and "内分泌学" fills listMedicalEndocrine. Every other recognised string fills the
 * shared listMedicalNeuropathy. Each filler only appends to a collection created a line earlier,
 * so that create-then-fill order must be kept. Any unmatched string, including null, leaves all
 * three lists null.
 */
using Ralnerex.Framework;
using Ralnerex.Framework.Services;
using Refit;
using System.Collections.ObjectModel;
using System.Reactive.Linq;

namespace PocketDoctor
{
    /// <summary>
    /// 医学科学模块ViewModel
    /// </summary>
    public class MedicalScienceViewModel
    {
        /// <summary>
        /// Category titles for the top menu. Only the "classify" case creates this list; for every
        /// other type argument it stays null. The class declares no property-change notification,
        /// so a binding only sees changes made by Add or Remove on an existing collection, not a
        /// new collection assigned through this setter.
        /// </summary>
        public ObservableCollection<MedicalScienceClassifyEntity> listMedicalClassify { get; set; }
        /// <summary>
        /// Created and filled only when the constructor receives exactly "内分泌学"; null for every
        /// other type argument, including "内分泌/代谢系统", which fills listMedicalNeuropathy instead.
        /// </summary>
        public ObservableCollection<MedicalScienceEntity> listMedicalEndocrine { get; set; }   //内分泌代谢
        /// <summary>
        /// Holds the entries for every category except "classify" and "内分泌学". Which filler ran
        /// decides its contents, so one instance carries a single category's list. It stays null
        /// when no case matched.
        /// </summary>
        public ObservableCollection<MedicalScienceEntity> listMedicalNeuropathy { get; set; }//神经病学

        /// <summary>
        /// Created with every instance, whatever type string is passed to the constructor.
        /// </summary>
        public ApplicationService applicationService = new ApplicationService();
        /// <summary>
        /// type must equal a case label exactly, because a C# string switch compares ordinally. For
        /// example, "肺病学" fills listMedicalNeuropathy with the 12 lung entries, while "肺病学 " with a
        /// trailing space matches nothing. With no default branch, an unknown or null type returns
        /// an object whose three lists are all null, so callers must check the relevant list before
        /// binding it.
        /// </summary>
        public MedicalScienceViewModel(string type)
        {
            // Each case allocates its collection before calling the filler. The fillers are
            // private and run only here, so showing another category means constructing a new
            // instance.
            switch (type)
            {
                // Each title GetMedicalClassify adds is also a case label of this switch. Passing
                // one of them back as type opens that category's list.
                case "classify":
                    // Must come before GetMedicalClassify, which only calls Add and would throw
                    // NullReferenceException on a null collection.
                    listMedicalClassify = new ObservableCollection<MedicalScienceClassifyEntity>();
                    GetMedicalClassify();
                    break;
                // The only category with a collection of its own; all later cases share
                // listMedicalNeuropathy.
                case "内分泌学":
                    listMedicalEndocrine = new ObservableCollection<MedicalScienceEntity>();
                    GetMedicalEndocrine();
                    break;
                case "神经病学":
                    // From here on, every case follows the same three steps on
                    // listMedicalNeuropathy: new collection, Clear on it while it is still empty,
                    // then the category's filler appending from zero.
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetMedicalNeuropathy();
                    break;
                // A caller passing "心脏病学" reads the result from listMedicalNeuropathy, which then
                // holds the 23 cardiology entries from GetHeartTrouble.
                case "心脏病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetHeartTrouble();
                    break;
                case "危重病人医疗":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetCritical();
                    break;
                // The label contains a slash and must be passed with it. "血液病学" alone matches no
                // case.
                case "血液病学/肿瘤学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetNeoplasm();
                    break;
                case "胃肠病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetGastroenteropathy();
                    break;
                case "肝脏病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetLiver();
                    break;
                case "传染病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetInfectious();
                    break;
                case "肾脏病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetKidney();
                    break;
                case "妇产科":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetWoman();
                    break;
                case "矫形外科学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetOrthopedic();
                    break;
                case "儿科学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetChildren();
                    break;
                case "肺病学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetLung();
                    break;
                case "外科学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetSurgery();
                    break;
                case "毒理学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetToxicology();
                    break;
                case "创伤外科":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetTraumatology();
                    break;
                case "麻醉学":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetAnesthesia();
                    break;
                // The body-system cases start here. They use the same shared list as the specialty
                // cases above and differ only in which filler runs.
                case "心脏系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetHeartSystem();
                    break;
                // Filled through GetInternal into listMedicalNeuropathy. Code bound to
                // listMedicalEndocrine sees null for this type, even though many entries match
                // GetMedicalEndocrine's.
                case "内分泌/代谢系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetInternal();
                    break;
                case "胃肠道系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetGastrointestinal();
                    break;
                case "血液系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetBloodSystem();
                    break;
                case "免疫系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetImmune();
                    break;
                case "肌肉骨骼系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetMusculoskeletal();
                    break;
                case "神经系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetNeuroSystem();
                    break;
                case "肾脏系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetKidneySystem();
                    break;
                case "呼吸系统":
                    listMedicalNeuropathy = new ObservableCollection<MedicalScienceEntity>();
                    listMedicalNeuropathy.Clear();
                    GetBreathSystem();
                    break;

            }
        }
        //获取分类
        private void GetMedicalClassify()
        {
            // Appends 14 titles in a fixed order, which is the order a bound list shows. Each
            // string equals a switch case label character for character, e.g. "血液病学/肿瘤学" with its
            // slash. Editing a title here without editing its label makes that title match no
            // case.
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("内分泌学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("神经病学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("心脏病学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("危重病人医疗"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("血液病学/肿瘤学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("肝脏病学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("肾脏病学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("矫形外科学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("儿科学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("肺病学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("外科学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("毒理学"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("创伤外科"));
            listMedicalClassify.Add(new MedicalScienceClassifyEntity("麻醉学"));
        }
        /// <summary>
        /// Fills listMedicalEndocrine with 16 entries. Each pairs a title string with a .html page
        /// name, and every page name here starts with class2calc. Here calc8 sits between calc77
        /// and calc81, so the order follows the text of the numbers, not their value.
        /// </summary>
        private void GetMedicalEndocrine()
        {
            // The calc number recurs with the same title in other fillers: the alveolar-arterial
            // gradient is calc1 here and in GetCritical, GetLung, GetHeartSystem, GetKidneySystem
            // and GetBreathSystem, with only the class prefix changing.
            listMedicalEndocrine.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class2calc1.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("基础能量消耗", "class2calc11.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("碳酸氢盐缺乏", "class2calc13.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("体质指数和体表面积", "class2calc14.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("低白蛋白血症是钙浓度的校正", "class2calc15.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("高钠血症患者游离水缺乏量计算", "class2calc31.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("理想体重", "class2calc39.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("低密度脂蛋白计算", "class2calc42.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("维持液体计算", "class2calc45.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("MDRD肌酐清除率计算公式", "class2calc47.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("血清渗透压", "class2calc69.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("高血糖时钠浓度校正公式", "class2calc70.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("低钠血症的钠缺乏量计算", "class2calc72.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("肾小管钾浓度梯度（TTKG）计算", "class2calc77.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("阴离子间隙", "class2calc8.html"));
            listMedicalEndocrine.Add(new MedicalScienceEntity("代谢性酸中毒代偿的Winters计算公式", "class2calc81.html"));
        }
        /// <summary>
        /// Fills the shared list with 12 entries, all with class8calc page names. Entries run in
        /// rising calc number, ending with calc111.
        /// </summary>
        private void GetMedicalNeuropathy()//神经病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("一过性脑缺血发作（TIA）ABCD2 评分", "class8calc2.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大颈椎规则", "class8calc16.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("房颤患者卒中预防风险CHA2DS2-VASc评分", "class8calc18.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心房纤颤卒中风险的CHADS2评分", "class8calc19.html"));
            // The Glasgow coma entry is calc33 here and also under the class1 and class28
            // prefixes, in GetCritical and GetNeuroSystem.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥昏迷评分", "class8calc33.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("蛛网膜下腔出血Hunt and Hess分类法", "class8calc38.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("脑内出血评分", "class8calc40.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国X线成像急症应用研究颈椎成像标准", "class8calc52.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国国立卫生研究院卒中量表", "class8calc53.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据白蛋白或肾衰竭校正苯妥英钠浓度", "class8calc62.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("旧金山晕厥严重预后预测评分", "class8calc67.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("ESSEN评分", "class8calc111.html"));

        }
        /// <summary>
        /// Appends 6 entries, all with class7calc page names. Because the "胃肠病学" case creates a
        /// fresh list first, these never mix with the class7 entries that GetKidney appends for
        /// "肾脏病学".
        /// </summary>
        private void GetGastroenteropathy()//胃肠病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝硬化死亡率的Child-Pugh评分", "class7calc20.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥酒精性肝炎评分", "class7calc32.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分", "class7calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝性脑病临床分级", "class7calc36.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class7calc41.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("粪便渗透压差", "class7calc73.html"));
        }
        /// <summary>
        /// Appends 23 entries, all with class0calc page names, in rising calc number from calc15 to
        /// calc108. GetHeartSystem repeats most of these titles under class22 and adds a few more,
        /// bringing that list to 25.
        /// </summary>
        private void GetHeartTrouble()//心脏病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低白蛋白血症患者钙浓度校正", "class0calc15.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("房颤患者卒中预防风险CHA2DS2-VASc评分", "class0calc18.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心房纤颤卒中风险的CHADS2", "class0calc19.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("校正QT期间", "class0calc21.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Framingham心脏风险评分", "class0calc29.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Framingham心脏风险评分（国际单位）", "class0calc30.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("HAS-BLED出血风险评分", "class0calc35.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低密度脂蛋白计算", "class0calc42.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class0calc43.html"));
            // This title includes a space and the word "评分". Other fillers list calc48 as "平均动脉压"
            // alone, so the same calc number can carry differently worded titles.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("平均动脉压 评分", "class0calc48.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞的PERC判定原则", "class0calc61.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("旧金山晕厥严重预后预测评分", "class0calc67.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("TIMI风险指数", "class0calc74.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("ST段抬高心肌梗塞的TIMI危险评分", "class0calc75.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("非ST段抬高心梗TIMI危险评分", "class0calc76.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("深静脉血栓Well评分", "class0calc78.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分", "class0calc79.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心绞痛分级(CCS)", "class0calc82.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心脏瓣膜面积(Gorlin)", "class0calc87.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心率(EKG)", "class0calc93.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Killip分级", "class0calc95.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("NYHA心功能分级", "class0calc100.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("血管阻力", "class0calc108.html"));


        }
        /// <summary>
        /// The largest filler: 36 entries, all with class1calc page names, in rising calc number
        /// from calc1 to calc107. The list mixes titles that other fillers also carry, such as the
        /// CURB-65 and Wells entries, each under the class1 prefix here.
        /// </summary>
        private void GetCritical()//危重病人医疗
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class1calc1.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("嗜中性粒细胞绝对值", "class1calc3.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("重症监护室死亡率与APACHE II评分", "class1calc9.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("基础能量消耗", "class1calc11.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("碳酸氢盐缺乏", "class1calc13.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("体质指数和体表面积", "class1calc14.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心房纤颤卒中风险的CHADS2评分", "class1calc19.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据红细胞计数校正脑脊液白细胞计数", "class1calc23.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("社区获得性肺炎CURB-65严重程度评分", "class1calc24.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("小儿气管插管的管道规则", "class1calc25.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("钠排泄分数", "class1calc27.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("尿素排泄分数", "class1calc28.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥昏迷评分", "class1calc33.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分", "class1calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class1calc41.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class1calc43.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("维持液体计算", "class1calc45.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("MDRD肌酐清除率计算公式", "class1calc47.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("平均动脉压", "class1calc48.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("氧合指数", "class1calc56.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("派克兰烧伤公式", "class1calc57.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童的入量和出量（每公斤和每小时）", "class1calc59.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童终末期肝病评分(12岁及12岁以下)", "class1calc60.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞的PERC判定原则", "class1calc61.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据白蛋白或肾衰竭校正苯妥英钠浓度", "class1calc62.html"));
            // The title is passed as written, trailing space included. Any text match against the
            // same title in GetInfectious or GetLung must allow for that.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("成人社区获得性肺炎严重性评分 ", "class1calc64.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("胰腺炎死亡率Ranson评分", "class1calc65.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("旧金山晕厥严重预后预测评分", "class1calc67.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("序贯器官衰竭估计评分", "class1calc68.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("高血糖时钠浓度校正公式", "class1calc70.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症钠校正率", "class1calc71.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症的钠缺乏量计算", "class1calc72.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("TIMI风险指数", "class1calc74.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分", "class1calc79.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("代谢性酸中毒代偿的Winters计算公式", "class1calc81.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("镇静-躁动评分", "class1calc107.html"));
        }
        /// <summary>
        /// Appends 5 entries, all with class4calc page names. GetBloodSystem lists these same five
        /// titles, plus one more, under class3.
        /// </summary>
        private void GetNeoplasm()//血液病学/肿瘤学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("嗜中性粒细胞绝对值", "class4calc3.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("网织红细胞绝对值", "class4calc4.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分", "class4calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("深静脉血栓Well评分", "class4calc78.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分", "class4calc79.html"));

        }
        /// <summary>
        /// Appends 9 entries, all with class5calc page names, ordered by calc number from calc15 to
        /// calc60. Two age-bounded scoring entries appear here together, calc49 and calc60.
        /// </summary>
        private void GetLiver()//肝脏病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低白蛋白血症患者钙浓度校正", "class5calc15.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝硬化死亡率的Child-Pugh评分", "class5calc20.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥酒精性肝炎评分", "class5calc32.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分", "class5calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝性脑病临床分级", "class5calc36.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class5calc41.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("酒精性肝炎Maddrey判别函数", "class5calc44.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("终末期肝病模型(12岁及12岁以上)", "class5calc49.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童终末期肝病评分(12岁及12岁以下)", "class5calc60.html"));
        }
        /// <summary>
        /// Appends 6 entries, all with class10calc page names. GetOrthopedic also uses the class10
        /// prefix, but its calc numbers (46, 54, 55) differ from the ones here (23, 24, 37, 43, 64,
        /// 80).
        /// </summary>
        private void GetInfectious()//传染病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据红细胞计数校正脑脊液白细胞计数", "class10calc23.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("社区获得性肺炎CURB-65严重程度评分", "class10calc24.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("HIV针刺风险评估层次协议", "class10calc37.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class10calc43.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("成人社区获得性肺炎严重性评分", "class10calc64.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Westley哮吼评分", "class10calc80.html"));
        }
        /// <summary>
        /// Appends 16 entries, all with class7calc page names, from calc8 to calc91.
        /// GetKidneySystem lists 15 of the same titles under class29, adding calc1 and leaving out
        /// calc20 and calc49.
        /// </summary>
        private void GetKidney()//肾脏病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("阴离子间隙", "class7calc8.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝硬化死亡率的Child-Pugh评分", "class7calc20.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肌酸酐清除率", "class7calc22.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("钠排泄分数", "class7calc27.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("尿素排泄分数", "class7calc28.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("高钠血症患者游离水缺乏量计算", "class7calc31.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("维持液体计算", "class7calc45.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("MDRD肌酐清除率计算公式", "class7calc47.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("终末期肝病模型(12岁及12岁以上)", "class7calc49.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童的入量和出量（每公斤和每小时）", "class7calc59.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("血清渗透压", "class7calc69.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症钠校正率", "class7calc71.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症的钠缺乏量计算", "class7calc72.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肾小管钾浓度梯度计算", "class7calc77.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("钙排泄分数", "class7calc90.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("镁排泄分数", "class7calc91.html"));
        }
        /// <summary>
        /// The smallest lists hold two entries; this one has calc10 and calc63, both with the
        /// class9 prefix. calc10, the Apgar entry, also appears in GetChildren under class11.
        /// </summary>
        private void GetWoman()//妇产科
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("阿普加评分", "class9calc10.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("预产期计算", "class9calc63.html"));
        }
        /// <summary>
        /// Appends 3 entries with class10calc page names. GetMusculoskeletal repeats the two Ottawa
        /// rule titles under class27.
        /// </summary>
        private void GetOrthopedic()//矫形外科学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("毁损肢体严重程度评分", "class10calc46.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("渥太华和匹兹堡膝关节规则", "class10calc54.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("渥太华足踝损伤鉴别诊断标准", "class10calc55.html"));
        }
        /// <summary>
        /// Appends 9 entries, all with class11calc page names, in rising calc number from calc10 to
        /// calc106. Several titles here, such as the pediatric intubation rule calc25 and peak flow
        /// calc26, also appear in GetCritical, GetLung or GetBreathSystem.
        /// </summary>
        private void GetChildren()//儿科学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("阿普加评分", "class11calc10.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("小儿气管插管的管道规则", "class11calc25.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("呼气流量峰值估算（最大呼吸流量）", "class11calc26.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("维持液体计算", "class11calc45.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童的入量和出量（每公斤和每小时）", "class11calc59.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童终末期肝病评分(12岁及12岁以下)", "class11calc60.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Westley哮吼评分", "class11calc80.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿科创伤评分", "class11calc102.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("复苏剂量(儿科)", "class11calc106.html"));
        }
        /// <summary>
        /// Appends 12 entries, all with class12calc page names. GetBreathSystem has the same count
        /// and mostly the same titles under class30; it has calc25 and lacks calc92.
        /// </summary>
        private void GetLung()//肺病学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class12calc1.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("社区获得性肺炎CURB-65严重程度评分", "class12calc24.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("呼气流量峰值估算（最大呼吸流量）", "class12calc26.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class12calc43.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("氧合指数", "class12calc56.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞的PERC判定原则", "class12calc61.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("成人社区获得性肺炎严重性评分", "class12calc64.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分", "class12calc79.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Westley哮吼评分", "class12calc80.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("临床肺部感染评分", "class12calc88.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("GOLD分级", "class12calc92.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺龄", "class12calc97.html"));
        }
        /// <summary>
        /// Appends 15 entries in rising calc number from calc7 to calc66. Page names carry the
        /// class prefix exactly as written per entry; the pediatric head trauma entry's page name
        /// differs in prefix from its neighbours.
        /// </summary>
        private void GetSurgery()//外科学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("急性阑尾炎Alvarado评分", "class13calc7.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大颈椎规则", "class13calc16.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大头部CT规则", "class13calc17.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝硬化死亡率的Child-Pugh评分", "class13calc20.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("蛛网膜下腔出血Hunt and Hess分类法", "class13calc38.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("脑内出血评分", "class13calc40.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class13calc41.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("毁损肢体严重程度评分", "class13calc46.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("终末期肝病模型(12岁及12岁以上)", "class13calc49.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("新奥尔良头部创伤规则", "class13calc51.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国X线成像急症应用研究颈椎成像标准", "class13calc52.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("派克兰烧伤公式", "class13calc57.html"));
            // Passed exactly as written. The same title appears in GetNeuroSystem with page name
            // class28calc58.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("PECARN（儿童急诊医疗应用研究网络）儿童头部创伤算法", "class17calc58.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童终末期肝病评分(12岁及12岁以下) ", "class13calc60.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("修订创伤评分", "class13calc66.html"));
        }
        /// <summary>
        /// Appends 2 entries with class14calc page names. calc41, the King's College criteria
        /// entry, recurs in several other fillers under their own prefixes.
        /// </summary>
        private void GetToxicology()//毒理学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("醋氨酚过量和乙酰半胱氨酸剂量", "class14calc5.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class14calc41.html"));
        }
        /// <summary>
        /// Appends 3 entries with class15calc page names. The same three calc numbers (16, 52, 66)
        /// also appear in GetSurgery with class13 pages.
        /// </summary>
        private void GetTraumatology()//创伤外科
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大颈椎规则", "class15calc16.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国X线成像急症应用研究颈椎成像标准", "class15calc52.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("修订创伤评分", "class15calc66.html"));
        }
        /// <summary>
        /// Appends 9 entries ordered by calc number from calc83 to calc106. Most of these calc
        /// numbers are above 80 and appear in few other fillers. The exception is calc106, the
        /// pediatric resuscitation dose, which GetChildren also has.
        /// </summary>
        private void GetAnesthesia()//麻醉学
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("ASA分级", "class16calc83.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("烧伤面积(九分法)", "class16calc85.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心输出量(超声)", "class16calc86.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Δ脉压", "class16calc89.html"));
            // The page name here is used as written, with a prefix different from the other
            // entries in this method.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("GOLD分级", "class20calc92.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("静脉补液滴速", "class16calc94.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Mallampati分级", "class16calc98.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Ramsay镇静水平评分", "class16calc105.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("复苏剂量(儿科)", "class16calc106.html"));
        }
        /// <summary>
        /// Appends 25 entries, all with class22calc page names, from calc1 to calc108. It overlaps
        /// GetHeartTrouble heavily and also includes calc1, calc24 and calc44.
        /// </summary>
        private void GetHeartSystem()//心脏系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class22calc1.html"));
            // Unlike the other fillers' versions of calc18, this title has no hyphen before VASc.
            // Anything matching on title text must allow for that.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("房颤患者卒中预防风险CHA2DS2VASc评分", "class22calc18.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心房纤颤卒中风险的CHADS2评分", "class22calc19.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("校正QT期间", "class22calc21.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("社区获得性肺炎CURB-65严重程度评分", "class22calc24.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Framingham心脏风险评分", "class22calc29.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Framingham心脏风险评分（国际单位）", "class22calc30.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("HAS-BLED出血风险评分", "class22calc35.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低密度脂蛋白计算", "class22calc42.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class22calc43.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("酒精性肝炎Maddrey判别函数", "class22calc44.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("平均动脉压", "class22calc48.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞的PERC判定原则", "class22calc61.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("旧金山晕厥严重预后预测评分", "class22calc67.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("TIMI风险指数", "class22calc74.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("ST段抬高心肌梗塞的TIMI危险评分", "class22calc75.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("非ST段抬高心梗TIMI危险评分", "class22calc76.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("深静脉血栓Well评分", "class22calc78.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分", "class22calc79.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心绞痛分级(CCS)", "class22calc82.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心脏瓣膜面积(Gorlin)", "class22calc87.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心率(EKG)", "class22calc93.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Killip分级", "class22calc95.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("NYHA心功能分级", "class22calc100.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("血管阻力", "class22calc108.html"));
        }
        /// <summary>
        /// Appends 16 entries, all with class23calc page names, ordered by calc number with calc8
        /// first. Against GetMedicalEndocrine it drops calc1 and adds calc73, so the two lists hold
        /// the same count with one title swapped.
        /// </summary>
        private void GetInternal()//内分泌/代谢系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("阴离子间隙", "class23calc8.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("基础能量消耗", "class23calc11.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("碳酸氢盐缺乏", "class23calc13.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("体质指数和体表面积", "class23calc14.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低白蛋白血症患者钙浓度校正", "class23calc15.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("高钠血症患者游离水缺乏量计算", "class23calc31.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("理想体重", "class23calc39.html"));
            // The title ends in a space and is stored as written.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低密度脂蛋白计算 ", "class23calc42.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("维持液体计算", "class23calc45.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("MDRD肌酐清除率计算公式", "class23calc47.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("血清渗透压", "class23calc69.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("高血糖时钠浓度校正公式", "class23calc70.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症的钠缺乏量计算", "class23calc72.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("粪便渗透压差", "class23calc73.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肾小管钾浓度梯度计算", "class23calc77.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("代谢性酸中毒代偿的Winters计算公式", "class23calc81.html"));
        }
        /// <summary>
        /// Appends 13 entries, all with class24calc page names, in rising calc number from calc5 to
        /// calc73. It combines the six gastroenterology titles with liver entries and calc5, which
        /// also appears in GetToxicology.
        /// </summary>
        private void GetGastrointestinal()//胃肠道系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("醋氨酚过量和乙酰半胱氨酸剂量", "class24calc5.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("急性阑尾炎Alvarado评分", "class24calc7.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低白蛋白血症患者钙浓度校正", "class24calc15.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝硬化死亡率的Child-Pugh评分", "class24calc20.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥酒精性肝炎评分", "class24calc32.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分", "class24calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝性脑病临床分级", "class24calc36.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("国王学院标准", "class24calc41.html"));
            // The title keeps its trailing space as written.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("酒精性肝炎Maddrey判别函数 ", "class24calc44.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("终末期肝病模型(12岁及12岁以上)", "class24calc49.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童终末期肝病评分(12岁及12岁以下)", "class24calc60.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("胰腺炎死亡率Ranson评分", "class24calc65.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("粪便渗透压差", "class24calc73.html"));
        }
        /// <summary>
        /// Appends 6 entries, all with class3calc page names. Two of the titles end in a space and
        /// are passed unchanged.
        /// </summary>
        private void GetBloodSystem()//血液系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("嗜中性粒细胞绝对值", "class3calc3.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("网织红细胞绝对值", "class3calc4.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据红细胞计数校正脑脊液白细胞计数", "class3calc23.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥-布拉奇福德出血评分 ", "class3calc34.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("深静脉血栓Well评分", "class3calc78.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分 ", "class3calc79.html"));
        }
        /// <summary>
        /// Appends 4 entries with class26calc page names: calc3, calc23, calc37 and calc64.
        /// </summary>
        private void GetImmune()//免疫系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("嗜中性粒细胞绝对值", "class26calc3.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据红细胞计数校正脑脊液白细胞计数", "class26calc23.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("HIV针刺风险评估层次协议", "class26calc37.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("成人社区获得性肺炎严重性评分", "class26calc64.html"));
        }
        /// <summary>
        /// Appends 3 entries with class27calc page names: two Ottawa rule titles and the Parkland
        /// burn formula, calc57.
        /// </summary>
        private void GetMusculoskeletal()//肌肉骨骼系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("渥太华和匹兹堡膝关节规则", "class27calc54.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("渥太华足踝损伤鉴别诊断标准", "class27calc55.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("派克兰烧伤公式", "class27calc57.html"));
        }
        /// <summary>
        /// Appends 17 entries, all with class28calc page names, from calc2 to calc84. The calc36
        /// entry also appears in GetGastroenteropathy, GetLiver and GetGastrointestinal.
        /// </summary>
        private void GetNeuroSystem()//神经系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("一过性脑缺血发作(TIA）ABCD2评分", "class28calc2.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大颈椎规则", "class28calc16.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("加拿大头部CT规则", "class28calc17.html"));
            // The title holds HTML <sub> tags and is passed to the entity verbatim. How they show
            // depends on how the entity's title is rendered; other fillers write the same calc18
            // and calc19 titles without tags.
            listMedicalNeuropathy.Add(new MedicalScienceEntity("房颤患者卒中预防风险CHA<sub>2</sub>DS<sub>2</sub>-VASc评分", "class28calc18.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("心房纤颤卒中风险的CHADS<sub>2</sub>评分", "class28calc19.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据红细胞计数校正脑脊液白细胞计数", "class28calc23.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("格拉斯哥昏迷评分", "class28calc33.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肝性脑病临床分级", "class28calc36.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("蛛网膜下腔出血Hunt and Hess分类法", "class28calc38.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("脑内出血评分", "class28calc40.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("新奥尔良头部创伤规则", "class28calc51.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国X线成像急症应用研究颈椎成像标准", "class28calc52.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("美国国立卫生研究院卒中量表", "class28calc53.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("PECARN（儿童急诊医疗应用研究网络）儿童头部创伤算法", "class28calc58.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("根据白蛋白或肾衰竭校正苯妥英钠浓度 ", "class28calc62.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("旧金山晕厥严重预后预测评分", "class28calc67.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("ASIA损伤分级", "class28calc84.html"));
        }
        /// <summary>
        /// Appends 16 entries, all with class29calc page names, from calc1 to calc91. It ends with
        /// the calcium and magnesium excretion entries, calc90 and calc91, which only this filler
        /// and GetKidney contain.
        /// </summary>
        private void GetKidneySystem()//肾脏系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class29calc1.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("阴离子间隙", "class29calc8.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低白蛋白血症患者钙浓度校正", "class29calc15.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肌酸酐清除率", "class29calc22.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("钠排泄分数", "class29calc27.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("尿素排泄分数", "class29calc28.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("高钠血症患者游离水缺乏量计算", "class29calc31.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("维持液体计算", "class29calc45.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("MDRD肌酐清除率计算公式", "class29calc47.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("儿童的入量和出量（每公斤和每小时）", "class29calc59.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("血清渗透压", "class29calc69.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症钠校正率", "class29calc71.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("低钠血症的钠缺乏量计算", "class29calc72.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肾小管钾浓度梯度计算", "class29calc77.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("钙排泄分数", "class29calc90.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("镁排泄分数", "class29calc91.html"));
        }
        /// <summary>
        /// Appends 12 entries, all with class30calc page names, from calc1 to calc97. Two titles
        /// end in a space and are passed unchanged. As with every filler, the entries go into the
        /// list the "呼吸系统" case created just before the call.
        /// </summary>
        private void GetBreathSystem()//呼吸系统
        {
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺泡－动脉氧分压差", "class30calc1.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("社区获得性肺炎CURB-65严重程度评分", "class30calc24.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("小儿气管插管的管道规则", "class30calc25.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("呼气流量峰值估算（最大呼吸流量）", "class30calc26.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Light标准诊断渗出液", "class30calc43.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("氧合指数", "class30calc56.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞的PERC判定原则", "class30calc61.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("成人社区获得性肺炎严重性评分 ", "class30calc64.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺栓塞Well评分 ", "class30calc79.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("Westley哮吼评分", "class30calc80.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("临床肺部感染评分", "class30calc88.html"));
            listMedicalNeuropathy.Add(new MedicalScienceEntity("肺龄", "class30calc97.html"));
        }
    }
}
