// The Unity player stand-in: builds the main scene as the game holds it, runs the first frames,
// then reads one command a line from standard input and runs it and one frame after it:
// tap NAME, touch, hit NAME, wait SECONDS, show. End of input quits.
using System;
using System.Globalization;
using UnityEngine;

new GameObject("game").AddComponent<game>();
new GameObject("TpTalkingData").AddComponent<TpTalkingData>();
Host.Wait(0.5f);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1].Trim() : "";
    Console.WriteLine("> " + line.Trim());
    try
    {
        switch (words[0])
        {
            case "tap":
                Host.Tap(arg);
                break;
            case "touch":
                Host.Touch();
                break;
            case "hit":
                Host.Hit(arg);
                break;
            case "wait":
                Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Host.Show());
                break;
            case "":
                continue;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                continue;
        }
        Host.Frame();
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e);
    }
}
