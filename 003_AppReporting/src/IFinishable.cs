namespace App.Reporting
{
    /// <summary>
    /// A job whose window the platform closes when the user is done with it.
    /// </summary>
    public interface IFinishable
    {
        void Complete();
    }
}
