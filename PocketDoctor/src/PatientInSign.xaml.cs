/*
 * A Xamarin.Forms page that charts one patient's readings for a single vital-sign type, chosen by
 * the type string given to the constructor. The constructor works out the patient's age and asks
 * PatientDetailViewModel for the readings; the view model later raises RefreshDataEvent, and
 * Viewmodel_RefreshDataEvent turns the returned records into a primary and a secondary SignData
 * series and picks the "Normal" range bounds. Only after both steps does it call InitChart, which
 * reads those bound fields, builds axes plus line and point series on the shared chartSign, and
 * makes the chart the page Content. Failed result codes show a toast instead, and OnDisappearing
 * empties and drops the chart.
 */
using System.Globalization;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using DaldeTec;
using DaldeTec.Controls;

namespace PocketDoctor
{
    public partial class PatientInSign : ContentPage
    {

        /// <summary>
        /// Patient given to the main constructor; its Birthday gives the age sent with the fetch,
        /// and its Name goes into the title.
        /// </summary>
        PatientInEntity TagPatient;


        /// <summary>
        /// Loads the readings, serves as BindingContext, and signals completion through
        /// RefreshDataEvent; the handler reads resultFlag and sevenPatientSign from it.
        /// </summary>
        PatientDetailViewModel viewmodel;


        /// <summary>
        /// Primary series, filled by the handler for every type; InitChart reads it as
        /// sevenSign[0], and the x-axis categories come from it.
        /// </summary>
        LastSignData sevenSignOne;
        /// <summary>
        /// Secondary series, filled only for "体温" readings whose VitalSignId is "复测温度" and for the
        /// part after '/' in "血压" values; it stays empty for every other type.
        /// </summary>
        LastSignData sevenSignTwo;
        LastSignData sevenSignRange0;
        LastSignData sevenSignRange1;
        /// <summary>
        /// Passed to InitChart; the handler appends sevenSignOne first and sevenSignTwo second, so
        /// index 0 is primary and index 1 is secondary, the order InitChart reads them in.
        /// </summary>
        List<LastSignData> sevenSignAll;

        /// <summary>
        /// Raw sign records taken from the view model's result before they are parsed into
        /// sevenSignOne and sevenSignTwo.
        /// </summary>
        List<ApiPatientSign> sevenSigns;
        /// <summary>
        /// Range records from the view model's result; only entries whose colorConfigKey is
        /// "Normal" set the bound fields below.
        /// </summary>
        List<ApiPatientSignRange> sevenRanges;

        /// <summary>
        /// Lower and upper bounds of the first "Normal" band, kept as the strings the API returned
        /// and parsed only when drawn. An empty sevenSignLow means no band is drawn.
        /// </summary>
        string sevenSignLow="";
        string sevenSignHeight="";
        /// <summary>
        /// Bounds of the second "Normal" band, set only for "血压" from entries with groupNo "1"; an
        /// empty sevenSignLow1 skips that band.
        /// </summary>
        string sevenSignLow1 = "";
        string sevenSignHeight1 = "";

        /// <summary>
        /// Type string from the constructor; it picks both the parsing rules in the handler and the
        /// drawing branch in InitChart.
        /// </summary>
        string currentType = "";


        /// <summary>
        /// The one chart this page owns, zoomable both ways. InitChart adds axes and series to it
        /// and sets it as Content, and OnDisappearing clears it and sets it to null.
        /// </summary>
        XFDataChart chartSign = new XFDataChart{ VerticalZoomable = true,HorizontalZoomable = true};

        /// <summary>
        /// Builds only the XAML content: no view model, no fetch and no chart, and the series
        /// fields stay null.
        /// </summary>
        public PatientInSign()
        {
            InitializeComponent ();
        }


