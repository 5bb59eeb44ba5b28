/*
 * Generates 64-bit ids that increase with time. NextId packs the milliseconds since Twepoch, a
 * datacenter id, a worker id and a per-millisecond counter into one long. Within one IdWorker the
 * ids never repeat, even if the clock goes backwards. DisposableAction is a small helper that runs
 * a callback when disposed.
 */
using System;
using System.Diagnostics;

namespace Snowflake
{
    /// <summary>
    /// Runs the given action each time Dispose is called; a null action is rejected at
    /// construction.
    /// </summary>
    public class DisposableAction : IDisposable
    {
        private readonly Action _action;
        public DisposableAction(Action action) 
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            _action = action;
        }

        public void Dispose()
        {
            _action.Invoke();
        }
    }

    public class IdWorker
    {
        static private Stopwatch stopWatch;
        static private void QueryPerformanceCounter(out long lpPerformanceCo)
        {         
             lpPerformanceCo = Stopwatch.GetTimestamp();
        }
        /// <summary>
        /// Also replaces the shared static stopWatch with a newly started one on every IdWorker
        /// construction.
        /// </summary>
        static private void QueryPerformanceFrequency(out long lpFrequency)
        {
            stopWatch = new Stopwatch();
            stopWatch.Start();
            lpFrequency = Stopwatch.Frequency;
        }

        /// <summary>
        /// Ids store time as TimeGen minus this offset, shifted above the lowest 22 bits.
        /// </summary>
        public const long
            Twepoch = 1288834974657L;//系统启动时间

        /// <summary>
        /// Bit layout from low to high: 12 sequence bits, 5 worker bits, 5 datacenter bits, then
        /// time. Example: time offset 1, datacenter 1, worker 2, sequence 3 gives
        /// (1&lt;&lt;22)|(1&lt;&lt;17)|(2&lt;&lt;12)|3 = 4333571.
        /// </summary>
        const int WorkerIdBits = 5;            //机器码字节数。5个字节用来保存机器码(定义为Long类型会出现，最大偏移64位，所以左移64位没有意义)
        const int DatacenterIdBits = 5;        //数据中心ID占用的字节数
        const int SequenceBits = 12;            //计数器字节数，12个字节用来保存计数码        

        const long MaxWorkerId = 31;           //每一部分最大值
        const long MaxDatacenterId = 31;        //数据中心ID的最大值
               
        const int WorkerIdShift = SequenceBits;                 //机器码数据左移12位(因为自己占了12位)
        const int DatacenterIdShift = SequenceBits + 5;  //数据中心ID数据左移17位(12+5)
        public const int TimestampLeftShift = SequenceBits + WorkerIdBits + DatacenterIdBits;//时间毫秒数据左移22位(12+5+5)
        /// <summary>
        /// 2^12-1: at most 4096 ids per millisecond; 31 above is likewise 2^5-1.
        /// </summary>
        const long SequenceMask = 4095L;
      

        long _sequence;
        long freq=0;
        long AT=0;
        /// <summary>
        /// Fields are assigned before the range checks, but an id outside 0 to 31 throws
        /// ArgumentException, so no instance is returned.
        /// </summary>
        public IdWorker(long workerId, long datacenterId, long sequence = 0L)
        {
            QueryPerformanceFrequency(out freq);
            QueryPerformanceCounter(out AT);
            // sanity check for workerId           
            WorkerId = workerId;
            DatacenterId = datacenterId;
            _sequence = sequence;
            if (workerId > MaxWorkerId || workerId < 0)
            {
                throw new ArgumentException(string.Format("worker Id can't be greater than {0} or less than 0", MaxWorkerId));
            }
            if (datacenterId > MaxDatacenterId || datacenterId < 0)
            {
                throw new ArgumentException(string.Format("datacenter Id can't be greater than {0} or less than 0", MaxDatacenterId));
            }
        }

        public long WorkerId { get; protected set; }

        public long DatacenterId { get; protected set; }

        public long Sequence
        {
            get { return _sequence; }
            internal set { _sequence = value; }
        }

        long _lastTimestamp = -1L;

        readonly object _lock = new Object();

        /// <summary>
        /// The lock serialises callers of one instance, so _sequence and _lastTimestamp are always
        /// read and updated together.
        /// </summary>
        public virtual long NextId()
        {
            lock (_lock)
            {
                var timestamp = TimeGen();

                // A clock that moved backwards is treated as still at the last timestamp, so ids
                // keep rising through the sequence counter instead of repeating.
                if (timestamp < _lastTimestamp)
                {
                    timestamp = _lastTimestamp;
                }

                if (_lastTimestamp == timestamp)
                {
                    _sequence = (_sequence + 1) & SequenceMask;
                    // The counter wrapped after 4096 ids in one millisecond, so the call waits for
                    // a later millisecond and uses sequence 0 with it.
                    if (_sequence == 0)
                    {
                        timestamp = TilNextMillis(_lastTimestamp);
                    }
                }
                else
                {
                    _sequence = 0;
                }

                _lastTimestamp = timestamp;
                var id = ((timestamp - Twepoch) << TimestampLeftShift) | (DatacenterId << DatacenterIdShift) | (WorkerId << WorkerIdShift) | _sequence;

                return id;
            }
        }
       
        /// <summary>
        /// Busy-waits, spinning on TimeGen until the clock passes lastTimestamp.
        /// </summary>
        protected virtual long TilNextMillis(long lastTimestamp)
        {
            var timestamp = TimeGen();
            while (timestamp <= lastTimestamp)
            {
                timestamp = TimeGen();
            }
            return timestamp;
        }

        protected virtual long TimeGen()
        {                       
            return System.CurrentTimeMillis();
        }
    }

    public class InvalidSystemClock : Exception
    {
        public InvalidSystemClock(string message) : base(message)
        {
        }
    }
}
