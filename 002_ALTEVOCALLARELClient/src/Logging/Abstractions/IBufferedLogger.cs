/*
 * Declares Flush and Clean operations for a logger that holds buffered output.
 */
namespace ALTEVO.CALLAREL.Client.Logging.Abstractions
{
    public interface IBufferedLogger
    {
        void Flush();

        void Clean();
    }
}
