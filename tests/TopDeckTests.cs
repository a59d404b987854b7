/*
 * Tests the TopDeck page, which lists a gameplay's archetypes twice, first the new ones and then
 * all of them, filters both lists through a Radzen AutoComplete, and ends with a TopDeckList of
 * decks. A search either goes through the input, where Radzen reads the box over JS interop after
 * a delay, or calls LoadData directly. In the persisted-state tests the names and titles are ones
 * the registered data lacks, which shows that the page reads that state instead of asking the
 * services again.
 */
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using ShareComponent.Shared;
using ZENRETIA2.Shared;
using ZENRETIA2.Shared.gRPCService;

namespace TopDeckPage.Tests;

public class TopDeckTests : PageTest
{
    /// <summary>
    /// The duel-arena archetypes marked new, in the order the page lists them.
    /// </summary>
    private static readonly string[] NewNames = { "Star-Lance", "Ember/Frost", "Tide Caller" };
    /// <summary>
    /// Every duel-arena archetype, in the order the page lists and persists them.
    /// </summary>
    private static readonly string[] AllNames = { "Star-Lance", "Ember/Frost", "Night #7", "Who Wakes?", "Crystal Warden", "Tide Caller", "Iron Grove", "Moth Queen" };

    private IRenderedComponent<TopDeck> RenderPage(string gameplay = "duel-arena") => Render<TopDeck>(p => p.Add(c => c.gameplay, gameplay));

    // The archetype cards' names: the new block first, then the whole list.
    private static string[] Names(IRenderedComponent<TopDeck> cut) => cut.FindAll("p.tierlist-text").Select(p => p.TextContent).ToArray();

    [Fact]
    public void ListsTheArchetypesWithTheNewOnesFirst()
    {
        // Rendering through the router also checks that the topdeck route binds the slug.
        GoTo("/gameplay/duel-arena/topdeck");
        var cut = Render<Routes>().FindComponent<TopDeck>();

        Assert.Equal(NewNames.Concat(AllNames), Names(cut));
        // The card link carries the FixName form, in which "?" becomes "&&&".
        Assert.Contains(cut.FindAll("a"), a => a.GetAttribute("href") == "/gameplay/duel-arena/topdeck/Who Wakes&&&");
        Assert.Contains(cut.FindAll("img"), img => img.GetAttribute("src") == "https://cdn.example/storage/Archetypes/night-7.png");
        // The title uses the gameplay's name, not its slug.
        Assert.Equal("Deck Mẫu Duel Arena | Tham khảo bộ bài mẫu", cut.Instance.Title);
        Assert.Equal("https://cdn.example/storage/Gameplays/duel-arena.png", cut.Instance.Image);
    }

    [Fact]
    public void IsInEnglishOnASelroRelAddress()
    {
        // selrorel in the host switches the page to English.
        GoTo("http://selrorel.localhost/gameplay/speed-clash/topdeck");

        var cut = RenderPage("speed-clash");

        Assert.Equal("Speed Clash | Best Speed Clash Decks | Deck database | Updated Daily", cut.Instance.Title);
        Assert.Contains("Newly updated", cut.Markup);
    }

