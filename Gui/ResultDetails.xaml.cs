/*
 * Shows a window with the system configuration saved for a benchmark run and a chart of monitoring
 * data for one chosen test. On load, the configuration becomes label and value rows in three grids
 * (graphics adapters, processors, system). The test combo box is trimmed to the tests the results
 * selected, and only the metric checkboxes whose variable type has monitoring data stay enabled.
 * ChartChanged then reads the combo box index, the subtest checkboxes and the metric checkboxes.
 * It builds one UiDataBuilder per checked metric plus an events builder, hands them to the chart,
 * and hides the chart again when nothing is left to plot. Details_SizeChanged splits the window
 * width equally across the three grids.
 */
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Monitoring;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Gui.Code;
using Gui.Code.SystemInfo;
using UICore.Code;

namespace Gui
{
    public partial class ResultDetails : Window
    {
        /// <summary>
        /// System configuration shown in the grids. When it is null, initialize adds no grid rows
        /// and only sets up the chart controls. dispose clears it.
        /// </summary>
        private Gui.Code.SystemInfo.Configuration _data;
        /// <summary>
        /// Monitoring samples that decide which checkboxes are enabled and that feed every chart
        /// builder. dispose clears it.
        /// </summary>
        private MonitoringData _monitoringData;
        private global::UICore.Code.Results results;
        /// <summary>
        /// Dynamic result object. Only its viewingUri member is read, in the constructor.
        /// </summary>
        private dynamic benchmarkRunJson;
        /// <summary>
        /// True after Chart.show until the chart is hidden again, so ChartChanged calls show once
        /// per visible period.
        /// </summary>
        private bool chartShown;
        /// <summary>
        /// Name of the test to preselect in the combo box. Empty means no preference, and
        /// fillTestSelection then picks the last selected test.
        /// </summary>
        private string activeTest = "";
        private readonly object chartLock = new object();

