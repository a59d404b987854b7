// Stand-in for the site's data back end, which can't be had here. It answers the four service
// interfaces from stubs/data.json (built into the assembly), filtering it as the back end would.
using System.Text.Json;
using InterfaceService.Services;
using ZENRETIA2.Shared;
using ZENRETIA2.Shared.gRPCService;

namespace Stubs;

public class DataStub : IArchetypeService, IGameplayService, ITopDeckService, IImageService
{
    private readonly List<GameplayRecord> gameplays;

    public DataStub()
    {
        using var stream = typeof(DataStub).Assembly.GetManifestResourceStream("stubs.data.json")!;
        gameplays = JsonSerializer.Deserialize<List<GameplayRecord>>(stream)!;
        foreach (var archetype in gameplays.SelectMany(g => g.Archetypes))
        {
            archetype.Decks.ForEach(d => d.DeckArchetype = archetype);
        }
    }

    private GameplayRecord? Find(string? gameplay) => gameplays.FirstOrDefault(g => g.Slug == gameplay);

    // name is the route value, so it is compared with the FixName'd archetype names.
    private ArchetypeRecord? Find(string gameplay, string name) => Find(gameplay)?.Archetypes.FirstOrDefault(a => NameUltilities.FixName(a.Name) == name);

    public Task<List<DeckArchetype>?> GetAllArchetypeByGameplaySlug(string? gameplay) => Task.FromResult(Find(gameplay)?.Archetypes.ToList<DeckArchetype>());

    public Task<GameplayTypeV2?> GetSingleGameplay(string? gameplay) => Task.FromResult<GameplayTypeV2?>(Find(gameplay));

    public Task<DeckArchetype?> GetArchetypeByGameplayAndName(string gameplay, string name) => Task.FromResult<DeckArchetype?>(Find(gameplay, name));

    public Task<List<Deck>> GetTopDeckDetailsPageByGameplayAndArchetype(string name, string gameplay) => Task.FromResult(Find(gameplay, name)?.Decks.ToList() ?? new List<Deck>());

    public Task<List<Deck>> GetTopDeckByGameplay(string gameplay) => Task.FromResult(Find(gameplay)?.Archetypes.SelectMany(a => a.Decks).ToList() ?? new List<Deck>());

    private class GameplayRecord : GameplayTypeV2
    {
        public string Slug { get; set; } = string.Empty;
        public List<ArchetypeRecord> Archetypes { get; set; } = new();
    }

    private class ArchetypeRecord : DeckArchetype
    {
        public List<Deck> Decks { get; set; } = new();
    }
}
