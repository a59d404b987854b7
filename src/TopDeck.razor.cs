/*
 * Serves a page listing deck archetypes for the gameplay slug given as a route parameter, along
 * with head metadata and a search filter. OnParametersSetAsync first tries the game and archetype
 * list kept from prerendering, and falls back to GetData, which fetches both from the services.
 * Persist writes the same two values back whenever state is persisted. AllItem holds the full
 * list, ItemList the visible matches and NewItemList the IsNew entries among them, and
 * OnLoadSearchGuide rebuilds the last two from AllItem on each typed filter.
 */
using InterfaceService.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using Radzen;

using ShareComponent.Shared;

using ZENRETIA2.Shared;
using ZENRETIA2.Shared.Extension;
using ZENRETIA2.Shared.gRPCService;

namespace TopDeckPage;

public partial class TopDeck : IDisposable
{
    #region Declare
    /// <summary>
    /// Replaced either by the persisted gameplay or by GetSingleGameplay, which GetData treats as
    /// possibly null.
    /// </summary>
    public GameplayTypeV2 game = new();
    public List<DeckArchetype> DummyItemList = new();
    public List<DeckArchetype> ItemList = new();
    public List<DeckArchetype> NewItemList = new();
    public List<DeckArchetype> AllItem = new();

    [Inject]
    private PersistentComponentState ApplicationState { get; set; } = default!;
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;
    [Inject]
    private IArchetypeService _archetypeService { get; set; } = default!;
    [Inject]
    private IImageService _imageService { get; set; } = default!;
    [Inject]
    private IGameplayService _gameplayService { get; set; } = default!;
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    //MetaData in head
    public bool IsSelroRel = false;
    #endregion Declares

    [Parameter]
    public string? gameplay { get; set; }

    #region Declares
    /// <summary>
    /// Last filter text received from the search component.
    /// </summary>
    public string? search;

    /// <summary>
    /// These start empty, are first filled from the raw slug in GetData and are then rewritten from
    /// game.Name once the gameplay is known.
    /// </summary>
    public string? Title = "";
    public string? Description = "";
    public string? Keywords = "";
    public string? Image = "";

    public bool IsLoading = false;
    #endregion Declares

    #region Function

    private async Task OnLoadSearchGuide(LoadDataArgs args)
    {
        // Null Filter means the load was not a typed search, and a null AllItem an unknown
        // gameplay, so the current lists stay as they are.
        if (args.Filter != null && AllItem != null)
        {
            StateHasChanged();
            search = args.Filter;
            if (string.IsNullOrWhiteSpace(search))
            {
                ItemList = AllItem;
                NewItemList = this.ItemList.Where(c => c.IsNew).ToList();
            }
            else
            {
                // Matching ignores case, slashes and hyphens on both sides, so "Blue-Eyes/White"
                // becomes "blueeyeswhite" and matches the search "blue eyes"? No, but it does
                // match "blueeyes" or "Blue/Eyes".
                ItemList = this.AllItem.Where(i => i.Name.Replace("/", string.Empty).Replace("-", string.Empty).ToLower().Contains(search.Replace("/", string.Empty).Replace("-", string.Empty).ToLower())).ToList();
                NewItemList = ItemList.Where(c => c.IsNew).ToList();
                // When none of the matches is new, the new section shows every match instead of
                // nothing; an empty search skips this, so it can leave NewItemList empty.
                if (!NewItemList.Any())
                {
                    NewItemList.AddRange(ItemList);
                }
            }


            await InvokeAsync(StateHasChanged);
        }
    } //Load Filter

    #region get data

    private Task Persist()
    {
        // Keys come from nameof, so they match the keys that OnParametersSetAsync reads back with
        // TryTakeFromJson.
        ApplicationState.PersistAsJson(nameof(game), game);
        ApplicationState.PersistAsJson(nameof(AllItem), AllItem);
        return Task.CompletedTask;
    }

