using ZENRETIA2.Shared.gRPCService;

namespace InterfaceService.Services;

public interface IGameplayService
{
    /// <summary>
    /// Null for an unknown gameplay.
    /// </summary>
    Task<GameplayTypeV2?> GetSingleGameplay(string? gameplay);
}
