// Stand-in for the maker's engine library: the monitoring data that a run records and the
// builders that stream it to charts. See the README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Minotec.BenchmarkUtility.Monitoring;

namespace Minotec.BenchmarkUtility.Monitoring
{
    public enum UnitType
    {
        FramesPerSecond,
        Celsius,
        Mhz,
        Watts,
        Percentage,
    }

    /// <summary>A monitored variable; instances are equal by name.</summary>
    public sealed class VariableType
    {
        public static readonly VariableType FramesPerSecond = new VariableType("FramesPerSecond", UnitType.FramesPerSecond);
        public static readonly VariableType CpuTemperature = new VariableType("CpuTemperature", UnitType.Celsius);
        public static readonly VariableType GpuTemperature = new VariableType("GpuTemperature", UnitType.Celsius);
        public static readonly VariableType CpuFrequency = new VariableType("CpuFrequency", UnitType.Mhz);
        public static readonly VariableType GpuCoreClock = new VariableType("GpuCoreClock", UnitType.Mhz);
        public static readonly VariableType GpuMemoryClock = new VariableType("GpuMemoryClock", UnitType.Mhz);
        public static readonly VariableType CpuPowerConsumption = new VariableType("CpuPowerConsumption", UnitType.Watts);
        public static readonly VariableType GpuLoad = new VariableType("GpuLoad", UnitType.Percentage);

        private static readonly VariableType[] m_All = { FramesPerSecond, CpuTemperature, GpuTemperature, CpuFrequency, GpuCoreClock, GpuMemoryClock, CpuPowerConsumption, GpuLoad };

        private VariableType(string name, UnitType unit)
        {
            Name = name;
            UnitType = unit;
        }

        public string Name { get; private set; }
        public UnitType UnitType { get; private set; }

        public static IEnumerable<VariableType> GetAll() { return m_All; }

        public static VariableType FromName(string name)
        {
            return m_All.First(v => v.Name == name);
        }

        public override bool Equals(object obj) { return obj is VariableType && ((VariableType)obj).Name == Name; }
        public override int GetHashCode() { return Name.GetHashCode(); }
        public static bool operator ==(VariableType a, VariableType b) { return Equals(a, b); }
        public static bool operator !=(VariableType a, VariableType b) { return !Equals(a, b); }
    }

    /// <summary>A workload or workload set as the monitoring data names it; equal by name.</summary>
    public sealed class WorkloadType
    {
        public static readonly WorkloadType DMIceStormGt1 = new WorkloadType("IceStormGt1", "Ice Storm Graphics test 1");
        public static readonly WorkloadType DMIceStormGt2 = new WorkloadType("IceStormGt2", "Ice Storm Graphics test 2");
        public static readonly WorkloadType DMIceStormPhysics = new WorkloadType("IceStormPhysics", "Ice Storm Physics test");
        public static readonly WorkloadType DMIceStormGt1X = new WorkloadType("IceStormGt1X", "Ice Storm Extreme Graphics test 1");
        public static readonly WorkloadType DMIceStormGt2X = new WorkloadType("IceStormGt2X", "Ice Storm Extreme Graphics test 2");
        public static readonly WorkloadType DMIceStormPhysicsX = new WorkloadType("IceStormPhysicsX", "Ice Storm Extreme Physics test");
        public static readonly WorkloadType DMIceStormGt1U = new WorkloadType("IceStormGt1U", "Ice Storm Unlimited Graphics test 1");
        public static readonly WorkloadType DMIceStormGt2U = new WorkloadType("IceStormGt2U", "Ice Storm Unlimited Graphics test 2");
        public static readonly WorkloadType DMIceStormPhysicsU = new WorkloadType("IceStormPhysicsU", "Ice Storm Unlimited Physics test");
        public static readonly WorkloadType DMCloudGateGt1 = new WorkloadType("CloudGateGt1", "Cloud Gate Graphics test 1");
        public static readonly WorkloadType DMCloudGateGt2 = new WorkloadType("CloudGateGt2", "Cloud Gate Graphics test 2");
        public static readonly WorkloadType DMCloudGatePhysics = new WorkloadType("CloudGatePhysics", "Cloud Gate Physics test");
        public static readonly WorkloadType DMFireStrikeGt1P = new WorkloadType("FireStrikeGt1P", "Fire Strike Graphics test 1");
        public static readonly WorkloadType DMFireStrikeGt2P = new WorkloadType("FireStrikeGt2P", "Fire Strike Graphics test 2");
        public static readonly WorkloadType DMFireStrikePhysicsP = new WorkloadType("FireStrikePhysicsP", "Fire Strike Physics test");
        public static readonly WorkloadType DMFireStrikeCombinedP = new WorkloadType("FireStrikeCombinedP", "Fire Strike Combined test");
        public static readonly WorkloadType DMFireStrikeGt1X = new WorkloadType("FireStrikeGt1X", "Fire Strike Extreme Graphics test 1");
        public static readonly WorkloadType DMFireStrikeGt2X = new WorkloadType("FireStrikeGt2X", "Fire Strike Extreme Graphics test 2");
        public static readonly WorkloadType DMFireStrikePhysicsX = new WorkloadType("FireStrikePhysicsX", "Fire Strike Extreme Physics test");
        public static readonly WorkloadType DMFireStrikeCombinedX = new WorkloadType("FireStrikeCombinedX", "Fire Strike Extreme Combined test");

