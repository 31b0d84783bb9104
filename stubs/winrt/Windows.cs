// Stand-in for the Windows Runtime metadata (Windows.winmd) that LockScreenManager reaches by
// name: an assembly named Windows, found through MONO_PATH, with only the types and members it
// calls. The lock screen is the image file last set, kept for as long as the process lives.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public interface IAsyncAction
    {
        void GetResults();
    }

    public interface IAsyncOperation<TResult>
    {
        TResult GetResults();
    }

    internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>, IAsyncAction
    {
        private readonly Task<TResult> task;

        internal AsyncOperation(Func<TResult> work)
        {
            task = Task.Run(work);
        }

        public TResult GetResults()
        {
            // Blocks until the task ends; in Windows, GetResults before completion throws instead.
            return task.GetAwaiter().GetResult();
        }

        void IAsyncAction.GetResults()
        {
            task.GetAwaiter().GetResult();
        }
    }
}

namespace Windows.Storage
{
    using Windows.Foundation;

    public sealed class StorageFile
    {
        private StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static IAsyncOperation<StorageFile> GetFileFromPathAsync(string path)
        {
            return new AsyncOperation<StorageFile>(() =>
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("The file was not found.", path);
                }
                return new StorageFile(global::System.IO.Path.GetFullPath(path));
            });
        }
    }
}

namespace Windows.System.UserProfile
{
    using Windows.Foundation;
    using Windows.Storage;

    public static class UserProfilePersonalizationSettings
    {
        public static bool IsSupported()
        {
            // Always true here, unlike Windows, where it can be false.
            return true;
        }
    }

    public static class LockScreen
    {
        public static Uri OriginalImageFile { get; private set; }

        public static IAsyncAction SetImageFileAsync(StorageFile value)
        {
            return new AsyncOperation<bool>(() =>
            {
                OriginalImageFile = new Uri(value.Path);
                Console.Error.WriteLine("LockScreen.SetImageFileAsync: " + value.Path);
                return true;
            });
        }
    }
}
