// Stand-in for the RTC runtime console store asset: a console instance with its command and log events; commands are registered by name.
using System;
using System.Collections.Generic;

namespace RTC.Base
{
    public class CommandReceivedEvent : EventArgs { public string Command; }
    public class CommandEvent : EventArgs { public string Command; }

    public class Log
    {
        public string Type;
        public string Message;
    }

    public class LoggerEvent : EventArgs { public Log Log; }

    public class Logger
    {
        public event EventHandler<LoggerEvent> LogAdded;
        public event EventHandler<LoggerEvent> LogRemoved;
        public event EventHandler<EventArgs> LogsCleared;
        public readonly List<Log> Logs = new List<Log>();
        public void Add(Log log) { Logs.Add(log); LogAdded?.Invoke(this, new LoggerEvent { Log = log }); }
        public void Remove(Log log) { if (Logs.Remove(log)) LogRemoved?.Invoke(this, new LoggerEvent { Log = log }); }
        public void Clear() { Logs.Clear(); LogsCleared?.Invoke(this, EventArgs.Empty); }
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
        // Commands by name, given the words after the name.
        public readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();

        // A command line: received, then executed when its command exists and runs without error.
        public void Execute(string line)
        {
            CommandReceived?.Invoke(this, new Base.CommandReceivedEvent { Command = line });
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || !Commands.TryGetValue(words[0], out var run)) return;
            try { run(words[1..]); }
            catch (Exception e) { Logger.Add(new Base.Log { Type = "Error", Message = e.Message }); return; }
            CommandExecuted?.Invoke(this, new Base.CommandEvent { Command = line });
        }
    }
}
