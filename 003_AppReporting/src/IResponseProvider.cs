using System.Collections.Generic;

namespace App.Reporting
{
    public interface IResponseProvider
    {
        List<BackupTarget> GetResponses();
    }
}
