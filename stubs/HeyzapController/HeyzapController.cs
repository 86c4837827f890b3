// Stand-in for the HeyzapController ads service, which is not rebuilt: a plain stand-in. No ad is ever
// shown, so IsAdShowing stays false and the events are never raised; they exist for the code that listens.
using System;

public class HeyzapController
{
    public delegate void AdDelegate();

    private static readonly HeyzapController instance = new HeyzapController();
    public static HeyzapController Instance => instance;

    public bool IsAdShowing => false;

    public event AdDelegate OnAdIsShowing;
    public event AdDelegate OnAdIsHidden;
}
