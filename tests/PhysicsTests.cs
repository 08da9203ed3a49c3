/*
 * Checks the physics that throwing potions and the viruses' lives rest on. A released potion rises
 * to the top wall, a potion breaks on a live virus, and a press on a virus throws nothing. A virus
 * boxed in by colliders loses HP and dies, and one left free recovers. The tests also cover the
 * eight-ray range measure and wall bounces. They place objects with Pin and Ring, drive the
 * pointer through the host's commands, and read positions, HP, scripts' state and the printed
 * sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The physics rules that throwing potions and the viruses' lives rest on.</summary>
public class PhysicsTests : World {
	/// <summary>Eight small still colliders evenly around a point, half a unit away.</summary>
	static GameObject[] Ring(float x, float y) {
		return Enumerable.Range(0, 8).Select(i => {
			var rock = new GameObject("rock", typeof(SphereCollider));
			// Each sphere sits at an angle of i times 45 degrees. For example, i = 2 gives (x, y +
			// 0.5).
			rock.transform.position = new Vector3(x + 0.5f * Mathf.Cos(i * Mathf.PI / 4), y + 0.5f * Mathf.Sin(i * Mathf.PI / 4));
			rock.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			return rock;
		}).ToArray();
	}

	[Fact]
	public void AReleasedPotionRisesUntilItSettlesAgainstTheTopWall() {
		StartGame();
		Pin(Viruses()[0], -2, -4);
		Run("down " + At(1, -3), "frames 20", "up", "frames 600");
		Transform potion = Object.FindObjectsOfType<kusuriScript>().Single().transform;
		// The top wall is at y 5, so the potion's centre settles half its scale below it, to two
		// decimals. It is still there 60 frames later.
		Assert.Equal(5 - potion.localScale.x / 2, potion.position.y, 2);
		Run("frames 60");
		Assert.Equal(5 - potion.localScale.x / 2, potion.position.y, 2);
	}

	[Fact]
	public void AHeldPotionBreaksOnALiveVirusAndIsDroppedOnAPotion() {
		StartGame();
		Pin(Viruses()[0], 0, 0);
		// The press starts 1.5 units from the virus, and the drag onto it breaks the potion after
		// its one-HP cost.
		Run("down " + At(1.5f, 0), "frames 5", "move " + At(0, 0), "frames 10");
		Assert.Empty(Object.FindObjectsOfType<kusuriScript>());
		Assert.Single(Object.FindObjectsOfType<kusuriBreakScript>());
		Assert.Contains("one shot s03_se02", Output);
		Assert.Equal(24f, Global.Instance.HP);
		Run("up", "frames 60", "down " + At(1, 3), "frames 20", "up", "frames 300");
		Run("down " + At(1, 2), "frames 5", "move " + At(1, 5), "frames 20");
		Assert.All(Object.FindObjectsOfType<kusuriScript>(), k => Assert.False(k.IsCreateTime));
		// The potion thrown to (1,3) costs one more HP. The one pressed at (1,2) and dragged onto
		// the settled potion costs another, giving 22, and is dropped rather than broken.
		Assert.Equal(22f, Global.Instance.HP);
		Assert.Empty(Object.FindObjectsOfType<kusuriBreakScript>());
	}

	[Fact]
	public void APressOnAVirusThrowsNothing() {
		StartGame();
		Pin(Viruses()[0], 0, 0);
		// A press 0.1 from the virus's centre logs the virus's name and makes no potion.
		Run("down " + At(0.1f, 0), "frames 5", "up", "frames 1");
		Assert.Empty(Object.FindObjectsOfType<kusuriScript>());
		Assert.Equal(25f, Global.Instance.HP);
		Assert.Contains("[log] Enemy1(Clone)", Output);
	}

	[Fact]
	public void AFreeVirusRecoversWhileABoxedInOneLosesHpDiesAndSinks() {
		StartGame(6);
		Pin(Viruses()[1], -2, -4);
		EnemyScript virus = Pin(Viruses()[0], 0, 0);
		virus._hp = 60;
		Run("frames 90");
		// The second virus is pinned away, so the free first virus heals above 60.
		Assert.True(virus._hp > 60);
		GameObject[] ring = Ring(0, 0);
		Run("frames 240");
		// Once ringed, the virus dies, plays its death sound, shows its down sprite and drops to
		// mass 0.1.
		Assert.True(virus.getDeath());
		Assert.Contains("one shot s03_se03", Output);
		Assert.Equal("virus1_down", virus.transform.Find("look").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0.1f, virus.GetComponent<Rigidbody>().mass);
		foreach (GameObject rock in ring) Object.Destroy(rock);
		Run("frames 60");
		// Without the rocks, the dead virus sinks below -0.3.
		Assert.InRange(virus.transform.position.y, -5f, -0.3f);
	}

	[Fact]
	public void AllEightRaysOfAVirusRingedEvenlyCount() {
		StartGame();
		EnemyScript virus = Pin(Viruses()[0], 0, 0);
		Ring(0, 0);
		Run("frames 70");
		// With a virus ringed by eight rocks, the ray measure sums to 0.8, to four decimals.
		Assert.Equal(0.8f, virus.transform.Find("base").Find("CircleRange").GetComponent<EnemyDistanceScript>().totalLen(), 4);
	}

	[Fact]
	public void WithTheMovingLiveRangeOnlyATaggedThingInRangeLetsTheRaysHurt() {
		DebugRow()._dircJugde = 1;
		StartGame();
		EnemyScript virus = Pin(Viruses()[0], 0, 0);
		virus._hp = 60;
		Ring(0, 0);
		Run("frames 90");
		Assert.True(virus._hp > 60);
		var inRange = new GameObject("drop", typeof(SphereCollider));
		inRange.tag = "Kusuri";
		inRange.GetComponent<SphereCollider>().isTrigger = true;
		// The trigger tagged Kusuri sits 0.3 above the virus, inside the moving live range.
		inRange.transform.position = new Vector3(0, 0.3f, 0);
		inRange.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Run("frames 2");
		EnemyLiveScript live = virus.transform.Find("base").Find("LiveRange").GetComponent<EnemyLiveScript>();
		// Frames with no physics step between them keep the contact.
		for (int i = 0; i < 28; i++) {
			Run("frames 1");
			Assert.True(live.attackPower() < 0, "cured at frame " + Engine.frameCount);
		}
		Assert.True(virus._hp < 60);
	}

	[Fact]
	public void AVirusBouncesOffTheWalls() {
		StartGame();
		Rigidbody virus = Viruses()[0].GetComponent<Rigidbody>();
		virus.transform.position = new Vector3(0, 4.5f, 0);
		// The virus starts 0.5 below the top wall, moving up, and within 40 frames it is moving
		// down and still inside 4.71.
		virus.velocity = new Vector3(0, 1, 0);
		Run("frames 40");
		Assert.True(virus.velocity.y < 0);
		Assert.InRange(virus.transform.position.y, 0, 4.71f);
	}
}
