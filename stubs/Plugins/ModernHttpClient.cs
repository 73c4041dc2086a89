// Stand-in for ModernHttpClient: written from the members PocketDoctor calls. The platform's own HTTP handler, here
// .NET's, which also honours the process's default proxy.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
