using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// A FairyGUI screen: its view, shown on a layer of GRoot, and the timers it starts.
/// </summary>
public class BaseSprite
{
    public delegate void CompleteCallBack(object _data);

    // Packages are added once; a later screen of the same package reuses them.
    private static List<string> packages = new List<string>();
    public GComponent mainView;
    public bool hasDispose = false;
    private bool active = true;
    private List<TimerCallback> timers = new List<TimerCallback>();

    /// <summary>
    /// Creates res from UI/pkg as mainView, hidden when hide is true, on its layer ("Guide" views stay
    /// above "Sprite" views), then calls onComplete.
    /// </summary>
    public void createUIAsync(string pkg, string res, CompleteCallBack onComplete, bool hide, string layer)
    {
        if (!packages.Contains(pkg))
        {
            UIPackage.AddPackage("UI/" + pkg);
            packages.Add(pkg);
        }
        mainView = UIPackage.CreateObject(pkg, res).asCom;
        mainView.visible = active && !hide;
        mainView.sortingOrder = layer == "Guide" ? 1 : 0;
        GRoot.inst.AddChild(mainView);
        onComplete(null);
    }

    public virtual void SetActive(bool value)
    {
        active = value;
        if (mainView != null)
        {
            mainView.visible = value;
        }
    }

    /// <summary>
    /// Runs once: stops this screen's timers and removes its view.
    /// </summary>
    public virtual void dispose()
    {
        if (hasDispose)
        {
            return;
        }
        hasDispose = true;
        clearAllTime();
        if (mainView != null)
        {
            mainView.Dispose();
        }
    }

    public void doOnce(float delay, TimerCallback callBack, object param = null)
    {
        timers.Add(callBack);
        Timers.inst.Add(delay, 1, callBack, param);
    }

    public void doLoop(float interval, TimerCallback callBack, object param = null)
    {
        timers.Add(callBack);
        Timers.inst.Add(interval, 0, callBack, param);
    }

    public void clearAllTime()
    {
        foreach (TimerCallback callBack in timers)
        {
            Timers.inst.Remove(callBack);
        }
        timers.Clear();
    }
}
