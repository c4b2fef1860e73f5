// Starts the example host in scene 0, or in the scene that the arguments name, and feeds it the
// commands on standard input, one a line, until the input ends or the game quits.
using System;

int scene = args.Length == 0 ? 0 : Array.IndexOf(Host.SceneNames, string.Join(" ", args));
if (scene < 0)
{
    Console.WriteLine("no scene named " + string.Join(" ", args) + "; the scenes are " + string.Join(", ", Host.SceneNames));
    return 1;
}
var host = new Host(scene);
Console.WriteLine(host.State());
for (string line; !host.Ended && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(host.Do(line));
}
return 0;