        /// <summary>
        /// Stores the inputs and gives each legend swatch the brush that Utils.brushFromType
        /// returns for the variable type its checkbox plots. No grid content is built here; that
        /// waits for Window_Loaded.
        /// </summary>
        public ResultDetails(
            Gui.Code.SystemInfo.Configuration data,
            MonitoringData monitoringData,
            global::UICore.Code.Results results,
            dynamic benchmarkRunJson,
            string activeTest)
        {
            InitializeComponent();
            _data = data;
            _monitoringData = monitoringData;
            this.results = results;
            this.activeTest = activeTest;
            this.benchmarkRunJson = benchmarkRunJson;

            LegendFps.Background = Utils.brushFromType(VariableType.FramesPerSecond);
            LegendCpuTemp.Background = Utils.brushFromType(VariableType.CpuTemperature);
            LegendGpuTemp.Background = Utils.brushFromType(VariableType.GpuTemperature);
            LegendCpuPower.Background = Utils.brushFromType(VariableType.CpuPowerConsumption);
            LegendCpuClock.Background = Utils.brushFromType(VariableType.CpuFrequency);
            LegendGpuClock.Background = Utils.brushFromType(VariableType.GpuCoreClock);
            LegendGpuMemClock.Background = Utils.brushFromType(VariableType.GpuMemoryClock);
            LegendGpuLoad.Background = Utils.brushFromType(VariableType.GpuLoad);

            // The link text is set only when run JSON is given. The member lookup and the string
            // cast are resolved at run time through dynamic binding.
            if (benchmarkRunJson != null)
            {
                OnlineUrl.Text = (string)benchmarkRunJson.viewingUri;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing SizeToContent returns the window to manual sizing, so it keeps the size
            // measured for its content and can then be resized.
            this.ClearValue(Window.SizeToContentProperty);

            // Removing the fixed width and height lets the Details grid follow the window's size
            // instead of keeping the values set in markup.
            Details.ClearValue(Grid.WidthProperty);
            Details.ClearValue(Grid.HeightProperty);

            initialize();
        }

        /// <summary>
        /// Fills the three grids from _data, then prepares the test selection and the metric
        /// checkboxes. The last three calls run even when _data is null.
        /// </summary>
        private void initialize()
        {
            if (_data != null)
            {
                // Numbering starts at 1 and goes only to each adapter's name row, so those rows
                // read the localized label followed by 1, 2 and so on. Every other row passes 0
                // and gets no number.
                int adapterIndex = 1;
                foreach (DisplayAdapter adapter in _data.DisplayAdapters)
                {
                    createGridItem(GridLeft, adapter.Name, "gpuLabel", false, adapterIndex);
                    createGridItem(GridLeft, adapter.MemorySize, "gpuMemorySize", false, 0);
                    createGridItem(GridLeft, adapter.CodeName, "gpuCodeName", false, 0);
                    createGridItem(GridLeft, adapter.Manufacturer, "gpuManufacturer", false, 0);
                    createGridItem(GridLeft, adapter.ManufacturingProcess, "gpuManufacturingProcess", false, 0);
                    createGridItem(GridLeft, adapter.DriverVersion, "gpuDriverVersion", false, 0);
                    createGridItem(GridLeft, returnCombinedValue(adapter.GpuClock, adapter.GpuStockClock), "gpuClock", false, 0);
                    createGridItem(GridLeft, returnCombinedValue(adapter.ShaderClock, adapter.ShaderStockClock), "gpuShaderClock", false, 0);
                    createGridItem(GridLeft, returnCombinedValue(adapter.MemoryClock, adapter.MemoryStockClock), "gpuMemoryClock", false, 0);
                    // Empty text makes createGridItem add a spacer row, which separates one
                    // adapter's block from the next.
                    createGridItem(GridLeft, "", "", false, 0);
                    adapterIndex++;
                }
                int processorIndex = 1;
                foreach (Processor processor in _data.Processors)
                {
                    createGridItem(GridCenter, processor.Name, "cpuLabel", false, processorIndex);
                    createGridItem(GridCenter, processor.CodeName, "cpuCodeName", false, 0);
                    createGridItem(GridCenter, returnCombinedValue(processor.MaxClockFrequency, processor.StockClockFrequency), "cpuClockFrequency", false, 0);
                    // Core and thread counts are shown in the combined form, with the thread count
                    // in parentheses.
                    createGridItem(GridCenter, returnCombinedValue(processor.CoreCount.ToString(), processor.ThreadCount.ToString()), "cpuCoreCount", false, 0);
                    createGridItem(GridCenter, processor.Package, "cpuPackage", false, 0);
                    createGridItem(GridCenter, processor.Instructions, "cpuInstructions", false, 0);
                    createGridItem(GridCenter, processor.ManufacturingProcess, "cpuManufacturingProcess", false, 0);
                    createGridItem(GridCenter, processor.CoreVoltageId, "cpuVoltageId", false, 0);
                    createGridItem(GridCenter, processor.MaxCacheLevel, "cpuMaxCache", false, 0);
                    createGridItem(GridCenter, processor.HyperThreading, "cpuHyperThreading", false, 0);
                    createGridItem(GridCenter, processor.VirtualTechnology, "cpuVirtualTechnology", false, 0);
                    processorIndex++;
                }
                Gui.Code.SystemInfo.System system = _data.System;
                createGridItem(GridRight, system.MoboName, "systemMoboName", false, 0);
                createGridItem(GridRight, system.NorthBridge, "systemNorthBridge", false, 0);
                createGridItem(GridRight, system.TotalMemory, "systemTotalMemory", false, 0);
                int moduleIndex = 1;
                // Each memory module gets its own indented, numbered row below the total memory
                // row.
                foreach (MemoryModule module in _data.MemoryModules)
                {
                    createGridItem(GridRight, module.ToString(), "systemMemory", true, moduleIndex);
                    moduleIndex++;
                }
                createGridItem(GridRight, system.BIOS, "systemBios", false, 0);
                createGridItem(GridRight, system.OS, "systemOs", false, 0);
                createGridItem(GridRight, system.DesktopResolution, "systemResolution", false, 0);
                createGridItem(GridRight, system.StorageDevices, "systemStorage", false, 0);
                // When the stored configuration has no GUI version, the running program's UI
                // version is shown instead.
                if (system.GuiVersion == null || system.GuiVersion.Length == 0)
                {
                    createGridItem(GridRight, VersionNumbers.Instance.UiVersion, "uiVersion", false, 0);
                }
                else
                {
                    createGridItem(GridRight, system.GuiVersion, "uiVersion", false, 0);
                }
                createGridItem(GridRight, system.SystemInfoVersion, "systemInfoVersion", false, 0);
            }

            // DisableCheckboxes must run before EnableCheckboxSelections, so that in the end only
            // metrics with monitoring data are enabled.
            fillTestSelection();
            DisableCheckboxes();
            EnableCheckboxSelections();
        }

        private void DisableCheckboxes()
        {
            fps.IsEnabled = false;
            cpuClock.IsEnabled = false;
            cpuPower.IsEnabled = false;
            cpuTemp.IsEnabled = false;
            gpuClock.IsEnabled = false;
            gpuMemClock.IsEnabled = false;
            gpuLoad.IsEnabled = false;
            gpuTemp.IsEnabled = false;
        }

        /// <summary>
        /// Assumes the combo box items are in the same order as UICore.Code.Id.Tests, because item
        /// i is collapsed when test i was not selected in the results. With activeTest empty, the
        /// last selected test wins; otherwise the position of activeTest wins, if that test was
        /// selected. For example, with tests 1 and 3 selected and no active test, index ends at 3.
        /// </summary>
        private void fillTestSelection()
        {
            ComboBox testSelection = TestSelection;
            int index = 0;
            for (int i = 0; i < UICore.Code.Id.Tests.Count; i++)
            {
                string test = UICore.Code.Id.Tests[i];
                if (!results.IsTestSelected(test))
                {
                    ComboBoxItem comboBoxItem = (ComboBoxItem)testSelection.Items[i];
                    comboBoxItem.Visibility = Visibility.Collapsed;
                }
                else if (activeTest == "" || activeTest == test)
                {
                    index = i;
                }
            }
            // An index of 0, or one out of range, selects the first item.
            testSelection.SelectedIndex = ((index > 0 && index < testSelection.Items.Count) ? index : 0);
        }

        /// <summary>
        /// Rebuilds the chart from the current test, subtest and metric selections. The monitoring
        /// data is filtered to test start and end events and to the chosen workloads.
        /// </summary>
        private void ChartChanged(object sender, RoutedEventArgs e)
        {
            // These parameters keep test start and end events and contract skipped time with a
            // minimum of 1.0. At first they cover every workload, only to check whether any data
            // exists at all.
            UiDataParameters uiDataParameters = default(UiDataParameters);
            uiDataParameters.EventTypeKeepStart = BenchmarkRunEventArgs.Type.TestStarts;
            uiDataParameters.EventTypeKeepEnd = BenchmarkRunEventArgs.Type.TestEnds;
            uiDataParameters.contractSkippedTime = true;
            uiDataParameters.minContractTime = 1.0;
            List<WorkloadType> workloads = new List<WorkloadType>();
            workloads.AddRange(WorkloadType.GetAll());
            uiDataParameters.Workloads = workloads;

            List<UiDataType> dataTypesWithData = UiDataUtil.GetDataTypesWithData(_monitoringData, uiDataParameters);
            // Nothing is drawn when there is no monitoring data or no variable type has samples.
            // The chart then stays as it was.
            if (_monitoringData == null || dataTypesWithData == null || dataTypesWithData.Count == 0)
            {
                return;
            }
            if (!chartShown)
            {
                Chart.show();
                chartShown = true;
            }
            // This four-entry list remains the workload set when the combo box index matches none
            // of the branches below.
            workloads = new List<WorkloadType>
            {
                WorkloadType.DMFireStrikeGt1P,
                WorkloadType.DMFireStrikeGt2P,
                WorkloadType.DMFireStrikePhysicsP,
                WorkloadType.DMFireStrikeCombinedP
            };
            // ct is collapsed by default and made visible again only for indices 4 and 5, whose
            // lists have a fourth entry.
            ct.Visibility = Visibility.Collapsed;
            List<UiDataBuilder> builders = new List<UiDataBuilder>();

            if (TestSelection.SelectedIndex == 0)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMIceStormGt1,
                    WorkloadType.DMIceStormGt2,
                    WorkloadType.DMIceStormPhysics
                };
            }
            else if (TestSelection.SelectedIndex == 1)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMIceStormGt1X,
                    WorkloadType.DMIceStormGt2X,
                    WorkloadType.DMIceStormPhysicsX
                };
            }
            else if (TestSelection.SelectedIndex == 2)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMIceStormGt1U,
                    WorkloadType.DMIceStormGt2U,
                    WorkloadType.DMIceStormPhysicsU
                };
            }
            else if (TestSelection.SelectedIndex == 3)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMCloudGateGt1,
                    WorkloadType.DMCloudGateGt2,
                    WorkloadType.DMCloudGatePhysics
                };
            }
            else if (TestSelection.SelectedIndex == 4)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMFireStrikeGt1P,
                    WorkloadType.DMFireStrikeGt2P,
                    WorkloadType.DMFireStrikePhysicsP,
                    WorkloadType.DMFireStrikeCombinedP
                };
                ct.Visibility = Visibility.Visible;
            }
            else if (TestSelection.SelectedIndex == 5)
            {
                workloads = new List<WorkloadType>
                {
                    WorkloadType.DMFireStrikeGt1X,
                    WorkloadType.DMFireStrikeGt2X,
                    WorkloadType.DMFireStrikePhysicsX,
                    WorkloadType.DMFireStrikeCombinedX
                };
                ct.Visibility = Visibility.Visible;
            }
            // parseWorkLoad keeps only the entries whose subtest checkboxes are checked, so an
            // empty result means no workload is plotted.
            workloads = parseWorkLoad(workloads);
            uiDataParameters.Workloads = workloads;

            // Each checked metric switches the shared parameters to its variable type and adds one
            // builder. Builders are created in this fixed order, whatever the layout of the
            // checkboxes.
            if (cpuTemp.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.CpuTemperature);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (cpuClock.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.CpuFrequency);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (fps.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.FramesPerSecond);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (gpuTemp.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.GpuTemperature);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (gpuClock.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.GpuCoreClock);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (gpuMemClock.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.GpuMemoryClock);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (gpuLoad.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.GpuLoad);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            if (cpuPower.IsChecked == true)
            {
                uiDataParameters.SetUiDataType(VariableType.CpuPowerConsumption);
                builders.Add(new UiDataBuilder(uiDataParameters, _monitoringData));
            }
            // The events builder gets an explicit list of test start and end events, in addition
            // to the keep start and end types set earlier.
            uiDataParameters.EventTypesKeep = new List<BenchmarkRunEventArgs.Type>
            {
                BenchmarkRunEventArgs.Type.TestStarts,
                BenchmarkRunEventArgs.Type.TestEnds
            };
            UiEventsBuilder events = new UiEventsBuilder(uiDataParameters, _monitoringData);
            // The chart is redrawn even when builders is empty; the check below then hides it.
            Chart.plotModel.createChart(null, builders, events, true);
            // Hiding also resets chartShown, so the next call that has data shows the chart again.
            if (workloads.Count == 0 || builders.Count == 0)
            {
                chartShown = false;
                Chart.hide();
            }
        }

        /// <summary>
        /// Maps a variable type to its checkbox, sets that checkbox's enabled state and clears its
        /// tooltip. A type that matches none of the branches falls through to gpuTemp, the starting
        /// value.
        /// </summary>
        private void toggleCheckboxByData(VariableType type, bool toggle)
        {
            CheckBox checkBox = gpuTemp;
            if (type == VariableType.CpuFrequency)
            {
                checkBox = cpuClock;
            }
            else if (type == VariableType.CpuTemperature)
            {
                checkBox = cpuTemp;
            }
            else if (type == VariableType.GpuLoad)
            {
                checkBox = gpuLoad;
            }
            else if (type == VariableType.GpuTemperature)
            {
                checkBox = gpuTemp;
            }
            else if (type == VariableType.GpuMemoryClock)
            {
                checkBox = gpuMemClock;
            }
            else if (type == VariableType.CpuPowerConsumption)
            {
                checkBox = cpuPower;
            }
            else if (type == VariableType.FramesPerSecond)
            {
                checkBox = fps;
            }
            else if (type == VariableType.GpuCoreClock)
            {
                checkBox = gpuClock;
            }
            checkBox.IsEnabled = toggle;
            checkBox.ToolTip = null;
        }

        /// <summary>
        /// Enables the checkbox of every variable type that has monitoring data under default
        /// parameters. This check does not use the test, workload or event filtering that
        /// ChartChanged applies.
        /// </summary>
        private void EnableCheckboxSelections()
        {
            var dataTypesWithData = UiDataUtil.GetDataTypesWithData(_monitoringData, default(UiDataParameters));
            foreach (var uiDataType in dataTypesWithData)
            {
                toggleCheckboxByData(uiDataType.VariableType, true);
            }
        }

        /// <summary>
        /// Runs the action synchronously on the given dispatcher's thread.
        /// </summary>
        public void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        /// <summary>
        /// Relies on positional order: index 0 maps to gt1, 1 to gt2, 2 to pt and 3 to ct. The list
        /// must hold at least three entries, and the fourth is read only when present. For example,
        /// with gt1 and pt checked and a four-entry list, the result holds entries 0 and 2.
        /// </summary>
        private List<WorkloadType> parseWorkLoad(List<WorkloadType> data)
        {
            List<WorkloadType> list = new List<WorkloadType>();
            if (gt1.IsChecked == true)
            {
                list.Add(data[0]);
            }
            if (gt2.IsChecked == true)
            {
                list.Add(data[1]);
            }
            if (pt.IsChecked == true)
            {
                list.Add(data[2]);
            }
            if (ct.IsChecked == true && data.Count > 3)
            {
                list.Add(data[3]);
            }
            return list;
        }

        /// <summary>
        /// Appends one auto-height row to the grid and fills it with either a spacer or three
        /// elements: a localized label in column 0, the value in column 1, and a thin splitter
        /// along the row's bottom. Each new row index comes from the current row count, so items
        /// appear in call order.
        /// </summary>
        private void createGridItem(Grid grid, string data, string text, bool indent = false, int count = 0)
        {
            RowDefinition rowDefinition = new RowDefinition();
            grid.RowDefinitions.Add(rowDefinition);
            rowDefinition.Height = GridLength.Auto;
            int row = grid.RowDefinitions.Count - 1;
            // Empty text means a spacer row: a 16-unit-high border spanning both columns. data is
            // ignored in this case.
            if (text == "")
            {
                Border border = new Border();
                border.Background = Utils.GetColorFromHexa("#FFFFFFFF");
                border.BorderBrush = Utils.GetColorFromHexa("#FFFFFFFF");
                border.BorderThickness = new Thickness(0.0, 0.0, 0.0, 1.0);
                border.HorizontalAlignment = HorizontalAlignment.Stretch;
                border.VerticalAlignment = VerticalAlignment.Stretch;
                border.Height = 16.0;
                grid.Children.Add(border);
                Grid.SetRow(border, row);
                Grid.SetColumn(border, 0);
                Grid.SetColumnSpan(border, 2);
                return;
            }
            Label label = new Label();
            TextBlock textBlock = new TextBlock();
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.Text = Utils.GetLocalizedString(text, "tab.results.offlineBox.");
            // A positive count is appended after a space. For example, gpuLabel with count 2 shows
            // the localized text followed by " 2".
            if (count > 0)
            {
                textBlock.Text = Utils.GetLocalizedString(text, "tab.results.offlineBox.") + " " + count;
            }
            label.Content = textBlock;
            label.SetValue(FrameworkElement.StyleProperty, FindResource("FMLabel"));
            label.Margin = new Thickness(10.0, 5.0, 10.0, 5.0);
            label.FontWeight = FontWeights.Bold;
            label.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            TextBlock valueBlock = new TextBlock();
            valueBlock.SetValue(FrameworkElement.StyleProperty, FindResource("FMValueBlock"));
            valueBlock.TextWrapping = TextWrapping.Wrap;
            valueBlock.TextTrimming = TextTrimming.None;

            if (data != null)
            {
                // A zero-width space after each period gives the text block break points, so long
                // dotted values such as version strings can wrap.
                data = data.Replace(".", ".\u200b").Replace("-", "-");
            }
            valueBlock.Text = data;
            valueBlock.FontWeight = FontWeights.Normal;
            valueBlock.Margin = new Thickness(10.0, 5.0, 10.0, 5.0);
            valueBlock.Padding = new Thickness(0.0, 3.0, 0.0, 0.0);
            valueBlock.HorizontalAlignment = HorizontalAlignment.Left;
            valueBlock.VerticalAlignment = VerticalAlignment.Center;
            valueBlock.MinHeight = 22.0;
            Grid.SetRow(valueBlock, row);
            Grid.SetColumn(valueBlock, 1);
            GridSplitter gridSplitter = new GridSplitter();
            gridSplitter.VerticalAlignment = VerticalAlignment.Bottom;
            gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            gridSplitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
            gridSplitter.Background = Utils.GetColorFromHexa("#FFFFFFFF");
            gridSplitter.ResizeDirection = GridResizeDirection.Rows;
            gridSplitter.Height = 2.0;
            // The splitter is disabled, so it only draws a separator line and cannot be dragged.
            gridSplitter.IsEnabled = false;
            Grid.SetRow(gridSplitter, row);
            Grid.SetColumn(gridSplitter, 0);
            Grid.SetColumnSpan(gridSplitter, 2);

            // Indented rows, used for memory modules, get a wider left margin and font size 11 on
            // both label and value.
            if (indent)
            {
                label.Margin = new Thickness(20.0, 5.0, 10.0, 5.0);
                valueBlock.Margin = new Thickness(20.0, 5.0, 10.0, 5.0);
                valueBlock.Padding = new Thickness(0.0, 2.0, 0.0, 0.0);
                label.FontSize = 11.0;
                valueBlock.FontSize = 11.0;
                valueBlock.MinHeight = 22.0;
            }

            grid.Children.Add(label);
            grid.Children.Add(valueBlock);
            grid.Children.Add(gridSplitter);
            // Forces a layout pass after each row is added.
            grid.UpdateLayout();
        }

        /// <summary>
        /// Returns "" when both strings are null or empty. Otherwise each is passed through
        /// GetLocalizedString with the results prefix, and they are joined as first ( second ). So
        /// a single non-empty input still produces the parenthesised form.
        /// </summary>
        private string returnCombinedValue(string target1, string target2)
        {
            string value = "";
            if ((target1 != null && target1.Length > 0) || (target2 != null && target2.Length > 0))
            {
                value = Utils.GetLocalizedString(target1, "tab.results.offlineBox.") + " ( " + Utils.GetLocalizedString(target2, "tab.results.offlineBox.") + " )";
            }
            return value;
        }

        /// <summary>
        /// Drops the references to the configuration and monitoring data, then closes the window.
        /// </summary>
        public void dispose()
        {
            _data = null;
            _monitoringData = null;
            base.Close();
        }

        private void Details_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each of the three grids gets a third of the window width minus 96, after the window
            // width is raised to at least Details.MinWidth. For example, an ActualWidth of 1296
            // gives (1296 - 96) / 3 = 400 per grid.
            double width = ActualWidth;
            if (width < Details.MinWidth)
            {
                width = Details.MinWidth;
            }
            width = (width - 96.0) / 3.0;
            GridLeft.Width = width;
            GridCenter.Width = width;
            GridRight.Width = width;
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // Running ChartChanged again rebuilds the chart from the current selections. That
            // handler does not use its sender or event arguments.
            ChartChanged(null, null);
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            UriUtility.OpenSupportUri(HelpTopic.Results);
            // Marking the event handled stops it from bubbling up to parent elements.
            e.Handled = true;
        }
    }
}
