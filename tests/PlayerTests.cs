using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The player loop and its objects are shared by the whole process: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the start (log in, language, log out) through the player's scenes and input, against the cloud stand-in.
public class PlayerTests : PlayerSession
{
    [Fact]
    public void LogIn_GoodPassword_OpensTheEditor()
    {
        LogIn();
        Play(() => Player.Show().Contains("button loadbutton \"LOAD\""));
        Assert.Contains("button newbutton \"NEW\"", Player.Show());
        Assert.Contains("button logoutbutton \"LOGOUT\"", Player.Show());
        Assert.Contains("button setupbutton \"SETUP\"", Player.Show());
        // The logged-in id is 1, the same number as bob's folder dir/1.
        Assert.Equal(1, login.loginid);
    }

    [Fact]
    public void LogIn_BadPassword_ShowsTheError_AndButtonNeedsBothFields()
    {
        // With only the id typed, the login button is hidden until both fields hold text.
        Play(() => !Shown("loginbutton"), "type id bob");
        // Clicking showpassword prints the password as typed instead of masked.
        Play(() => Player.Show().Contains("input password = \"wrong\""), "type password wrong", "click showpassword");
        Play(() => Shown("badcredential"), "toggle rememberme on", "click loginbutton");
        Assert.False(Shown("waitpanel"));
        Assert.False(Shown("loadbutton"));
    }

    [Fact]
    public void Language_French_TranslatesTheScenes_AndIsKept()
    {
        Play(() => Player.Show().Contains("button loginbutton \"S'identifier\""), "type id bob", "type password secret", "choose language 1");
        // The choice is written to the preferences before any login.
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Play(() => Shown("loadbutton"), "click loginbutton");
        Play(() => Player.Show().Contains("\"OUVRIR\""));
    }

    [Fact]
    public void LogOut_AsksToSaveAModifiedProject_ThenRemembersTheUser()
    {
        LogIn("toggle rememberme on");
        Play(() => UnityEngine.Object.FindObjectsOfType<mainasi2>()[0].myasi != null, "click newbutton");
        // Set directly so that logging out has a modified project to ask about.
        UnityEngine.Object.FindObjectsOfType<mainasi2>()[0].myasi.modified = true;
        Play(() => Shown("yesnocanceldlg"), "click logoutbutton");
        Play(() => Shown("login"), "click yesnocanceldlgno");
        Play(() => Player.Show().Contains("input id = \"bob\""));
        // Remember me keeps the id and shows the stored password masked as six stars.
        Assert.Contains("input password = \"******\"", Player.Show());
    }
}