    // Types as a user does: after its delay, Radzen reads the box and hands the text to LoadData.
    private void Type(IRenderedComponent<TopDeck> cut, string text)
    {
        // Answers Radzen's read of the input with text, whatever arguments it passes.
        JSInterop.Setup<string>("Radzen.getInputValue", _ => true).SetResult(text);
        // The key press starts Radzen's delay, after which it reads the box and calls LoadData.
        cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "a" });
    }

    [Fact]
    public void SearchBoxNarrowsBothBlocksAndClearingItBringsAllBack()
    {
        var cut = RenderPage();

        Type(cut, "ember");
        // Waits up to three seconds, because the search runs after the delay and not during
        // KeyDown.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "Ember/Frost", "Ember/Frost" }, Names(cut)), TimeSpan.FromSeconds(3));
        Type(cut, "");
        cut.WaitForAssertion(() => Assert.Equal(NewNames.Concat(AllNames), Names(cut)), TimeSpan.FromSeconds(3));
    }

    [Fact]
    public void SearchRules()
    {
        var cut = RenderPage();
        var box = cut.FindComponent<RadzenAutoComplete>().Instance;
        // Calls LoadData on the renderer's dispatcher, skipping the input and its delay, so the
        // result can be checked at once.
        void Search(string text) => cut.InvokeAsync(() => box.LoadData.InvokeAsync(new LoadDataArgs { Filter = text }));

        // "/" and "-" are left out on both sides, and case is ignored.
        Search("EMBER-FROST");
        // Both sides become "emberfrost".
        Assert.Equal(new[] { "Ember/Frost", "Ember/Frost" }, Names(cut));
        Search("star/lance");
        Assert.Equal(new[] { "Star-Lance", "Star-Lance" }, Names(cut));
        // The new block keeps only the new matches while there are any, else it shows every match.
        Search("ar");
        // "ar" matches Star-Lance and Crystal Warden; only Star-Lance is new, so the new block
        // holds it alone.
        Assert.Equal(new[] { "Star-Lance", "Star-Lance", "Crystal Warden" }, Names(cut));
        Search("wa");
        // "wa" matches Who Wakes? and Crystal Warden, and neither is new, so the new block shows
        // both matches.
        Assert.Equal(new[] { "Who Wakes?", "Crystal Warden", "Who Wakes?", "Crystal Warden" }, Names(cut));
    }

    [Fact]
    public async Task UnknownGameplayShowsNotFoundUnderTheSlugsTitle()
    {
        var cut = RenderPage("no-such-game");

        // FindComponent throws unless _404 is rendered.
        cut.FindComponent<_404>();
        Assert.Empty(Names(cut));
        // With no gameplay found, the title falls back to the slug.
        Assert.Equal("Deck Mẫu no-such-game | Tham khảo bộ bài mẫu", cut.Instance.Title);

        // The circuit, after prerendering persisted the null list, shows the same, and a search leaves it so.
        State.TriggerOnPersisting();
        cut = RenderPage("no-such-game");
        await cut.InvokeAsync(() => cut.FindComponent<RadzenAutoComplete>().Instance.LoadData.InvokeAsync(new LoadDataArgs { Filter = "ember" }));
        cut.FindComponent<_404>();
        Assert.Equal("Deck Mẫu no-such-game | Tham khảo bộ bài mẫu", cut.Instance.Title);
    }

    [Fact]
    public void TopDeckListShowsTheGameplaysSixNewestDecks()
    {
        var list = RenderPage().FindComponent<TopDeckList>();

        // The page's six decks in the order the list shows them; two of them belong to Who Wakes?.
        Assert.Equal(new[] { "Moth Queen Swarm 1", "Iron Grove Growth 1", "Tide Caller Swarm 1", "Crystal Warden Wall 1", "Who Wakes? Ramp 2", "Who Wakes? Ramp 1" },
            list.FindAll("a b").Select(b => b.TextContent));
        // Each deck links to its archetype's details page under the escaped name and names the
        // archetype below.
        Assert.Equal("/gameplay/duel-arena/topdeck/Who Wakes&&&", list.FindAll("a").Last().GetAttribute("href"));
        Assert.Equal("Who Wakes?", list.FindAll("a small").Last().TextContent);
    }

    [Fact]
    public void CarriesItsDataFromPrerenderingToTheCircuit()
    {
        RenderPage();
        State.TriggerOnPersisting();
        // The full list is persisted in list order, not new first.
        Assert.True(State.TryTake<List<DeckArchetype>>("AllItem", out var persisted));
        Assert.Equal(AllNames, persisted.Select(a => a.Name));

        // Names the stand-in does not know show that the services are not asked again.
        State.Persist("game", new GameplayTypeV2 { Name = "Kept Game", Image = "Gameplays/kept.png" });
        // Kept One is new, so it appears in both blocks, and Kept Two appears only in the full
        // list.
        State.Persist("AllItem", new List<DeckArchetype> { new() { Name = "Kept One", IsNew = true }, new() { Name = "Kept Two" } });
        var cut = RenderPage();

        Assert.Equal(new[] { "Kept One", "Kept One", "Kept Two" }, Names(cut));
        Assert.Equal("Deck Mẫu Kept Game | Tham khảo bộ bài mẫu", cut.Instance.Title);
        // The persisted image path comes out with the CDN prefix.
        Assert.Equal("https://cdn.example/storage/Gameplays/kept.png", cut.Instance.Image);
    }
}
