// Stand-in for the RTC runtime console store asset: a console instance with its command and log events; the engine's log
// messages are its logs, and the one command it runs is "clear".
using System;
using System.Collections.Generic;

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
        readonly List<Log> logs = new List<Log>();
        public void Add(Log log) { lock (logs) logs.Add(log); LogAdded?.Invoke(this, new LoggerEvent { Log = log }); }
        public void Clear() { lock (logs) logs.Clear(); LogsCleared?.Invoke(this, EventArgs.Empty); }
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

        // A command handed to the console: received, then executed when it is one the console runs.
        public void Execute(string command)
        {
            CommandReceived?.Invoke(this, new Base.CommandReceivedEvent { Command = command });
            if (command.Trim() != "clear") return;
            Logger.Clear();
            CommandExecuted?.Invoke(this, new Base.CommandEvent());
        }
    }
}
