using System.IO;
using UnityEngine;
using Xunit;

public class SlopeTests
{
	[Fact]
	public void Dev()
	{
		using (var game = new TestGame())
		{
			var sb = new System.Text.StringBuilder(); sb.AppendLine("lvl " + GlobalUtility.currentLevel + " marks " + (HuckItCharacterControllerNew.skiMarks == null));
			foreach (string line in File.ReadAllLines("/tmp/slopedev/cmds.txt"))
			{
				if (line == "load1") { Engine.Load(1); sb.AppendLine("> load1"); continue; }
				if (line.StartsWith("frames ")) { Engine.Run(int.Parse(line.Substring(7)) / 30f); continue; }
				if (line.StartsWith("pos")) { var s = HuckItCharacterControllerNew.instance; sb.AppendLine("pos " + s.transform.position + " fwd " + s.innerHuckItCharacter.forward + " zone " + GameManager.Instance.currentLandingZone + " crashed " + s.isCrashed + " t " + Time.time + " ts " + Time.timeScale + " g " + s.controller.isGrounded + " v " + s.controller.velocity.magnitude + " eul " + s.innerHuckItCharacter.eulerAngles + " trick " + GameManager.Instance.trickDetails + " x" + GameManager.Instance.inAirMovementPoints); continue; }
				if (line.StartsWith("until ")) { float z = float.Parse(line.Substring(6)); for (int i = 0; i < 900 && HuckItCharacterControllerNew.instance.transform.position.z < z; i++) Engine.Frame(); sb.AppendLine("until " + z + " t " + Time.time); continue; }
				if (line.StartsWith("trace "))
				{
					int n = int.Parse(line.Substring(6));
					for (int i = 0; i < n; i++) { Engine.Frame(); var s = HuckItCharacterControllerNew.instance; if (s) sb.AppendLine("  " + s.transform.position + " z " + GameManager.Instance.currentLandingZone + " g " + s.controller.isGrounded + " c " + s.isCrashed + " ts " + Time.timeScale); }
					continue;
				}
				sb.AppendLine("> " + line).AppendLine(game.host.Execute(line));
			}
			File.WriteAllText("/tmp/slopedev/out.txt", sb.ToString() + "\nERRORS:\n" + string.Join("\n", Engine.Errors));
			Engine.Errors.Clear();
		}
	}
}
