using ZENRETIA2.Shared;

namespace InterfaceService.Services;

public interface IArchetypeService
{
    /// <summary>
    /// Null for an unknown gameplay.
    /// </summary>
    Task<List<DeckArchetype>?> GetAllArchetypeByGameplaySlug(string? gameplay);

    /// <summary>
    /// name is the route value, as FixName wrote it; null when no archetype has it.
    /// </summary>
    Task<DeckArchetype?> GetArchetypeByGameplayAndName(string gameplay, string name);
}