		/// <summary>
		/// The type should be one of the five strings tested below; any other value starts no
		/// fetch, so no event is raised and no chart is drawn.
		/// </summary>
		public PatientInSign (string type,PatientInEntity entity)
        {
            
            InitializeComponent ();
            // The "insign" string and the patient are passed to the view model as they are.
            viewmodel = new PatientDetailViewModel ("insign", entity);
            BindingContext = viewmodel;
            // The handler is attached before any GetHospSevenSignNew call below, so it is already
            // in place whenever the view model raises the event.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            sevenSignOne = new LastSignData();
            sevenSignTwo = new LastSignData();
            sevenSignRange0 = new LastSignData();
            sevenSignRange1 = new LastSignData();
            sevenSignAll = new List<LastSignData>();

            sevenSigns = new List<ApiPatientSign>();
            sevenRanges = new List<ApiPatientSignRange>();

            TagPatient = entity;

            DateTime now = DateTime.Now;
            // ParseExact needs Birthday to be exactly eight digits in year-month-day order, for
            // example "19900315"; anything else throws FormatException out of the constructor.
            DateTime birthday = DateTime.ParseExact (TagPatient.Birthday, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            TimeSpan ts = now - birthday;
            // Whole days are divided by 365, so leap days are ignored. For example, 7305 days
            // gives 20.0137..., and ToString("0.0") below sends "20.0".
            float ageYears = (int)ts.TotalDays / 365.0f;

            currentType = type;
            // Shows the patient's name and the type joined by "*".
            Title = entity.Name + "*" + type;

            // Every branch makes the same call with the same arguments; the checks only keep out
            // types that InitChart has no branch for.
            if (type == "体温")
            {
                viewmodel.GetHospSevenSignNew(entity.PatId, ageYears.ToString("0.0"), currentType);
            }

            else if (type == "脉搏")
            {
                viewmodel.GetHospSevenSignNew(entity.PatId, ageYears.ToString("0.0"), currentType);
            }

            else if (type == "呼吸")
            {
                viewmodel.GetHospSevenSignNew(entity.PatId, ageYears.ToString("0.0"), currentType);
            }

            else if (type == "血压")
            {
                viewmodel.GetHospSevenSignNew(entity.PatId, ageYears.ToString("0.0"), currentType);
            }

            else if (type == "体重")
            {
                viewmodel.GetHospSevenSignNew(entity.PatId, ageYears.ToString("0.0"), currentType);
            }
        }

        /// <summary>
        /// Draws sevenSign for the given type. Every branch reads sevenSign[0] first, so an empty
        /// list throws ArgumentOutOfRangeException, which the caller's try/catch absorbs. The band
        /// lines rely on the bound fields the handler fills before calling this method.
        /// </summary>
        void InitChart(List<LastSignData> sevenSign,string type)
        {
            
			

            // Axis bounds worked out from the data and then padded. The "体重" branch reuses them
            // for each of its series in turn.
            decimal MaxValue = 0;
            decimal MinValue = 0;

            if (type.Equals("体温"))
            {
              
                // If the primary series is empty, this axis keeps whatever default range the chart
                // gives it, because the bounds are only set inside the Count check.
                NumericYAxis yAxis1 = new NumericYAxis();

                LastSignData dataone = sevenSign[0];

                // The categories are the primary series' items, labelled by their Date member, so
                // every series in this branch shares the primary's dates as its x positions.
                CategoryXAxis xAxis1 = new CategoryXAxis { ItemsSource = dataone, 
                                            Label = "Date",
                    LabelLocation = AxisLabelsLocation.OutsideBottom, 
                    LabelExtent = 40 };

                LastSignData lowData = new LastSignData();
                LastSignData heightData = new LastSignData();

                // The handler always stores a constructed LastSignData at index 0, so the Count
                // check below is the one that matters in practice.
                if (sevenSign[0] != null)
                {
                
                    if (sevenSign[0].Count != 0)
                    {

                        // Only the lower bound is tested, and sevenSignHeight is parsed on the
                        // same path; the handler always sets both from the same range entry.
                        // decimal.Parse uses the current culture.
                        if (sevenSignLow != "")
                        {
                            // Makes one band point for each reading, with the same Date and a
                            // constant value, so each bound is a flat line across the same
                            // categories. For example, a bound of "36" and three readings give
                            // lowData three points valued 36.
                            foreach (SignData item in sevenSign[0]) {
                                lowData.Add(new SignData (){
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignLow),
                                });

                                heightData.Add (new SignData {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignHeight),
                                });
                            }
                        }

                        // Seeded from the first reading so the scan works for any value range. For
                        // example, readings 36.5, 37.2 and 38.0 give 36.5 and 38.0, which the
                        // padding below turns into an axis from 31.5 to 43.0.
                        MinValue = sevenSign[0][0].Value;
                        MaxValue = sevenSign[0][0].Value;

                        for (int index = 0; index < sevenSign[0].Count; index++)
                        {
                            if (MinValue > sevenSign[0][index].Value){
                                MinValue = sevenSign[0][index].Value;
                            }

                            if (MaxValue < sevenSign[0][index].Value)
                            {
                                MaxValue = sevenSign[0][index].Value;
                            }
                        }

                        // Adds 5 units above and below so the extreme readings and the band lines
                        // do not sit on the chart edge.
                        MinValue = MinValue + -5;
                        MaxValue = MaxValue + 5;

                        yAxis1.MaximumValue = (double)MaxValue;
                        yAxis1.MinimumValue = (double)MinValue;

                    }
                }

 
                // Lower band line. When no "Normal" range was found, lowData is empty and the
                // series draws nothing.
                LineSeries lowLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = lowData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lowLine);

