using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds a scene, runs the frame loop and feeds it the player's input from standard
/// input, one a line, printing the HUD and the scene's state after each line.
/// Usage: dotnet run --project example -- SCENE [GAME]
/// </summary>
public static class Program
{
    private static readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "";
        string game = args.Length > 1 ? args[1] : "tower";
        if (!Scenes.builders.ContainsKey(scene) || !Scenes.builders.ContainsKey(game))
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE [GAME]\nscenes: " + string.Join(", ", Scenes.builders.Keys));
            return 2;
        }
        // The game scene is build index 1, which the loading and upgrade screens load.
        Host.scenes[1] = Scenes.builders[game];
        Host.Open(Scenes.builders[scene]);
        string shown = Scenes.current;
        Console.WriteLine("== scene " + shown);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string problem = Do(line);
            if (problem.Length > 0)
            {
                Console.WriteLine("  " + problem);
            }
            if (Scenes.current != shown)
            {
                shown = Scenes.current;
                Console.WriteLine("== scene " + shown + " loaded (build index 1)");
            }
            Console.WriteLine(Report());
        }
        return 0;
    }

    /// <summary>Plays one input line; returns what is wrong with it, or nothing.</summary>
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ');
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(arg));
                return "";
            case "click":
                Hold(0f);
                return "";
            case "hold":
                Hold(float.Parse(arg));
                return "";
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, out key))
                {
                    return "no key " + arg;
                }
                Input.SetKey(key, true);
                Host.Step();
                Input.SetKey(key, false);
                Host.Step();
                return "";
            case "aim":
                return Aim(arg);
            case "press":
                return Press(arg, words.Length > 2 ? (int?)int.Parse(words[2]) : null);
            case "hud":
                return "";
        }
        return "unknown input: " + line;
    }

    /// <summary>Mouse button 0 down for a frame, or for the given seconds, then up.</summary>
    private static void Hold(float seconds)
    {
        Input.SetMouse(true);
        Host.Step();
        Host.Run(seconds);
        Input.SetMouse(false);
        Host.Step(2);
    }

    /// <summary>Turns the phone, and with it the camera and the gyroscope, to face the object.</summary>
    private static string Aim(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return "nothing named " + name;
        }
        Aim(target.transform);
        return "";
    }

    public static void Aim(Transform target)
    {
        Transform cam = Camera.main.transform;
        Quaternion look = Quaternion.LookRotation(target.position - cam.position);
        Input.gyro.attitude = look;
        cam.rotation = look;
        Host.Step();
    }

    /// <summary>A UI button: calls the scene's public method of that name.</summary>
    private static string Press(string method, int? value)
    {
        int given = value.HasValue ? 1 : 0;
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != method || ps.Length < given || Array.FindAll(ps, p => !p.IsOptional).Length > given)
                {
                    continue;
                }
                object[] args = Array.ConvertAll(ps, p => p.DefaultValue);
                if (value.HasValue)
                {
                    args[0] = value.Value;
                }
                m.Invoke(mb, args);
                Host.Step();
                return "";
            }
        }
        return "no button " + method;
    }

    /// <summary>The HUD, the scene's state and the sounds played since the last report.</summary>
    public static string Report()
    {
        string text = string.Format("  t={0:F1}s", Time.time);
        UISceneCommonView hud = UISceneCommonView.m_UISceneCommonView;
        if (hud != null)
        {
            text += string.Format(" | HP {0:F2} | ammo {1:F2} | score {2} | kills {3} | heal/shield skill {4} | gun skill {5} | level over: {6}",
                hud.hpBar.fillAmount, hud.bulletBar.fillAmount, hud.scoreText.text, hud.killedText.text, Cooldown(hud.addHPSkillMask), Cooldown(hud.switchGunSkillMask),
                !hud.levelOverView.activeSelf ? "no" : (hud.winView.activeSelf ? "SUCCESS" : "FAILURE") + " panel, score " + hud.levelOverScoreText.text);
        }
        var sounds = new List<string>();
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            int seen;
            heard.TryGetValue(source, out seen);
            for (int i = seen; i < source.played.Count; i++)
            {
                sounds.Add(source.played[i].name);
            }
            heard[source] = source.played.Count;
        }
        return text + "\n  " + Scenes.status() + (sounds.Count > 0 ? "\n  sounds: " + string.Join(" ", sounds) : "");
    }

    private static string Cooldown(Image mask)
    {
        return mask.fillAmount > 0f ? string.Format("cooling {0:F0}%", mask.fillAmount * 100) : "ready";
    }
}