        private static readonly WorkloadType[] m_All =
        {
            DMIceStormGt1, DMIceStormGt2, DMIceStormPhysics, DMIceStormGt1X, DMIceStormGt2X, DMIceStormPhysicsX,
            DMIceStormGt1U, DMIceStormGt2U, DMIceStormPhysicsU, DMCloudGateGt1, DMCloudGateGt2, DMCloudGatePhysics,
            DMFireStrikeGt1P, DMFireStrikeGt2P, DMFireStrikePhysicsP, DMFireStrikeCombinedP,
            DMFireStrikeGt1X, DMFireStrikeGt2X, DMFireStrikePhysicsX, DMFireStrikeCombinedX,
        };

        private WorkloadType(string name, string uiName)
        {
            Name = name;
            UiName = uiName;
        }

        public string Name { get; private set; }
        public string UiName { get; private set; }

        public static IEnumerable<WorkloadType> GetAll() { return m_All; }

        /// <summary>The known type of that name, or a new one named by it.</summary>
        public static WorkloadType FromName(string name)
        {
            return m_All.FirstOrDefault(w => w.Name == name) ?? new WorkloadType(name, name);
        }

        public override bool Equals(object obj) { return obj is WorkloadType && ((WorkloadType)obj).Name == Name; }
        public override int GetHashCode() { return Name.GetHashCode(); }
        public static bool operator ==(WorkloadType a, WorkloadType b) { return Equals(a, b); }
        public static bool operator !=(WorkloadType a, WorkloadType b) { return !Equals(a, b); }
    }

    public sealed class SeriesKey
    {
        public SeriesKey(VariableType variableType, string name)
        {
            VariableType = variableType;
            Name = name;
        }

        public VariableType VariableType { get; private set; }
        public string Name { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as SeriesKey;
            return other != null && other.VariableType == VariableType && other.Name == Name;
        }

        public override int GetHashCode() { return VariableType.GetHashCode() ^ Name.GetHashCode(); }
    }

    /// <summary>Samples in invariant-culture text, one per sample time; null where none was read.</summary>
    public sealed class Series
    {
        public List<string> Values { get; } = new List<string>();
        public IEnumerable<string> Samples { get { return Values; } }
    }

    /// <summary>A run event at a time, with the set and the workload it belongs to.</summary>
    public sealed class Event
    {
        public BenchmarkRunEventArgs.Type Type { get; set; }
        public double TimeSeconds { get; set; }
        public WorkloadType WorkloadSet { get; set; }
        public WorkloadType Workload { get; set; }
    }

    /// <summary>Series sampled at shared times (seconds from the start), and the run's events.</summary>
    public class MonitoringData
    {
        public List<double> Times { get; } = new List<double>();
        public IDictionary<SeriesKey, Series> Series { get; } = new Dictionary<SeriesKey, Series>();
        public List<Event> Events { get; } = new List<Event>();

        /// <summary>Adds one sample time with a value per series key; a series missing from values gets null.</summary>
        public void AddSample(double time, IDictionary<SeriesKey, string> values)
        {
            foreach (var key in values.Keys.Where(k => !Series.ContainsKey(k)))
            {
                var series = new Series();
                series.Values.AddRange(Enumerable.Repeat<string>(null, Times.Count));
                Series[key] = series;
            }
            Times.Add(time);
            foreach (var pair in Series)
            {
                string value;
                pair.Value.Values.Add(values.TryGetValue(pair.Key, out value) ? value : null);
            }
        }
    }

