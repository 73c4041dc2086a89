// Stand-in for ZXing.Net.Mobile's camera scanner, written from the members that 006's Scanner.cs calls. There is no
// camera: a scan is answered by ScanHandler, which the device program sets (it asks the user for the code). With no
// handler, or when the handler gives null, the scan is cancelled and the result is null, as when the user backs out.
using System;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>Answers a scan: the result read from the "camera", or null when cancelled.</summary>
        public static Func<Task<ZXing.Result>> ScanHandler { get; set; }

        public Task<ZXing.Result> Scan()
        {
            var handler = ScanHandler;
            return handler == null ? Task.FromResult<ZXing.Result>(null) : handler();
        }
    }
}
