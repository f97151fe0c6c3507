// Stand-in for the maker's rendering engine: runs each set of the definition on a worker thread,
// raises the run events and writes each workload's result from a short measured loop. See the
// README.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Minotec.BenchmarkUtility.Monitoring;

namespace Minotec.BenchmarkUtility
{
    public class BenchmarkRunEventArgs : EventArgs
    {
        /// <summary>The run events; the user interfaces name some of them in more than one way.</summary>
        public enum Type
        {
            BenchmarkBegin,
            BenchmarkStarted = BenchmarkBegin,
            BenchmarkEnd,
            BenchmarkComplete = BenchmarkEnd,
            SetBegin,
            GameTestSetStarted = SetBegin,
            SetEnd,
            GameTestSetFinished = SetEnd,
            SetInitBegin,
            SetInitEnd,
            SetWorkBegin,
            GameTestStarted = SetWorkBegin,
            TestLoopStart = SetWorkBegin,
            TestStarts = SetWorkBegin,
            SetWorkEnd,
            GameTestFinished = SetWorkEnd,
            TestLoopEnd = SetWorkEnd,
            TestEnds = SetWorkEnd,
            SetDeInitBegin,
            SetDeInitEnd,
            Canceled,
            ThreadCancel = Canceled,
            Error,
            ExitWorkload = Error,
            UIUpdateResource,
        }

        public BenchmarkRunEventArgs(Type type, int setIndex, string message)
        {
            m_Type = type;
            m_SetIndex = setIndex;
            m_Message = message;
        }

        public Type m_Type;
        public int m_SetIndex;
        public string m_Message;
    }

    public interface IBenchmarkRun
    {
        event EventHandler<BenchmarkRunEventArgs> OnBenchmarkRunEvent;
        ISystemInfo SystemInfo { set; }
        bool Running { get; }
        MonitoringData MonitoringData { get; }
        void SetBenchmarkXml(XElement definition);
        void Run();
        void Cancel();
        XElement GetBenchmarkXml();
    }

    internal class BenchmarkRun : IBenchmarkRun
    {
        /// <summary>How long each workload's measured loop runs.</summary>
        private static readonly TimeSpan WorkloadTime = TimeSpan.FromMilliseconds(200);
        private static readonly TimeSpan SampleInterval = TimeSpan.FromMilliseconds(50);

        private XElement m_Definition;
        private XElement m_Result;
        private Thread m_Thread;
        private volatile bool m_Running;
        private volatile bool m_CancelRequested;

        public event EventHandler<BenchmarkRunEventArgs> OnBenchmarkRunEvent;
        public ISystemInfo SystemInfo { private get; set; }
        public bool Running { get { return m_Running; } }
        public MonitoringData MonitoringData { get; private set; }

        public void SetBenchmarkXml(XElement definition)
        {
            m_Definition = new XElement(definition);
        }

        /// <summary>Starts the run on a worker thread and returns at once.</summary>
        public void Run()
        {
            if (m_Thread != null)
            {
                m_Thread.Join();
            }
            m_Running = true;
            m_CancelRequested = false;
            m_Thread = new Thread(RunSets) { IsBackground = true };
            m_Thread.Start();
        }

        public void Cancel()
        {
            m_CancelRequested = true;
        }

        public XElement GetBenchmarkXml()
        {
            return m_Result;
        }

        private void Raise(BenchmarkRunEventArgs.Type type, int setIndex = -1, string message = "")
        {
            var handler = OnBenchmarkRunEvent;
            if (handler != null)
            {
                handler(this, new BenchmarkRunEventArgs(type, setIndex, message));
            }
        }

