/// <summary>
/// Scales layout rects from a 1024x768 reference to the current screen height, keeping the scaled
/// reference width centred horizontally.
/// </summary>
[System.Serializable]
public class MiscTools : UnityEngine.MonoBehaviour
{
  [System.NonSerialized]
  public static float aspectRatio;
  public static void  SetAspectRatio (  )  {
    aspectRatio = UnityEngine.Screen.height / 768.0f;
  }

  public static UnityEngine.Rect  GetAspAdjustedRect ( UnityEngine.Rect rect  )  {
    if (aspectRatio == 0)
      SetAspectRatio();
    // For example, at 1920x1080 the ratio is 1.40625, so (384,256,256,256) becomes x 240+540=780,
    // y 360, with width and height 360.
    return new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 1024 * aspectRatio / 2 + rect.x * aspectRatio,  rect.y * aspectRatio, rect.width * aspectRatio, rect.height * aspectRatio);
  }

  public static UnityEngine.Vector2  GetAspAdjustedSize ( UnityEngine.Vector2 vect  )  {
    if (aspectRatio == 0)
      SetAspectRatio();
    return new UnityEngine.Vector2(vect.x * aspectRatio, vect.y * aspectRatio);
  }
 
}
