// Rules that run without a scene: the asset table and the stored resource states.
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void AssetIndexIgnoresCaseAndExtensionAndIsMinusOneWhenUnknown()
    {
        // Game.Start runs first, then the AssetLoading component's Start is called by hand so the
        // name table is filled before any lookup.
        Game.Start();
        GameObject g = new GameObject("assets");
        g.AddComponent<AssetLoading>().Start();
        // Lower-case "akm" still finds index 10, so the lookup does not depend on letter case.
        Assert.Equal(10, AssetLoading.GetAssetIdxForName("akm"));
        Assert.Equal(111, AssetLoading.GetAssetIdxForName("hangar95"));
        // With the ".prefab" extension the name gives -1, just as an unknown name does.
        Assert.Equal(-1, AssetLoading.GetAssetIdxForName("AKM.prefab"));
        Assert.Equal(-1, AssetLoading.GetAssetIdxForName("No Such Gun"));
    }

    [Fact]
    public void ResourceStatesSurviveAStoreAndRestore()
    {
        Game.Start();
        ResourceManager rm = new GameObject("rm").AddComponent<ResourceManager>();
        // The count is 7, yet the eight-entry array below is stored as eight digits.
        ResourceManager.resourceItemsCount = 7;
        // Index 0 holds the raw value 0 and the last entry is RES_STATE_NOT_DEFINED; the stored
        // string shows both as the digit 0, and each other state as one digit from 1 to 6.
        resourceState[] states = { 0, resourceState.RES_STATE_NOT_NEEDED, resourceState.RES_STATE_PRESENT_BOUGHT,
            resourceState.RES_STATE_MISSING_BOUGHT, resourceState.RES_STATE_MISSING_NOT_BOUGHT,
            resourceState.RES_STATE_PRESENT_NOT_BOUGHT, resourceState.RES_STATE_INTEGRAL, resourceState.RES_STATE_NOT_DEFINED };
        // A clone, so that the expected array stays apart from the one the manager stores and
        // restores.
        ResourceManager.resourceItems = (resourceState[])states.Clone();
        rm.StoreResourceItemsArray();
        Assert.Equal("01234560", PlayerPrefs.GetString("ResManager_ResourcesState"));
        // A fresh zero-filled array, so every entry compared afterwards must come from the stored
        // string.
        ResourceManager.resourceItems = new resourceState[8];
        rm.RestoreResourceItemsArray();
        Assert.Equal(states, ResourceManager.resourceItems);
    }
}
