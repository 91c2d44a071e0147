/*
 * Holds the prefabs, skins and textures that other scripts create objects from and draw with; they
 * are set on the one GameObjects in the scene and read through Instance, which finds that object
 * on first use and keeps it.
 */
using UnityEngine;

/// <summary>
/// Holds the prefabs, skins and textures the game creates and draws with; the scene fills the
/// fields.
/// </summary>
public class GameObjects : MonoBehaviour
{
	public bool InDebugMode;

	// Skins
	public GUISkin AchievementSkin;
	public GUISkin LevelCompleteSkin;
	public GUISkin BuyNowSkin;
	public GUISkin BuyNowMenuSkin;
	public GUISkin ImpulseSkin;
	public GUISkin CommunityLevelCompleteSkin;
	public GUISkin OptionsSkin;
	public GUISkin OptionsControls;
	public GUISkin NewPauseSkin;
	public GUISkin GameCompleteSkin;

	// Textures
	public Texture2D endOfLevelTexture;
	public Texture2D bossatronWinsTexture;
	/// <summary>
	/// FadeController draws this over the whole screen with GUI.color set to black and the fade's
	/// alpha, so an opaque texture gives a fully black screen when the fade peaks.
	/// </summary>
	public Texture2D WhiteBack;
	public Texture2D StandaloneBorder;

	// Grid tile
	public GameObject BaseObject;

	// Blocks
	public Transform SmallBlock;
	public Transform MediumBlock;
	public Transform LargeBlock;
	public Transform SmallBlockWrapped;
	public Transform MediumBlockWrapped;
	public Transform LargeBlockWrapped;

	// Machine objects
	public GameObject Dispensor;
	public GameObject StraightConveyorBelt;
	public GameObject Dumper;
	public GameObject TwoWaySplitter;
	public GameObject RedSprayer;
	public GameObject GreenSprayer;
	public GameObject BlueSprayer;
	public GameObject Combiner;
	public GameObject Lift;
	public GameObject TwoWayConveyor;
	public GameObject Trampolene;
	public GameObject Cannon;
	public GameObject Wrapper;
	public GameObject Teleport;
	public GameObject BossatronPath;
	public GameObject Bossatron;

	// Effects
	public GameObject BlockBurster;
	public GameObject GlitterEmitter;
	public GameObject BlockTeleported;
	public GameObject Explosion1;
	public GameObject WaterSplashEffect;
	public GameObject SmallSplashEffect;
	public GameObject LargeSplashEffect;

	private static GameObjects instance;

	public static GameObjects Instance
	{
		get
		{
			if (instance == null)
			{
				// The cached reference also compares equal to null once its object is destroyed,
				// so the search then runs again.
				instance = FindObjectOfType(typeof(GameObjects)) as GameObjects;
				if (instance == null)
				{
					// Instance returns null in this case, and the next call searches again.
					DebugHelper.Log("Cannot find GameObjects item. There should be one in the scene");
				}
			}
			return instance;
		}
	}
}
