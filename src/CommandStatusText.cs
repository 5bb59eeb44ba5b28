/*
 * Shows the last console command with a success or failure colour. CommandReceived records the
 * command and marks it failed first. A following CommandExecuted then relabels that same stored
 * command as a success, so the two events must arrive in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using RTC.Core;
using System;

public class CommandStatusText : MonoBehaviour
{
    private Text _text;
    private string _prevCommand;

    [SerializeField]
    private Color _executedColor;
    [SerializeField]
    private Color _failedColor;


    private void OnEnable()
    {
        RTConsole.Instance.CommandReceived += new EventHandler<RTC.Base.CommandReceivedEvent>(OnCommandReceived);
        RTConsole.Instance.CommandExecuted += new EventHandler<RTC.Base.CommandEvent>(OnCommandExecuted);
    }

    private void OnCommandExecuted(object sender, RTC.Base.CommandEvent e)
    {
        _text.text = string.Format("Success: {0}", _prevCommand);
        _text.color = _executedColor;
    }

    private void OnCommandReceived(object sender, RTC.Base.CommandReceivedEvent e)
    {
        _prevCommand = e.Command;
        // A command counts as failed until CommandExecuted arrives; if it never does, the failure
        // text and colour stay.
        _text.color = _failedColor;
        _text.text = string.Format("Failed: {0}", _prevCommand);
    }

    private void OnDisable()
    {
        RTConsole.Instance.CommandReceived -= new EventHandler<RTC.Base.CommandReceivedEvent>(OnCommandReceived);
        RTConsole.Instance.CommandExecuted -= new EventHandler<RTC.Base.CommandEvent>(OnCommandExecuted);
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so _text is set before any handler can fire.
        _text = GetComponent<Text>();
    }
}
