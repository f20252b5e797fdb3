/*
 * Builds the career dialogue strings when the component starts and stores them in static fields,
 * so other code can read them without a reference to this component. Several messages embed score
 * and hit-count limits read from LevelSettings at that moment.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class CareerTexts : MonoBehaviour
{
	[NonSerialized]
	public static string[] soldierTexts;

	/// <summary>
	/// Kept apart from the numbered steps and set in the same Start call.
	/// </summary>
	[NonSerialized]
	public static string soldierTextDemoEnd;

	public virtual void Start()
	{
		// Each run of Start, on any instance, replaces the array with a new one, so readers
		// holding the old array keep the old text.
		soldierTexts = new string[9];
		// The "\n" inside these strings splits the message into separate displayed lines.
		soldierTextDemoEnd = "We sure had fun, soldier.\nIf you want to continue your training, access more firing ranges, different game modes, the complete weaponry and even shoot terrorists, support us by buying the game. Thank you.";
		// The LevelSettings values are copied into the text by concatenation here. Changing those
		// values later does not change the message until Start runs again.
		soldierTexts[0] = "Glad you made it here at boot camp, soldier.\nYour combat training has just begun. Now go and get at least " + LevelSettings.CareerTierOneMinScore + " pts. Got it?";
		soldierTexts[1] = "You didn't shoot yourself in the foot? Strange.\nNow hit the target while switched to SINGLE, SEMI and AUTO firing modes. Also put a bullet or two in it while looking through the red dot optical sight.";
		soldierTexts[2] = "One day soon you're going to take a crash course in Tactical Sniper Shooting Techniques but I guess there's no harm in just getting the basic feel of it. Use optical zoom to achieve score of at least " + LevelSettings.CareerTierThreeMinScore + " pts.";
		soldierTexts[3] = "Now wasn't that fun, right? You think it's all there is? I'm gonna give you a pretty hard time now. I'll be damned if I don't make a decent soldier out of you. Go out and give me " + LevelSettings.CareerTierFourConsHitCount + " consecutive hits - each 4 pts or more.";
		soldierTexts[4] = "You've just made it through the trial of fire, soldier! Now show me I'm not gonna regret moving you up in rank. Score " + LevelSettings.CareerTierFiveConsHitCount + " consecutive hits - at least 4 pts each. If you miss I'll start counting again.";
		soldierTexts[5] = "I'll unlock the FACTORY for you now.\nGet at least " + LevelSettings.CareerTierSixScore + " points there. Seems tough? Good! 'Cause when it comes to training, there's no damn shortcuts, soldier. And remember - hitting a terrorist in the head means more points.";
		soldierTexts[6] = "Looks like you can tell the bad guys and the good guys apart. What if i threw a couple more in? You've just unlocked additional FACTORY target positions. Go get 'em ... and score at least " + LevelSettings.CareerTierSevenScore + " points with default settings.";
		soldierTexts[7] = "This concludes your basic training.\nFrom now on you'll be getting additional game content (first batch coming very soon). In the meantime you can try out other weapons and go for some nice leaderboard place. Have fun!";
	}

	public virtual void Main()
	{
	}
}
