using System.IO;
using UnityEngine;
using Xunit;

public class SlopeJobsScratch
{
	[Fact]
	public void JobsDev()
	{
		using (var game = new TestGame())
		{
			var sb = new System.Text.StringBuilder();
			foreach (string line in File.ReadAllLines("/tmp/jobsdev/cmds.txt"))
			{
				if (line.StartsWith("#")) { var code = line.Substring(1); if (code == "cs") { Engine.Load(1); } if (code == "v1") GlobalUtility.videoNumber = 1; if (code == "st") sb.AppendLine("video " + GlobalUtility.videoNumber + " need " + GlobalUtility.needToShowTutorialVideo + " tier " + GameManager.Instance.CurrentTier + " lvl " + GameManager.Instance.CurrentLevel + " d " + GlobalUtility.difficulty + " fail " + InGameView.landingFailureCount + " bonus " + GlobalUtility.isBonusLevel); continue; }
				if (line.StartsWith("trace "))
				{
					int n = int.Parse(line.Substring(6));
					for (int i = 0; i < n; i++) { Engine.Frame(); var s = HuckItCharacterControllerNew.instance; if (s) sb.AppendLine("  wind " + GameManager.windDirection.x + " sock " + Object.FindObjectOfType<WindSock>()?.innerWindSock.localEulerAngles + " on " + Object.FindObjectOfType<WindSock>()?.innerWindSock.gameObject.activeSelf + " t " + Time.time.ToString("f2") + " " + s.transform.position + " zone " + GameManager.Instance.currentLandingZone + " g " + s.controller.isGrounded + " ready " + s.IsReadyForJump + " tut " + s._isLiveTutorialPlaying + " ts " + Time.timeScale); }
					continue;
				}
				sb.AppendLine("> " + line).AppendLine(game.host.Execute(line));
			}
			File.WriteAllText("/tmp/jobsdev/out.txt", sb.ToString() + "\nERRORS:\n" + string.Join("\n", Engine.Errors));
			Engine.Errors.Clear();
		}
	}
}
