// Does the engine's part: builds the game's two scenes and plays them from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Play
{
    // Makes the prefabs, registers the two scenes and loads the menu.
    public static void Build()
    {
        // Made before the first Frame sets Engine.loaded, these objects stay out of
        // Engine.objects, so they get no updates and serve only as templates for
        // Object.Instantiate.
        var feather = new GameObject("feather");
        feather.AddComponent<SpriteRenderer>();
        var f = feather.AddComponent<Feather>();
        f.feathers = new[] { new Sprite(), new Sprite() };
        f.lifetime = 1;
        f.scrollSpeed = 5;
        f.spreadSpeed = 4;
        f.spreadDecay = 0.9f;
        f.fallSpeed = 3;
        GameObject[] cars = { Car(2), Car(3) };
        var section = new GameObject("section");
        section.AddComponent<LevelSection>();

        // Each builder runs inside Engine.Frame just after the object list is cleared, so every
        // load makes fresh objects while the prefabs above are shared by all loads.
        Engine.scenes["menu"] = () =>
        {
            new GameObject("menu").AddComponent<MenuButton>();
            var music = new GameObject("music").AddComponent<AudioSource>();
            music.clip = new AudioClip { name = "menu theme", length = 60 };
            // The AudioPlayer's clip field holds the AudioSource itself, not its AudioClip.
            music.gameObject.AddComponent<AudioPlayer>().clip = music;
        };
        Engine.scenes["main"] = () =>
        {
            var m = new GameObject("_main").AddComponent<_main>();
            m.scrollSpeed = 5;
            m.levelSpawnX = 20;
            m.levelDestroyX = -40;
            m.levelSections = new[] { section };
            m.cars = cars;
            m.deadText = new GameObject("deadText");
            m.deadText.SetActive(false);
            m.pigeon = new GameObject("pigeon");
            m.pigeon.transform.localPosition = new Vector3(-6, 0, 0);
            var p = m.pigeon.AddComponent<Pigeon>();
            p.hitpoints = 3;
            p.scrambleTime = 2;
            p.lowerLimit = -4.5f;
            p.higherLimit = 4.5f;
            p.gravity = 1;
            p.gravityLimit = 0.2f;
            p.flyPower = 2;
            p.flyLimit = 0.2f;
            p.radius = 0.5f;
            p.featherCount = 5;
            p.feather = feather;
            foreach (int x in new[] { -20, 0, 20 })
            {
                // Only the copies at x = -20, 0 and 20 get the _main; the prefab's own _m stays
                // unset.
                Object.Instantiate(section, new Vector3(x, 0, 0), Quaternion.identity).GetComponent<LevelSection>()._m = m;
            }
            var story = new GameObject("story").AddComponent<StoryTeller>();
            story.pigeon = p;
            story.startDelay = 1;
            story.sentenceDelay = 2;
            story.auSrc = story.gameObject.AddComponent<AudioSource>();
            story.normalSentences = Sentences(w => w);
            // Garbled, each word is said backwards.
            story.scrambledSentences = Sentences(w => new string(w.Reverse().ToArray()));
            new GameObject("help").AddComponent<HelpScreen>();
        };
        // Only records the name; the menu builder runs at the start of the next Engine.Frame.
        SceneManager.LoadScene("menu");
    }

    static GameObject Car(float length)
    {
        var car = new GameObject("car");
        car.AddComponent<Car>();
        car.AddComponent<BoxCollider2D>().size = new Vector2 { x = length, y = 1 };
        return car;
    }

    static List<Sentence> Sentences(Func<string, string> say)
    {
        string[] told = { "the pigeon flies home", "cars rush below" };
        // Makes one 0.3-second clip per word, named by say: the second line gives cars, rush and
        // below, or srac, hsur and woleb when scrambled.
        return told.Select(s => new Sentence { words = s.Split(' ').Select(w => new AudioClip { name = say(w), length = 0.3f }).ToList() }).ToList();
    }

    public static void Main()
    {
        Build();
        // The empty first line runs one frame with no command, which loads the menu; the loop
        // stops at end of input, when ReadLine gives null, or on quit.
        for (string line = ""; line != null && !Engine.quit; line = Console.ReadLine())
        {
            // The second word gives the seconds to run; if it is missing or not a number, seconds
            // stays 0.
            float.TryParse(line.Split(' ').ElementAtOrDefault(1), CultureInfo.InvariantCulture, out float seconds);
            var menu = Object.FindObjectOfType<MenuButton>();
            // The menu is looked up before the frames run, so play and quit work only while a
            // MenuButton is active.
            if (menu && line == "play")
            {
                menu.PlayGame();
            }
            if (menu && line == "quit")
            {
                menu.QuitGame();
            }
            if (line.StartsWith("fly"))
            {
                Input.held.Add("Fly");
            }
            // Runs max(1, round(seconds / 0.02)) frames: fly 0.5 gives 25 frames with Fly held,
            // and a bare command gives one frame.
            for (int i = 0; i < Math.Max(1, Math.Round(seconds / Time.fixedDeltaTime)) && !Engine.quit; i++)
            {
                Engine.Frame();
            }
            Input.held.Remove("Fly");
            var pigeon = Object.FindObjectOfType<Pigeon>();
            // Counts the active objects by name, such as section x3.
            var objects = Object.FindObjectsOfType<Transform>().GroupBy(t => t.gameObject.name).Select(g => g.Key + " x" + g.Count());
            Console.WriteLine($"{Time.time:0.00}s: {string.Join(", ", objects)}" + (pigeon ? $"; pigeon y {pigeon.transform.localPosition.y:0.00}, hp {pigeon.hitpoints}" : ""));
        }
    }
}
