/*
 * Drives the results tab, which shows per-test result items, charts built from monitoring samples,
 * and a summary of GPUs, CPUs and run time. A result comes in through LoadResult, or through the
 * public SetMonitoringData, SystemConfiguration and SetHasResult. These fill the MonitoringData
 * and SystemConfiguration fields that BuildChart, createInfoDetails and the details window read
 * later. clearResult resets those fields, the validation states and the info grids, and
 * InitEdition calls it before arranging the view for an edition. init must run before any method
 * that uses the result manager or main window, because both come from the window passed there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Monitoring;
using Minotec.BenchmarkUtility.Utilities;
using Gui.Code;
using Gui.Code.SystemInfo;
using Gui.Properties;
using UICore.Code;
using UICore.Code.TreeViewResults;
using Microsoft.Win32;

using System.Xml;

namespace Gui
{
    public partial class TabResult : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set by init and used for tab selection, saving, error reporting and posting results
        /// online.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// The details window that is currently open, if any; it is replaced on each
        /// showDetailsWindow call.
        /// </summary>
        private ResultDetails detailsWindow;
        /// <summary>
        /// Whether a result is currently shown. EnableOnlineFunctionality reads it to decide
        /// whether the online button may be re-enabled.
        /// </summary>
        private bool m_hasResult;
        /// <summary>
        /// Becomes true the first time SetHasResult receives true, and nothing here sets it back,
        /// so it outlives clearResult. UpdateScoreTipText uses it to pick the label text.
        /// </summary>
        private bool m_hasHadResult;
        /// <summary>
        /// Shared with the main window. It is the source of scores, the loaded file's raw data,
        /// validation errors and the online run JSON.
        /// </summary>
        private ResultManager m_ResultManager;
        private ResultFormatter m_ResultFormatter;
        /// <summary>
        /// Monitoring samples behind the charts and the details window. Values go through
        /// SetMonitoringData so GPU temperature series are filtered first, and clearResult sets
        /// this to null.
        /// </summary>
        private MonitoringData MonitoringData;

        /// <summary>
        /// System details built from the result file. When this is null, createInfoDetails shows
        /// placeholder rows instead.
        /// </summary>
        public Configuration SystemConfiguration { get; set; }

        /// <summary>
        /// Shows the chart of every result item, the promo item included, once the control has
        /// loaded; hide passes false to the same calls.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            PromoResult.hideShowChart(true);
            L9ResultP.hideShowChart(true);
            L9ResultX.hideShowChart(true);
            L9ResultU.hideShowChart(true);
            L10Result.hideShowChart(true);
            L11Result.hideShowChart(true);
            L11XResult.hideShowChart(true);
        }

        /// <summary>
        /// Must be called before any method that touches the result manager, formatter or main
        /// window, because those fields stay null until then.
        /// </summary>
        public void init(MainWindow window)
        {
            mainWindow = window;
            m_ResultFormatter = mainWindow.m_ResultFormatter;
            m_ResultManager = mainWindow.m_ResultManager;
        }

        /// <summary>
        /// Filtering is applied to the object passed in, before it is stored, so any other holder
        /// of the same instance also loses the removed GPU temperature series. A null argument just
        /// clears the stored data.
        /// </summary>
        public void SetMonitoringData(MonitoringData md)
        {
            if (md != null)
            {
                FilterGpuTemperatureData(md);
            }

            MonitoringData = md;
        }

        /// <summary>
        /// Every test result item starts collapsed and fully transparent. Each gets a handler for
        /// the bubbling DetailsEvent, so a click inside an item opens the details window for that
        /// test.
        /// </summary>
        public TabResult()
        {
            InitializeComponent();

            L9ResultP.Visibility = System.Windows.Visibility.Collapsed;
            L9ResultX.Visibility = System.Windows.Visibility.Collapsed;
            L9ResultU.Visibility = System.Windows.Visibility.Collapsed;
            L10Result.Visibility = System.Windows.Visibility.Collapsed;
            L11Result.Visibility = System.Windows.Visibility.Collapsed;
            L11XResult.Visibility = System.Windows.Visibility.Collapsed;

            L9ResultP.Opacity = L9ResultX.Opacity = L9ResultU.Opacity = L10Result.Opacity = L11Result.Opacity = L11XResult.Opacity = 0;

            L9ResultP.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
            L9ResultX.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
            L9ResultU.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
            L10Result.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
            L11Result.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
            L11XResult.AddHandler(ResultItem.DetailsEvent, new RoutedEventHandler(ResultItem_Details));
        }

        public void DisableOnlineFunctionality()
        {
            OnlineButtonAdvanced.IsEnabled = false;
        }

        /// <summary>
        /// Re-enables the online button only while a result is shown; without one the button stays
        /// disabled.
        /// </summary>
        public void EnableOnlineFunctionality()
        {
            OnlineButtonAdvanced.IsEnabled = m_hasResult;
        }

        /// <summary>
        /// Returns the index of a GPU that reported positive load, or -1 if none did. GPU load keys
        /// hold slash-separated parts, and the third part is the GPU index, so a name such as x/y/1
        /// gives index 1. The break leaves only the sample loop, so the scan goes on with later
        /// keys and the last matching key in enumeration order wins.
        /// </summary>
        private int FindUsedGpuIndex(MonitoringData md)
        {
            int idx = -1;

            foreach (SeriesKey key in md.Series.Keys)
            {
                if (key.VariableType.Equals(VariableType.GpuLoad))
                {
                    int gpuindex = -1;
                    // Names with fewer than three parts keep index -1 and are skipped. A third
                    // part that is not an integer makes int.Parse throw out of this method.
                    string[] names = key.Name.Split('/');
                    if (names.Length > 2)
                    {
                        gpuindex = int.Parse(names[2], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (gpuindex >= 0)
                    {
                        Series series = md.Series[key];
                        foreach (string value in series.Samples)
                        {
                            if (value != null)
                            {
                                double load = 0;
                                // Samples that do not parse as invariant-culture numbers count as
                                // zero load rather than ending the scan.
                                try
                                {
                                    load = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    load = 0;
                                }

                                if (load > 0)
                                {
                                    idx = gpuindex;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return idx;
        }

        /// <summary>
        /// Keeps only the temperature series of the GPU that did work. If no GPU shows load (index
        /// -1), or a temperature key has no index part, nothing is removed.
        /// </summary>
        private void FilterGpuTemperatureData(MonitoringData md)
        {
            // find the used gpu index
            int usedGpuIndex = FindUsedGpuIndex(md);
            // Keys are gathered first and removed after the loop, so the series collection is not
            // changed while its Keys are being enumerated.
            List<SeriesKey> removeKeys = new List<SeriesKey>();

            foreach (SeriesKey key in md.Series.Keys)
            {
                if (key.VariableType.Equals(VariableType.GpuTemperature))
                {
                    int gpuindex = -1;
                    string[] names = key.Name.Split('/');
                    if (names.Length > 2)
                    {
                        gpuindex = int.Parse(names[2], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (gpuindex >= 0 && usedGpuIndex >= 0 && gpuindex != usedGpuIndex)
                    {
                        removeKeys.Add(key);
                    }
                }
            }

            foreach (SeriesKey key in removeKeys)
            {
                md.Series.Remove(key);
            }
        }

        /// <summary>
        /// Hides the chart of every result item, undoing what OnControlLoaded shows.
        /// </summary>
        public void hide()
        {
            PromoResult.hideShowChart(false);
            L9ResultP.hideShowChart(false);
            L9ResultX.hideShowChart(false);
            L9ResultU.hideShowChart(false);
            L10Result.hideShowChart(false);
            L11Result.hideShowChart(false);
            L11XResult.hideShowChart(false);
        }

        private void SaveButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            mainWindow.SaveAction();
        }

        /// <summary>
        /// Marks every test item as waiting for online validation; showValidationInfo later
        /// resolves or fails them.
        /// </summary>
        public void startValidation()
        {
            L9ResultP.setValidationState(ValidationStateEnum.ValidationInProgress);
            L9ResultX.setValidationState(ValidationStateEnum.ValidationInProgress);
            L9ResultU.setValidationState(ValidationStateEnum.ValidationInProgress);
            L10Result.setValidationState(ValidationStateEnum.ValidationInProgress);
            L11Result.setValidationState(ValidationStateEnum.ValidationInProgress);
            L11XResult.setValidationState(ValidationStateEnum.ValidationInProgress);
        }

        /// <summary>
        /// A null run JSON means validation failed, so every item shows the result manager's last
        /// validation error. Otherwise each test key under results resolves only its own item, for
        /// example is-X for L9ResultX or cg-P for L10Result. An absent key leaves that item in its
        /// current state, such as still in progress.
        /// </summary>
        public void showValidationInfo(dynamic benchmarkRunJson)
        {
            if (benchmarkRunJson == null)
            {
                L9ResultP.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                L9ResultX.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                L9ResultU.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                L10Result.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                L11Result.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                L11XResult.setValidationErrorState(m_ResultManager.LastOnlineValidationError);
                return;
            }

            if (benchmarkRunJson["results"]["is-X"] != null)
            {
                L9ResultX.resolveValidation(benchmarkRunJson["results"]["is-X"]);
            }

            if (benchmarkRunJson["results"]["is-P"] != null)
            {
                L9ResultP.resolveValidation(benchmarkRunJson["results"]["is-P"]);
            }

            if (benchmarkRunJson["results"]["is-U"] != null)
            {
                L9ResultU.resolveValidation(benchmarkRunJson["results"]["is-U"]);
            }

            if (benchmarkRunJson["results"]["cg-P"] != null)
            {
                L10Result.resolveValidation(benchmarkRunJson["results"]["cg-P"]);
            }
            if (benchmarkRunJson["results"]["fs-P"] != null)
            {
                L11Result.resolveValidation(benchmarkRunJson["results"]["fs-P"]);
            }
            if (benchmarkRunJson["results"]["fs-X"] != null)
            {
                L11XResult.resolveValidation(benchmarkRunJson["results"]["fs-X"]);
            }
        }

        /// <summary>
        /// Resets the tab to its empty state: validation is cleared, charts are hidden, the online,
        /// save and details buttons are disabled, the info grids are emptied, result data is
        /// dropped and the details window is closed. A following load relies on the grids being
        /// empty, because createInfoDetails only appends.
        /// </summary>
        public void clearResult()
        {
            L9ResultP.setValidationState(ValidationStateEnum.ValidationClear);
            L9ResultX.setValidationState(ValidationStateEnum.ValidationClear);
            L9ResultU.setValidationState(ValidationStateEnum.ValidationClear);
            L10Result.setValidationState(ValidationStateEnum.ValidationClear);
            L11Result.setValidationState(ValidationStateEnum.ValidationClear);
            L11XResult.setValidationState(ValidationStateEnum.ValidationClear);

            L9ResultP.hideShowChart(false);
            L9ResultX.hideShowChart(false);
            L9ResultU.hideShowChart(false);
            L10Result.hideShowChart(false);
            L10Result.hideShowChart(false);
            L11Result.hideShowChart(false);
            L11XResult.hideShowChart(false);

            OnlineButtonAdvanced.IsEnabled = false;

            SaveButton.IsEnabled = false;
            DetailsButton.IsEnabled = false;

            GpuGrid.Children.Clear();
            CpuGrid.Children.Clear();
            TimeGrid.Children.Clear();

            MonitoringData = null;
            SystemConfiguration = null;
            hideDetailsWindow();
        }

        /// <summary>
        /// Updates the buttons and views for a result being present or absent. Save is enabled in
        /// every non-basic edition whatever hasResult is, while details also needs a result. In the
        /// basic edition only the info grids are filled; otherwise scores, tip text, item
        /// visibility and charts are refreshed from the result manager. setActiveView switches to
        /// the result tab last, because the branch below checks which tab was selected before the
        /// switch.
        /// </summary>
        public void SetHasResult(bool hasResult, bool setActiveView = true)
        {
            bool isbasic = FeatureManager.getInstance().IsEditionBasic;
            OnlineButtonAdvanced.IsEnabled = hasResult;

            SaveButton.IsEnabled = !isbasic;
            DetailsButton.IsEnabled = hasResult && !isbasic;

            m_hasResult = hasResult;
            if (hasResult)
            {
                m_hasHadResult = true;
            }

            if (!isbasic)
            {
                ShowOfflineResult();
                UpdateScoreTipText();

                // Items are shown or hidden according to whether their test was selected. The
                // second argument steps down by 0.1 per item, starting at 1.5 when another tab is
                // in front and at 0.6 when the result tab already is.
                if (mainWindow.TopLevelTabs.SelectedIndex != mainWindow.TopLevelTabs.Items.IndexOf(mainWindow.ResultTab))
                {
                    L9ResultP.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormP), 1.5);
                    L9ResultX.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormX), 1.4);
                    L9ResultU.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormU), 1.3);
                    L10Result.hideShow(m_ResultManager.Results.IsTestSelected(Id.CloudGate), 1.2);
                    L11Result.hideShow(m_ResultManager.Results.IsTestSelected(Id.FireStrikeP), 1.1);
                    L11XResult.hideShow(m_ResultManager.Results.IsTestSelected(Id.FireStrikeX), 1);
                }
                else
                {
                    L9ResultP.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormP), 0.6);
                    L9ResultX.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormX), 0.5);
                    L9ResultU.hideShow(m_ResultManager.Results.IsTestSelected(Id.IceStormU), 0.4);
                    L10Result.hideShow(m_ResultManager.Results.IsTestSelected(Id.CloudGate), 0.3);
                    L11Result.hideShow(m_ResultManager.Results.IsTestSelected(Id.FireStrikeP), 0.2);
                    L11XResult.hideShow(m_ResultManager.Results.IsTestSelected(Id.FireStrikeX), 0.1);
                }

                NoResultPanel.Visibility = System.Windows.Visibility.Collapsed;

                // Charts are rebuilt after the items are updated, using whatever MonitoringData is
                // stored at this point.
                this.BuildChart();

                PromoResult.hideShowChart(false);
            }
            else
            {
                createInfoDetails();
            }

            if (setActiveView)
            {
                mainWindow.TopLevelTabs.SelectedIndex = mainWindow.TopLevelTabs.Items.IndexOf(mainWindow.ResultTab);
            }
        }

        /// <summary>
        /// Writes the string into a memory stream with the writer's default encoding, then rewinds
        /// so a reader starts at the first byte. The writer is flushed but not disposed, because
        /// disposing a StreamWriter also closes the stream being returned.
        /// </summary>
        private Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Used for the basic edition. It parses the built-in CSV resource as monitoring data and
        /// stores it through SetMonitoringData, so it is filtered like real data, then builds the
        /// charts from it. All test items are then hidden and only the promo item is shown, flagged
        /// as a promo.
        /// </summary>
        private void ShowTeaserChart()
        {
            string md = Properties.Resources.MonitoringData_teaser;
            if (md != null)
            {
                CsvParser cp = new CsvParser(this.GenerateStreamFromString(md));
                cp.Read();
                this.SetMonitoringData(cp.Data);
                this.BuildChart();
            }

            L9ResultU.hideShow(false, 1.5);
            L9ResultP.hideShow(false, 1.4);
            L9ResultX.hideShow(false, 1.3);
            L10Result.hideShow(false, 1.2);
            L11Result.hideShow(false, 1.1);
            L11XResult.hideShow(false, 1);
            PromoResult.hideShow(true, 0.3);

            PromoResult.Promo = true;
        }

        /// <summary>
        /// Gives each result item the charts for its own workloads: CPU temperature, GPU
        /// temperature and frames-per-second builders plus an events builder, each keeping only the
        /// span from test loop start to end with skipped time contracted. One parameters object is
        /// reused and changed between items, so each builder receives it in the state set just
        /// before its own call. Reordering these blocks changes what each item gets.
        /// </summary>
        private void BuildChart()
        {
            // We simple want the whole chart
            UiDataParameters parameters = new UiDataParameters();
            parameters.EventTypeKeepStart = Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.TestLoopStart;
            parameters.EventTypeKeepEnd = Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.TestLoopEnd;
            parameters.contractSkippedTime = true;
            parameters.minContractTime = 1;

            // Collects the workloads of all six tests, but not the promo item's, for the data
            // check at the end.
            List<WorkloadType> allWorkloads = new List<WorkloadType>();

            parameters.Workloads = new List<WorkloadType>{
                WorkloadType.DMIceStormGt1U,
                WorkloadType.DMIceStormGt2U,
                WorkloadType.DMIceStormPhysicsU,
            };
            allWorkloads.AddRange(parameters.Workloads);
            L9ResultU.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = new List<WorkloadType>{
                WorkloadType.DMIceStormGt1X,
                WorkloadType.DMIceStormGt2X,
                WorkloadType.DMIceStormPhysicsX
            };
            allWorkloads.AddRange(parameters.Workloads);
            L9ResultX.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = new List<WorkloadType>{
                WorkloadType.DMIceStormGt1,
                WorkloadType.DMIceStormGt2,
                WorkloadType.DMIceStormPhysics
            };
            allWorkloads.AddRange(parameters.Workloads);
            L9ResultP.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = new List<WorkloadType> {
                WorkloadType.DMCloudGateGt1,
                WorkloadType.DMCloudGateGt2,
                WorkloadType.DMCloudGatePhysics
            };
            allWorkloads.AddRange(parameters.Workloads);
            L10Result.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = new List<WorkloadType>{
                WorkloadType.DMFireStrikeGt1P,
                WorkloadType.DMFireStrikeGt2P,
                WorkloadType.DMFireStrikePhysicsP,
                WorkloadType.DMFireStrikeCombinedP
            };
            allWorkloads.AddRange(parameters.Workloads);
            L11Result.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = new List<WorkloadType>{
                WorkloadType.DMFireStrikeGt1X,
                WorkloadType.DMFireStrikeGt2X,
                WorkloadType.DMFireStrikePhysicsX,
                WorkloadType.DMFireStrikeCombinedX
            };
            allWorkloads.AddRange(parameters.Workloads);
            L11XResult.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            // The promo item uses the CloudGate workload set.
            parameters.Workloads = new List<WorkloadType> {
                WorkloadType.DMCloudGateGt1,
                WorkloadType.DMCloudGateGt2,
                WorkloadType.DMCloudGatePhysics
            };
            PromoResult.updateChart(null, GetDefaultCharts(parameters), GetUiEventsBuilder(parameters));

            parameters.Workloads = allWorkloads;
            
            // update the default chart data to have the needed data
            List<UiDataType> list = UiDataUtil.GetDataTypesWithData(MonitoringData, parameters);
            // If the stored data holds none of the chart data types for any collected workload,
            // the six test charts are cleared with nulls, while the promo chart keeps what it was
            // given.
            if (list == null || list.Count == 0)
            {
                L9ResultP.updateChart(null, null, null);
                L9ResultX.updateChart(null, null, null);
                L9ResultU.updateChart(null, null, null);
                L10Result.updateChart(null, null, null);
                L11Result.updateChart(null, null, null);
                L11XResult.updateChart(null, null, null);
            }
        }

        /// <summary>
        /// Sets the kept event types on the shared parameters to test loop start and end, then
        /// pairs those parameters with the current monitoring data.
        /// </summary>
        private UiEventsBuilder GetUiEventsBuilder(UiDataParameters parameters)
        {
            MonitoringData monitoringData = MonitoringData;
            parameters.EventTypesKeep = new List<Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type>() { Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.TestLoopStart, Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.TestLoopEnd };
            return new UiEventsBuilder(parameters, monitoringData);
        }

        /// <summary>
        /// Makes three builders over the current monitoring data and changes the data type on the
        /// shared parameters before each one: CPU temperature, then GPU temperature, then frames
        /// per second. The parameters are left set to frames per second afterwards.
        /// </summary>
        private List<UiDataBuilder> GetDefaultCharts(UiDataParameters parameters)
        {
            List<UiDataBuilder> defaults = new List<UiDataBuilder>();
            MonitoringData monitoringData = MonitoringData;

            parameters.SetUiDataType(Minotec.BenchmarkUtility.Monitoring.VariableType.CpuTemperature);
            defaults.Add(new UiDataBuilder(parameters, monitoringData));

            parameters.SetUiDataType(Minotec.BenchmarkUtility.Monitoring.VariableType.GpuTemperature);
            defaults.Add(new UiDataBuilder(parameters, monitoringData));

            parameters.SetUiDataType(Minotec.BenchmarkUtility.Monitoring.VariableType.FramesPerSecond);
            defaults.Add(new UiDataBuilder(parameters, monitoringData));

            return defaults;
        }

        /// <summary>
        /// Picks the text for the no-result panel: one text once any result has been shown by this
        /// control, and a default text before that.
        /// </summary>
        public void UpdateScoreTipText()
        {
            string scoreTipText;
            if (m_hasHadResult)
            {
                scoreTipText = "tab.results.orbAdText";
            }
            else
            {
                scoreTipText = "tab.results.offlineBox.resultDefaultLabel";
            }

            NoResultPanel.Content = LocaleSetting.GetLocalizedString(scoreTipText);
        }

        /// <summary>
        /// An empty file name from the dialog skips loading. Any exception from the dialog or from
        /// loading is reported through the main window, provided init has set it.
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filename = ResultManager.OpenFileDialog();
                if (filename.Length > 0)
                {
                    LoadResult(filename);
                }
            }
            catch (Exception err)
            {
                if (mainWindow != null) mainWindow.HandleError(new GeneralError(this, MessageCodeEnum.LoadingResultFileFailed, "Loading result file failed.", err));
            }
        }

        /// <summary>
        /// Order matters here. The tab is cleared first, then the file is loaded and its monitoring
        /// data, system info and result XML are taken from the result manager. SystemConfiguration
        /// must be set before SetHasResult, which builds the info grids and charts from it.
        /// </summary>
        public void LoadResult(string filename)
        {
            clearResult();
            m_ResultManager.Load(filename);
            SetMonitoringData(m_ResultManager.MonitoringData);

            XmlDocument xdoc = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched during
            // loading.
            xdoc.XmlResolver = null;
            // System info arrives as bytes and is loaded through a stream; the result arrives as a
            // string and is loaded with LoadXml.
            MemoryStream ms = new MemoryStream(m_ResultManager.SystemInfo);
            xdoc.Load(ms);

            XmlDocument xdocresult = new XmlDocument();
            xdocresult.XmlResolver = null;
            xdocresult.LoadXml(m_ResultManager.Result);

            Configuration config = new Configuration(xdoc, xdocresult);

            this.SystemConfiguration = config;
            this.SetHasResult(true, true);

            //Show results as xml window on load
            if (Properties.Settings.Default.Developer_ShowResultsAsXML)
            {
                m_ResultFormatter.Format(xdocresult);
                m_ResultFormatter.View();
            }
            else if (Properties.Settings.Default.Result_IsAutoValidateEnabled)
            {
                // With auto-validation on, the result is posted without opening it online. The
                // developer XML view takes precedence and skips this step.
                OnlineInstructions onlineInstructions = mainWindow.GetOnlineInstructionsFromSettings();
                onlineInstructions.ViewOnline = false;
                mainWindow.PostResult(onlineInstructions);
            }
        }

        private void DetailsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            showDetailsWindow();
        }

        /// <summary>
        /// Maps the item that raised DetailsEvent to its test id. Any source not matched earlier
        /// falls through to FireStrikeX. Marking the event handled stops it from bubbling further.
        /// </summary>
        private void ResultItem_Details(object sender, RoutedEventArgs e)
        {
            var item = e.Source as FrameworkElement;

            if (item == L9ResultP)
            {
                showDetailsWindow(Id.IceStormP);
            }
            else if (item == L9ResultX)
            {
                showDetailsWindow(Id.IceStormX);
            }
            else if (item == L9ResultU)
            {
                showDetailsWindow(Id.IceStormU);
            }
            else if (item == L10Result)
            {
                showDetailsWindow(Id.CloudGate);
            }
            else if (item == L11Result)
            {
                showDetailsWindow(Id.FireStrikeP);
            }
            else
            {
                showDetailsWindow(Id.FireStrikeX);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Any open details window is closed first, so only one exists at a time. An empty
        /// activeChart, which the details button passes, leaves the chart choice to ResultDetails.
        /// </summary>
        public void showDetailsWindow(string activeChart = "")
        {
            hideDetailsWindow();
            detailsWindow = new ResultDetails(SystemConfiguration, MonitoringData, m_ResultManager.Results, m_ResultManager.BenchmarkRunJson, activeChart);
            detailsWindow.Show();
        }

        /// <summary>
        /// Disposes the open details window, if there is one.
        /// </summary>
        public void hideDetailsWindow()
        {
            if (detailsWindow != null)
            {
                detailsWindow.dispose();
            }
        }

        /// <summary>
        /// Asks for validation and for the result to be viewed online. An exception while posting
        /// is wrapped together with the instructions used and reported through the main window.
        /// </summary>
        private void OnlineButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnlineInstructions onlineInstructions = mainWindow.GetOnlineInstructionsFromSettings();
            try
            {
                onlineInstructions.Validate = true;
                onlineInstructions.ViewOnline = true;
                mainWindow.PostResult(onlineInstructions);
            }
            catch (Exception err)
            {
                mainWindow.HandleError(new OnlineValidationError(this, MessageCodeEnum.OnlineValidationFailed, "Unexpected error validating result online", err, onlineInstructions));
            }
        }

        /// <summary>
        /// Pushes each test's stored result to its item, then fills the info grids.
        /// </summary>
        public void ShowOfflineResult()
        {
            L9ResultP.updateScores(m_ResultManager.Results.TestResults[Id.IceStormP]);
            L9ResultX.updateScores(m_ResultManager.Results.TestResults[Id.IceStormX]);
            L9ResultU.updateScores(m_ResultManager.Results.TestResults[Id.IceStormU]);

            L10Result.updateScores(m_ResultManager.Results.TestResults[Id.CloudGate]);

            L11Result.updateScores(m_ResultManager.Results.TestResults[Id.FireStrikeP]);
            L11XResult.updateScores(m_ResultManager.Results.TestResults[Id.FireStrikeX]);

            createInfoDetails();
        }

        /// <summary>
        /// With no system configuration, each grid gets one placeholder row. Otherwise there is one
        /// GPU row per display adapter, one CPU row per processor and one time row.
        /// </summary>
        private void createInfoDetails()
        {
            if (SystemConfiguration == null)
            {
                createGridItem(GpuGrid, "----", "gpuLabel");
                createGridItem(CpuGrid, "----", "cpuLabel");
                createGridItem(TimeGrid, "----", "timeLabel");
                return;
            }

            // create GPU item
            List<DisplayAdapter> displayAdapters = SystemConfiguration.DisplayAdapters;
            // GPU rows are listed in reverse of the order in which the configuration holds the
            // adapters.
            displayAdapters.Reverse();

            foreach (DisplayAdapter gpu in displayAdapters)
            {
                string value = gpu.Name;
                // The short driver version is added in parentheses only when present; a name with
                // version 1.2 becomes the name followed by (1.2).
                if (gpu.DriverVersionShort != null && gpu.DriverVersionShort.Length > 0)
                {
                    value += "(" + gpu.DriverVersionShort + ")";
                }

                createGridItem(this.GpuGrid, value, "gpuLabel");
            }

            // create Cpu item
            foreach (Processor cpu in SystemConfiguration.Processors)
            {
                createGridItem(this.CpuGrid, cpu.Name, "cpuLabel");
            }

            createGridItem(this.TimeGrid, m_ResultManager.OffLineTime, "timeLabel");
        }

        /// <summary>
        /// Appends one auto-height row to the grid. Column 0 gets a bold localized caption, looked
        /// up from text under the tab.results.offlineBox. prefix, with count appended after a space
        /// when it is positive. Column 1 gets the wrapping value, plus a border on the right edge
        /// of column 0 and a disabled splitter 2 high across both columns at the bottom as a
        /// separator. The row index is always the last row definition, so rows stack in call order.
        /// </summary>
        private void createGridItem(Grid grid, string data, string text, bool indent = false, int count = 0)
        {
            RowDefinition row = new RowDefinition();
            grid.RowDefinitions.Add(row);
            row.Height = GridLength.Auto;
            int rowPos = grid.RowDefinitions.Count - 1;

            Label label1 = new Label();
            label1.Content = Utils.GetLocalizedString(text, "tab.results.offlineBox.");
            if (count > 0)
            {
                label1.Content = Utils.GetLocalizedString(text, "tab.results.offlineBox.") + " " + count;
            }

            label1.Style = (Style)FindResource("FMLabel");
            label1.Margin = new Thickness(10, 0, 10, 0);
            label1.FontWeight = FontWeights.Bold;
            label1.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(label1, rowPos);
            Grid.SetColumn(label1, 0);

            Label label2 = new Label();
            TextBlock text2 = new TextBlock();
            text2.TextWrapping = TextWrapping.Wrap;
            text2.Text = data;
            label2.Content = text2;
            label2.Style = (Style)FindResource("FMValue2");
            label2.FontWeight = FontWeights.Normal;
            label2.Margin = new Thickness(10, 2, 10, 2);
            label2.HorizontalAlignment = HorizontalAlignment.Left;
            label2.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(label2, rowPos);
            Grid.SetColumn(label2, 1);

            GridSplitter l = new GridSplitter();
            l.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            l.HorizontalAlignment = HorizontalAlignment.Stretch;
            l.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
            l.Background = Utils.GetColorFromHexa("#FFFFFFFF");
            l.ResizeDirection = GridResizeDirection.Rows;
            l.Height = 2;
            l.IsEnabled = false;
            Grid.SetRow(l, rowPos);
            Grid.SetColumn(l, 0);
            Grid.SetColumnSpan(l, 2);

            Border b = new Border();
            b.BorderBrush = Utils.GetColorFromHexa("#FFFFFFFF");
            b.BorderThickness = new Thickness(0, 0, 2, 0);
            b.HorizontalAlignment = HorizontalAlignment.Right;
            Grid.SetRow(b, rowPos);
            Grid.SetColumn(b, 0);

            // indent replaces the margins set above, so it has to come after them.
            if (indent)
            {
                label1.Margin = new Thickness(20, 0, 10, 0);
                label2.Margin = new Thickness(20, 0, 10, 0);
            }

            // Children added later draw above earlier ones in the same cell, so the separator sits
            // on top.
            grid.Children.Add(label1);
            grid.Children.Add(b);
            grid.Children.Add(label2);
            grid.Children.Add(l);
        }

        /// <summary>
        /// Resets the tab, collapses every item and panel, clears the tooltips, and re-enables the
        /// view button and details box before enabling what the edition needs. Basic shows the
        /// promo item with its scene version hidden, disables view, save, details and online with a
        /// tooltip, and loads the teaser chart. Advanced, Professional and Developer show the
        /// no-result panel, and any other value leaves everything collapsed.
        /// </summary>
        public void InitEdition(int edition)
        {
            clearResult();

            NoResultPanel.Visibility = System.Windows.Visibility.Collapsed;

            L9ResultP.Visibility = System.Windows.Visibility.Collapsed;
            L9ResultX.Visibility = System.Windows.Visibility.Collapsed;
            L9ResultU.Visibility = System.Windows.Visibility.Collapsed;
            L10Result.Visibility = System.Windows.Visibility.Collapsed;
            L11Result.Visibility = System.Windows.Visibility.Collapsed;
            L11XResult.Visibility = System.Windows.Visibility.Collapsed;

            PromoResult.Visibility = System.Windows.Visibility.Collapsed;
            PromoResult.Promo = false;

            ViewButton.ToolTip = null;
            SaveButton.ToolTip = null;
            DetailsButton.ToolTip = null;

            OfflineRunDetailsBox.IsEnabled = true;
            ViewButton.IsEnabled = true;

            switch (edition)
            {
                case (int)EditionEnum.Basic:
                    {
                        PromoResult.Visibility = System.Windows.Visibility.Visible;
                        PromoResult.SceneVersion.Visibility = Visibility.Collapsed;
                        ViewButton.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                        SaveButton.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                        DetailsButton.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                        ViewButton.IsEnabled = false;
                        SaveButton.IsEnabled = false;
                        DetailsButton.IsEnabled = false;
                        OnlineButtonAdvanced.IsEnabled = false;
                        ShowTeaserChart();
                        break;
                    }
                case (int)EditionEnum.Advanced:
                    {
                        NoResultPanel.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case (int)EditionEnum.Professional:
                    {
                        OfflineRunDetailsBox.IsEnabled = true;
                        NoResultPanel.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case (int)EditionEnum.Developer:
                    {
                        OfflineRunDetailsBox.IsEnabled = true;
                        NoResultPanel.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }
}
