// Stand-in for the Flurry analytics plugin's Android class: it prints the session calls.
public static class FlurryAndroid
{
    public static void onStartSession(string apiKey) { System.Console.Error.WriteLine("[Flurry] onStartSession " + apiKey); }
    public static void onEndSession() { System.Console.Error.WriteLine("[Flurry] onEndSession"); }
}
