// Stand-in for the maker's T2/MC2 client (TORREBEX.Communication): an in-process message bus, no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TORREBEX.Log;

namespace TORREBEX.Communication
{
    public interface IT2DataHandler : IDisposable
    {
        int ConnectStatus { get; }
        bool Initialed { get; }
        bool Connected { get; }
        void Init(string configFile, bool flag);
        void Connect(int timeout);
        MC2Subscriber GetSubscriber(string name, int timeout);
        MC2Subscriber GetSubscriber(string name, SubRouteInfo subRouteInfo, int timeout);
        MC2Subscriber GetSubscriber(string name, int timeout, int arg3, int arg4);
        MC2Publisher GetPublisher(string name, int msgCount, int timeout, bool resetNo);
    }

    /// <summary>
    /// Connection to the bus. Connect always succeeds unless the handler was disposed; Dispose drops its subscriptions.
    /// </summary>
    public class T2DataHandler : IT2DataHandler
    {
        private readonly List<MC2Subscriber> subscribers = new List<MC2Subscriber>();
        private bool disposed;

        public static string T2SdkLogDir { get; set; }

        /// <summary>
        /// 1 while connected, else 0.
        /// </summary>
        public int ConnectStatus => Connected ? 1 : 0;

        public bool Initialed { get; private set; }

        public bool Connected { get; private set; }

        public string ConfigFile { get; private set; }

        public void Init(string configFile, bool flag)
        {
            ConfigFile = configFile;
            Initialed = true;
        }

        public void Connect(int timeout)
        {
            if (disposed)
                throw new T2CommunicationException("handler disposed");
            Connected = true;
            LogHelper.LogT2?.LogInfo("connected", "T2DataHandler.Connect");
        }

        public MC2Subscriber GetSubscriber(string name, int timeout) => GetSubscriber(name, timeout, 0, 0);

        public MC2Subscriber GetSubscriber(string name, SubRouteInfo subRouteInfo, int timeout) => GetSubscriber(name, timeout, 0, 0);

        public MC2Subscriber GetSubscriber(string name, int timeout, int arg3, int arg4)
        {
            var subscriber = new MC2Subscriber(this);
            lock (subscribers)
                subscribers.Add(subscriber);
            return subscriber;
        }

        public MC2Publisher GetPublisher(string name, int msgCount, int timeout, bool resetNo) => new MC2Publisher(name);

        public void Dispose()
        {
            disposed = true;
            Connected = false;
            lock (subscribers)
            {
                subscribers.ForEach(s => s.Unsubscribe());
                subscribers.Clear();
            }
        }
    }

    /// <summary>
    /// Route of a subscription; the in-process bus has one route only.
    /// </summary>
    public class SubRouteInfo
    {
    }

    public interface IMC2Subscriber
    {
        void Subscribe(IMC2SubscribeParameter parameter, int timeout);
    }

    /// <summary>
    /// Receives through OnPublished what is published on a subscribed topic when every filter it set matches the message.
    /// </summary>
    public class MC2Subscriber : IMC2Subscriber
    {
        private static readonly List<Tuple<MC2Subscriber, string, Dictionary<string, string>>> subscriptions = new List<Tuple<MC2Subscriber, string, Dictionary<string, string>>>();
        private readonly T2DataHandler handler;

        internal MC2Subscriber(T2DataHandler handler)
        {
            this.handler = handler;
        }

        public event Action<int, byte[], SubscribeRecvData> OnPublished;

        public void Subscribe(IMC2SubscribeParameter parameter, int timeout)
        {
            var p = (MC2SubscribeParameter)parameter;
            if (!handler.Connected)
                throw new MC2Exception(-1, "not connected");
            lock (subscriptions)
            {
                if (p.Replace)
                    subscriptions.RemoveAll(s => s.Item1 == this && s.Item2 == p.TopicName);
                subscriptions.Add(Tuple.Create(this, p.TopicName, new Dictionary<string, string>(p.Filters)));
            }
            LogHelper.LogMC?.LogInfo("subscribed " + p.TopicName, "MC2Subscriber.Subscribe");
        }

        internal void Unsubscribe()
        {
            lock (subscriptions)
                subscriptions.RemoveAll(s => s.Item1 == this);
        }

        /// <summary>
        /// A subscriber filter matches when the message has no filter of that name or the same value.
        /// </summary>
        internal static List<MC2Subscriber> Matching(string topic, IDictionary<string, string> filters)
        {
            lock (subscriptions)
            {
                return subscriptions.Where(s => s.Item2 == topic && s.Item3.All(f => !filters.ContainsKey(f.Key) || filters[f.Key] == f.Value))
                    .Select(s => s.Item1).Distinct().ToList();
            }
        }

