/*
 * Shows in a label how many console logs of one type exist, keeping the count from the RTConsole
 * logger's add, remove and clear events. The handlers are attached in OnEnable and detached in
 * OnDisable, so only changes made while the component is enabled reach the count.
 */
using UnityEngine;
using UnityEngine.UI;
using RTC.Core;
using System;

public class LogTypeCounter : MonoBehaviour
{
    [SerializeField]
    private Text _countLabel;
    [SerializeField]
    private string _type;

    private int _count;

    private void OnEnable()
    {
        RTConsole.Instance.Logger.LogAdded += new EventHandler<RTC.Base.LoggerEvent>(OnLogAdded);
        RTConsole.Instance.Logger.LogRemoved += new EventHandler<RTC.Base.LoggerEvent>(OnLogRemoved);
        RTConsole.Instance.Logger.LogsCleared += new EventHandler<EventArgs>(OnLogsCleared);
    }

    private void OnLogsCleared(object sender, EventArgs e)
    {
        _count = 0;
        _countLabel.text = _count.ToString();
    }

    private void OnLogRemoved(object sender, RTC.Base.LoggerEvent e)
    {
        // The type match is an exact, case-sensitive string comparison with the _type set in the
        // inspector.
        if (e.Log.Type == _type)
        {
            _count--;
            _countLabel.text = _count.ToString();
        }
    }

    private void OnLogAdded(object sender, RTC.Base.LoggerEvent e)
    {
        if (e.Log.Type == _type)
        {
            _count++;
            _countLabel.text = _count.ToString();
        }
    }

    private void OnDisable()
    {
        // A new delegate removes the earlier handler because delegates for the same method on the
        // same instance compare equal.
        RTConsole.Instance.Logger.LogAdded -= new EventHandler<RTC.Base.LoggerEvent>(OnLogAdded);
        RTConsole.Instance.Logger.LogRemoved -= new EventHandler<RTC.Base.LoggerEvent>(OnLogRemoved);
        RTConsole.Instance.Logger.LogsCleared -= new EventHandler<EventArgs>(OnLogsCleared);
    }
}
