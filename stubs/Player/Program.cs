// The Unity player's stand-in: the program that starts the game.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("no scene is registered yet");
		return 0;
	}
}
