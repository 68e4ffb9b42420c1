/*
 * Declares opening a file by its path, returning a string.
 */
namespace RENROLIN.Interfaces
{
    public interface IPdf
    {
        string OpenFile(string filePath);
    }
}
