/*
 * MonitoredResult runs the three workloads through the DefinitionRunTests helpers with the given
 * extra options and loads the saved result file. Its MonitoringData is null unless monitoring was
 * asked for. WorkloadWindow builds UiDataParameters that keep one workload between its TestStarts
 * and TestEnds events. The tests pass the data through UiDataUtil, UiDataBuilder and
 * UiEventsBuilder and collect what their callbacks receive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ConsoleUI.Code;
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Monitoring;
using Minotec.BenchmarkUtility.Utilities;
using UICore.Code;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// The monitoring data that a run records with --systeminfomonitor, saved in its result file,
    /// and the builders that the GUI's charts stream it through.
    /// </summary>
    public class MonitoringTests
    {
        private static ResultManager MonitoredResult(params string[] options)
        {
            var folder = DefinitionRunTests.NewFolder();
            var definition = DefinitionRunTests.WriteDefinition(folder, "", DefinitionRunTests.IceStorm);
            var file = Path.Combine(folder, "monitored.3dmark-result");
            // The extra options follow the definition, out and export options.
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--out=" + file, "--export=" + Path.Combine(folder, "run.xml") }.Concat(options).ToArray());
            DefinitionRunTests.RunDefinition(driver, definition);
            var manager = new ResultManager();
            manager.Load(file);
            return manager;
        }

        private static UiDataParameters WorkloadWindow(WorkloadType workload)
        {
            // Fields not set below keep their default values.
            var parameters = default(UiDataParameters);
            parameters.EventTypeKeepStart = BenchmarkRunEventArgs.Type.TestStarts;
            parameters.EventTypeKeepEnd = BenchmarkRunEventArgs.Type.TestEnds;
            parameters.contractSkippedTime = true;
            parameters.minContractTime = 1.0;
            parameters.Workloads = new List<WorkloadType> { workload };
            return parameters;
        }

        [Fact]
        public void CsvIsReadIntoMonitoringData()
        {
            // The header names each column as VariableType:key after the time column. Each row is
            // a time followed by values, and an empty cell becomes a null sample. A #event line
            // gives a time, an event name and workload names: SetWorkBegin for IceStormGt1 becomes
            // GameTestStarted for DMIceStormGt1.
            var csv = "time,GpuLoad:gpu/load/0,FramesPerSecond:fps\n0,10,\n0.5,,60.5\n#event,0.25,SetWorkBegin,IceStormGt1,IceStormGt1\n";
            var parser = new CsvParser(new MemoryStream(Encoding.UTF8.GetBytes(csv)));

            parser.Read();

            var data = parser.Data;
            // The #event line adds an event but no time.
            Assert.Equal(new[] { 0.0, 0.5 }, data.Times);
            // Samples stay the strings that were read and are not parsed as numbers.
            Assert.Equal(new[] { "10", null }, data.Series[new SeriesKey(VariableType.GpuLoad, "gpu/load/0")].Samples);
            Assert.Equal(new[] { null, "60.5" }, data.Series[new SeriesKey(VariableType.FramesPerSecond, "fps")].Samples);
            var e = Assert.Single(data.Events);
            Assert.Equal(BenchmarkRunEventArgs.Type.GameTestStarted, e.Type);
            Assert.Equal(WorkloadType.DMIceStormGt1, e.Workload);
        }

        [Fact]
        public void RunRecordsMonitoringOnlyWhenAskedAndTheResultFileKeepsIt()
        {
            Assert.Null(MonitoredResult().MonitoringData);
            var data = MonitoredResult("--systeminfo", "--systeminfomonitor").MonitoringData;

            Assert.NotEmpty(data.Series[new SeriesKey(VariableType.FramesPerSecond, "fps")].Samples);
            // One TestLoopStart event is recorded for each workload, in the order the definition
            // lists them.
            Assert.Equal(DefinitionRunTests.IceStorm, data.Events.Where(e => e.Type == BenchmarkRunEventArgs.Type.TestLoopStart).Select(e => e.Workload.Name));
        }

        [Fact]
        public void DataTypesWithDataFollowTheDataAndNull()
        {
            var data = MonitoredResult("--systeminfo", "--systeminfomonitor").MonitoringData;

            var types = UiDataUtil.GetDataTypesWithData(data, WorkloadWindow(WorkloadType.DMIceStormGt2));

            // Inside the Gt2 window only frames per second has data. Null data, or a workload that
            // was not run, gives an empty list.
            Assert.Equal(VariableType.FramesPerSecond, Assert.Single(types).VariableType);
            Assert.Empty(UiDataUtil.GetDataTypesWithData(null, WorkloadWindow(WorkloadType.DMIceStormGt2)));
            Assert.Empty(UiDataUtil.GetDataTypesWithData(data, WorkloadWindow(WorkloadType.DMCloudGateGt1)));
        }

        [Fact]
        public void BuildersStreamOneWorkloadsWindow()
        {
            var data = MonitoredResult("--systeminfo", "--systeminfomonitor").MonitoringData;
            var parameters = WorkloadWindow(WorkloadType.DMIceStormGt2);
            parameters.SetUiDataType(VariableType.FramesPerSecond);
            // Only GameTestStarted events are passed to the events callback.
            parameters.EventTypesKeep = new List<BenchmarkRunEventArgs.Type> { BenchmarkRunEventArgs.Type.GameTestStarted };
            var start = data.Events.Single(e => e.Type == BenchmarkRunEventArgs.Type.TestStarts && e.Workload == WorkloadType.DMIceStormGt2).TimeSeconds;
            var end = data.Events.Single(e => e.Type == BenchmarkRunEventArgs.Type.TestEnds && e.Workload == WorkloadType.DMIceStormGt2).TimeSeconds;
            // The expected sample count is the number of recorded times inside the window, both
            // ends included.
            var inWindow = data.Times.Count(t => t >= start && t <= end);

            var samples = new List<Tuple<double, double?>>();
            new UiDataBuilder(parameters, data).Build((builder, index, time, value) => { samples.Add(Tuple.Create(time, value)); return true; });
            var events = new List<Tuple<double, Event>>();
            new UiEventsBuilder(parameters, data).GetEvents((builder, index, time, e) => { events.Add(Tuple.Create(time, e)); return true; });

            Assert.Equal(inWindow, samples.Count);
            // Sample times are measured from the window's start, so they lie between 0 and end
            // minus start.
            Assert.All(samples, s => Assert.InRange(s.Item1, 0, end - start));
            Assert.All(samples, s => Assert.True(s.Item2 > 0));
            var started = Assert.Single(events);
            // The single kept event arrives at time 0, the start of the window.
            Assert.Equal(0, started.Item1);
            Assert.Equal(WorkloadType.DMIceStormGt2, started.Item2.Workload);
        }
    }
}