                // Upper band line, built like the lower one from heightData.
                LineSeries heightLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = heightData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(heightLine);

                // Each non-empty series gets a line and circle markers on the shared axes. An
                // empty sevenSignTwo, the usual case when there are no re-measured readings, is
                // skipped.
                for (int index = 0; index < sevenSign.Count; index++)
                {
                    if (sevenSign[index].Count != 0)
                    {
                        LineSeries lineOne = new LineSeries
                        {
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        PointSeries pointOne = new PointSeries
                        {
                            MarkerType = MarkerType.Circle,
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        chartSign.Axes.Add(yAxis1);
                        chartSign.Axes.Add(xAxis1);

                        chartSign.Series.Add(lineOne);
                        chartSign.Series.Add(pointOne);
                    }  
                }

                // Replaces whatever content the XAML defined with the chart.
                Content = chartSign;

            }
            else if (type.Equals("脉搏"))
            {

                // Same layout as the "体温" branch. The handler fills only the primary series for
                // this type, so the loop below draws at most one data series.
                LastSignData dataone = sevenSign[0];

                CategoryXAxis xAxis1 = new CategoryXAxis { ItemsSource = dataone, 
                                            Label = "Date",
                    LabelLocation = AxisLabelsLocation.OutsideBottom, 
                    LabelExtent = 40 };
                NumericYAxis yAxis1 = new NumericYAxis();

                LastSignData lowData = new LastSignData();
                LastSignData heightData = new LastSignData();

                if (sevenSign[0] != null)
                {

                    if (sevenSign[0].Count != 0)
                    {

                        // Band points are made only when a "Normal" lower bound was stored;
                        // otherwise both band series stay empty.
                        if (sevenSignLow != "")
                        {
                            foreach (SignData item in sevenSign[0])
                            {
                                lowData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignLow),
                                });

                                heightData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignHeight),
                                });
                            }
                        }

                        // Example: readings 72, 80 and 95 give 72 and 95, so the padded axis runs
                        // from 67 to 100.
                        MinValue = sevenSign[0][0].Value;
                        MaxValue = sevenSign[0][0].Value;

                        for (int index = 0; index < sevenSign[0].Count; index++)
                        {
                            if (MinValue > sevenSign[0][index].Value)
                            {
                                MinValue = sevenSign[0][index].Value;
                            }

                            if (MaxValue < sevenSign[0][index].Value)
                            {
                                MaxValue = sevenSign[0][index].Value;
                            }
                        }

                        MinValue = MinValue + -5;
                        MaxValue = MaxValue + 5;

                        yAxis1.MaximumValue = (double)MaxValue;
                        yAxis1.MinimumValue = (double)MinValue;

                    }
                }

			
                LineSeries lowLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = lowData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lowLine);

                LineSeries heightLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = heightData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

				
                chartSign.Series.Add(heightLine);

                // Only index 0 can be non-empty for this type, and empty series are skipped.
                for (int index = 0; index < sevenSign.Count; index++)
                {
                    if (sevenSign[index].Count != 0)
                    {
                        LineSeries lineOne = new LineSeries
                        {
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        PointSeries pointOne = new PointSeries
                        {
                            MarkerType = MarkerType.Circle,
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        chartSign.Axes.Add(xAxis1);
                        chartSign.Axes.Add(yAxis1);

                        chartSign.Series.Add(lineOne);
                        chartSign.Series.Add(pointOne);
                    }
                }

                // The chart becomes the page's whole content.
                Content = chartSign;
             
            }
            else if (type.Equals("呼吸"))
            {

                // Same layout as the "脉搏" branch, with a single primary series, an optional band
                // pair and 5 units of padding.
                LastSignData dataone = sevenSign[0];

                CategoryXAxis xAxis1 = new CategoryXAxis { ItemsSource = dataone, 
                                            Label = "Date",
                    LabelLocation = AxisLabelsLocation.OutsideBottom, 
                    LabelExtent = 40 };
                NumericYAxis yAxis1 = new NumericYAxis();

                LastSignData lowData = new LastSignData();
                LastSignData heightData = new LastSignData();

                if (sevenSign[0] != null)
                {

                    if (sevenSign[0].Count != 0)
                    {
                        // The band needs a stored "Normal" range. Both bounds are parsed with the
                        // current culture, and a malformed value throws, which the caller absorbs.
                        if (sevenSignLow != "")
                        {
                            foreach (SignData item in sevenSign[0])
                            {
                                lowData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignLow),
                                });

                                heightData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignHeight),
                                });
                            }
                        }

                        // Example: readings 16, 18 and 22 give 16 and 22, so the axis runs from 11
                        // to 27.
                        MinValue = sevenSign[0][0].Value;
                        MaxValue = sevenSign[0][0].Value;

                        for (int index = 0; index < sevenSign[0].Count; index++)
                        {
                            if (MinValue > sevenSign[0][index].Value)
                            {
                                MinValue = sevenSign[0][index].Value;
                            }

                            if (MaxValue < sevenSign[0][index].Value)
                            {
                                MaxValue = sevenSign[0][index].Value;
                            }
                        }

                        MinValue = MinValue + -5;
                        MaxValue = MaxValue + 5;

                        yAxis1.MaximumValue =(double)MaxValue;
                        yAxis1.MinimumValue = (double)MinValue;

                    }
                }

                
                LineSeries lowLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = lowData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lowLine);

                LineSeries heightLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = heightData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

				
                chartSign.Series.Add(heightLine);

                // Loops over both entries of sevenSign; for this type the secondary is empty and
                // is skipped.
                for (int index = 0; index < sevenSign.Count; index++)
                {
                    if (sevenSign[index].Count != 0)
                    {
                        LineSeries lineOne = new LineSeries
                        {
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        PointSeries pointOne = new PointSeries
                        {
                            MarkerType = MarkerType.Circle,
                            ValueMemberPath = "Value",
                            ItemsSource = sevenSign[index],
                            XAxis = xAxis1,
                            YAxis = yAxis1,
                            Resolution = 1.5
                        };

                        chartSign.Axes.Add(yAxis1);
                        chartSign.Axes.Add(xAxis1);

                        chartSign.Series.Add(lineOne);
                        chartSign.Series.Add(pointOne);
                    }
                }

                Content = chartSign;

			
            }
            else if (type.Equals("血压"))
            {
                // Two series share one y-axis: the part before '/' (primary) and the part after it
                // (secondary), each with its own "Normal" band pair. There are no point markers
                // here, and the axis range must cover both series.
                NumericYAxis yAxis1 = new NumericYAxis();

                LastSignData dataone = sevenSign[0];


                CategoryXAxis xAxis1 = new CategoryXAxis { ItemsSource = dataone, 
                                            Label = "Date",
                    LabelLocation = AxisLabelsLocation.OutsideBottom, 
                    LabelExtent = 20 };

                // The x-axis is added once here, and the y-axis only after its bounds have been
                // worked out below.
                chartSign.Axes.Add(xAxis1);

                LastSignData lowData = new LastSignData();
                LastSignData heightData = new LastSignData();

                LastSignData lowDataTwo = new LastSignData();
                LastSignData heightDataTwo = new LastSignData();

                if (sevenSign[0] != null)
                {

                    if (sevenSign[0].Count != 0)
                    {

                        // Both band pairs are built in the same pass over the primary readings,
                        // each only if its own lower bound was stored, so either band can be
                        // present without the other.
                        foreach (SignData item in sevenSign[0])
                        {
                            if (sevenSignLow != "")
                            {
                                lowData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignLow),
                                });

                                heightData.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignHeight),
                                });
                            }

                            if (sevenSignLow1 != "")
                            {
                                lowDataTwo.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignLow1),
                                });

                                heightDataTwo.Add(new SignData
                                {
                                    Date = item.Date,
                                    Value = decimal.Parse(sevenSignHeight1),
                                });
                            }
                        }

                    }
                }

                // This scan runs outside the Count checks above, so an empty primary series throws
                // here, and the caller's catch leaves the chart undrawn.
                decimal minOne = sevenSign[0][0].Value;
                decimal maxOne = sevenSign[0][0].Value;

                for (int index = 0; index < sevenSign[0].Count; index++)
                {
                    if (minOne > sevenSign[0][index].Value)
                    {
                        minOne = sevenSign[0][index].Value;
                    }

                    if (maxOne < sevenSign[0][index].Value)
                    {
                        maxOne = sevenSign[0][index].Value;
                    }
                }


                // When the secondary series is empty, it borrows the primary's extremes, so the
                // comparison below leaves the range as the primary's alone.
                decimal minTwo = sevenSign[1].Count != 0 ? sevenSign[1][0].Value : minOne;
                decimal maxTwo = sevenSign[1].Count != 0 ? sevenSign[1][0].Value : maxOne;

                for (int index = 0; index < sevenSign[1].Count; index++)
                {
                    if (minTwo > sevenSign[1][index].Value)
                    {
                        minTwo = sevenSign[1][index].Value;
                    }

                    if (maxTwo < sevenSign[1][index].Value)
                    {
                        maxTwo = sevenSign[1][index].Value;
                    }
                }

                // Takes the smaller minimum and the larger maximum. For example, a primary of 110
                // to 140 and a secondary of 70 to 90 give 70 to 140, padded to 65 to 145.
                if (minOne < minTwo)
                {
                    MinValue = minOne;
                }
                else
                {
                    MinValue = minTwo;
                }

                if (maxOne < maxTwo)
                {
                    MaxValue = maxTwo;
                }
                else
                {
                    MaxValue = maxOne;
                }

                MinValue = MinValue + -5;
                MaxValue = MaxValue + 5;

                yAxis1.MaximumValue = (double)MaxValue;
                yAxis1.MinimumValue = (double)MinValue;

                chartSign.Axes.Add(yAxis1);

                // Band for the group "2" bounds, drawn against the primary readings' dates.
                LineSeries lowLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = lowData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lowLine);

                LineSeries heightLine = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = heightData,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

				
                chartSign.Series.Add(heightLine);

                // Band for the group "1" bounds; it is empty when that group had no "Normal"
                // entry.
                LineSeries lowLineTwo = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = lowDataTwo,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lowLineTwo);

                LineSeries heightLineTwo = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = heightDataTwo,
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };


                chartSign.Series.Add(heightLineTwo);

                // Primary values are drawn as a line only, with no marker series.
                LineSeries lineOne = new LineSeries
                {
                    ValueMemberPath = "Value",
                    ItemsSource = sevenSign[0],
                    XAxis = xAxis1,
                    YAxis = yAxis1,
                    Resolution = 1.5
                };

                chartSign.Series.Add(lineOne);

                LineSeries lineTwo = new LineSeries();

                MinValue = minTwo;
                MaxValue = maxTwo;

                lineTwo.ValueMemberPath = "Value";
                // The secondary line is added whether or not it has points; an empty source draws
                // nothing.
                lineTwo.ItemsSource = sevenSign[1];
                lineTwo.XAxis = xAxis1;
                lineTwo.YAxis = yAxis1;
                lineTwo.Resolution = 1.5;

                chartSign.Series.Add(lineTwo);

                // The chart replaces the page content.
                Content = chartSign;

            }
            else if (type.Equals("体重"))
            {
                // Draws no bands. Each non-empty series gets its own y-axis, scaled to that series
                // alone, while all series share one x-axis built from the primary's dates.
                LastSignData data = sevenSign[0];

                CategoryXAxis xAxis = new CategoryXAxis { ItemsSource = data, 
                                            Label = "Date",
                    LabelLocation = AxisLabelsLocation.OutsideBottom, 
                    LabelExtent = 40 };

                for (int index = 0; index < sevenSign.Count; index++)
                {
                    if (sevenSign[index].Count != 0)
                    {
                        NumericYAxis yAxis = new NumericYAxis();
                        LineSeries lineOne = new LineSeries();
                        PointSeries pointOne = new PointSeries();

                        pointOne.MarkerType = MarkerType.Circle;


                        // MinValue and MaxValue are reset for each series, so one series' range
                        // never carries over into the next.
                        MinValue = sevenSign[index][0].Value;
                        MaxValue = sevenSign[index][0].Value;


                        for (int i = 0; i < sevenSign[index].Count; i++)
                        {
                            if (MinValue > sevenSign[index][i].Value)
                            {
                                MinValue = sevenSign[index][i].Value;
                            }

                            if (MaxValue < sevenSign[index][i].Value)
                            {
                                MaxValue = sevenSign[index][i].Value;
                            }
                        }

                        // Pads by 10 units instead of 5. For example, weights 60.5 and 62.0 give
                        // an axis from 50.5 to 72.0.
                        MinValue = MinValue + -10;
                        MaxValue = MaxValue + 10;

                        yAxis.MaximumValue = (double)MaxValue;
                        yAxis.MinimumValue = (double)MinValue;

                        // The line and the marker series use the same source and axes, so each
                        // point gets both a line segment and a circle.
                        lineOne.ValueMemberPath = "Value";
                        lineOne.ItemsSource = sevenSign[index];
                        lineOne.XAxis = xAxis;
                        lineOne.YAxis = yAxis;
                        lineOne.Resolution = 1.5;

                        pointOne.ValueMemberPath = "Value";
                        pointOne.ItemsSource = sevenSign[index];
                        pointOne.XAxis = xAxis;
                        pointOne.YAxis = yAxis;
                        pointOne.Resolution = 1.5;

                        chartSign.Axes.Add(yAxis);
                        chartSign.Axes.Add(xAxis);

                        chartSign.Series.Add(lineOne);
                        chartSign.Series.Add(pointOne);
                    }


                }

                // The chart becomes the page content once every series is added.
                Content = chartSign;

            }

        }

        
        /// <summary>
        /// Runs when the view model finishes loading. On success it parses the records, stores the
        /// bounds, then draws; on failure it only shows a toast. Readings are appended to the
        /// series fields each time it runs.
        /// </summary>
        void Viewmodel_RefreshDataEvent ()
		{
            // resultFlag is compared with ErrorCode values cast to int; success is the only path
            // that parses or draws.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {

                // The "暂无数据" toast appears only when the whole result is null. A result with null
                // or empty Signs skips parsing but still reaches InitChart with an empty
                // sevenSignAll, which throws inside the try, so nothing is drawn and nothing is
                // shown.
                if (viewmodel.sevenPatientSign != null)
                {
                    if (viewmodel.sevenPatientSign.Signs != null)
                    {
                        if (viewmodel.sevenPatientSign.Signs.Count != 0)
                        {
                            // Every VitalSignValue must parse as a decimal under the current
                            // culture. This parsing is not inside the try around InitChart, so a
                            // bad value throws out of the handler.
                            sevenSigns = viewmodel.sevenPatientSign.Signs;

                            if (currentType.Equals("体温"))
                            {
                                foreach (var item in sevenSigns)
                                {
                                    // Readings with this VitalSignId go into the secondary series,
                                    // and all other temperature readings go into the primary, so
                                    // the two are drawn as separate lines.
                                    if (item.VitalSignId.Equals("复测温度"))
                                    {
                                        sevenSignTwo.Add(new SignData()
                                        {
                                            Date = item.OperateDate,
                                            Value = decimal.Parse(item.VitalSignValue),
                                        });
                                    }
                                    else
                                    {
                                        sevenSignOne.Add(new SignData()
                                        {
                                            Date = item.OperateDate,
                                            Value = decimal.Parse(item.VitalSignValue),
                                        });
                                    }
                                }
                            }
                            else if (currentType.Equals("脉搏"))
                            {
                                // A single series: each record becomes one primary point keyed by
                                // OperateDate.
                                foreach (var item in sevenSigns)
                                {
                                    sevenSignOne.Add(new SignData()
                                    {
                                        Date = item.OperateDate,
                                        Value = decimal.Parse(item.VitalSignValue),
                                    });
                                }
                            }
                            else if (currentType.Equals("呼吸"))
                            {
                                // A single series, handled like the "脉搏" type.
                                foreach (var item in sevenSigns)
                                {
                                    sevenSignOne.Add(new SignData()
                                    {
                                        Date = item.OperateDate,
                                        Value = decimal.Parse(item.VitalSignValue),
                                    });
                                }
                            }
                            else if (currentType.Equals("血压"))
                            {
                                foreach (var item in sevenSigns)
                                {
                                    // Values containing '/' are split in two. For "120/80",
                                    // IndexOf gives 3, so Substring(0, 3) gives "120" for the
                                    // primary, and Substring(4, 6 - 3 - 1 = 2) gives "80" for the
                                    // secondary. A value without '/' goes only to the primary.
                                    if (item.VitalSignValue.Contains("/"))
                                    {
                                        sevenSignOne.Add(new SignData()
                                        {
                                            Date = item.OperateDate,
                                            Value = decimal.Parse(item.VitalSignValue.Substring(0, item.VitalSignValue.IndexOf('/'))),
                                        });

                                        sevenSignTwo.Add(new SignData()
                                        {
                                            Date = item.OperateDate,
                                            Value = decimal.Parse(item.VitalSignValue.Substring(item.VitalSignValue.IndexOf('/') + 1,
                                                                      item.VitalSignValue.Length - item.VitalSignValue.IndexOf("/") - 1)),
                                        });
                                    }
                                    else 
                                    {
                                        sevenSignOne.Add(new SignData()
                                        {
                                            Date = item.OperateDate,
                                            Value = decimal.Parse(item.VitalSignValue),
                                        });
                                    }
                                }

                            }
                            else if (currentType.Equals("体重"))
                            {
                                // A single series. InitChart gives it its own y-axis with 10 units
                                // of padding.
                                foreach (var item in sevenSigns)
                                {
                                    sevenSignOne.Add(new SignData()
                                    {
                                        Date = item.OperateDate,
                                        Value = decimal.Parse(item.VitalSignValue),
                                    });
                                }
                            }

                            // Appended in this order so InitChart finds primary at index 0 and
                            // secondary at index 1, including when the secondary is empty.
                            sevenSignAll.Add(sevenSignOne);
                            sevenSignAll.Add(sevenSignTwo);

                            // The bounds are read after the readings and before InitChart, which
                            // is the only place they are used. With no ranges the bound strings
                            // stay empty and no band is drawn.
                            if (viewmodel.sevenPatientSign.Ranges != null)
                            {
                                if (viewmodel.sevenPatientSign.Ranges.Count != 0)
                                {
                                    sevenRanges = viewmodel.sevenPatientSign.Ranges;

                                    foreach (var item in sevenRanges)
                                    {
                                        if (currentType.Equals("血压"))
                                        {
                                            // For "血压", group "2" fills the first band pair and
                                            // group "1" the second. A later entry with the same
                                            // group overwrites an earlier one.
                                            if (item.groupNo.Equals("2") && item.colorConfigKey.Equals("Normal"))
                                            {
                                                sevenSignLow = item.valueFrom;
                                                sevenSignHeight = item.valueTo;
                                            }
                                            else if (item.groupNo.Equals("1") && item.colorConfigKey.Equals("Normal"))
                                            {
                                                sevenSignLow1 = item.valueFrom;
                                                sevenSignHeight1 = item.valueTo;
                                            }
                                        }
                                        else
                                        {
                                            // For the other types, any "Normal" entry sets the
                                            // single band whatever its group, so the last matching
                                            // entry wins.
                                            if (item.colorConfigKey.Equals("Normal"))
                                            {
                                                sevenSignLow = item.valueFrom;
                                                sevenSignHeight = item.valueTo;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }


                    // Every exception raised while building the chart is discarded. That includes
                    // the out-of-range index on an empty primary series, so the page keeps its
                    // previous content and shows no message.
                    try {
                        InitChart (sevenSignAll,currentType);
                    } catch (Exception) {
                        
                    }
                }
                else
                {
                    // Only a null result counts as no data: the toast says so and the handler
                    // stops without drawing.
                    ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "暂无数据");
                    return;
                }


            }
			else 
			{
                // Each known failure code maps to its own error toast. A code that matches none of
                // them, and is not success, produces no visible response.
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
					return;
				}
			else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
				{
                    ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时");
					return;
				}
			else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
				{
                    ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常");
					return;
				}
			else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
				{
					// The last branch in the chain, so it needs no return.
					ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
				}
                
			}
		
	
		}


        /// <summary>
        /// The chart is emptied and released when the page disappears, and chartSign is never
        /// created again. If the page is shown again it draws nothing more, and a later InitChart
        /// call fails inside the handler's try.
        /// </summary>
        protected override void OnDisappearing()
        {
            chartSign.Axes.Clear();
 
            chartSign.Series.Clear();

            chartSign = null;
 
            base.OnDisappearing();
        }

        /// <summary>
        /// Gets the toast service registered with DependencyService and shows the message for one
        /// second, titled "操作 " plus the lowercased notification type name. Being async void, its
        /// callers do not wait for it, and they return as soon as it starts.
        /// </summary>
        async void  ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {         
           await DependencyService
                .Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>()
                .Notify (type,
                            "操作 " + type.ToString ().ToLower ()
                            , msg, TimeSpan.FromSeconds (1));  
        }			
    }
}
