// Stand-in for the RTC runtime console store asset: a console instance with its command and log events.
using System;

namespace RTC.Base
{
    public class CommandReceivedEvent : EventArgs { public string Command; }
    public class CommandEvent : EventArgs { }

    public class Log
    {
        public string Type;
    }

    public class LoggerEvent : EventArgs { public Log Log; }

    public class Logger
    {
        public event EventHandler<LoggerEvent> LogAdded;
        public event EventHandler<LoggerEvent> LogRemoved;
        public event EventHandler<EventArgs> LogsCleared;
    }
}

namespace RTC.Core
{
    public class RTConsole
    {
        static RTConsole instance;
        public static RTConsole Instance => instance ??= new RTConsole();
        public event EventHandler<Base.CommandReceivedEvent> CommandReceived;
        public event EventHandler<Base.CommandEvent> CommandExecuted;
        public Base.Logger Logger { get; } = new Base.Logger();
    }
}
