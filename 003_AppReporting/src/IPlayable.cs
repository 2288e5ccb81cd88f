/*
 * Declares Play and Pause for anything whose playback can be suspended.
 */
namespace App.Reporting
{
    public interface IPlayable
    {
        void Play();
        void Pause();
    }
}