    protected override async Task OnParametersSetAsync()
    {
        // Registered on every parameter set, so the earlier subscription is disposed before the
        // field is overwritten, and Dispose removes the only one left.
        persistingSubscription.Dispose();
        persistingSubscription =
            ApplicationState.RegisterOnPersisting(Persist);
        // Prerendered state is used only when both game and AllItem were persisted and AllItem is
        // not the null of an unknown gameplay; otherwise both are fetched again through GetData.
        var isHaveGame = ApplicationState.TryTakeFromJson<GameplayTypeV2>(nameof(game), out var _game);
        var isHaveAll = ApplicationState.TryTakeFromJson<List<DeckArchetype>>(nameof(AllItem), out var _item);
        // Set before GetData runs, because both metadata branches there depend on it.
        IsSelroRel = NavigationManager.Uri.IsSelroRel();
        if (isHaveGame && isHaveAll && _item != null)
        {
            IsLoading = false;
            game = _game;
            AllItem = _item;
            ItemList = this.AllItem;
            NewItemList = ItemList.Where(c => c.IsNew).ToList();
            // Same metadata text as GetData builds from game.Name, applied here to the restored
            // game.
            if (IsSelroRel)
            {
                Title = game.Name + " | Best " + game.Name + " Decks | Deck database | Updated Daily";
                Description = "The best decks database of " + game.Name + " - browse the latest ranked-trending and tournament-topping decks to find new ways of competing at the highest level. Find the best deck for your favorite deck type.";
                Keywords = "selrorel, meta deck, top Deck, decks, top deck, Sample Deck," + game.Name;
            }
            else
            {
                Title = "Deck Mẫu " + game.Name + " | Tham khảo bộ bài mẫu";
                Description = "Deck Mẫu của " + game.Name + ". Deck list " + game.Name;
                Keywords = "dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,Deck Mẫu, Top Deck, Decks, top deck, Sample Deck," + game.Name;
            }
            // Head image is the gameplay image turned into a link by GetCDNLink.
            Image = game.Image.GetCDNLink();
            return;
        }

        await GetData();
    }

    /// <summary>
    /// Holds the current registration from RegisterOnPersisting, replaced on each parameter set.
    /// </summary>
    PersistingComponentStateSubscription persistingSubscription;

    void IDisposable.Dispose() => persistingSubscription.Dispose();
    /// <summary>
    /// Fills metadata from the slug before any request, so the head has text even if the fetch
    /// fails; in the IsSelroRel branch hyphens become spaces, so "dragon-ball" gives "dragon ball |
    /// Best dragon ball Decks ...".
    /// </summary>
    public async Task GetData()
    {
        IsLoading = true;
        if (IsSelroRel)
        {
            Title = gameplay?.Replace("-", " ") + " | Best " + gameplay?.Replace("-", " ") + " Decks | Deck database | Updated Daily";
            Description = "The best decks database of " + gameplay?.Replace("-", " ") + " - browse the latest ranked-trending and tournament-topping decks to find new ways of competing at the highest level. Find the best deck for your favorite deck type.";
            Keywords = "selrorel, meta deck, top Deck, decks, top deck, Sample Deck," + gameplay?.Replace("-", " ");
        }
        else
        {
            Title = "Deck Mẫu " + gameplay + " | Tham khảo bộ bài mẫu";
            Description = "Deck Mẫu của " + gameplay + ".";
            Keywords = "dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,Deck Mẫu, Top Deck, Decks, top deck, Sample Deck," + gameplay;
        }
        try
        {
            // Archetypes are loaded before the gameplay, and IsLoading is cleared as soon as they
            // arrive, ahead of the second request.
            AllItem = await _archetypeService.GetAllArchetypeByGameplaySlug(gameplay);
            ItemList = AllItem;
            NewItemList = ItemList.Where(c => c.IsNew).ToList();
            IsLoading = false;
            game = await _gameplayService.GetSingleGameplay(gameplay);
            // A null gameplay leaves the slug-based metadata and the previous Image in place.
            if (game != null)
            {
                if (IsSelroRel)
                {
                    Title = game.Name + " | Best " + game.Name + " Decks | Deck database | Updated Daily";
                    Description = "The best decks database of " + game.Name + " - browse the latest ranked-trending and tournament-topping decks to find new ways of competing at the highest level. Find the best deck for your favorite deck type.";
                    Keywords = "selrorel, meta deck, top Deck, decks, top deck, Sample Deck," + game.Name;
                }
                else
                {
                    Title = "Deck Mẫu " + game.Name + " | Tham khảo bộ bài mẫu";
                    Description = "Deck Mẫu của " + game.Name + ". Deck list " + game.Name;
                    Keywords = "dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,Deck Mẫu, Top Deck, Decks, top deck, Sample Deck," + game.Name;
                }

                Image = game.Image.GetCDNLink();
            }
        }
        catch { }
        IsLoading = false;
    }
    #endregion get data

    #endregion Function

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The script function runs only on the first render, so it is set up once for each
        // instance of the component.
        if (firstRender)
        {
            await JSRuntime.InvokeVoidAsync("activateScrollNav");
        }
    }
}
