/*
 * xUnit tests that build the example's scenes with Play.Build, step them with Engine.Frame and
 * check the active objects found through FindObjectsOfType. Menu, Game and CarOn set up the states
 * the tests start from, and Run turns seconds into frames. Engine, Input and Time keep static
 * state, and each test's Build and scene load replace the previous test's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, named as there, on the scenes as the example builds them.
public class JobTests
{
    static void Run(float seconds)
    {
        // Steps round(seconds / 0.02) frames: Run(1) is 50 frames and Run(0.06f) three; unlike
        // Main there is no minimum, so Run(0.005f) runs none.
        for (int i = 0; i < System.Math.Round(seconds / Time.fixedDeltaTime); i++)
        {
            Engine.Frame();
        }
    }

    static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();

    static MenuButton Menu()
    {
        Play.Build();
        Run(0.02f);
        return Object.FindObjectOfType<MenuButton>();
    }

    // The pigeon of a new game, landed at lowerLimit.
    static Pigeon Game()
    {
        Menu().PlayGame();
        Run(1);
        return Object.FindObjectOfType<Pigeon>();
    }

    // A car standing on the pigeon hits it.
    static GameObject CarOn(Pigeon pigeon)
    {
        // The copy keeps the prefab's box collider and sits at the pigeon's position; one frame
        // then lets the scene react.
        var car = Object.Instantiate(All<_main>()[0].cars[0], pigeon.transform.localPosition, Quaternion.identity);
        Run(0.02f);
        return car;
    }

    [Fact]
    public void PlayButton()
    {
        Assert.NotNull(Game());
        Assert.Empty(All<MenuButton>());
    }

    [Fact]
    public void QuitButton()
    {
        Menu().QuitGame();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Music()
    {
        Menu();
        Assert.True(All<AudioSource>()[0].isPlaying);
    }

    [Fact]
    public void Help()
    {
        Game();
        // After Game's second, the help screen is still there 2.9 s later and gone 0.2 s after
        // that.
        Run(2.9f);
        Assert.Single(All<HelpScreen>());
        Run(0.2f);
        Assert.Empty(All<HelpScreen>());
    }

    [Fact]
    public void Flight()
    {
        var pigeon = Game();
        Input.held.Add("Fly");
        Run(1.5f);
        Input.held.Remove("Fly");
        Assert.Equal(pigeon.higherLimit, pigeon.transform.localPosition.y);
        Run(2);
        Assert.Equal(pigeon.lowerLimit, pigeon.transform.localPosition.y);
    }

    [Fact]
    public void Traffic()
    {
        Game();
        Run(3.9f);
        Assert.Empty(All<Car>());
        Run(0.2f);
        var car = Assert.Single(All<Car>());
        Assert.InRange(car.speed, 5, 20);
        Assert.InRange(car.transform.localPosition.y, -4.5f, 4.5f);
        Run(0.6f);
        Assert.InRange(All<Car>().Length, 2, 3);
        car.transform.localPosition = new Vector3(-24.95f, 0, 0);
        Run(0.02f);
        Assert.DoesNotContain(car, All<Car>());
    }

    [Fact]
    public void Scrolling()
    {
        Game();
        var first = All<LevelSection>().OrderBy(s => s.transform.localPosition.x).First();
        float x = first.transform.localPosition.x;
        Run(1);
        // Sections scroll at scrollSpeed 5 units a second, so 50 frames lower x by 5, compared to
        // three decimals.
        Assert.Equal(x - 5, first.transform.localPosition.x, 3);
        Run(2.1f);
        var sections = All<LevelSection>();
        Assert.DoesNotContain(first, sections);
        Assert.Equal(3, sections.Length);
        Assert.InRange(sections.Max(s => s.transform.localPosition.x), 19, 20);
    }

    [Fact]
    public void Hit()
    {
        var pigeon = Game();
        CarOn(pigeon);
        Assert.Equal(2, pigeon.hitpoints);
        // One hit takes hitpoints from 3 to 2 and leaves featherCount, 5, feathers.
        Assert.Equal(pigeon.featherCount, All<Feather>().Length);
        Run(1.9f);
        Assert.Equal(2, pigeon.hitpoints);
        // Scrambling lasts scrambleTime, 2 s: still on after 1.9 s, off after 2.1 s.
        Assert.True(pigeon.IsScrambled());
        Run(0.2f);
        Assert.False(pigeon.IsScrambled());
    }

    [Fact]
    public void Feathers()
    {
        var pigeon = Game();
        CarOn(pigeon);
        Run(0.5f);
        Assert.All(All<Feather>(), f =>
        {
            Assert.Contains(f.GetComponent<SpriteRenderer>().sprite, f.feathers);
            Assert.True(f.transform.localPosition.x < pigeon.transform.localPosition.x - 1);
        });
        Run(0.5f);
        Assert.Empty(All<Feather>());
    }

    [Fact]
    public void Story()
    {
        var pigeon = Game();
        var story = All<StoryTeller>()[0];
        Assert.Null(story.auSrc.clip);
        Run(0.06f);
        Assert.Same(story.normalSentences[0].words[0], story.auSrc.clip);
        CarOn(pigeon);
        // Word clips last 0.3 s, so 0.3 s after the hit the clip is the second word of the first
        // scrambled sentence.
        Run(0.3f);
        Assert.Same(story.scrambledSentences[0].words[1], story.auSrc.clip);
        Run(7);
        Assert.Same(story.normalSentences[1].words.Last(), story.auSrc.clip);
        Assert.False(story.auSrc.isPlaying);
    }

    [Fact]
    public void Death()
    {
        var pigeon = Game();
        for (int i = 0; i < 3; i++)
        {
            // Each car is destroyed after its hit, so each of the three hits, matching hitpoints
            // 3, comes from a new car.
            Object.Destroy(CarOn(pigeon));
            Run(0.02f);
        }
        Assert.True(All<_main>()[0].deadText.activeSelf);
        Input.held.Add("Fly");
        Run(1);
        Input.held.Remove("Fly");
        Assert.True(pigeon.transform.localPosition.y < pigeon.lowerLimit);
        Run(3.8f);
        Assert.Empty(All<MenuButton>());
        // With 1 s of flying and 3.8 s more, the menu is absent 4.8 s after the death check and
        // present by 5.2 s.
        Run(0.4f);
        Assert.Single(All<MenuButton>());
    }
}
