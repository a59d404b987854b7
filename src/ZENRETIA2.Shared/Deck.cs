namespace ZENRETIA2.Shared;

/// <summary>
/// One sample deck. It holds its archetype but not the other way round, so both can be persisted
/// as JSON.
/// </summary>
public class Deck
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<string> Cards { get; set; } = new();
    public DeckArchetype? DeckArchetype { get; set; }
}