    public struct UiDataParameters
    {
        public BenchmarkRunEventArgs.Type? EventTypeKeepStart;
        public BenchmarkRunEventArgs.Type? EventTypeKeepEnd;
        public bool contractSkippedTime;
        public double minContractTime;
        public List<WorkloadType> Workloads;
        public List<BenchmarkRunEventArgs.Type> EventTypesKeep;
        public VariableType VariableType;

        public void SetUiDataType(VariableType variableType)
        {
            VariableType = variableType;
        }

        /// <summary>
        /// The kept time windows: from each start event to the next end event of a chosen workload,
        /// or the whole run when no start event is set.
        /// </summary>
        internal List<Tuple<double, double>> Windows(MonitoringData data)
        {
            var windows = new List<Tuple<double, double>>();
            if (!EventTypeKeepStart.HasValue)
            {
                windows.Add(Tuple.Create(double.MinValue, double.MaxValue));
                return windows;
            }
            var workloads = Workloads;
            double? start = null;
            foreach (var e in data.Events.Where(e => workloads == null || workloads.Count == 0 || workloads.Contains(e.Workload)))
            {
                if (e.Type == EventTypeKeepStart.Value && start == null)
                {
                    start = e.TimeSeconds;
                }
                else if (EventTypeKeepEnd.HasValue && e.Type == EventTypeKeepEnd.Value && start != null)
                {
                    windows.Add(Tuple.Create(start.Value, e.TimeSeconds));
                    start = null;
                }
            }
            if (start != null)
            {
                windows.Add(Tuple.Create(start.Value, double.MaxValue));
            }
            return windows;
        }

        /// <summary>
        /// The time shown for a time inside a window: with contractSkippedTime, the windows follow
        /// each other from 0 with minContractTime between them; null outside every window.
        /// </summary>
        internal double? ShownTime(List<Tuple<double, double>> windows, double time)
        {
            double offset = 0;
            foreach (var window in windows)
            {
                if (time >= window.Item1 && time <= window.Item2)
                {
                    return (contractSkippedTime && window.Item1 != double.MinValue) ? offset + time - window.Item1 : time;
                }
                offset += window.Item2 - window.Item1 + minContractTime;
            }
            return null;
        }
    }

    public sealed class UiDataType
    {
        public UiDataType(VariableType variableType)
        {
            VariableType = variableType;
        }

        public VariableType VariableType { get; private set; }
    }

    public static class UiDataUtil
    {
        /// <summary>The variable types that have a sample inside the parameters' windows; empty for no data.</summary>
        public static List<UiDataType> GetDataTypesWithData(MonitoringData data, UiDataParameters parameters)
        {
            var types = new List<UiDataType>();
            if (data == null)
            {
                return types;
            }
            var windows = parameters.Windows(data);
            foreach (var variable in VariableType.GetAll())
            {
                var hasData = data.Series.Where(s => s.Key.VariableType == variable).Any(s =>
                    s.Value.Values.Where((v, i) => v != null && parameters.ShownTime(windows, data.Times[i]).HasValue).Any());
                if (hasData)
                {
                    types.Add(new UiDataType(variable));
                }
            }
            return types;
        }
    }

    /// <summary>Streams time and value of the parameters' variable inside their windows.</summary>
    public sealed class UiDataBuilder
    {
        public delegate bool SampleHandler(UiDataBuilder builder, int sampleIndex, double timeSeconds, double? sampleValue);

        private readonly UiDataParameters m_Parameters;
        private readonly MonitoringData m_Data;

        public UiDataBuilder(UiDataParameters parameters, MonitoringData data)
        {
            m_Parameters = parameters;
            m_Data = data;
            VariableType = parameters.VariableType;
            UiDataType = new UiDataType(VariableType);
        }

        public VariableType VariableType { get; private set; }
        public UiDataType UiDataType { get; private set; }
        public UnitType UnitType { get { return VariableType.UnitType; } }

