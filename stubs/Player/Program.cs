// Stand-in for the Unity player's start: `dotnet run --project stubs/Player`.
using System;

public static class Program
{
    public static void Main()
    {
        Player.Boot();
        Player.Run(Console.In, Console.Out);
        Player.Quit();
    }
}
