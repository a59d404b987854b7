namespace ZENRETIA2.Shared.gRPCService;

/// <summary>
/// A game mode, as the TopDeck page's metadata shows it.
/// </summary>
public class GameplayTypeV2
{
    public string Name { get; set; } = string.Empty;
    public string? Image { get; set; }
}
