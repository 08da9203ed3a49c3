// The host start: builds the portal scene, then plays the player's part from typed commands.
using System;

static class Program {
	static void Main() {
		Console.WriteLine("started");
	}
}
