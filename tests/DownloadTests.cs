// Issue "Asset download from the storage server": stubs/storage served on loopback by the test,
// the code's first storage host pointed at a closed port, the other two at the server.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class DownloadTests : IDisposable
{
    /// <summary>
    /// Serves the stub files over HTTP on loopback for the storage hosts the game tries.
    /// </summary>
    readonly HttpListener server = new HttpListener();

    public DownloadTests()
    {
        // Walks up from the test binaries until it finds a folder that holds stubs/storage.
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "storage"))) root = Path.GetDirectoryName(root);
        root = Path.Combine(root, "stubs", "storage");
        // Binding to port 0 makes the OS assign free ports. Both are read and released: one goes
        // to the listener and one is left closed, so connecting to it fails.
        TcpListener[] free = { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
        foreach (TcpListener l in free) l.Start();
        int[] ports = free.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
        foreach (TcpListener l in free) l.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + ports[0] + "/");
        server.Start();
        new Thread(() => Serve(root)) { IsBackground = true }.Start();
        // The game's first storage host points to the closed port and the other two to the
        // listener. The first try therefore errors and storage 1 is picked.
        Environment.SetEnvironmentVariable("WWW_HOSTS", "downloads.example=127.0.0.1:" + ports[1] +
            ",203.0.113.10=127.0.0.1:" + ports[0] + ",203.0.113.20=127.0.0.1:" + ports[0]);
    }

    void Serve(string root)
    {
        try
        {
            while (server.IsListening)
            {
                HttpListenerContext c = server.GetContext();
                // Each request path is mapped to a file under the storage root; a missing file
                // gets a 404 with an empty body.
                string file = Path.Combine(root, c.Request.Url.AbsolutePath.TrimStart('/'));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                if (!File.Exists(file)) c.Response.StatusCode = 404;
                c.Response.Close(body, false);
            }
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { }
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("WWW_HOSTS", null);
        // Closing the listener makes the pending GetContext throw, which ends the serving thread
        // without an error.
        server.Close();
    }

    static int Idx(string name) { return AssetLoading.GetAssetIdxForName(name); }
    /// <summary>
    /// Counts the assets marked present and bought; integral assets are in another state and are
    /// not counted.
    /// </summary>
    static int Present() { return ResourceManager.resourceItems.Count(s => s == resourceState.RES_STATE_PRESENT_BOUGHT); }

    [Fact]
    public void FirstLaunchFetchesEachMissingAssetFromTheBestStorage()
    {
        string data = Game.NewData();
        using Log log = new Log();
        Runner r = OptionsTests.Options(Game.ToIntro(data));
        // The log shows the failed try at the closed first host before storage 1 is chosen.
        Assert.Contains("trying http://downloads.example/A2FR/bundles/ver3/A2FR_DL_test.unity3d", log.ToString());
        Assert.Contains(".. error:  ", log.ToString());
        Assert.Contains("best storage : 1", log.ToString());
        Assert.True(r.Shows("Downloading assets: ") && r.Shows("/113 (WiFI)"));
        r.Wait(8f);
        Assert.NotNull(r.Find("Assets downloaded: 113/113 (COMPLETE)"));
        // 113 assets in all, 4 of them integral, leave 109 bundle files in the data folder.
        Assert.Equal(109, Directory.GetFiles(data, "A2FR_Resource_*.unity3d").Length);
        // A stub bundle's text ends with the object it holds, which must match the asset index it
        // was saved under.
        Assert.EndsWith("\nGameObject AKM", File.ReadAllText(Path.Combine(data, "A2FR_Resource_" + Idx("AKM") + ".unity3d")).Trim());
        Assert.Equal(resourceState.RES_STATE_PRESENT_BOUGHT, ResourceManager.resourceItems[Idx("AKM")]);
        Assert.Equal(resourceState.RES_STATE_INTEGRAL, ResourceManager.resourceItems[Idx("Colt1911")]);
        // The state string keeps one character per asset index and is saved as downloads finish.
        Assert.Equal('2', PlayerPrefs.GetString("ResManager_ResourcesState")[Idx("Ruins95")]);
        Assert.True(((WeaponMap)UnityEngine.Object.FindObjectOfType(typeof(WeaponMap))).shownMapDownloaded[3]);
    }

    [Fact]
    public void DisablingStopsBetweenFilesEnablingAndALaterLaunchResume()
    {
        string data = Game.NewData();
        Runner r = OptionsTests.Options(Game.ToIntro(data));
        r.Tap("DOWNLOAD ENABLED");
        r.Frames(2);
        // Two frames after disabling, the count stops and then stays the same for a whole second.
        int stopped = Present();
        r.Wait(1f);
        Assert.Equal(stopped, Present());
        // At least one file was saved, and far fewer than all 109.
        Assert.InRange(stopped, 1, 100);
        Assert.True(r.Shows("(DOWNLOAD DISABLED)"));

        r.Tap("DOWNLOAD DISABLED");
        r.Wait(0.5f);
        int resumed = Present();
        Assert.True(resumed > stopped);

        using Log log = new Log();
        // A new launch on the same folder fetches only the rest: the number of "Receiving" lines
        // equals 109 minus the files already saved.
        r = Game.Start(data);
        r.Wait(9f);
        Assert.Equal(109, Present());
        Assert.Equal(109 - resumed, log.ToString().Split("Receiving").Length - 1);
    }

    [Fact]
    public void ResetGameAssetsMakesThemMissingAndTheyAreFetchedAgain()
    {
        string data = Game.NewData();
        Runner r = OptionsTests.Options(Game.ToIntro(data));
        r.Wait(8f);
        r.Tap("RESET GAME ASSETS");
        r.Frames(1);
        r.Tap("YES");
        // Reset marks the downloaded assets as missing but still bought, so the next launch
        // fetches all 109 again.
        Assert.Equal(resourceState.RES_STATE_MISSING_BOUGHT, ResourceManager.resourceItems[Idx("AKM")]);
        Assert.Equal(0, Present());

        r = Game.Start(data);
        r.Wait(8f);
        Assert.Equal(109, Present());
    }

    [Fact]
    public void WithTheServerDownNothingIsFetchedAndTheGameGoesOn()
    {
        // With the listener stopped, no storage answers and none is chosen (index -1).
        server.Stop();
        string data = Game.NewData();
        using Log log = new Log();
        Runner r = OptionsTests.Options(Game.ToIntro(data));
        Assert.Contains("best storage : -1", log.ToString());
        Assert.DoesNotContain("Receiving", log.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.False(ResourceManager.resDownloadActive);
        // Only the four integral assets count as downloaded.
        Assert.NotNull(r.Find("Assets downloaded: 4/113"));
        Assert.Empty(Directory.GetFiles(data, "A2FR_Resource_*"));
        Assert.Equal(resourceState.RES_STATE_INTEGRAL, ResourceManager.resourceItems[Idx("AK107 PSO")]);
        // Going back and opening the weapon list still works.
        r.Tap("{myButtonBackStyle}");
        r.Tap(512, 440);
        r.Wait(1f);
        Assert.Equal(menuStates.WEAPON_LIST, Menu.menuState);
    }

    [Fact]
    public void ADownloadedWeaponsPreviewLoadsItsModelFromTheSavedBundle()
    {
        Runner r = Game.ToIntro();
        // This wait gives G36K time to download on a fresh launch.
        r.Wait(1.5f);
        Assert.Equal(resourceState.RES_STATE_PRESENT_BOUGHT, ResourceManager.resourceItems[Idx("G36K")]);
        // the preview as WeaponInfo.ShowWeaponPreview starts it for the selected weapon
        Menu.selectedWeaponIdx = Array.FindIndex(Menu.mainWeaponListSorted, w => w != null && w.uniqueName == "G36K");
        WeaponDetail detail = (WeaponDetail)UnityEngine.Object.FindObjectOfType(typeof(WeaponDetail));
        detail.enabled = true;
        using Log log = new Log();
        // The model is built from the saved bundle, read through a file URL; "(Clone)" is stripped
        // before the name is compared.
        detail.StartCoroutine(detail.InitWeapon());
        r.Wait(0.2f);
        Assert.Contains("Getting weapon from bundle file://", log.ToString());
        Assert.Equal("G36K", detail.weaponModel.name.Replace("(Clone)", ""));
    }
}
