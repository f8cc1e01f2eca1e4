// The start: a console host that does the engine's part. It starts the game server stand-in on this machine,
// builds scene 0 and reads typed commands until the input ends (see README).
using System;

public static class Program
{
	public static void Main()
	{
		using (Host host = new Host())
		{
			Console.WriteLine("Game server stand-in at " + host.server.BaseUrl + "; type look, tap Type.Method [arg], tilt x y, stick x y, key Name, press Name, release Name, pointer x y, wait seconds, set Object value, quit");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				string output = host.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
		}
	}
}
