using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameClassesTests
{
	[Fact]
	public void ProgressSavedByDataManagerComesBackAfterARestart()
	{
		using (TestGame game = new TestGame())
		{
			DataManager.instance.SetGameProgressLocally(new LevelProgressTemplate { difficulty = Difficulty.Intermediate, completedTier = 2, isD2Completed = true, score = 450, cliffTime = 12, redWaxCount = 3 }, 2);
			game.Restart();
			GlobalUtility.currentLevel = 2;
			GlobalUtility.GetGameProgress();
			Assert.Equal(new object[] { Difficulty.Intermediate, 2, false, true, 450, 12, 3, true },
				new object[] { GlobalUtility.difficulty, GlobalUtility.currentTier, GlobalUtility.isD1Complete, GlobalUtility.isD2Complete, GlobalUtility.level2Score, GlobalUtility.level2CliffTime, GlobalUtility.redWaxCount, GlobalUtility.isGameProgressLoaded });
		}
	}

	[Fact]
	public void LandingPadRaisesItsZoneWhileTheSkiersControllerIsInside()
	{
		using (TestGame game = new TestGame())
		{
			Engine.Load(1);
			LandingPad pad = Object.FindObjectsOfType<LandingPad>().First(p => p.landingZone == LandingPad.LandingZone.D1);
			List<bool> seen = new List<bool>();
			LandingPad.OnLandingZone record = seen.Add;
			LandingPad.onD1 += record;
			CharacterController skier = HuckItCharacterControllerNew.instance.GetComponent<CharacterController>();
			skier.transform.position = pad.transform.position + new Vector3(0, 1, -30);
			skier.Move(new Vector3(0, 0, 30));
			skier.Move(new Vector3(0, 0, 30));
			LandingPad.onD1 -= record;
			Assert.Equal(new[] { true, false }, seen);
		}
	}
}
