/*
 * Builds the ranch window. A View node of 1080 by 1920 holds a Field pan-and-zoom area of twice
 * that size in each direction. The world buildings, extras, wheel items, sprinklers, animals and
 * rays are laid out on the field in grids computed from their index. The number of worlds is
 * counted from the WordAll text resource, so an extra World line adds a building, and each world
 * uses sprite keys ending in its index. The back, level select and coin controls are children of
 * the window itself, not of the field.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The ranch window: a pan-and-zoom field holding a ranch item per world, the wishing-well wheel
	/// items, sprinklers and animals, with the back, level select and score buttons over it.
	/// </summary>
	public static void BuildRanch(Transform canvas)
	{
		RanchWindow ranch = Kit.Add<RanchWindow>(canvas, "Ranch");
		Transform r = ranch.transform;
		ranch.unlockSound = Kit.Sound("ranch_unlock");
		ranch.sparkleSound = Kit.Sound("ranch_sparkle");

		RectTransform view = Kit.Node(r, "View").GetComponent<RectTransform>();
		view.sizeDelta = new Vector2(1080, 1920);
		ranch.panZoomView = Kit.Add<CommonPanZoom>(view, "Field");
		ranch.panZoomView.GetComponent<RectTransform>().sizeDelta = new Vector2(2160, 3840);
		// A straight linear curve from (0, 0) to (1, 1).
		ranch.panZoomView.zoomInOutCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		Transform field = ranch.panZoomView.transform;

		// A ranch item per world of the level sheet.
		int worlds = Resources.Load<TextAsset>("WordAll").text.Split('\n').Count(line => line.StartsWith("World,"));
		// Example: a sheet with five lines starting with "World," gives RanchItem0 to RanchItem4
		// and WorldExtra0 to WorldExtra4. Splitting on '\n' alone leaves any '\r' at the end of a
		// line, which does not affect the StartsWith test.
		ranch.worldItems = Enumerable.Range(0, worlds).Select(i => RanchItem(field, i)).ToArray();
		ranch.worldExtraItems = Enumerable.Range(0, worlds).Select(i => Kit.Picture(field, "WorldExtra" + i, "ranch_extra_" + i).gameObject).ToArray();
		// Wheel item keys are the wishing-well rewards; item 21 brings the sprinklers.
		ranch.wheelItems = Enumerable.Range(0, 22).Select(i => WheelItem(field, i)).ToArray();
		// There are four sprinklers; Sprinkler gives each a start offset taken from its index.
		ranch.sprinklers = Enumerable.Range(0, 4).Select(i => Sprinkler(field, i)).ToArray();
		ranch.propelers = new[] { Kit.Picture(field, "PropellerA", "propeller").gameObject, Kit.Picture(field, "PropellerB", "propeller").gameObject };
		// The cream shop gets an Animator and a fixed position at (600, -1200) on the field.
		ranch.creamShop = Kit.Anim(Kit.Picture(field, "CreamShop", "cream_shop").gameObject);
		ranch.creamShop.transform.localPosition = new Vector3(600, -1200, 0);

		LlamasRanch llamas = Kit.Add<LlamasRanch>(field, "Llamas");
		llamas.llama = Animals(llamas.transform, "Llama", 2);
		SheepRanch sheep = Kit.Add<SheepRanch>(field, "Sheep");
		sheep.sheep = Animals(sheep.transform, "Sheep", 3);
		ChickensRanch chickens = Kit.Add<ChickensRanch>(field, "Chickens");
		// ChickenWorm is built as a one-element array, and only its first object is stored.
		chickens.chickenWorm = Animals(chickens.transform, "ChickenWorm", 1)[0];
		chickens.chickenHead = Animals(chickens.transform, "ChickenHead", 2);
		BeesRanch bees = Kit.Add<BeesRanch>(field, "Bees");
		bees.beeFly = Animals(bees.transform, "BeeFly", 3);
		bees.beeWing = Animals(bees.transform, "BeeWing", 3);
		RayPod rayPod = Kit.Add<RayPod>(field, "RayPod");
		// Four ray pictures, Ray0 to Ray3, all using the ray sprite.
		rayPod.ray = Enumerable.Range(0, 4).Select(i => Kit.Picture(rayPod.transform, "Ray" + i, "ray").gameObject).ToArray();
		SaraRandom sara = Kit.Add<SaraRandom>(field, "Sara");
		// The Animator is added to Sara's own object and stored on the SaraRandom component.
		sara.saraAnimator = Kit.Anim(sara.gameObject);
		ranch.sara = sara.gameObject;

		ranch.backButton = Kit.Button(r, "BackButton", ranch.BackButton);
		ranch.packButton = Kit.Button(r, "LevelSelectButton", ranch.PackButton);
		ranch.glowBackButton = Kit.Anim(Kit.Picture(ranch.packButton.transform, "Glow", "glow").gameObject);
		// The score button is a child of the animated coin container and gets no callback.
		ranch.coinsButtonContainer = Kit.Anim(Kit.Node(r, "CoinsButtonContainer")).Hides("Hide");
		ranch.scoreButton = Kit.Button<CommonButtonText>(ranch.coinsButtonContainer.transform, "ScoreButton", null, "0");
		ranch.coins = Kit.Node(r, "Coins");
		ranch.coinPrefab = CoinPrefab;
		ranch.tutorialHand = Kit.Anim(Kit.Picture(r, "TutorialHand", "hand").gameObject).gameObject;
	}

	/// <summary>A world's building: locked and unlocked looks, unlock particles, construct and coin buttons.</summary>
	static RanchItem RanchItem(Transform field, int i)
	{
		RanchItem item = Kit.Add<RanchItem>(field, "RanchItem" + i);
		Transform t = item.transform;
		// Three items per row. x is (i % 3 - 1) * 600, which gives -600, 0 or 600, and each row is
		// 700 lower, starting at 1400. For i = 4: x = (1 - 1) * 600 = 0 and y = 1400 - 1 * 700 =
		// 700.
		t.localPosition = new Vector3((i % 3 - 1) * 600, 1400 - i / 3 * 700, 0);
		// The Unlock clip lasts 2 s, starting the particles at 0.5 s and ending them at 1.5 s.
		Kit.Anim(item.gameObject).Clip("Unlock", 2f, Kit.At(0.5f, "ParticleStart"), Kit.At(1.5f, "ParticleEnd"));
		item.locked = Kit.Picture(t, "Locked", "ranch_locked_" + i).gameObject;
		item.unlocked = Kit.Picture(t, "Unlocked", "ranch_" + i).gameObject;
		item.particleCenter = Kit.Add<ParticleSystem>(t, "ParticleCenter").gameObject;
		item.particleRing = Kit.Add<ParticleSystem>(t, "ParticleRing").gameObject;
		item.particleSparkle = Kit.Add<ParticleSystem>(t, "ParticleSparkle").gameObject;

		ConstructButton construct = Kit.Add<ConstructButton>(t, "ConstructButton");
		construct.ray = new[] { Kit.Picture(construct.transform, "RayA", "ray").gameObject, Kit.Picture(construct.transform, "RayB", "ray").gameObject };
		Kit.Add<ParticleSystem>(construct.transform, "Dust");
		construct.clickSound = Kit.Sound("click");
		construct.hitSound = Kit.Sound("hammer_hit");
		Kit.Anim(construct.gameObject).Clip("Show", 1f, Kit.At(0.6f, "HitSound"), Kit.At(0.6f, "PlayParticle")).Clip("Hide", 0.4f, "HideEnded");
		construct.OnClick.AddListener(item.ConstructButton);
		// The construct button starts inactive with its listener already attached. While inactive
		// it is skipped by Host's walk over active objects.
		construct.gameObject.SetActive(false);
		item.constructButton = construct;

		CoinButton coin = Kit.Add<CoinButton>(t, "CoinButton");
		// The coin button's animator is put in the Init state at once.
		Kit.Anim(coin.gameObject).Hides("Init", "Hide").Play("Init");
		coin.clickSound = Kit.Sound("click");
		coin.OnClick.AddListener(item.CoinButton);
		item.coinButton = coin;
		return item;
	}

	static WheelItem WheelItem(Transform field, int i)
	{
		WheelItem item = Kit.Add<WheelItem>(field, "WheelItem" + i);
		// Six items per row, centred on x = 0: (i % 6 - 2.5) * 300 runs from -750 to 750, and each
		// row is 300 lower, starting at -600. For i = 21: x = (3 - 2.5) * 300 = 150 and y = -600 -
		// 3 * 300 = -1500.
		item.transform.localPosition = new Vector3((i % 6 - 2.5f) * 300, -600 - i / 6 * 300, 0);
		Kit.Picture(item.transform, "Image", "wheel_item_" + i);
		item.ringParticle = Kit.Add<ParticleSystem>(item.transform, "Ring");
		item.sparkleParticle = Kit.Add<ParticleSystem>(item.transform, "Sparkle");
		// The Show clip fires three events: particles start at 0.3 s, end at 1 s, and the sparkle
		// ends at 1.5 s.
		Kit.Anim(item.gameObject).Clip("Show", 1.5f, Kit.At(0.3f, "UnlockParticleStart"), Kit.At(1f, "UnlockParticleEnd"), Kit.At(1.5f, "SparcleParticleEnd"));
		return item;
	}

	static Sprinkler Sprinkler(Transform field, int i)
	{
		Sprinkler sprinkler = Kit.Add<Sprinkler>(field, "Sprinkler" + i);
		sprinkler.sprinklersParticles = Enumerable.Range(0, 4).Select(j => Kit.Add<ParticleSystem>(sprinkler.transform, "Spray" + j)).ToArray();
		// With a 1.5 s step, the four sprinklers start at 0, 1.5, 3 and 4.5 s, and each repeats
		// every 6 s.
		sprinkler.timeOffset = 1.5f * i;
		sprinkler.timeRepeat = 6f;
		return sprinkler;
	}

	/// <summary>Animated pictures for the ranch's animal scripts.</summary>
	static GameObject[] Animals(Transform parent, string name, int count)
	{
		// Objects are named by the name plus an index (Sheep0 to Sheep2), and all share the
		// lower-case sprite key, for example sheep, or chickenworm for ChickenWorm.
		return Enumerable.Range(0, count).Select(i => Kit.Anim(Kit.Picture(parent, name + i, name.ToLowerInvariant()).gameObject).gameObject).ToArray();
	}
}
