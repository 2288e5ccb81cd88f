namespace Presentation { public interface IActivatable { void Activate(); } }
