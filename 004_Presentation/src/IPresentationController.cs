namespace Presentation { public interface IPresentationController { IActivatable Activatable { get; } void ShowPresentation(); void HidePresentation(); void Start(); void Stop(); } }
