/*
 * Contract for an asynchronous scan that completes with a string.
 */
using System.Threading.Tasks;

namespace PocketDoctor
{
    public interface IScanner
    {
        Task<string> Scan();
    }
}
