// Stand-in for the navigation that Xamarin.Forms' Android platform gives the application (Application.NavigationProxy's
// inner navigation): a modal page leaves the stack at once, but its pop completes later, on a following turn of the
// main loop (on a device, after the page has slid out), so a second pop started meanwhile closes the next modal page.
// Pages pushed outside a navigation page are only kept in a list, as Xamarin.Forms keeps them without a platform.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    sealed class PlatformNavigation : INavigation
    {
        readonly List<Page> modals = new List<Page>();
        readonly List<Page> pages = new List<Page>();

        public IReadOnlyList<Page> ModalStack => modals;
        public IReadOnlyList<Page> NavigationStack => pages;

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated)
        {
            modals.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public async Task<Page> PopModalAsync(bool animated)
        {
            var page = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            await Task.Yield();
            return page;
        }

        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated)
        {
            pages.Add(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated)
        {
            var page = pages.Count > 0 ? pages[pages.Count - 1] : null;
            pages.Remove(page);
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            if (pages.Count > 1)
                pages.RemoveRange(1, pages.Count - 1);
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before) => pages.Insert(pages.IndexOf(before), page);
        public void RemovePage(Page page) => pages.Remove(page);
    }
}
