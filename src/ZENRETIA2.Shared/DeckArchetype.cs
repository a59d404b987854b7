namespace ZENRETIA2.Shared;

/// <summary>
/// A deck type of one game mode, listed on the TopDeck page and shown on top of TopDeckDetails.
/// </summary>
public class DeckArchetype
{
    public string Name { get; set; } = string.Empty;
    public string? Description { get; set; }
    public string? Image { get; set; }
    public bool IsNew { get; set; }
}
