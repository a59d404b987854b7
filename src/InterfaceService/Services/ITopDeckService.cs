using ZENRETIA2.Shared;

namespace InterfaceService.Services;

public interface ITopDeckService
{
    /// <summary>
    /// Archetype name first, then gameplay. Empty for an unknown archetype.
    /// </summary>
    Task<List<Deck>> GetTopDeckDetailsPageByGameplayAndArchetype(string name, string gameplay);

    /// <summary>
    /// Every deck of the gameplay, for TopDeckList.
    /// </summary>
    Task<List<Deck>> GetTopDeckByGameplay(string gameplay);
}
