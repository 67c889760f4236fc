// Stand-ins for the ad, analytics and cloud SDKs the game calls (not served here). No ad is shown,
// no event leaves the machine and no cloud is reached: each call is recorded, or answered as offline.
using System;
using System.Collections.Generic;

/// <summary>Ad network stand-in: records each placement the game asks to show.</summary>
public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public readonly List<string> shown = new List<string>();
    public void Show(string placement) => shown.Add(placement);
}

/// <summary>Ad network start-up stand-in: nothing loads, so listeners hear at once that no ads loaded.</summary>
public static class GBNHZinit
{
    static readonly List<Action<bool>> listeners = new List<Action<bool>>();
    public static void AddOnLoadListener(Action<bool> listener) { listeners.Add(listener); listener(false); }
    public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);
}

/// <summary>Analytics stand-in: keeps the events in memory.</summary>
public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public readonly List<string> events = new List<string>();
    public void pSetEventStr(string name) => events.Add(name);
    public void pSetEventKeyVal(string name, string value) => events.Add(name + ": " + value);
}

/// <summary>Cloud spreadsheet stand-in: there is no cloud here, so every fetch fails and no sheet has rows.</summary>
public static class LANRIDORCloud
{
    public static void FetchBook(string bookId, Action<string, bool> onLoad) => onLoad(bookId, false);
    public static T[] ReadSheet<T>(string bookId, string sheet) => new T[0];
}

// Imported by the menu script; no type of it is used.
namespace FyberPlugin { class Fyber { } }
