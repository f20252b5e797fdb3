// The host's Firing Range scene (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
    static partial void BuildRangeObjects()
    {
    }
}
