/*
 * Loads every XAML page and cell of the app assembly on the device's UI thread and checks the
 * result. Each type with its own InitializeComponent is built by Sample inside OnUi, which posts
 * the work to MainLooper and turns any exception into one line of text. After construction, every
 * XamlG-generated x:Name field must be non-null. Cells are also bound to a sample of their item
 * type from CellItems, and the labels that were empty beforehand must then show text. All failures
 * are collected and reported together in one assertion.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PocketDoctor.Tests.Jobs;
using Ralnerex.Framework;
using Ralnerex.Framework.MedRecord;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PocketDoctor.Tests.Views
{
    // Every page and cell of 005 that calls InitializeComponent loads its XAML on the device's UI thread.
    public class XamlViewsTests
    {
        // The items of the list each cell is the template of (unused cells: the items whose properties they bind).
        static readonly Dictionary<Type, Type> CellItems = new Dictionary<Type, Type>
        {
            [typeof(AddContactCellView)] = typeof(NewContactEntity), [typeof(AdverseTypeCellView)] = typeof(AdverseEventTypeEntity),
            [typeof(AttachCellView)] = typeof(AttachmentEntity), [typeof(ConsultationApplyCellView)] = typeof(ConsultationEntity),
            [typeof(ConsultationApplyDetailCellView)] = typeof(ConsultationDetailEntity), [typeof(ConsultationManageCellView)] = typeof(ConsultationEntity),
            [typeof(ContactCellView)] = typeof(NewContactEntity), [typeof(ContactCellView2)] = typeof(NewContactEntity),
            [typeof(ContactDetailCellView)] = typeof(ContactViewEntity), [typeof(ContactGroupCellView)] = typeof(ApiContactGroup),
            [typeof(ContactMemberCellView)] = typeof(ApiContactGroupMember), [typeof(ContactSearchCellView1)] = typeof(NewContactEntity),
            [typeof(ContactSearchCellView2)] = typeof(NewContactEntity), [typeof(ContactSpeciesCellView)] = typeof(ContactSpeciesEntity),
            [typeof(EmployTrainCellView)] = typeof(EmployTrainEntity), [typeof(HeaderCell)] = typeof(Grouping<string, NewContactEntity>),
            [typeof(HelpCellView)] = typeof(HelpEntity), [typeof(MedicalClassifyCellView)] = typeof(MedicalScienceClassifyEntity),
            [typeof(MedicalInfoCellView)] = typeof(MedicalInfoEntityy), [typeof(MedicalRecordDetailCell)] = typeof(EmrElement),
            [typeof(MedicalRecordInCellView)] = typeof(MedicalRecordInEntity), [typeof(MedicalRecordInHuiZhenCellView)] = typeof(MedicalRecordInEntity),
            [typeof(MedicalScienceCellView)] = typeof(MedicalScienceEntity), [typeof(MyApplyCellView)] = typeof(ConsultationEntity),
            [typeof(MyAppointmentCellView)] = typeof(AppointmentEntity), [typeof(MyImageCell)] = typeof(HomeMenuItem),
            [typeof(NavCellView)] = typeof(NavEntity), [typeof(NurseDocumentCellView)] = typeof(NurseDocumentEntity),
            [typeof(NursePlanViewCell)] = typeof(NursePlanEntity), [typeof(OutPatientScheduCellView)] = typeof(ApiPatientSchedu),
            [typeof(PatientFavoCellView)] = typeof(PatientFavorEntity), [typeof(PatientInAdviceCellView)] = typeof(PatientInAdviceDisplayEntity),
            [typeof(PatientInCellView)] = typeof(PatientInEntity), [typeof(PatientInMemoCellView)] = typeof(PatientInMemoTodoEntity),
            [typeof(PatientInNurseCellView)] = typeof(NurseEntity), [typeof(PatientInRecordCellView)] = typeof(PatientInRecordEntity),
            [typeof(PatientInRecordChildCellView)] = typeof(MedicalRecordCommon), [typeof(PatientInRecordChildChildCellView)] = typeof(SpRecordCategory),
            [typeof(PatientInRecordParentCellView)] = typeof(MedicalRecordSpecies), [typeof(PatientInReportCellView)] = typeof(ApiPatientInReport),
            [typeof(PatientInTempCellView)] = typeof(ApiNurseTemperature), [typeof(PatientOutCellView)] = typeof(PatientOutEntity),
            [typeof(PatientOutObserCellView)] = typeof(ApiClinicObservation), [typeof(PatientOutRecipeCellView)] = typeof(ApiClinicAdvice),
            [typeof(PersonMessageCellView)] = typeof(PersonMessageEntity), [typeof(PhoneNumberCellView)] = typeof(ContactViewEntity),
            [typeof(SettingsCellView)] = typeof(SettingsEntity), [typeof(SuggestionCellView)] = typeof(SuggestionEntity),
            [typeof(VisitPatientCellView)] = typeof(PatientVisitEntity),
        };

        // A value of the type: strings read as a date, a number and a name alike; objects built from such values.
        static object Sample(Type t, bool item = true, int depth = 0)
        {
            // A nullable type is sampled as its underlying type, so int? gets 1.
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string)) return "20240305";
            if (t == typeof(DateTime)) return new DateTime(2024, 3, 5, 8, 0, 0);
            if (t.IsEnum) return Enum.GetValues(t).GetValue(0);
            // ChangeType turns 1 into the target type: 1.0 for double, true for bool.
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(1, t);
            // Only exactly IEnumerable<T> gets an empty array; concrete collections fall through
            // to construction.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return Array.CreateInstance(t.GetGenericArguments()[0], 0);
            if (t.IsValueType) return Activator.CreateInstance(t);
            // The depth limit stops recursion through types that contain themselves; deeper
            // members stay null.
            if (t.IsAbstract || depth > 2) return null;
            // Prefers a parameterless constructor, otherwise the one with the fewest parameters.
            // First throws if the type has no public constructor, and OnUi then reports that.
            var ctor = t.GetConstructor(Type.EmptyTypes) ?? t.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            // Each constructor argument is sampled one level deeper.
            var value = ctor.Invoke(ctor.GetParameters().Select(p => Sample(p.ParameterType, true, depth + 1)).ToArray());
            // Only for items: writable, non-indexed string, int and DateTime? properties left
            // null, empty or 0 by the constructor get a sample. With item false, as for views, no
            // properties are set.
            foreach (var p in t.GetProperties().Where(p => item && new[] { typeof(string), typeof(int), typeof(DateTime?) }.Contains(p.PropertyType) && p.CanWrite && p.GetIndexParameters().Length == 0))
                if (new object[] { null, "", 0 }.Contains(p.GetValue(value)))
                    p.SetValue(value, Sample(p.PropertyType));
            return value;
        }

        /// <summary>
        /// Lists e itself first, then its logical children recursively, depth first.
        /// </summary>
        static IEnumerable<Element> Descendants(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Descendants));

        static string OnUi(Action action)
        {
            Exception error = null;
            // Errors inside the posted action are caught here, so they are reported and do not
            // stop the looper.
            MainLooper.Post(() => { try { action(); } catch (Exception e) { error = e; } });
            // An error from the action takes precedence over one from running the looper, such as
            // the five-second limit.
            try { MainLooper.RunUntilIdle(TimeSpan.FromSeconds(5)); } catch (Exception e) { error = error ?? e; }
            while (error is TargetInvocationException && error.InnerException != null) error = error.InnerException;
            // Returns null on success; otherwise the exception type, message and the first stack
            // frame.
            return error == null ? null : error.GetType().Name + ": " + error.Message + " " + error.StackTrace?.TrimStart().Split('\n')[0];
        }

        [Fact]
        public void EveryPageAndCellLoadsItsXamlAndCellsShowTheirItem()
        {
            // Reservation is skipped, and the reason is kept beside its name.
            var skipped = new Dictionary<string, string> { ["Reservation"] = "its constructor does not call InitializeComponent" };
            // The filter uses DeclaredOnly and NonPublic because the generated InitializeComponent
            // is private to each type. Types that only inherit it are not included.
            var views = typeof(LoginPage).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !skipped.ContainsKey(t.Name) && t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                .ToList();
            var failures = new List<string>();
            int cells = 0;
            // Every view is built within a logged-in session.
            using (AppSession.LoggedIn())
                foreach (var type in views)
                {
                    string failure = OnUi(() =>
                    {
                        var view = (Element)Sample(type, false);
                        // XamlG-generated fields that are still null after construction are names
                        // whose element was not found.
                        var unnamed = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => f.GetCustomAttribute<GeneratedCodeAttribute>()?.Tool == "Xamarin.Forms.Build.Tasks.XamlG" && f.GetValue(view) == null);
                        if (unnamed.Any())
                            failures.Add(type.Name + ": x:Name not found: " + string.Join(", ", unnamed.Select(f => f.Name)));
                        if (!(view is Cell))
                            return;
                        cells++;
                        // Labels that are empty before binding are the ones expected to get text
                        // from the item.
                        var bound = Descendants(view).OfType<Label>().Where(l => string.IsNullOrEmpty(l.Text)).ToList();
                        // A cell missing from CellItems throws here, and that is reported as its
                        // failure.
                        view.BindingContext = Sample(CellItems[type]);
                        // A cell fails if it has no such labels, or if any of them is still empty
                        // after binding.
                        if (bound.Count == 0 || bound.Any(l => string.IsNullOrEmpty(l.Text)))
                            failures.Add(type.Name + ": bound labels show " + string.Join(" | ", bound.Select(l => l.Text)));
                    });
                    if (failure != null)
                        failures.Add(type.Name + ": " + failure);
                }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
            // The number of cells seen must equal the map's size, so a cell added or removed
            // without updating CellItems fails the test.
            Assert.Equal(CellItems.Count, cells);
            // Guards against the type filter silently matching only a few views.
            Assert.True(views.Count > 100, views.Count + " views");
        }
    }
}
