/*
 * Tests TopDeckDetails against the duel-arena data that Program.AddServices registers, checking
 * what a user sees: the archetype header, the deck names on the current page, the pager and the
 * links. A page renders either through the router after GoTo or directly with a route name, which
 * must be in its FixName form, as the list page's links give it. Restored seeds the persisted
 * state with an archetype the services do not know, so anything shown can only come from that
 * state. Six decks fill a page, and the pager shows up to two page numbers either side of the
 * current one.
 */
using AngleSharp.Dom;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ShareComponent.Shared;
using ShareLoading;
using ZENRETIA2.Shared;

namespace TopDeckPage.Tests;

public class TopDeckDetailsTests : PageTest
{
    /// <summary>
    /// name is the route value, so an archetype with "/", "#" or "?" must be passed escaped, e.g.
    /// "Ember***Frost" for Ember/Frost.
    /// </summary>
    private IRenderedComponent<TopDeckDetails> RenderPage(string name) => Render<TopDeckDetails>(p => p.Add(c => c.gameplay, "duel-arena").Add(c => c.name, name));

    private static string[] DeckNames(IRenderedComponent<TopDeckDetails> cut) => cut.FindComponents<DeckView>().Select(d => d.Instance.Deck.Name).ToArray();

    // Star-Lance's decks n to m as the page lists them, newest first.
    private static string[] StarLance(int from, int to) => Enumerable.Range(to, from - to + 1).Reverse().Select(i => $"Star-Lance Build {i}").ToArray();

    // The pager as a user sees it: << < for first and previous, [n] for the current page, > >> for next and last.
    private static string Pager(IRenderedComponent<TopDeckDetails> cut) => string.Join(" ", cut.FindAll("nav li:not(.d-sm-none)").Select(li =>
        li.ClassList.Contains("active") ? $"[{li.QuerySelector("span")!.FirstChild!.TextContent}]"
        : li.QuerySelector("i") is { } icon ? new string(icon.ClassName!.Contains("left") ? '<' : '>', li.QuerySelectorAll("i").Length)
        : li.TextContent));

    /// <summary>
    /// Matches the link text exactly, so "2" cannot pick a "12"; First throws and fails the test
    /// when that page number is not shown.
    /// </summary>
    private static void ClickPage(IRenderedComponent<TopDeckDetails> cut, string number) => cut.FindAll("a.page-link").First(a => a.TextContent == number).Click();

    /// <summary>
    /// Squeezes runs of spaces to one, so text spread over indented markup compares as one line; it
    /// does not split on newlines.
    /// </summary>
    private static string Text(IElement element) => string.Join(" ", element.TextContent.Split(' ', StringSplitOptions.RemoveEmptyEntries));

    [Fact]
    public void ShowsTheArchetypeAndItsNewestSixDecks()
    {
        // Going through Routes also checks that the route template binds both gameplay and name.
        GoTo("/gameplay/duel-arena/topdeck/Star-Lance");
        var cut = Render<Routes>().FindComponent<TopDeckDetails>();

        Assert.Equal("Thông tin chi tiết của Star-Lance", Text(cut.Find("p.tierlist-text")));
        Assert.Equal("https://cdn.example/storage/Archetypes/star-lance.png", cut.Find("article img").GetAttribute("src"));
        // Star-Lance has 31 decks at six a page, so page 1 holds Builds 31 to 26 and there are
        // ceil(31/6) = 6 pages.
        Assert.Equal(StarLance(31, 26), DeckNames(cut));
        Assert.Equal("[1] 2 3 ... > >>", Pager(cut));
        Assert.Equal("/gameplay/duel-arena/topdeck/Star-Lance", cut.Find("a.btn-primary").GetAttribute("href"));
        // The archetype's own description follows the fixed lead-in; the Restored tests show its
        // HTML tags are stripped.
        Assert.Equal("Tất cả các Deck của Star-Lance của game DUEL ARENA. Fast beam attackers that strike first.", cut.Instance.Description);
        Assert.Equal("https://cdn.example/storage/Archetypes/star-lance.png", cut.Instance.Image);
    }

    [Fact]
    public void IsInEnglishOnAMetaDuelistAddress()
    {
        // The host, not the path, picks the language: metaduelist in the address switches the page
        // to English.
        GoTo("http://metaduelist.localhost/gameplay/duel-arena/topdeck/Star-Lance");

        var cut = RenderPage("Star-Lance");

        Assert.Equal("Star-Lance Breakdown", Text(cut.Find("p.tierlist-text")));
        Assert.Equal("Decklist Star-Lance | Sample Decks for Star-Lance | Yu-Gi-Oh! DUEL ARENA", cut.Instance.Title);
        Assert.Equal("Check all decks of Star-Lance", cut.Find("a.btn-primary").TextContent);
        Assert.Equal("Card list", cut.FindComponent<DeckView>().Find(".badge").TextContent);
    }

    [Fact]
    public void PageLinkShowsThatPageAndScrollsUp()
    {
        var cut = RenderPage("Star-Lance");

        ClickPage(cut, "2");

        Assert.Equal(StarLance(25, 20), DeckNames(cut));
        // Loose JS mode lets the ScrollUp call through without a setup, and VerifyInvoke fails
        // unless the page link made it.
        JSInterop.VerifyInvoke("ScrollUp");
    }

