// Plays the host of PuttOnly: the mod loader creates the plugin and calls its Awake, then the
// game swings, aims and passes console lines, each read from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PuttOnly;
using UnityEngine;

const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

var plugin = new Plugin();
// Awake is looked up with non-public members included and run once before the input loop, so
// whatever it sets up is in place before the first swing.
typeof(Plugin).GetMethod("Awake", Any).Invoke(plugin, null);

var ball = new Hittable();
GameManager.LocalPlayerAsGolfer = new PlayerGolfer();
// A second golfer facing +x; remote lines name it as hitter, so a swing with no level part can be
// seen to take this facing.
var other = new PlayerGolfer();
other.transform.forward = new Vector3(1f, 0f, 0f);

var handler = typeof(Hittable).GetMethods(Any).First(m => m.Name.StartsWith("UserCode_CmdHitWithGolfSwing"));
// Every method in the plugin's assembly that carries CCommandAttribute, keyed by the attribute's
// Name; two commands with the same name would make ToDictionary throw.
var commands = typeof(Plugin).Assembly.GetTypes().SelectMany(t => t.GetMethods(Any))
    .Where(m => m.GetCustomAttribute<CCommandAttribute>() != null)
    .ToDictionary(m => m.GetCustomAttribute<CCommandAttribute>().Name);

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits into the command word and the rest of the line; leading spaces are skipped, and a
    // blank line gives no words.
    var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }

    // rest stays null when only the command word was typed.
    var rest = words.Length > 1 ? words[1] : null;
    if (words[0] == "swing" || words[0] == "remote")
    {
        // Expects three numbers, as in "swing 3 5 4", read with the invariant culture so a dot is
        // the decimal mark whatever the machine's locale.
        var n = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        var direction = new Vector3(n[0], n[1], n[2]);
        if (words[0] == "swing")
        {
            ball.HitWithGolfSwing(direction, false, GameManager.LocalPlayerAsGolfer);
        }
        else
        {
            // The handler runs directly on the ball with the second golfer as hitter, so this
            // swing is not the local player's.
            handler.Invoke(ball, new object[] { direction, false, other });
        }

        Console.WriteLine($"ball gets {ball.LastDirection}, putt {ball.LastIsPutt}");
    }
    else if (words[0] == "aim")
    {
        GameManager.LocalPlayerAsGolfer.SetPitch(float.Parse(rest, CultureInfo.InvariantCulture));
        Console.WriteLine($"pitch {GameManager.LocalPlayerAsGolfer.Pitch.ToString(CultureInfo.InvariantCulture)}");
    }
    else if (commands.TryGetValue(words[0], out var command))
    {
        // With no argument, the command's first parameter default is passed, so a bare "puttOnly"
        // reaches it as if called with no argument.
        command.Invoke(null, new[] { rest ?? command.GetParameters()[0].DefaultValue });
    }
    else
    {
        Console.WriteLine($"Unknown command: {words[0]}");
    }
}
