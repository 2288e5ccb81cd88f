namespace App.Reporting
{
    public interface IFileExporter { void Initialize(); void SaveToFile(System.IO.FileInfo file, string firstValue, string secondValue, string thirdValue); }
}
