/*
 * Renders a routed Blazor page that lists the sample decks of one archetype within one gameplay,
 * six per page, with page metadata in English or Vietnamese depending on the URI. The data comes
 * either from state persisted during prerendering or, through GetData, from the archetype and
 * top-deck services. Both paths fill AllItem, deckArchetype, the first page slice and the metadata
 * strings in the same way. BuildRenderTree reads those fields to emit the header components, an
 * archetype banner, the deck views, the pagination links and a link button. GoToPage re-slices
 * AllItem when a page link is clicked, and the IsLoading and IsDownloading flags switch a skeleton
 * and a preloader on and off.
 */
using InterfaceService.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ShareComponent.Shared;
using ShareComponent.Shared.Skeleton;
using ShareLoading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENRETIA2.Shared;
using ZENRETIA2.Shared.Extension;

namespace TopDeckPage
{
    /// <summary>
    /// The two route segments bind to the gameplay and name parameters. Name may carry the
    /// placeholders "***", "*&amp;*" and "&amp;&amp;&amp;", which GetData turns back into "/", "#"
    /// and "?" for its provisional titles, while the services receive the raw values.
    /// </summary>
    [Route("/gameplay/{gameplay}/topdeck/{name}")]
    public class TopDeckDetails : ComponentBase, IDisposable
    {
        /// <summary>
        /// Holds the state carried from prerendering to the interactive render; Persist writes to
        /// it and OnParametersSetAsync takes from it.
        /// </summary>
        [Inject] private PersistentComponentState ApplicationState { get; set; } = default!;
        [Inject] private ITopDeckService _topDeckService { get; set; }
        [Inject] private IArchetypeService _archetypeService { get; set; }
        [Inject] private IImageService _imageService { get; set; }
        [Inject] private IGameplayService _gameplayService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public string gameplay { get; set; }
        [Parameter] public string name { get; set; }
        /// <summary>
        /// Every deck for the archetype, highest Id first. It is the source that GoToPage slices
        /// and the value persisted under the key "AllItem".
        /// </summary>
        public List<Deck> AllItem = new List<Deck>();
        /// <summary>
        /// Holds only the decks of the page on display, at most PageSize of them; BuildRenderTree
        /// renders this list, not AllItem.
        /// </summary>
        public List<Deck> itemList = new List<Deck>();
        public DeckArchetype deckArchetype = new DeckArchetype();
        /// <summary>
        /// Decks per page; both page-count calculations and every slice use it.
        /// </summary>
        public int PageSize = 6;
        public string Title;
        public string Description;
        public string Keywords;
        public string Image;
        public bool IsMetaDuelist;
        public bool IsDownloading;
        /// <summary>
        /// Flips IsDownloading on each call. The banner link calls it on click, so starting from
        /// false a click turns on the Preloader rendered at the bottom of the page.
        /// </summary>
        public void Navigate()
        {
            if (IsDownloading)
            {
                IsDownloading = false;
            }
            else
            {
                IsDownloading = true;
            }
        }
        /// <summary>
        /// Number of pages, set to at least 1 whenever data is loaded; CurrentPage is 1-based and
        /// is reset to 1 after each load.
        /// </summary>
        public int TotalPage;
        public int CurrentPage;
        public bool IsLoading;
        /// <summary>
        /// Replaced each time parameters are set and disposed with the component; until the first
        /// registration it holds its default value.
        /// </summary>
        private PersistingComponentStateSubscription persistingSubscription;
        /// <summary>
        /// Called by the framework when state is persisted at the end of prerendering. Both values
        /// are written because the restore path in OnParametersSetAsync needs both to skip the
        /// service calls.
        /// </summary>
        private Task Persist()
        {
            ApplicationState.PersistAsJson(nameof(AllItem), AllItem);
            ApplicationState.PersistAsJson(nameof(deckArchetype), deckArchetype);
            return Task.CompletedTask;
        }
        /// <summary>
        /// Runs on the first render and again whenever route parameters change. Persisted entries
        /// are taken at most once, so later parameter sets fall through to GetData.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Registers the callback that writes AllItem and deckArchetype into persisted state
            // when prerendering ends, so the interactive render can reuse them instead of calling
            // the services twice. The one an earlier parameter set registered is disposed first.
            persistingSubscription.Dispose();
            persistingSubscription = ApplicationState.RegisterOnPersisting(Persist);
            // Both entries must be restored; if either one is missing, GetData fetches both again.
            bool hasAllItem = ApplicationState.TryTakeFromJson<List<Deck>>(nameof(AllItem), out var restoredAllItem);
            bool hasDeckArchetype = ApplicationState.TryTakeFromJson<DeckArchetype>(nameof(deckArchetype), out var restoredDeckArchetype);
            // Set before either branch because the title language, the banner text and the
            // DeckView parameter all depend on it, and GetData reads it too.
            IsMetaDuelist = NavigationManager.Uri.IsMetaDuelist();
            if (hasAllItem && hasDeckArchetype)
            {
                IsLoading = false;
                IsDownloading = false;
                AllItem = restoredAllItem;
                deckArchetype = restoredDeckArchetype;
                // AllItem comes back in the order it was persisted, highest Id first, so the first
                // page can be taken without sorting again.
                itemList = AllItem.Take(PageSize).ToList();
                // Fewer than PageSize decks, including an empty list, make one page. Otherwise the
                // count is divided by PageSize and rounded up: 13 decks give 13 / 6 ≈ 2.17, so 3
                // pages, and 12 decks give exactly 2.
                if (AllItem.Count < PageSize)
                {
                    TotalPage = 1;
                }
                else
                {
                    TotalPage = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(AllItem.Count) / Convert.ToDecimal(PageSize)));
                }
                CurrentPage = 1;
                // Upper-cases the gameplay segment and turns hyphens into spaces, so "ab-cd"
                // becomes "AB CD" in the title; a null gameplay stays null.
                var gameplayUpperTitle = gameplay?.ToUpper().Replace("-", " ");
                if (IsMetaDuelist)
                {
                    Title = $"Decklist {deckArchetype.Name} | Sample Decks for {deckArchetype.Name} | Yu-Gi-Oh! {gameplayUpperTitle}";
                    Description = $"All sample decks for {deckArchetype.Name} {gameplayUpperTitle}. Deck database for {deckArchetype.Name}. {deckArchetype.Description}";
                    // Markup is stripped from Description because it embeds the archetype's own
                    // description text; Keywords embeds that text unchanged.
                    Description = Description.RemoveHtml();
                    Keywords = $"decklist, sample decks, duel,deck,top deck,{deckArchetype.Name},{deckArchetype.Description},{gameplayUpperTitle}";
                }
                else
                {
                    Title = $"Các deck về {deckArchetype.Name} | Tham khảo các bộ bài mẫu cho{deckArchetype.Name} | Yu-Gi-Oh! {gameplayUpperTitle} Việt Nam ";
                    Description = $"Tất cả các Deck của {deckArchetype.Name} của game {gameplayUpperTitle}. {deckArchetype.Description}";
                    Description = Description.RemoveHtml();
                    Keywords = $"dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,game, yugi, đấu bài, duel,lá bài,yugioh,yugi-oh, bài ma thuật,skill,kĩ năng,deck,bộ bài,top deck, deck mẫu, bộ bài mẫu,{deckArchetype.Name},{deckArchetype.Description},{gameplayUpperTitle}";
                }
                // The CDN link of the archetype image goes to MetaData together with the other
                // strings.
                Image = deckArchetype.Image.GetCDNLink();
            }
            else
            {
                await GetData();
            }
        }
        /// <summary>
        /// Explicit interface implementation: the framework disposes the component through
        /// IDisposable, and dropping the subscription stops Persist from being called for it
        /// afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            persistingSubscription.Dispose();
        }
        /// <summary>
        /// Re-slices AllItem for the requested 1-based page: page 3 skips 12 decks and takes the
        /// next 6. A page past the end yields an empty itemList.
        /// </summary>
        public async Task GoToPage(int pageNumber)
        {
            if (pageNumber != 1)
            {
                itemList = AllItem.Skip((pageNumber - 1) * PageSize).Take(PageSize).ToList();
                CurrentPage = pageNumber;
            }
            else
            {
                itemList = AllItem.Take(PageSize).ToList();
                CurrentPage = 1;
            }
            // Runs the browser's ScrollUp function after the slice changes; the event callback
            // that invoked this method then re-renders with the new slice.
            await JSRuntime.InvokeVoidAsync("ScrollUp");
        }
        /// <summary>
        /// Loads the archetype and its decks from the services and fills the same fields as the
        /// restore path in OnParametersSetAsync. The metadata strings are set from the route values
        /// first, so a title exists even if the service calls fail.
        /// </summary>
        public async Task GetData()
        {
            // Set before the first await so that, if the service calls do not complete at once,
            // the render Blazor performs at that await shows the ExampleDeckSkeleton.
            IsLoading = true;
            if (IsMetaDuelist)
            {
                // Turns the placeholders back into characters for display, so "A***B" becomes
                // "A/B"; the service calls below still use the raw name.
                var namefix = name?.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?");
                var gameplayfix = gameplay?.Replace("-", " ");
                Title = $"Decklist {namefix} | Sample Decks for {namefix} | Yu-Gi-Oh! {gameplayfix}";
                Description = $"All sample decks for {namefix} {gameplayfix}. Deck database for {namefix}";
                Description = Description.RemoveHtml();
                Keywords = $"decklist, sample decks, duel,deck,top deck,{namefix},{deckArchetype.Description},{gameplayfix}";
            }
            else
            {
                // The gameplay segment keeps its hyphens in this branch, and the same placeholder
                // replacements are applied to name in each string.
                Title = $"Các deck về {name.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?")} | Tham khảo các bộ bài mẫu cho {name.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?")} | {gameplay}";
                Description = $"Tất cả các Deck của {name.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?")} của game {gameplay}. {name.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?")}";
                Keywords = $"dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,game, yugi, đấu bài, duel,lá bài,yugioh,yugi-oh, bài ma thuật,skill,kĩ năng,deck,bộ bài,top deck, deck mẫu, bộ bài mẫu,{name.Replace("***", "/").Replace("*&*", "#").Replace("&&&", "?")},{gameplay}";
            }
            // The empty catch swallows any exception from the calls or the string building below.
            // Fields already set stay as they are, and both flags are still cleared afterwards.
            try
            {
                // The archetype lookup takes gameplay first, while the top-deck lookup below takes
                // name first.
                deckArchetype = await _archetypeService.GetArchetypeByGameplayAndName(gameplay, name);
                // Requesting the 404 route does not end this method; execution continues to the
                // deck lookup.
                if (deckArchetype == null)
                {
                    NavigationManager.NavigateTo("/404");
                }
                var result = await _topDeckService.GetTopDeckDetailsPageByGameplayAndArchetype(name, gameplay);
                // Sorted by descending Id, so page 1 holds the six decks with the highest Ids.
                AllItem = result.OrderByDescending(c => c.Id).ToList();
                itemList = AllItem.Take(PageSize).ToList();
                // Same page-count rule as the restore path: fewer than 6 decks give 1 page;
                // otherwise the count over 6 is rounded up.
                if (AllItem.Count < PageSize)
                {
                    TotalPage = 1;
                }
                else
                {
                    TotalPage = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(AllItem.Count) / Convert.ToDecimal(PageSize)));
                }
                CurrentPage = 1;
                var gameplayUpperTitle = gameplay?.ToUpper().Replace("-", " ");
                if (IsMetaDuelist)
                {
                    Title = $"Decklist {deckArchetype.Name} | Sample Decks for {deckArchetype.Name} | Yu-Gi-Oh! {gameplayUpperTitle}";
                    Description = $"All sample decks for {deckArchetype.Name} {gameplayUpperTitle}. Deck database for {deckArchetype.Name}. {deckArchetype.Description}";
                    Description = Description.RemoveHtml();
                    Keywords = $"decklist, sample decks, duel,deck,top deck,{deckArchetype.Name},{deckArchetype.Description},{gameplayUpperTitle}";
                }
                else
                {
                    Title = $"Các deck về {deckArchetype.Name} | Tham khảo các bộ bài mẫu cho{deckArchetype.Name} | Yu-Gi-Oh! {gameplayUpperTitle} Việt Nam ";
                    Description = $"Tất cả các Deck của {deckArchetype.Name} của game {gameplayUpperTitle}. {deckArchetype.Description}";
                    Description = Description.RemoveHtml();
                    Keywords = $"dradanex, yugioh vietnam, yugioh viet nam, yugi viet nam, ygo vietnam, ygo viet nam,game, yugi, đấu bài, duel,lá bài,yugioh,yugi-oh, bài ma thuật,skill,kĩ năng,deck,bộ bài,top deck, deck mẫu, bộ bài mẫu,{deckArchetype.Name},{deckArchetype.Description},{gameplayUpperTitle}";
                }
                Image = deckArchetype.Image.GetCDNLink();
            }
            catch
            {

            }
            // Cleared after the try on both the success and failure paths, so the skeleton and any
            // preloader disappear once loading ends.
            IsLoading = false;
            IsDownloading = false;
        }
        /// <summary>
        /// JS interop runs here rather than in the parameter methods because this callback only
        /// runs once the component is interactive; activateScrollNav is invoked only on the first
        /// render.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("activateScrollNav", null);
            }
        }
        /// <summary>
        /// Builds the markup by hand. The sequence numbers are constants tied to each source
        /// position, and Blazor's diffing relies on them; the deck loop reuses the same numbers for
        /// every deck, so they must stay literal and must not be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The header components receive the metadata strings; before loading finishes, these
            // may hold only the provisional route-based values from GetData.
            builder.OpenComponent<YGOTitle>(0);
            builder.AddComponentParameter(1, "Title", Title);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n");
            builder.OpenComponent<MetaData>(3);
            builder.AddComponentParameter(4, "Title", Title);
            builder.AddComponentParameter(5, "Description", Description);
            builder.AddComponentParameter(6, "Keywords", Keywords);
            builder.AddComponentParameter(7, "Image", Image);
            builder.CloseComponent();
            builder.AddMarkupContent(8, "\n\n\n<br>\n<br>");

            // The banner renders only for an archetype with a name, so it is skipped while
            // deckArchetype is the empty initial object or null.
            if (deckArchetype != null && !string.IsNullOrEmpty(deckArchetype.Name))
            {
                builder.OpenElement(9, "article");
                builder.AddAttribute(10, "itemscope");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "container-fluid");
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "row justify-content-center");
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "col-sm-8 col-12 text-center");
                builder.AddAttribute(17, "style", "padding-right: 0;");
                builder.OpenElement(18, "a");
                // Links to the archetype's breakdown page under the same gameplay. Meanwhile the
                // click handler calls Navigate, which shows the Preloader at the bottom of the
                // page.
                builder.AddAttribute(19, "href", "/gameplay/" + gameplay + "/breakdown/" + NameUltilities.FixName(deckArchetype.Name));
                builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Navigate));
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "card shining-img zoom");
                builder.AddAttribute(23, "style", "border-radius:5px;padding:0;border:none");
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "card-body");
                builder.AddAttribute(26, "style", "background-color: #b2bfe5;padding: 0;border-radius: 10px;");
                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "row");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-sm-2 col-4 p-0");
                builder.AddAttribute(31, "style", "text-align:left;");
                builder.OpenElement(32, "img");
                builder.AddAttribute(33, "class", "img-fluid");
                builder.AddAttribute(34, "style", "border-radius:10%;");
                builder.AddAttribute(35, "src", deckArchetype.Image.GetCDNLink());
                builder.AddAttribute(36, "loading", "lazy");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(37, "\n                                        ");
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "col-sm col-8 p-0 text-center d-flex align-items-center justify-content-center");
                builder.OpenElement(40, "p");
                builder.AddAttribute(41, "class", "tierlist-text");
                // The two content slots place the name differently per language: the English page
                // reads "<name> Breakdown", and the Vietnamese page puts its fixed phrase before
                // the name.
                builder.AddContent(42, IsMetaDuelist ? string.Empty : "Thông tin chi tiết của");
                builder.AddContent(43, " ");
                builder.AddContent(44, deckArchetype.Name);
                builder.AddContent(45, " ");
                builder.AddContent(46, IsMetaDuelist ? "Breakdown" : string.Empty);
                builder.CloseElement(); // p
                builder.CloseElement(); // col
                builder.CloseElement(); // row
                builder.CloseElement(); // card-body
                builder.CloseElement(); // card
                builder.CloseElement(); // a
                builder.CloseElement(); // col-sm-8
                builder.CloseElement(); // row
                builder.CloseElement(); // container-fluid
                builder.CloseElement(); // article
            }

            // The skeleton shows above the deck list while GetData is loading.
            if (IsLoading)
            {
                builder.OpenComponent<ExampleDeckSkeleton>(47);
                builder.CloseComponent();
            }

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "container-fluid mt-5 deck-view-frame");
            builder.AddAttribute(50, "id", "deck-view-frame");
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "row justify-content-center");
            builder.AddAttribute(53, "id", "deck-view-link-frame");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "col-12");
            // The deck frame is emitted in every case, but its content only when the current page
            // has decks.
            if (itemList != null && itemList.Any())
            {
                builder.OpenElement(56, "img");
                builder.AddAttribute(57, "class", "d-none");
                builder.AddAttribute(58, "src", StringExtension.GetLogo(NavigationManager.BaseUri));
                // The hidden logo image uses its onload attribute, plain browser script rather
                // than a Blazor event, to call showFirstDeckView once the image has loaded.
                builder.AddAttribute(59, "onload", "showFirstDeckView()");
                builder.CloseElement();
                // Each deck becomes a DeckView in its own row and is told which language mode is
                // active.
                foreach (var deck in itemList.SpanLoop())
                {
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "class", "row mt-2 mb-2");
                    builder.OpenElement(62, "div");
                    builder.AddAttribute(63, "class", "col");
                    builder.OpenComponent<DeckView>(64);
                    builder.AddComponentParameter(65, "IsMetaDuelist", IsMetaDuelist);
                    builder.AddComponentParameter(66, "Deck", deck);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            // Closes col-12, the link-frame row and the deck-view frame whether or not any decks
            // were rendered.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(67, "\n\n");

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "container-fluid");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "row");
            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "col-md-6");
            // Pagination and the link button render only when the current page has decks, so an
            // archetype without decks shows neither.
            if (itemList.Any())
            {
                builder.OpenElement(74, "nav");
                builder.AddAttribute(75, "class", "d-flex justify-content-between");
                builder.AddAttribute(76, "aria-label", "Page navigation");

                builder.OpenElement(77, "ul");
                builder.AddAttribute(78, "class", "pagination");
                // The first-page and previous-page arrows are hidden on page 1; one jumps to page
                // 1 and the other to CurrentPage - 1.
                if (CurrentPage != 1)
                {
                    builder.OpenElement(79, "li");
                    builder.AddAttribute(80, "class", "page-item");
                    builder.OpenElement(81, "a");
                    builder.AddAttribute(82, "class", "page-link");
                    builder.AddAttribute(83, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(1)));
                    builder.AddMarkupContent(84, "<i class=\"ci-arrow-left\"></i><i class=\"ci-arrow-left me-2\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (TotalPage > 1 && CurrentPage != 1)
                {
                    builder.OpenElement(85, "li");
                    builder.AddAttribute(86, "class", "page-item");
                    builder.OpenElement(87, "a");
                    builder.AddAttribute(88, "class", "page-link");
                    builder.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(CurrentPage - 1)));
                    builder.AddMarkupContent(90, "<i class=\"ci-arrow-left me-2\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(91, "\n                    ");

                builder.OpenElement(92, "ul");
                builder.AddAttribute(93, "class", "pagination");
                // This "current / total" counter shows only below the small breakpoint, while the
                // numbered items that follow carry d-none d-sm-block and show only from that
                // breakpoint upward.
                builder.OpenElement(94, "li");
                builder.AddAttribute(95, "class", "page-item d-sm-none");
                builder.OpenElement(96, "span");
                builder.AddAttribute(97, "class", "page-link page-link-static");
                builder.AddContent(98, CurrentPage);
                builder.AddContent(99, " / ");
                builder.AddContent(100, TotalPage);
                builder.CloseElement();
                builder.CloseElement();
                // From 6 pages up, a leading ellipsis appears when page 1 is more than two pages
                // before the current page, e.g. current page 4 with page 1 hidden.
                if (TotalPage >= 6 && CurrentPage - 2 > 1)
                {
                    builder.AddMarkupContent(101, "<li class=\"page-item d-none d-sm-block\"><a class=\"page-link\">...</a></li>");
                }
                // Every page number is visited, but which ones render depends on the page count:
                // below 6, every page; from 6 up, only a window around the current page.
                for (int page = 1; page <= TotalPage; page++)
                {
                    // Copies the loop variable because a for loop's variable is shared by all
                    // iterations. The click lambdas capture pageNumber, so each link keeps its own
                    // page rather than the value at which the loop ends.
                    int pageNumber = page;
                    if (TotalPage < 6)
                    {
                        // The current page is a plain span marked aria-current with no handler;
                        // every other page is a link that calls GoToPage.
                        if (page == CurrentPage)
                        {
                            builder.OpenElement(102, "li");
                            builder.AddAttribute(103, "class", "page-item active d-none d-sm-block");
                            builder.AddAttribute(104, "aria-current", "page");
                            builder.OpenElement(105, "span");
                            builder.AddAttribute(106, "class", "page-link");
                            builder.AddContent(107, CurrentPage);
                            builder.AddMarkupContent(108, "<span class=\"visually-hidden\">(current)</span>");
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        else
                        {
                            builder.OpenElement(109, "li");
                            builder.AddAttribute(110, "class", "page-item d-none d-sm-block");
                            builder.OpenElement(111, "a");
                            builder.AddAttribute(112, "class", "page-link");
                            builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(pageNumber)));
                            builder.AddContent(114, pageNumber);
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                    else
                    {
                        if (page == CurrentPage)
                        {
                            builder.OpenElement(115, "li");
                            builder.AddAttribute(116, "class", "page-item active d-none d-sm-block");
                            builder.AddAttribute(117, "aria-current", "page");
                            builder.OpenElement(118, "span");
                            builder.AddAttribute(119, "class", "page-link");
                            builder.AddContent(120, CurrentPage);
                            builder.AddMarkupContent(121, "<span class=\"visually-hidden\">(current)</span>");
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                        // The window is the current page plus up to two pages on each side. On
                        // page 5 of 8, links to 3, 4, 6 and 7 surround the current span, with
                        // ellipses at both ends.
                        if (page <= CurrentPage + 2 && page >= CurrentPage - 2 && page != CurrentPage)
                        {
                            builder.OpenElement(122, "li");
                            builder.AddAttribute(123, "class", "page-item d-none d-sm-block");
                            builder.OpenElement(124, "a");
                            builder.AddAttribute(125, "class", "page-link");
                            builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(pageNumber)));
                            builder.AddContent(127, pageNumber);
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                }
                // From 6 pages up, a trailing ellipsis appears when more than two pages follow the
                // current one, e.g. current page 2 of 6.
                if (TotalPage >= 6 && CurrentPage + 2 < TotalPage)
                {
                    builder.AddMarkupContent(128, "<li class=\"page-item d-none d-sm-block\"><a class=\"page-link\">...</a></li>");
                }
                builder.CloseElement();
                builder.AddMarkupContent(129, "\n                    ");

                builder.OpenElement(130, "ul");
                builder.AddAttribute(131, "class", "pagination");
                // The next-page and last-page arrows share one condition and are hidden on the
                // last page; with a single page, neither appears.
                if (TotalPage > 1 && CurrentPage < TotalPage)
                {
                    builder.OpenElement(132, "li");
                    builder.AddAttribute(133, "class", "page-item");
                    builder.OpenElement(134, "a");
                    builder.AddAttribute(135, "class", "page-link");
                    builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(CurrentPage + 1)));
                    builder.AddMarkupContent(137, "<i class=\"ci-arrow-right ms-2\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                if (TotalPage > 1 && CurrentPage < TotalPage)
                {
                    builder.OpenElement(138, "li");
                    builder.AddAttribute(139, "class", "page-item");
                    builder.OpenElement(140, "a");
                    builder.AddAttribute(141, "class", "page-link");
                    builder.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPage(TotalPage)));
                    builder.AddMarkupContent(143, "<i class=\"ci-arrow-right ms-2\"></i><i class=\"ci-arrow-right\"></i>");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement(); // nav

                // Uses the archetype attached to the first deck of AllItem, the one with the
                // highest Id, rather than deckArchetype. If that deck has no archetype, the link
                // ends at the topdeck route with no name and the label shows no name.
                var firstArchetype = AllItem.FirstOrDefault()?.DeckArchetype;
                builder.OpenElement(144, "div");
                builder.AddAttribute(145, "class", "row mt-3");
                builder.OpenElement(146, "div");
                builder.AddAttribute(147, "class", "col text-center");
                builder.OpenElement(148, "a");
                builder.AddAttribute(149, "href", "/gameplay/" + gameplay + "/topdeck/" + (firstArchetype == null ? null : NameUltilities.FixName(firstArchetype.Name)));
                builder.AddAttribute(150, "class", "btn btn-primary");
                builder.AddContent(151, IsMetaDuelist ? "Check all decks of" : "Xem tất cả các Deck của");
                builder.AddContent(152, " ");
                builder.AddContent(153, firstArchetype?.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the col-md-6 column, the row and the container-fluid opened before the
            // pagination check, whether or not pagination was rendered.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(154, "\n<br>\n<br>");

            // The Preloader is rendered at the bottom of the page while IsDownloading is true; a
            // click on the banner link sets it, and each load clears it.
            if (IsDownloading)
            {
                builder.OpenComponent<Preloader>(155);
                builder.CloseComponent();
            }
        }
    }
}