        internal void Deliver(byte[] data, string topic)
        {
            OnPublished?.Invoke(data.Length, data, new SubscribeRecvData(topic));
        }
    }

    /// <summary>
    /// Publishes on one topic to the subscribers whose filters match.
    /// </summary>
    public class MC2Publisher
    {
        private readonly string topicName;

        internal MC2Publisher(string topicName)
        {
            this.topicName = topicName;
        }

        /// <summary>
        /// Delivers data (packed with T2Packer) off the caller's thread; the task ends when every subscriber has had it.
        /// </summary>
        public Task Publish(byte[] data, IDictionary<string, string> filters = null)
        {
            var targets = MC2Subscriber.Matching(topicName, filters ?? new Dictionary<string, string>());
            return Task.Run(() => targets.ForEach(s => s.Deliver(data, topicName)));
        }
    }

    public interface IMC2SubscribeParameter : IDisposable
    {
        bool FromNow { set; }
        bool Replace { set; }
        string TopicName { set; }
        void SetFilter(string name, string value);
    }

    /// <summary>
    /// Topic and filters of one subscription. The bus keeps no history, so every subscription receives from now on.
    /// </summary>
    public class MC2SubscribeParameter : IMC2SubscribeParameter
    {
        internal readonly Dictionary<string, string> Filters = new Dictionary<string, string>();

        public bool FromNow { get; set; }

        public bool Replace { get; set; }

        public string TopicName { get; set; }

        public void SetFilter(string name, string value)
        {
            Filters[name] = value;
        }

        public void Dispose()
        {
            Filters.Clear();
        }
    }

    public class SubscribeRecvData
    {
        internal SubscribeRecvData(string topicName)
        {
            TopicName = topicName;
        }

        public string TopicName { get; }
    }

    /// <summary>
    /// Packs rows of columns (name, type) into the bytes T2UnPacker reads.
    /// </summary>
    public static class T2Packer
    {
        public static byte[] Pack(string[] colNames, int[] colTypes, params string[][] rows)
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(colNames.Length);
                for (int i = 0; i < colNames.Length; i++)
                {
                    w.Write(colNames[i]);
                    w.Write(colTypes[i]);
                }
                w.Write(rows.Length);
                foreach (string[] row in rows)
                    foreach (string value in row)
                        w.Write(value ?? string.Empty);
                w.Flush();
                return ms.ToArray();
            }
        }
    }

    public interface IT2UnPacker
    {
        bool IsEmpty { get; }
        bool IsEOF { get; }
        int ColumnCount { get; }
        int GetColType(int index);
        string GetColName(int index);
        string GetStrByIndex(int index);
        void Next();
    }

    /// <summary>
    /// Reads back, row by row, what T2Packer packed.
    /// </summary>
    public class T2UnPacker : IT2UnPacker
    {
        private readonly string[] names;
        private readonly int[] types;
        private readonly string[][] rows;
        private int row;

        public T2UnPacker(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data)))
            {
                int cols = r.ReadInt32();
                names = new string[cols];
                types = new int[cols];
                for (int i = 0; i < cols; i++)
                {
                    names[i] = r.ReadString();
                    types[i] = r.ReadInt32();
                }
                rows = new string[r.ReadInt32()][];
                for (int j = 0; j < rows.Length; j++)
                {
                    rows[j] = new string[cols];
                    for (int i = 0; i < cols; i++)
                        rows[j][i] = r.ReadString();
                }
            }
        }

        public bool IsEmpty => rows.Length == 0;

        public bool IsEOF => row >= rows.Length;

        public int ColumnCount => names.Length;

        public int GetColType(int index) => types[index];

        public string GetColName(int index) => names[index];

        public string GetStrByIndex(int index) => rows[row][index];

        public void Next()
        {
            row++;
        }
    }

    public class T2CommunicationException : Exception
    {
        public T2CommunicationException(string message) : base(message)
        {
        }

        public string ToShortString() => GetType().Name + ": " + Message;
    }

    public class T2FileUpdateException : Exception
    {
        public T2FileUpdateException(string message) : base(message)
        {
        }

        public string ToShortString() => GetType().Name + ": " + Message;
    }

    public class MC2Exception : Exception
    {
        public MC2Exception(int errorNo, string errorInfo) : base(errorInfo)
        {
            ErrorNo = errorNo;
            ErrorInfo = errorInfo;
        }

        public int ErrorNo { get; }

        public string ErrorInfo { get; }
    }

    /// <summary>
    /// Loggers the bus writes its connect/subscribe events to.
    /// </summary>
    public static class LogHelper
    {
        public static IHsLogger LogT2 { get; set; }

        public static IHsLogger LogMC { get; set; }
    }
}
