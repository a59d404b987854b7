namespace InterfaceService.Services;

/// <summary>
/// Injected by the pages but never called.
/// </summary>
public interface IImageService
{
}
