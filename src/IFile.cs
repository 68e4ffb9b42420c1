/*
 * Declares an asynchronous save of a stream under a file name.
 */
using System.IO;
using System.Threading.Tasks;

namespace RENROLIN
{
    public interface IFile
    {
        Task<string> SaveFile(Stream stream, string fileName);
    }
}
