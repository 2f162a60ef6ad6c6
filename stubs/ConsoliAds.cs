// Stand-in for the ConsoliAds ad service: no ads are shown; each call is printed.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public void ShowAd(int sceneIndex) { Console.WriteLine("ConsoliAds.ShowAd(" + sceneIndex + ")"); }
    public void showAdmobBanner() { Console.WriteLine("ConsoliAds.showAdmobBanner()"); }
    public void hideAdmobBanner() { Console.WriteLine("ConsoliAds.hideAdmobBanner()"); }
    public void LogScreen(string screenName) { Console.WriteLine("ConsoliAds.LogScreen(" + screenName + ")"); }
}