    [Fact]
    public void DeckViewShowsTheDeckCollapsedAndTheLogoOpensTheFirst()
    {
        // Ember***Frost is FixName("Ember/Frost"), and the summary shows the name unescaped.
        var cut = RenderPage("Ember***Frost");
        var deck = cut.FindComponent<DeckView>();

        Assert.Equal("Ember/Frost Swap 3 Danh sách lá bài", Text(deck.Find("summary")));
        Assert.Equal(new[] { "Kiln Golem", "Rime Veil", "Cinder Fox" }, deck.FindAll("li").Select(li => li.TextContent));
        Assert.False(deck.Find("details").HasAttribute("open"));
        // The hidden logo's onload runs showFirstDeckView() in the browser, while the markup
        // itself leaves every deck closed.
        var logo = cut.Find("img.d-none");
        Assert.Equal("http://localhost/images/logo.png", logo.GetAttribute("src"));
        Assert.Equal("showFirstDeckView()", logo.GetAttribute("onload"));
    }

    [Fact]
    public void NamesWithSlashHashOrQuestionMarkAreFoundThroughTheListsLinks()
    {
        // Taking each href from the TopDeck list covers FixName on the way out and the details
        // page's reverse mapping on the way in.
        var links = Render<TopDeck>(p => p.Add(c => c.gameplay, "duel-arena")).FindAll("a[href^='/gameplay/duel-arena/topdeck/']");

        foreach (var name in new[] { "Ember/Frost", "Night #7", "Who Wakes?" })
        {
            var href = links.First(a => a.TextContent.Contains(name)).GetAttribute("href")!;
            // The last path segment is the escaped name, e.g. "Who Wakes&&&".
            var cut = RenderPage(href.Split('/').Last());
            Assert.Equal($"Thông tin chi tiết của {name}", Text(cut.Find("p.tierlist-text")));
            Assert.NotEmpty(DeckNames(cut));
        }
    }

    [Fact]
    public void UnknownArchetypeGoesToNotFound()
    {
        // duel-arena has no archetype "Nobody", so the page navigates away to /404.
        RenderPage("Nobody");

        Assert.Equal("http://localhost/404", Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public void ArchetypeCardShowsThePreloaderOnTheWayToTheBreakdown()
    {
        var cut = RenderPage("Ember***Frost");
        var card = cut.Find("article a");

        Assert.Equal("/gameplay/duel-arena/breakdown/Ember***Frost", card.GetAttribute("href"));
        card.Click();
        cut.FindComponent<Preloader>();
    }

    /// <summary>
    /// Decks 1 to count, all of the archetype "Kept", which the registered data does not hold.
    /// </summary>
    private static List<Deck> Decks(int count) => Enumerable.Range(1, count).Select(i => new Deck { Id = i, Name = $"Kept {i}", DeckArchetype = new DeckArchetype { Name = "Kept" } }).ToList();

    // The page as the circuit renders it after prerendering persisted these decks.
    private IRenderedComponent<TopDeckDetails> Restored(int decks)
    {
        // The keys must match the ones the page persists under; "AllItem" holds every deck, not
        // just one page.
        State.Persist("AllItem", Decks(decks));
        State.Persist("deckArchetype", new DeckArchetype { Name = "Kept", Description = "<b>Old</b> decks", Image = "Archetypes/kept.png" });
        return RenderPage("Kept");
    }

    [Fact]
    public void CarriesItsDataFromPrerenderingToTheCircuit()
    {
        RenderPage("Star-Lance");
        // Runs the page's persisting callback as prerendering would, so TryTake finds all 31
        // decks, not just the six shown.
        State.TriggerOnPersisting();
        Assert.True(State.TryTake<List<Deck>>("AllItem", out var persisted));
        Assert.Equal(31, persisted.Count);

        // The stand-in knows no "Kept", so the services are not asked again.
        var cut = Restored(8);

        // The persisted decks appear in the order they were stored.
        Assert.Equal(new[] { "Kept 1", "Kept 2", "Kept 3", "Kept 4", "Kept 5", "Kept 6" }, DeckNames(cut));
        // Eight decks make ceil(8/6) = 2 pages, and page 1 has no first or previous arrows.
        Assert.Equal("[1] 2 > >>", Pager(cut));
        // "<b>Old</b> decks" loses its tags.
        Assert.Equal("Tất cả các Deck của Kept của game DUEL ARENA. Old decks", cut.Instance.Description);
        Assert.Equal("https://cdn.example/storage/Archetypes/kept.png", cut.Instance.Image);
    }

    [Fact]
    public void PagerRules()
    {
        // Five or six decks fit on one page, so neither arrows nor other numbers appear.
        Assert.Equal("[1]", Pager(Restored(5)));
        Assert.Equal("[1]", Pager(Restored(6)));

        var cut = RenderPage("Star-Lance");
        Assert.Equal(6, cut.Instance.TotalPage);
        ClickPage(cut, "3");
        // On page 3 of 6 the numbers run from 1 to 5, two either side, and an ellipsis stands for
        // 6.
        Assert.Equal("<< < 1 2 [3] 4 5 ... > >>", Pager(cut));
        ClickPage(cut, "5");
        // On page 5 the numbers run from 3 to 6, and an ellipsis stands for 1 and 2.
        Assert.Equal("<< < ... 3 4 [5] 6 > >>", Pager(cut));
        cut.FindAll("a.page-link").Last().Click();
        Assert.Equal("<< < ... 4 5 [6]", Pager(cut));
        // Page 6 holds only Build 1, since 31 - 5 × 6 = 1.
        Assert.Equal(StarLance(1, 1), DeckNames(cut));
    }
}
