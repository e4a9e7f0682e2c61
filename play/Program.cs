// The start: with Unity absent it does the engine's part (registers what each scene holds, loads scene 0 and runs
// frames) and the device's (reads input lines: taps, keys, the finger, push notifications, waiting, the screen).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		EngineLoop.Start(Scenes.FIRST);
		var device = new Device(Console.Out);
		string line;
		while (!EngineLoop.quit && (line = Console.ReadLine()) != null)
			device.Command(line);
		PlayerPrefs.Save();
		return 0;
	}
}
