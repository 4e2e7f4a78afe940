// The start: stands in for the Unity player. Plays the game from typed commands, one a line.
using UnityEngine;

Console.WriteLine(Game.Help);
Console.Write(Game.Start());
for (string line; !Host.Quitting && (line = Console.ReadLine()) != null;)
    Console.Write(Game.Do(line));
if (Host.Quitting) Console.WriteLine("The game quit.");