        /// <summary>
        /// Each sample of the first series of the variable goes to the handler in time order; a
        /// missing sample, or the step from one window to the next, comes as a null value. The
        /// handler returns false to stop.
        /// </summary>
        public void Build(SampleHandler handler)
        {
            if (m_Data == null || VariableType == null)
            {
                return;
            }
            var series = m_Data.Series.Where(s => s.Key.VariableType == VariableType).Select(s => s.Value).FirstOrDefault();
            if (series == null)
            {
                return;
            }
            var windows = m_Parameters.Windows(m_Data);
            var index = 0;
            var inside = false;
            for (var i = 0; i < m_Data.Times.Count; ++i)
            {
                var time = m_Parameters.ShownTime(windows, m_Data.Times[i]);
                if (!time.HasValue)
                {
                    inside = false;
                    continue;
                }
                if (!inside && index > 0 && !handler(this, index++, time.Value, null))
                {
                    return;
                }
                inside = true;
                var text = series.Values[i];
                double? value = text == null ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture);
                if (!handler(this, index++, time.Value, value))
                {
                    return;
                }
            }
        }
    }

    /// <summary>Streams the kept events inside the parameters' windows.</summary>
    public sealed class UiEventsBuilder
    {
        public delegate bool EventHandler(UiEventsBuilder builder, int sampleIndex, double timeSeconds, Event monitoringEvent);

        private readonly UiDataParameters m_Parameters;
        private readonly MonitoringData m_Data;

        public UiEventsBuilder(UiDataParameters parameters, MonitoringData data)
        {
            m_Parameters = parameters;
            m_Data = data;
        }

        public void GetEvents(EventHandler handler)
        {
            if (m_Data == null)
            {
                return;
            }
            var windows = m_Parameters.Windows(m_Data);
            var index = 0;
            foreach (var e in m_Data.Events)
            {
                var time = m_Parameters.ShownTime(windows, e.TimeSeconds);
                if (!time.HasValue || (m_Parameters.EventTypesKeep != null && !m_Parameters.EventTypesKeep.Contains(e.Type)))
                {
                    continue;
                }
                if (!handler(this, index++, time.Value, e))
                {
                    return;
                }
            }
        }
    }
}

namespace Minotec.BenchmarkUtility.Utilities
{
    /// <summary>
    /// Reads monitoring data written as CSV: a header "time" then "VariableType:series name" per
    /// column, one line per sample time (an empty cell is a missing sample), and event lines
    /// "#event,time,type,set,workload".
    /// </summary>
    public class CsvParser
    {
        private readonly Stream m_Stream;

        public CsvParser(Stream stream)
        {
            m_Stream = stream;
        }

        public MonitoringData Data { get; private set; }

        public void Read()
        {
            var data = new MonitoringData();
            var reader = new StreamReader(m_Stream);
            var keys = reader.ReadLine().Split(',').Skip(1)
                .Select(h => new SeriesKey(VariableType.FromName(h.Substring(0, h.IndexOf(':'))), h.Substring(h.IndexOf(':') + 1))).ToList();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var cells = line.Split(',');
                if (line.Length == 0)
                {
                    continue;
                }
                if (cells[0] == "#event")
                {
                    data.Events.Add(new Event
                    {
                        TimeSeconds = double.Parse(cells[1], CultureInfo.InvariantCulture),
                        Type = (BenchmarkRunEventArgs.Type)Enum.Parse(typeof(BenchmarkRunEventArgs.Type), cells[2]),
                        WorkloadSet = WorkloadType.FromName(cells[3]),
                        Workload = WorkloadType.FromName(cells[4]),
                    });
                    continue;
                }
                var values = new Dictionary<SeriesKey, string>();
                for (var i = 0; i < keys.Count; ++i)
                {
                    values[keys[i]] = (i + 1 < cells.Length && cells[i + 1].Length > 0) ? cells[i + 1] : null;
                }
                data.AddSample(double.Parse(cells[0], CultureInfo.InvariantCulture), values);
            }
            Data = data;
        }
    }
}

namespace Minotec.BenchmarkUtility.Utils
{
    /// <summary>Writes monitoring data in the CSV form that CsvParser reads.</summary>
    public static class CsvWriter
    {
        public static string Write(MonitoringData data)
        {
            var keys = data.Series.Keys.ToList();
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            writer.WriteLine(string.Join(",", new[] { "time" }.Concat(keys.Select(k => k.VariableType.Name + ":" + k.Name))));
            for (var i = 0; i < data.Times.Count; ++i)
            {
                writer.WriteLine(string.Join(",", new[] { data.Times[i].ToString("R", CultureInfo.InvariantCulture) }.Concat(keys.Select(k => data.Series[k].Values[i] ?? ""))));
            }
            foreach (var e in data.Events)
            {
                writer.WriteLine(string.Join(",", "#event", e.TimeSeconds.ToString("R", CultureInfo.InvariantCulture), e.Type, e.WorkloadSet.Name, e.Workload.Name));
            }
            return writer.ToString();
        }
    }
}
