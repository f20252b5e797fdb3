// Stand-in for the plugins' receivers (OpenFeint, Flurry, Localytics, Game Center, Facebook, the
// stores, AdMob): it takes the messages the game broadcasts and prints what it got. The store
// answers unpaid: nothing is ever bought through it.
using UnityEngine;

public class PluginMessages : MonoBehaviour
{
    static void Got(string message, object value = null)
    {
        System.Console.Error.WriteLine("[Plugin] " + message + (value != null ? " " + value : ""));
    }

    public void OF_Init() { Got("OF_Init"); }
    public void OF_ForceInit(bool value) { Got("OF_ForceInit", value); }
    public void OF_OpenDashboard() { Got("OF_OpenDashboard"); }
    public void OF_PostScore_Desert(int score) { Got("OF_PostScore_Desert", score); }
    public void OF_PostScore_Plains(int score) { Got("OF_PostScore_Plains", score); }
    public void OF_PostScore_Hangar(int score) { Got("OF_PostScore_Hangar", score); }
    public void OF_PostScore_Ruins(int score) { Got("OF_PostScore_Ruins", score); }
    public void OF_UnlockAchievement(int id) { Got("OF_UnlockAchievement", id); }
    public void FlurryAndroid_Init() { Got("FlurryAndroid_Init"); }
    public void FlurryAndroid_LogBasicEvent(string text) { Got("FlurryAndroid_LogBasicEvent", text); }
    public void FlurryAndroid_LogPersBestDesert(string score) { Got("FlurryAndroid_LogPersBestDesert", score); }
    public void FlurryAndroid_LogPersBestPlains(string score) { Got("FlurryAndroid_LogPersBestPlains", score); }
    public void FlurryAndroid_LogPersBestHangar(string score) { Got("FlurryAndroid_LogPersBestHangar", score); }
    public void FlurryAndroid_LogPersBestRuins(string score) { Got("FlurryAndroid_LogPersBestRuins", score); }
    public void Localytics_LogBasicEvent(string text) { Got("Localytics_LogBasicEvent", text); }
    public void GC_ShowLeaderBoards() { Got("GC_ShowLeaderBoards"); }
    public void FBPostMessage(string text) { Got("FBPostMessage", text); }
    public void StoreKitIsGameFull() { Got("StoreKitIsGameFull"); }
    public void BuyFullVersion() { Got("BuyFullVersion"); }
    public void BuyFullVersionAndroid() { Got("BuyFullVersionAndroid"); }
    public void AdMob_KillBanner() { Got("AdMob_KillBanner"); }
}
