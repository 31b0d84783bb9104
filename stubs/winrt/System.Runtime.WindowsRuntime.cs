// Stand-in for .NET Framework's System.Runtime.WindowsRuntime.dll, which LockScreenManager loads
// from the runtime directory: the AsTask bridges from the stand-in Windows.dll's asynchronous
// operations to tasks. stubs/install copies it into Mono's runtime directory.
using System.Threading.Tasks;
using Windows.Foundation;

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task AsTask(this IAsyncAction source)
        {
            return Task.Run(() => source.GetResults());
        }

        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
        {
            // Blocks a pool thread on GetResults, where the library waits for the Completed
            // callback instead.
            return Task.Run(() => source.GetResults());
        }
    }
}
