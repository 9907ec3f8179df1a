/*
 * Reads the reader's remaining text in 1024-char chunks into one string, passing the token to
 * every read so cancellation can stop it.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

namespace Brilemex
{
    public static class StreamReaderExtensions
    {
        public static async Task<string> ReadToEndAsync(this StreamReader streamReader, CancellationToken cancellationToken)
        {
            const int bufferSize = 1024;
            var buffer = new char[bufferSize];
            var stringBuilder = new StringBuilder();

            while (true)
            {
                var charsRead = await streamReader.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);

                stringBuilder.Append(buffer, 0, charsRead);

                // A read of zero chars means end of stream; appending it first adds nothing.
                if (charsRead <= 0)
                    break;
            }

            return stringBuilder.ToString();
        }
    }
}
