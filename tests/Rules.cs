using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules the jobs rest on: the scoring of a photo and the order of trends.</summary>
public class Rules : Playing
{
    float baseLikes, spread;

    /// <summary>
    /// Back from the last post, then a photo at the aim with a trend of that category set just before it, in place
    /// of the random one that TrendsManager starts 5 s in. No item is of category NONE.
    /// </summary>
    string Shot(string aim, Category trend = Category.NONE)
    {
        Play("click UIPhoto.OnButtonPhoneBack", "wait 1.1");
        var asset = Scenes.With(new ScriptableTrend(), "trendCategory", trend);
        Object.FindObjectsOfType<PhotoManager>()[0].SetTrend(asset);
        Main.trendstuff = asset;
        float followers = Main._followers;
        baseLikes = 10 + (followers + 100) * 1.5f;
        spread = 5 + followers * 0.1f + 1;
        return Photo(aim);
    }

    /// <summary>The post's likes are the base likes times the multiplier, give or take the random spread, then times the repeat modifier.</summary>
    void AssertLikes(float multiplier, float repeat = 1f) =>
        Assert.InRange(Main._mylikesonpost, Math.Max(0, (int)((baseLikes * multiplier - spread) * repeat)), (int)((baseLikes * multiplier + spread) * repeat) + 1);

    [Fact]
    public void Framing_scores_perfect_partial_nothing_and_multiple_with_the_frame_clamped_at_the_edge()
    {
        InGame();
        Assert.Contains("GoodBadge", Shot(Dog));
        AssertLikes(1f);
        var partBird = Shot("mouse 1358 891");
        Assert.Contains("Description: Just a wing and some sky.", partBird);
        Assert.Contains("BadBadge", partBird);
        AssertLikes(0.5f * 1.2f);
        Assert.Contains("Description: A photo of... nothing?", Shot(Empty));
        AssertLikes(0.25f);
        Assert.Contains("Description: Too much going on, what is this about?", Shot(CatAndGhost));
        AssertLikes(0.25f);
        var corner = Shot("mouse 0 1080");
        Assert.Contains("Description: A purrfect cat, the internet loves it!", corner);
        Assert.Contains("PhoneFrame at (250, 835)", corner);
    }

    [Fact]
    public void Repeats_earn_a_tenth_then_nothing_until_a_trend_resets_them()
    {
        InGame();
        Shot(Dog);
        Assert.Contains("BadBadge", Shot(Dog));
        AssertLikes(1f, 0.1f);
        Shot(Dog);
        AssertLikes(1f, 0f);
        var trending = Shot(Dog, Category.DOGS);
        Assert.Contains("GoodBadge", trending);
        Assert.Contains("TrendBadge", trending);
        AssertLikes(2f);
    }

    [Fact]
    public void A_trend_item_among_several_wins_and_doubles()
    {
        InGame();
        Assert.Contains("Description: A real ghost on camera! Is this real?!", Shot(CatAndGhost, Category.SUPERNATURAL));
        AssertLikes(2f * 2f);
    }

    [Fact]
    public void Trends_never_repeat_back_to_back_but_a_single_one_returns()
    {
        InGame();
        var trends = new List<ScriptableTrend>();
        ScriptableTrend last = null;
        for (int frame = 0; trends.Count < 15 && frame < 60 * 60 * 15; frame++)
        {
            Host.Frame(Game.FrameTime);
            if (Main.trendstuff != last && (last = Main.trendstuff) != null) trends.Add(last);
        }
        Assert.Equal(15, trends.Count);
        Assert.All(trends.Zip(trends.Skip(1)), pair => Assert.NotSame(pair.First, pair.Second));

        Scenes.With(Object.FindObjectsOfType<TrendsManager>()[0], "allTrends", new List<ScriptableTrend> { trends[0] });
        // A single trend comes back after its wait; run apart, so that a reroll that never ends fails here.
        var returns = Task.Run(() =>
        {
            for (int starts = 0; starts < 2; starts++)
            {
                while (Main.trendstuff != null) Host.Frame(Game.FrameTime);
                while (Main.trendstuff == null) Host.Frame(Game.FrameTime);
            }
        });
        Assert.True(returns.Wait(TimeSpan.FromSeconds(20)));
        Assert.Same(trends[0], Main.trendstuff);
    }
}