        private static bool IsOn(XElement definition, string name)
        {
            var value = definition.Elements("settings").Elements("setting")
                .Where(s => (string)s.Element("name") == name).Select(s => ((string)s.Element("value") ?? "").Trim()).LastOrDefault();
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The end event comes last on every run, also after an error or a cancel.</summary>
        private void RunSets()
        {
            var result = new XElement(m_Definition);
            var monitoring = IsOn(result, "enable_systeminfo_monitor") ? new MonitoringData() : null;
            var clock = Stopwatch.StartNew();
            try
            {
                Raise(BenchmarkRunEventArgs.Type.BenchmarkBegin);
                var sets = result.Elements("sets").Elements("set").ToList();
                for (var i = 0; i < sets.Count; ++i)
                {
                    if (m_CancelRequested)
                    {
                        Raise(BenchmarkRunEventArgs.Type.Canceled, i);
                        break;
                    }
                    RunSet(sets[i], i, monitoring, clock);
                }
            }
            catch (Exception exception)
            {
                Raise(BenchmarkRunEventArgs.Type.Error, -1, exception.Message);
            }
            finally
            {
                m_Result = result;
                MonitoringData = monitoring;
                Raise(BenchmarkRunEventArgs.Type.BenchmarkEnd);
                m_Running = false;
            }
        }

        private void RunSet(XElement set, int setIndex, MonitoringData monitoring, Stopwatch clock)
        {
            var setType = WorkloadType.FromName((string)set.Element("name"));
            Raise(BenchmarkRunEventArgs.Type.SetBegin, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetInitBegin, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetInitEnd, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetWorkBegin, setIndex);
            foreach (var workload in set.Elements("workloads").Elements("workload"))
            {
                var workloadType = WorkloadType.FromName((string)workload.Element("name"));
                Record(monitoring, BenchmarkRunEventArgs.Type.SetBegin, clock, setType, workloadType);
                Record(monitoring, BenchmarkRunEventArgs.Type.SetWorkBegin, clock, setType, workloadType);
                var framesPerSecond = Measure(monitoring, clock);
                Record(monitoring, BenchmarkRunEventArgs.Type.SetWorkEnd, clock, setType, workloadType);
                Record(monitoring, BenchmarkRunEventArgs.Type.SetEnd, clock, setType, workloadType);
                var status = m_CancelRequested ? "Canceled" : "OK";
                workload.Add(new XElement("results", new XElement("result",
                    new XElement("primary_result", m_CancelRequested ? "" : framesPerSecond.ToString("R", CultureInfo.InvariantCulture)),
                    new XElement("status", status))));
            }
            Raise(BenchmarkRunEventArgs.Type.SetWorkEnd, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetDeInitBegin, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetDeInitEnd, setIndex);
            Raise(BenchmarkRunEventArgs.Type.SetEnd, setIndex);
        }

        private static void Record(MonitoringData monitoring, BenchmarkRunEventArgs.Type type, Stopwatch clock, WorkloadType set, WorkloadType workload)
        {
            if (monitoring != null)
            {
                monitoring.Events.Add(new Event { Type = type, TimeSeconds = clock.Elapsed.TotalSeconds, WorkloadSet = set, Workload = workload });
            }
        }

        /// <summary>
        /// Renders "frames" of a fixed amount of arithmetic for WorkloadTime and returns the frames
        /// per second; with monitoring on, the rate of each sample interval is recorded.
        /// </summary>
        private double Measure(MonitoringData monitoring, Stopwatch clock)
        {
            var fpsKey = new SeriesKey(VariableType.FramesPerSecond, "fps");
            var watch = Stopwatch.StartNew();
            var frames = 0;
            var sampleFrames = 0;
            var sampleStart = watch.Elapsed;
            var sink = 0.0;
            while (watch.Elapsed < WorkloadTime && !m_CancelRequested)
            {
                for (var i = 0; i < 20000; ++i)
                {
                    sink += Math.Sqrt(i + sink % 7);
                }
                ++frames;
                ++sampleFrames;
                var sampleTime = watch.Elapsed - sampleStart;
                if (monitoring != null && sampleTime >= SampleInterval)
                {
                    var rate = sampleFrames / sampleTime.TotalSeconds;
                    monitoring.AddSample(clock.Elapsed.TotalSeconds, new Dictionary<SeriesKey, string> { { fpsKey, rate.ToString("R", CultureInfo.InvariantCulture) } });
                    sampleFrames = 0;
                    sampleStart = watch.Elapsed;
                }
            }
            return frames / watch.Elapsed.TotalSeconds;
        }
    }
}
