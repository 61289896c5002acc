/*
 * Drives the game without a screen. run builds the menu or game scene named by the first argument,
 * with the second as the player name, then advances one frame. After that it reads commands line
 * by line until the input ends or Application.quitRequested is set. Each command acts on scene
 * objects that it finds by name or by type, as a player's tap would, and prints a message instead
 * when the object is not found. "wait" advances whole frames, and "show" prints the object tree.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the menu or game scene, runs frames of 1/60 s and
/// takes typed commands, one a line, until the input ends or the game quits.
/// </summary>
public static class Program {

    const float frame = 1f / 60;

    public static void Main(string[] args) {
        run(args, Console.In);
    }

    public static void run(string[] args, TextReader input) {
        // The name defaults to "player" when no second argument is given.
        string name = args.Length > 1 ? args[1] : "player";
        if (args.Length > 0 && args[0] == "menu") {
            Scenes.menu(name);
        }
        else if (args.Length > 0 && (args[0] == "battle" || args[0] == "arena")) {
            // "battle" maps to typeGame 0 and "arena" to 1, as Scenes.game expects.
            Scenes.game(name, args[0] == "battle" ? 0 : 1);
        }
        else {
            Console.WriteLine("usage: menu|battle|arena [NAME]");
            return;
        }
        // The flag is cleared before the loop, so a quit left over from earlier in the process
        // cannot end the loop before the first command.
        Application.quitRequested = false;
        // The scene gets one frame before any command is read.
        Engine.Frame(frame);
        string line;
        // The quit flag is tested before ReadLine, so no line is consumed after a "quit".
        while (!Application.quitRequested && (line = input.ReadLine()) != null) {
            // RemoveEmptyEntries turns a blank line into an empty array, which reaches case null
            // below.
            command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    static void command(string[] words) {
        // Every word after the command is parsed with the invariant culture, and a word that does
        // not parse becomes NaN. NaN fails every range guard below, so "wait abc" falls through to
        // the usage line.
        float[] values = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        SettingsInGame settings = UnityEngine.Object.FindObjectOfType<SettingsInGame>();
        // Cases are tried in order. For "joystick" and "volume", the check that the object exists
        // comes before the value check, and only bad values reach the usage case.
        switch (words.FirstOrDefault()) {
            case null:
                break;
            case "wait" when values.Length == 1 && values[0] >= 0:
                // A wait of 0.5 s gives 0.5 × 60 = 30 frames. A wait of 0.001 s rounds to 0
                // frames, so nothing runs.
                for (int i = 0; i < Math.Round(values[0] / frame); i++) {
                    Engine.Frame(frame);
                }
                break;
            case "joystick" when GameObject.Find("Joystick") == null:
                Console.WriteLine("there is no joystick on the screen");
                break;
            case "joystick" when values.Length == 2 && values.All(v => v >= -1 && v <= 1):
                CnControls.CnInputManager.axes["Horizontal"] = values[0];
                CnControls.CnInputManager.axes["Vertical"] = values[1];
                break;
            case "shoot" when GameObject.Find("Button Shoot") == null:
                Console.WriteLine("there is no shoot button on the screen");
                break;
            case "shoot":
                // A press on a button that is not interactable, which PlayerAction sets while
                // reloading, does nothing and prints nothing.
                if (GameObject.Find("Button Shoot").GetComponent<Button>().interactable) {
                    UnityEngine.Object.FindObjectOfType<UiPlayer>().shoot();
                }
                break;
            case "hello" when UnityEngine.Object.FindObjectOfType<TitleTest>() == null:
                Console.WriteLine("there is no hello button in this scene");
                break;
            case "hello":
                UnityEngine.Object.FindObjectOfType<TitleTest>().buttontest();
                break;
            case "settings" when settings == null:
            case "volume" when settings == null:
                Console.WriteLine("there are no settings in this scene");
                break;
            case "settings":
                settings.activeUnactiveSettings();
                break;
            // In the menu scene the scrollbar sits under the inactive "settings" panel, so it can
            // only be found after "settings" toggles the panel.
            case "volume" when GameObject.Find("sounds") == null:
                Console.WriteLine("the sound scrollbar is hidden: open the settings first");
                break;
            case "volume" when values.Length == 1 && values[0] >= 0 && values[0] <= 1:
                // The scrollbar's value is set as well as the volume, so that "show" reports the
                // new value.
                GameObject.Find("sounds").GetComponent<Scrollbar>().value = values[0];
                settings.changeVolume(values[0]);
                break;
            // The game's own exit path is used when the scene has settings, and Application.Quit
            // is called directly otherwise.
            case "quit" when settings != null:
                settings.exitApp();
                break;
            case "quit":
                Application.Quit();
                break;
            case "show":
                // Only root objects start a walk, because show visits the children itself.
                foreach (GameObject g in Engine.sceneObjects.Where(g => g.transform.parent == null)) {
                    show(g.transform, g.name);
                }
                break;
            case "wait":
            case "joystick":
            case "volume":
                Console.WriteLine("usage: wait SECONDS | joystick X Y (-1 to 1) | volume V (0 to 1)");
                break;
            default:
                // words[0] exists here, because an empty line was caught by case null.
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Prints one line per object, depth first. The path is made of names joined by "/", and the
    /// position is cast to Vector2, which drops z. Details are added for each UI or player
    /// component the object has.
    /// </summary>
    static void show(Transform t, string path) {
        Vector2 p = t.position;
        string line = path + (t.gameObject.activeSelf ? " active " : " inactive ") + p;
        if (t.GetComponent<Text>() != null) line += " text \"" + t.GetComponent<Text>().text + "\"";
        if (t.GetComponent<Image>() != null) line += " image " + (t.GetComponent<Image>().enabled ? "shown" : "hidden") + " fill " + t.GetComponent<Image>().fillAmount;
        if (t.GetComponent<Button>() != null) line += t.GetComponent<Button>().interactable ? " interactable" : " not interactable";
        if (t.GetComponent<Scrollbar>() != null) line += " value " + t.GetComponent<Scrollbar>().value;
        if (t.GetComponent<PlayerAction>() != null) line += " lives " + t.GetComponent<PlayerAction>().nbrLife;
        Console.WriteLine(line);
        foreach (Transform child in t) {
            show(child, path + "/" + child.name);
        }
    }
}
