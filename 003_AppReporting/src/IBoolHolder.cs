namespace App.Reporting
{
    /// <summary>
    /// Marks a holder of one boolean.
    /// </summary>
    internal interface IBoolHolder
    {
    }
}
