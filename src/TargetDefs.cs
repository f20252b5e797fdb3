/*
 * Copies the inspector-assigned textures into static fields at Start, so that static lookups can
 * serve target GUI textures and score hits on the short-range target. A hit arrives in normalized
 * texture coordinates. It is converted to pixels, measured against the bullseye center and matched
 * to concentric rings whose widths add up outward. Start must run before scoring; otherwise the
 * texture is null and every hit scores 0.
 */
using UnityEngine;

[System.Serializable]
public class TargetDefs : MonoBehaviour {
	public Texture2D bulletHitGUITexture;
	public static Texture2D statbulletHitGUITexture;
	public Texture2D ShortRangeBasicGUITexture;
	public Texture2D ShortRangeBasicGUITextureSmall;
	public Texture2D ShortRangeBasicTexture;

	public static Texture2D ShortRangeBasic_GUITexture;
	public static Texture2D ShortRangeBasic_Texture;
	public static Vector2 ShortRangeBasic_BullsEyeCenterPx;
	public static float[] ShortRangeBasic_Distances = new float[10];
	public static float[] ShortRangeBasic_Points = new float[10];
	
	public virtual void Start(){
		
		statbulletHitGUITexture = bulletHitGUITexture;
		
		ShortRangeBasic_Texture = ShortRangeBasicTexture;
		// The small GUI texture is used only at exactly 480x320, and any other resolution gets the
		// full one.
		if(Screen.width==480 && Screen.height==320)
			ShortRangeBasic_GUITexture = ShortRangeBasicGUITextureSmall;
		else
			ShortRangeBasic_GUITexture = ShortRangeBasicGUITexture;
		ShortRangeBasic_BullsEyeCenterPx = new Vector2(256,234);
		// These are ring widths in pixels. Only the first six of the ten entries are set, and the
		// remaining zeros are skipped during scoring.
		ShortRangeBasic_Distances[0]=23; ShortRangeBasic_Distances[1]=22; ShortRangeBasic_Distances[2]=45; ShortRangeBasic_Distances[3]=45; ShortRangeBasic_Distances[4]=45; ShortRangeBasic_Distances[5]=45;
		ShortRangeBasic_Points[0]=10; ShortRangeBasic_Points[1]=5; ShortRangeBasic_Points[2]=4; ShortRangeBasic_Points[3]=3; ShortRangeBasic_Points[4]=2; ShortRangeBasic_Points[5]=1;
	}
	
	public virtual void Update(){
		
	}
	
	public static Texture2D GetTargetHitGUI (scoreTargetTypes targetType){
		return statbulletHitGUITexture;
	}
	
	public static Texture2D GetTargetGUI (scoreTargetTypes targetType){
		return ShortRangeBasic_GUITexture;
	}
	
	public static int GetTargetHitPoints (float xTxtrCoord, float yTxtrCoord, scoreTargetTypes targetType){
		
		Vector2 hitCoords = new Vector2();
		Texture2D targetTex = null;
		Vector2 targetBullsEyePx = new Vector2();
		float[] targetDistancesPx = new float[10];
		int[] targetPointsAwarded = new int[10];
		
		if(targetType == scoreTargetTypes.SHORT_RANGE_BASIC){	
			targetBullsEyePx = ShortRangeBasic_BullsEyeCenterPx;
			targetTex = ShortRangeBasic_Texture;
			for(int i = 0; i<10; i++){
				targetDistancesPx[i] = ShortRangeBasic_Distances[i];
				targetPointsAwarded[i] = checked((int)ShortRangeBasic_Points[i]);
			}
		} else {
			return 0;
		}
		
		
		if(targetTex == null){
			return 0;
		}else{
			hitCoords.x = xTxtrCoord * targetTex.width;
			// Y is flipped so that pixel rows count from the top of the texture.
			hitCoords.y = (1-yTxtrCoord) * targetTex.height;
			float hitDistance = Vector2.Distance(hitCoords, targetBullsEyePx);
			float allSections = 0;
			
			for(int i = 0; i < 10; i++){
				// For a distance of 30, ring 0 (bound 23) fails and allSections becomes 23. Ring
				// 1's bound is then 45, so it awards 5. A distance of 225 or more returns 0.
				if(targetDistancesPx[i] > 0 && hitDistance < targetDistancesPx[i]+allSections){
					return targetPointsAwarded[i];
				}else{
					allSections += targetDistancesPx[i];
				}
			}
		}
		return 0;
	}
}
