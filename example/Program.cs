using System;
using UnityEngine;

// Loads level 0, then runs each typed line until the input ends or the program quits.
Example.Host.Start();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) Console.Write(Example.Host.Exec(line));
