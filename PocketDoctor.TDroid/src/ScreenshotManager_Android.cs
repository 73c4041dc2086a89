/*
 * Satisfies the screenshot interface with a task that is already complete, so awaiting callers
 * continue at once.
 */
using System.Threading.Tasks;
using Ralnerex.Core;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 截屏：没有屏幕可截，什么也不做
    /// </summary>
    public class ScreenshotManager_Android : IScreenshotManager
    {
        public Task CaptureAsync()
        {
            return Task.CompletedTask;
        }
    }
}
